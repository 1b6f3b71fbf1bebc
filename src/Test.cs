/*
 * Converts colours between RGB and HSV through the fields H, S, V and _R, _G, _B, and uses that
 * conversion to shift the hue of the attached Image. ChangeColor reads the image's current colour
 * with newnewnewRGB_To_HSV and replaces H. It then rebuilds a colour with newget_RGB_From_HSV and
 * stores the start and target channels on a 0-255 scale. Update then blends the image from start
 * to target over about two seconds. The older get_ pair keeps H in degrees and S and V on 0-255,
 * while the newer pair treats S as a 0-1 ratio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {
    /// <summary>
    /// 色调(Hue)0-360
    /// </summary>
    [SerializeField, Range(0f, 359f)]
    public float H;

    /// <summary>
    /// 饱和度(Saturation)0-255
    /// </summary>
    [SerializeField, Range(0f, 255f)]
    public float S;

    /// <summary>
    /// 明度(Value)0-255
    /// </summary>
    [SerializeField, Range(0f, 255f)]
    public float V;

    /// <summary>
    /// 红色值0-255
    /// </summary>
    [SerializeField, Range(0f, 255f)]
    public float _R;

    /// <summary>
    /// 绿色值0-255
    /// </summary>
    [SerializeField, Range(0f, 255f)]
    public float _G;

    /// <summary>
    /// 蓝色值0-255
    /// </summary>
    [SerializeField, Range(0f, 255f)]
    public float _B;

    /// <summary>
    /// Set in Awake; ChangeColor, Update and WaitForChange all read or write the colour through it.
    /// </summary>
    Image ownImage;

    /// <summary>
    /// Colour the blend ends on, kept in 0-255 channel units; it is divided by 255 only when
    /// applied to the image.
    /// </summary>
    float targetR;
    float targetG;
    float targetB;

    /// <summary>
    /// Colour the blend starts from, also on 0-255, taken from the image when ChangeColor runs.
    /// </summary>
    float startR;
    float startG;
    float startB;

    float offerR;
    float offerG;
    float offerB;

    /// <summary>
    /// Set by ChangeColor and cleared by Update once the blend reaches its end.
    /// </summary>
    private bool isUpdate = false;

    /// <summary>
    /// Blend progress from 0 to 1, used as the Lerp factor. ChangeColor does not reset it, so a
    /// call during a running blend carries on from the current progress.
    /// </summary>
    private float UpdateTime = 0;
    // Use this for initialization
    void Awake()
    {
        // Done in Awake rather than Start, so ChangeColor called from another object's Start
        // already finds the image.
        ownImage = GetComponent<Image>();
        Debug.Log(this.name+"OnStart");
    }

    void Start()
    {
        Debug.Log(this.name + "OnStart");
    }

    void Update()
    {
        if (isUpdate)
        {
            // Advances by half the frame time, so progress reaches 1 after about two seconds of
            // play.
            UpdateTime += (Time.deltaTime/2f);
            // On the last step the colour is set exactly to the target, not to a Lerp value just
            // short of it.
            if (UpdateTime >= 1)
            {
                UpdateTime = 0;
                isUpdate = false;
                Color targetColor = new Color(targetR / 255f, targetG / 255f, targetB / 255f);
                ownImage.color = targetColor;
            }
            else
            {
                // A new coroutine starts every frame. Its body runs at once up to its yield, so
                // this frame's blend step is applied immediately.
                StartCoroutine(WaitForChange());
            }
        }
    }
    /// <summary>
    /// Applies one blend step at the current UpdateTime; the wait at the end only finishes the
    /// coroutine and delays nothing else.
    /// </summary>
    IEnumerator WaitForChange() {
        var _newr = Mathf.Lerp(startR, targetR, UpdateTime);
        var _newg = Mathf.Lerp(startG, targetG, UpdateTime);
        var _newb = Mathf.Lerp(startB, targetB, UpdateTime);
        Color blendedColor = new Color(_newr / 255f, _newg / 255f, _newb / 255f);
        ownImage.color = blendedColor;
        Debug.Log(this.name+"   "+blendedColor);
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// RGB转HSV
    /// </summary>
    /// <param name="R">0-255</param>
    /// <param name="G">0-255</param>
    /// <param name="B">0-255</param>
    public void get_HSV_From_RGB(float R, float G, float B)
    {
        // These locals shadow the fields _R, _G and _B, so this method changes only H, S and V.
        float _R = R / 255f;
        float _G = G / 255f;
        float _B = B / 255f;

        //求出rgb中的最小值和最大值
        float min = Mathf.Min(new float[] { _R, _G, _B });
        float max = Mathf.Max(new float[] { _R, _G, _B });

        // Spread between the largest and smallest channel; zero means all three are equal.
        float dMax = max - min;
        this.V = max;
        if (dMax == 0)
        {
            this.H = 0;
            this.S = 0;
        }
        else
        {
            this.S = dMax / max;
            // Each channel's distance from the maximum as a fraction of the spread, offset so that
            // the differences below give hue in whole turns (0-1).
            float r = (((max - _R) / 6) + (dMax / 2)) / dMax;
            float g = (((max - _G) / 6) + (dMax / 2)) / dMax;
            float b = (((max - _B) / 6) + (dMax / 2)) / dMax;

            // Pure red 255,0,0 gives max 1, min 0, r 0.5 and g and b about 0.667. So H = b - g =
            // 0, which ends as H 0, S 255, V 255.
            if (_R == max)
            {
                this.H = b - g;
            }
            else if (_G == max)
            {
                this.H = r - b;
            }
            else if (_B == max)
            {
                this.H = g - r;
            }
            // Brings the hue back into 0-1 turns.
            if (this.H < 0)
            {
                this.H++;
            }
            if (this.H > 1)
            {
                this.H--;
            }
        }

        // Rescales to the field ranges: degrees for H and 0-255 for S and V.
        this.H = this.H * 360;
        this.S = this.S * 255;
        this.V = this.V * 255;
    }

    /// <summary>
    /// 获取HSV获取RGB
    /// </summary>
    public void get_RGB_From_HSV()
    {
        // H, S and V are rescaled in place to 0-1 for the maths and scaled back at the end, so the
        // fields hold their usual ranges again when this returns.
        this.H = this.H / 360f;
        this.S = this.S / 255f;
        this.V = this.V / 255f;

        if (this.S == 0)
        {
            this._R = this.V * 255;
            this._G = this.V * 255;
            this._B = this.V * 255;
        }
        else
        {
            // Hue in sixths of a turn; a full turn of 6 folds to 0 so that i stays within 0-5.
            float h = this.H * 6;
            if (h == 6)
            {
                h = 0;
            }
            // i picks the colour sector and h - i the position inside it. v1 is the lowest channel
            // level, v2 a falling one and v3 a rising one.
            int i = (int)h;
            float v1 = this.V * (1 - this.S);
            float v2 = this.V * (1 - this.S * (h - i));
            float v3 = this.V * (1 - this.S * (1 - (h - i)));
            float _vR;
            float _vG;
            float _vB;
            // H 120, S 255, V 255 gives h 2, i 2, v1 0 and v3 0, so the result is _R 0, _G 255, _B
            // 0.
            if (i == 0)
            {
                _vR = this.V;
                _vG = v3;
                _vB = v1;
            }
            else if (i == 1)
            {
                _vR = v2;
                _vG = this.V;
                _vB = v1;
            }
            else if (i == 2)
            {
                _vR = v1;
                _vG = this.V;
                _vB = v3;
            }
            else if (i == 3)
            {
                _vR = v1;
                _vG = v2;
                _vB = this.V;
            }
            else if (i == 4)
            {
                _vR = v3;
                _vG = v1;
                _vB = this.V;
            }
            else
            {
                _vR = this.V;
                _vG = v1;
                _vB = v2;
            }
            this._R = _vR * 255;
            this._G = _vG * 255;
            this._B = _vB * 255;
        }

        this.H = this.H * 360f;
        this.S = this.S * 255f;
        this.V = this.V * 255f;
    }

    /// <summary>
    /// Accepts channels on any single scale. V comes back on that scale, S as a 0-1 ratio and H in
    /// degrees, or -1 when there is no hue.
    /// </summary>
    public void newRGB_To_HSV(float R,float G,float B)
    {
        float min, max, delta;

        float temp = Mathf.Min(R, G);
        min = Mathf.Min(temp, B); //取RGB最小值

        temp = Mathf.Max(R, G);
        max = Mathf.Max(temp, B); //求RGB最大值

        this.V = max; //设置V值

        //计算
        delta = max - min;
        if (max != 0)
        {
            this.S = delta / max; //设置S值
        }
        else
        {
            //除数不能为0
            this.S = 0;
            // Black has no hue, so H takes the -1 marker and the method returns early.
            this.H = -1;
            return;
        }
        // Grey has no hue either, so it takes the same marker instead of dividing by a zero delta.
        if (delta == 0)
        {
            this.H = -1;
            return;
        }
        //比较得到H值
        if (R == max)
        {
            // Before scaling, a red maximum gives -1 to 1, a green one 1 to 3 and a blue one 3 to
            // 5 sixths of a turn; times 60 turns this into degrees.
            this.H = (G - B) / delta; //黄色与洋红之间

        }
        else if (G == max)
        {
            this.H = 2f + (B - R) / delta; //青色与黄色之间
        }
        else
        {
            this.H = 4f + (R - G) / delta; //洋红色与青色之间
        }

        this.H *= 60f;

        if (this.H < 0f)
        {
            this.H += 360f; //设置为正值
        }
    }

    /// <summary>
    /// Here min holds the largest channel and max the smallest. H is set in degrees, V on the input
    /// scale and S as a 0-1 ratio, and H is also returned.
    /// </summary>
    public float newnewnewRGB_To_HSV(float R, float G, float B)
    {
        float min, max;
        min = Mathf.Max(R, G, B);
        max = Mathf.Min(R, G, B);
        // Each test stands alone, so when two channels tie for largest, the later branch
        // overwrites H.
        if (R == min)
            H = (G - B) / (min - max);
        if (G == min)
            H = 2 + (B - R) / (min - max);
        if (B == min)
            H = 4 + (R - G) / (min - max);
        // For 255,0,0 only the R branch runs: H = 0/255 = 0, then V 255 and S 1.
        H = H * 60;
        if (H < 0)
            H = H + 360;
        V = Mathf.Max(R, G, B);
        // Black has no saturation, so S is 0 there instead of 0/0.
        S = min == 0 ? 0 : (min - max) / min;
        return H;
    }
    //HSV颜色空间转换到RGB颜色
    public Color newget_RGB_From_HSV()
    {
        // Expects H in degrees, S as a 0-1 ratio and V on any scale. The returned Color carries
        // channels on V's scale, which is 0-255 when fed from newnewnewRGB_To_HSV.
        if (S == 0)
        {
            _R = _G = _B = V;
        }
        else
        {
            // H 120, S 1, V 255 gives f_H 2, i_H 2, f 0, a 0 and c 0, so case 2 yields 0, 255, 0.
            float f_H = H / 60;
            int i_H = (int)f_H;
            float f = f_H - i_H;
            float a = V * (1 - S);
            float b = V * (1 - S * f);
            float c = V * (1 - S * (1 - f));
            // An i_H outside 0-5, which comes from a negative H or an H of 360 or more, reaches
            // default and leaves _R, _G, _B at their earlier values.
            switch (i_H)
            {
                case 0:
                    _R = V;
                    _G = c;
                    _B = a;
                    break;
                case 1:
                    _R = b;
                    _G = V;
                    _B = a;
                    break;
                case 2:
                    _R = a;
                    _G = V;
                    _B = c;
                    break;
                case 3:
                    _R = a;
                    _G = b;
                    _B = V;
                    break;
                case 4:
                    _R = c;
                    _G = a;
                    _B = V;
                    break;
                case 5:
                    _R = V;
                    _G = a;
                    _B = b;
                    break;
                default:
                    break;
            }
        }
        return new Color(_R, _G, _B, 1);
    }

    /// <summary>
    /// Returns false with no change when Hue already equals H. Otherwise it converts the image
    /// colour to HSV, swaps in the new hue and starts the blend.
    /// </summary>
    public bool ChangeColor(float Hue)
    {
        if (Hue == this.H)
            return false;
        var temp = this.gameObject;
        var tempstring = temp.name;
        // Sets H, S and V from the current colour on a 0-255 scale, so only the hue differs in the
        // rebuilt colour.
        newnewnewRGB_To_HSV(ownImage.color.r * 255, ownImage.color.g * 255, ownImage.color.b * 255);
        this.H = Hue;
        Color targetColor = newget_RGB_From_HSV();
        Color startColor = this.ownImage.color;
        // The target channels stay on 0-255, the same scale as V.
        targetR = targetColor.r;
        targetG = targetColor.g;
        targetB = targetColor.b;

        startR = startColor.r * 255;
        startG = startColor.g * 255;
        startB = startColor.b * 255;
        Debug.Log("start" + new Color(startR, startG, startB));
        Debug.Log("target" + new Color(targetR, targetG, targetB));


        // Needs an object named after this one plus "_1"; that object shows the target colour at
        // once while this image blends.
        var testshowimage = GameObject.Find(this.name + "_1").GetComponent<Image>();
        testshowimage.color = new Color(targetR / 255f, targetG / 255f, targetB / 255f);
        isUpdate = true;
        return true;
    }
}
