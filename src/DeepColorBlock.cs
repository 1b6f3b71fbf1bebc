/*
 * Colours a block's image according to the current game mode and lays out a three-part block made
 * of a left cap, a stretched middle and a right cap. The mode comes from the GameConfig on the
 * object named "GameData", found once in Start. Update reapplies the colour every frame, so a
 * change of mode shows on the next frame. Colours come from an HSV-to-RGB conversion whose value
 * runs on a 0..255 scale.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DeepColorBlock:MonoBehaviour
{
    public int lineindex;
    public bool isTouch = false;
    public bool isTouchDeep = false;
    public bool isScaleTouch = false;
    public bool isEndTouch = false;
    GameObject blockPointer;
    public GameConfig mygameconfig;
    public GameObject ownLeft;
    public GameObject ownMiddle;
    public GameObject ownRight;

    public float leftpoint;
    public float rightpoint;
    void Start()
    {
        

        mygameconfig = GameObject.Find("GameData").GetComponent<GameConfig>();
        

        if (mygameconfig.CurGameRandomType.Type == ClickGameType._NewSongRandom_)
        {

            GetComponent<Image>().color = newget_RGB_From_HSV(290, 1, 255);
            
            
        }
        else
        {
            GetComponent<Image>().color = newget_RGB_From_HSV(200, 1, 255);
            
        }

        
    }
    /// <summary>
    /// scale is the full block width: the middle stretches to scale - 24 and each side adds 12.
    /// Example: point.x 50 and scale 124 give realwidth 100, leftpoint -12, rightpoint 112 and caps
    /// at local x -56 and 56.
    /// </summary>
    public void initPointAndScale(Vector3 point, float scale)
    {
        float realwidth = scale-24;
        ownMiddle.transform.localScale = new Vector3(realwidth, 1, 1);
        leftpoint = point.x - realwidth / 2 - 12;
        rightpoint = point.x + realwidth / 2 + 12;

        ownLeft.transform.localPosition = new Vector3(0-realwidth / 2 - 6, 0, 0);
        ownRight.transform.localPosition = new Vector3(realwidth / 2 + 6, 0, 0);
    }

    public void ScaleUpdate()
    {
    }
    //默认提供HSV空间的饱和度（0，1）之间，明度（0，255）之间，色度（0.360）之间
    public Color newget_RGB_From_HSV(float H, float S, float V)
    {
        float R = 0, G = 0, B = 0;
        if (S == 0)
        {
            R = G = B = V;
        }
        else
        {
            float h = H / 60.0f;
            int i = (int)h;
            float f = h - i;
            float p = V * (1 - S);
            float q = V * (1 - S * f);
            float t = V * (1 - S * (1 - f));
            switch (i)
            {
                case 0:
                    R = V;
                    G = t;
                    B = p;
                    break;
                case 1:
                    R = q;
                    G = V;
                    B = p;
                    break;
                case 2:
                    R = p;
                    G = V;
                    B = t;
                    break;
                case 3:
                    R = p;
                    G = q;
                    B = V;
                    break;
                case 4:
                    R = t;
                    G = p;
                    B = V;
                    break;
                case 5:
                    R = V;
                    G = p;
                    B = q;
                    break;
            }

        }
        // Divides by 255 because V runs from 0 to 255, while Color takes 0..1.
        return new Color(R / 255f, G / 255f, B / 255f, 1);


    }


    /// <summary>
    /// Only this method handles Boss mode, turning the block red; it runs before the first frame is
    /// drawn, so Start's colour is never seen.
    /// </summary>
    void Update()
    {
        if (mygameconfig.CurGameRandomType.Type == ClickGameType._NewSongRandom_)
        {

            GetComponent<Image>().color = newget_RGB_From_HSV(290, 1, 255);


        }
        else if (mygameconfig.CurGameRandomType.Type == ClickGameType._Boss_)
        {
            GetComponent<Image>().color = Color.red;
        }
        else
        {
            GetComponent<Image>().color = newget_RGB_From_HSV(200, 1, 255);
         
        }

    }
}
