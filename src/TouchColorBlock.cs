/*
 * Widens a UI block sideways so that it covers a touched x point, and swaps its sprite the first
 * time. DiejiaBlock keeps the far edge and moves the near edge to 12.5 units past the point,
 * unless the block already reaches beyond it, then recentres the RectTransform. Update handles a
 * pending touch by setting the width to lineindex.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TouchColorBlock : MonoBehaviour {
    public int lineindex;
    public bool isTouch;
    public bool isTouchDeep;

    public bool isScaleTouch;
    public bool isEndTouch;
    public float leftpoint;
    public float rightpoint;

    public Sprite HuiImage;
    public bool isDoubleClick;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// A touch request is handled once: the flag is cleared and the width becomes lineindex,
		// with height 262.
		if(isTouch)
        {
            isTouch = false;
            GetComponent<RectTransform>().sizeDelta = new Vector2(lineindex,262);
        }
	}

    public void DiejiaBlock(Vector3 point)
    {
        // The sprite is swapped only on the first call.
        if(!isDoubleClick)
        {
            isDoubleClick = true;
            GetComponent<Image>().sprite = HuiImage;
        }
        Vector2 oldSize = this.transform.GetComponent<RectTransform>().sizeDelta;
        float leftvalue, rightvalue, _width;
        {
            //if change is right
            if (point.x > this.transform.localPosition.x)
            {
                // A block at x 0 with width 100 (edges -50 and 50) touched at 80 gets a right edge
                // of 92.5, width 142.5 and centre 21.25.
                leftvalue = this.transform.localPosition.x- oldSize.x/2;
                
                rightvalue = point.x+ 12.5f;
                if(rightvalue>this.transform.localPosition.x+ oldSize.x / 2)
                {
                    rightvalue = point.x + 12.5f;
                }
                else
                {
                    rightvalue = this.transform.localPosition.x + oldSize.x / 2;
                }
                _width = rightvalue - leftvalue;
            }
            else
            {
                rightvalue = this.transform.localPosition.x + oldSize.x / 2;
                leftvalue = point.x - 12.5f;
                if (leftvalue> this.transform.localPosition.x -oldSize.x / 2)
                {
                    leftvalue = this.transform.localPosition.x - oldSize.x / 2;
                }
                else
                {
                    leftvalue = point.x - 12.5f;
                }
                _width = rightvalue - leftvalue;
            }
            var middle = (rightvalue + leftvalue) / 2;
            this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(_width, 262);
            // Height stays 262, and y is kept from localPosition.
            this.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(middle, this.transform.localPosition.y, 0);
        }
    }
}
