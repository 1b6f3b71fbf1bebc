/*
 * Controls a scroll view of album CDs. At Start it finds the Grid and centres the saved current
 * album. A mouse release that does not end a drag selects the CD under the pointer.
 * SelectCDFromIndex centres, stores and marks a chosen CD and unmarks the others. Centring turns
 * the target's centre into the scroll view's space and tweens ScrollRect.normalizedPosition with
 * DOTween. OnEndDrag raises a flag so that the release ending a drag is not taken as a tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
/// <summary>
/// 星历史设计控制脚本
/// </summary>
public class TestScroll : MonoBehaviour,IEndDragHandler {
    GameObject Grid;
    public float endtime;
    ScrollRect scrollRect;
    /// <summary>
    /// Size of the Grid content, read in Start; centring divides by how far it exceeds this view's
    /// size.
    /// </summary>
    public Vector3 rect;
    bool isDragEnd = false;
    GameObject curAlbumCD;
    GameObject ButtonEvent;
    int curIndex;
    public ChooseSongEvent _ChooseSongEvent;
    /// <summary>
    /// Passed to CenterOnItem as its index; set to 6 in Start.
    /// </summary>
    int maxChild;
    public GameObject[] _CDs;
    public SongListTouch songlisttouch;
	// Use this for initialization
    public void Awake()
    {
    }
    void Start () {
        Grid = GameObject.Find("Grid");
        var gridLayout = Grid.GetComponent<GridLayoutGroup>();
        scrollRect = this.GetComponent<ScrollRect>();
        rect = Grid.GetComponent<RectTransform>().sizeDelta;
        ButtonEvent = GameObject.Find("ButtonEvent");
        maxChild = 6;
        // Called last, because CenterOnItem needs scrollRect and rect already set.
        ResetView();
    }
    /// <summary>
    /// 重置当前CD滑动位置
    /// </summary>
    public void ResetView()
    {
        // Album numbers are 1-based: album 1 is the object named CD_1.
        curAlbumCD = GameObject.Find("CD_" + UserData.getCurAlbum());
        RectTransform rect = curAlbumCD.GetComponent<RectTransform>();
        CenterOnItem(rect, 5);
    }
    /// <summary>
    /// 点击CD时的逻辑
    /// </summary>
    void Update () {
        // The first release after a drag only clears the flag and selects nothing.
        if (Input.GetMouseButtonUp(0) && isDragEnd)
        {
            isDragEnd = false;
            return;
        }else
        if(!isDragEnd&& Input.GetMouseButtonUp(0))
        {
            var pos = Input.mousePosition;
            // Maps the pointer from screen pixels to a 750 by 1334 space centred on 0,0. On a 1500
            // by 2668 screen, pixel 750,1334 becomes 0,0.
            Vector3 curpos = new Vector3(750 * pos.x / Screen.width-375f, 1334 * pos.y / Screen.height-667f,0f);
            for (int i=0;i<_CDs.Length;i++)
            {
                var parentpos_x = _CDs[i].transform.parent.transform.localPosition.x;
                var parentpos_y = _CDs[i].transform.parent.transform.parent.transform.localPosition.y;
                // A CD's x adds its parent's x, and its y adds its grandparent's y.
                Vector2 cdPos = new Vector2(_CDs[i].transform.localPosition.x + parentpos_x, parentpos_y+_CDs[i].transform.localPosition.y);
                // The first CD within 94.5 units of the pointer is chosen, and index i becomes
                // album i + 1.
                if(Vector2.Distance(cdPos,curpos)<94.5f)
                {
                    UserData.setCurAlbum(i + 1);
                    songlisttouch.MoveTheSongListFromIndex(i);

                    return;
                }
            }
        }
    }
    /// <summary>
    /// 外面调用选中第几个CD
    /// </summary>
    /// <param name="i"></param>
    public void SelectCDFromIndex(int i,bool ischange = true)
    {
        // i is 0-based while CD names start at 1.
        var cdName = "CD_" + (i + 1);
        RectTransform rect = GameObject.Find(cdName).GetComponent<RectTransform>();
        CenterOnItem(rect, maxChild);
        UserData.setCurAlbum(i + 1);
        _CDs[i].GetComponent<CDBoxItem>().SelectCD();
        string tempstr = "CDSong_" + (i + 1);
        _ChooseSongEvent.EachSongListNameAndSelectImageRefresh();
        // With ischange false the song list is refreshed but changeTheAlbumAndCache is skipped.
        if (ischange)
            _ChooseSongEvent.changeTheAlbumAndCache(i);
        for (int j=0;j<_CDs.Length;j++)
        {
            if(j!=i)
            {
                string tempstr2 = "CDSong_" + (j + 1);
                _CDs[j].GetComponent<CDBoxItem>().UnSelectCD();
            }
        }
    }
    /// <summary>
    /// 按照目标物决定滚动条规则
    /// </summary>
    /// <param name="target"></param>
    /// <param name="index"></param>
    public void CenterOnItem(RectTransform target, int index)
    {
		Vector3 targetCenter = this.GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), this.GetWidgetWorldPoint(target));
        Vector3 viewCenter = this.GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), this.GetWidgetWorldPoint(this.GetComponent<RectTransform>()));
        Vector3 dir = viewCenter - targetCenter;
        dir.z = 0f;
        // The offset becomes a fraction of the scrollable distance, which is content size minus
        // view size on each axis. A 200 unit x offset with content 1000 and view 600 moves
        // normalizedPosition.x by 0.5.
        Vector2 offerVector = new Vector2((dir.x / (this.rect.x - this.GetComponent<RectTransform>().rect.width)), (dir.y / (this.rect.y - this.GetComponent<RectTransform>().rect.height)));
        //----------------用这个方法做位移
        offerVector = scrollRect.normalizedPosition - offerVector;
        // Both axes are clamped to 0-1, the range of normalizedPosition.
        offerVector.x = Mathf.Clamp01(offerVector.x);
        offerVector.y = Mathf.Clamp01(offerVector.y);
        // The tween lasts as many seconds as the new x position when that is above 0, and 0.5
        // seconds otherwise.
        DOTween.To(() => scrollRect.normalizedPosition, x => scrollRect.normalizedPosition = x, offerVector, offerVector.x > 0 ? offerVector.x : 0.5f).OnComplete(() =>
            {
            });
    }

    private Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        // Offset from the pivot to the rect's centre: pivot 0,0 on a 100 by 50 rect gives 50,25.
        Vector3 offerVector = new Vector3((0.5f - target.pivot.x) * target.rect.size.x, (0.5f - target.pivot.y) * target.rect.size.y);
        Vector3 localCenter = target.localPosition + offerVector;
        // Goes through the parent because localPosition is in the parent's space.
        return target.parent.TransformPoint(localCenter);
    }
    private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint); //localPoint
    }
    private void CenterToSelected(GameObject selected)
    {
        RectTransform currItemRectTransform = selected.GetComponent<RectTransform>();
        Vector3 maskCenterPos = Grid.transform.localPosition;
        Debug.Log("Mask Center Pos: " + maskCenterPos);


        Vector3 itemCenterPos = selected.transform.position;
        Debug.Log("Item Center Pos: " + itemCenterPos);

        Vector3 dir = maskCenterPos - itemCenterPos;
        dir.z = 0;
        Vector3 should = Grid.transform.position - dir;
        should.x = 0;
        should.z = 0;
    }
    //-------------------------用来检测拖动结束
    public void OnEndDrag(PointerEventData eventData)
    {
        // Read and cleared in Update at the next mouse release.
        isDragEnd = true;
    }
}
