/*
 * Holds HSV/RGB colour helpers and a button-driven recolour. Start finds the "bg" and "dark"
 * images and the "ChangeColor" button. A click stores a random value in Saturation and raises
 * isChange. Update then hands that value to the Test component on bg each frame until that call
 * returns true, after which dark gets the same value once and the flag drops. changeColorFromHue
 * converts an Image colour to HSV on a 0–255 scale, replaces the hue and converts back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class ChangeColor : MonoBehaviour
{   
    [Range(0, 255)]
	[SerializeField]
    public float Saturation;

    private bool isChange = false;

    private Button ChangeColorButton;

    private Image bg, dark;

    // Start is called before the first frame update
    void Start()
    {
        bg = GameObject.Find("bg").GetComponent<Image>();
        dark = GameObject.Find("dark").GetComponent<Image>();
        ChangeColorButton = GameObject.Find("ChangeColor").GetComponent<Button>();
        ChangeColorButton.onClick.AddListener
                                    (
                                        delegate
                                        {
                                            ChangeColorButtonEvent(ChangeColorButton.gameObject);
										}
                                    );
    }

    void ChangeColorButtonEvent(GameObject button)
    {
        Debug.Log(button.name);
        // With int arguments UnityEngine.Random.Range excludes the maximum, so Saturation gets a
        // whole number from 0 to 254; FloorToInt leaves it unchanged.
        Saturation = Mathf.FloorToInt(UnityEngine.Random.Range(0, 255));
        isChange = true;
    }

    private void Update()
    {
        // The && short-circuits, so bg's ChangeColor runs only while a change is pending, and it
        // is retried every frame until it reports true.
        if(isChange && bg.GetComponent<Test>().ChangeColor(Saturation) )
        {
            dark.GetComponent<Test>().ChangeColor(Saturation);
            isChange = false;
        }
    }

    /// <summary>
    /// Expects H in degrees and S from 0 to 1; whatever scale V has passes straight through to R, G
    /// and B. Example: H=90, S=1, V=255 gives sextant 1.5, i=1, f=0.5, x=0, y=127.5, so the result
    /// is (127.5, 255, 0).
    /// </summary>
    public static Color newget_RGB_From_HSV(Vector3 HSV)
    {
        float H = HSV.x;
        float S = HSV.y;
        float V = HSV.z;
        float R = 0;
        float G = 0;
        float B = 0;
        if (S == 0)
            R = G = B = V;
        else
        {
            float sextant = (H /60);
            int i = (int)sextant;
            float f = sextant - i;
            float x = V * (1 - S);
            float y = V * (1 - S * f);
            float z = V * (1 - S * (1 - f));
            switch (i)
            {
                case 0:
                    R = V;
                    G = z;
                    B = x;
                    break;
                case 1:
                    R = y;
                    G = V;
                    B = x;
                    break;
                case 2:
                    R = x;
                    G = V;
                    B = z;
                    break;
                case 3:
                    R = x;
                    G = y;
                    B = V;
                    break;
                case 4:
                    R = z;
                    G = x;
                    B = V;
                    break;
                case 5:
                    R = V;
                    G = x;
                    B = y;
                    break;
                // A hue of 360 or more gives i of 6 or above and lands here, leaving all three
                // channels at 0.
                default:
                    break;
            }
        }
        return new Color(R, G, B, 1);
    }


    /// <summary>
    /// 传入红绿蓝的值，转换为色调，饱和度，亮度，转换为255（0-255），亮度：B，饱和度：S，色调 ：H；
    /// </summary>
    /// <param name="R"></param>
    /// <param name="G"></param>
    /// <param name="B"></param>
    /// <returns>HSV[色调，饱和度，亮度（最大值）]</returns>
    public static Vector3 newnewnewRGB_To_HSV(float R, float G, float B)
    {
        //H的值，也就是色调
        float H = 0f;
        //饱和度
        float S;
        //亮度
        float V;
        //最大值和最小值
        float MAX = Mathf.Max(R, G, B);
        float MIN = Mathf.Min(R, G, B);

        // When all channels are equal the hue stays 0, which avoids dividing by zero. Later checks
        // overwrite earlier ones, so a tie for the maximum takes the last matching branch; e.g.
        // R=G=255, B=0 gives 1 from red, then 2 + (0-255)/255 = 1 from green, the same hue.
        if (MAX != MIN)
        {
            if (R == MAX)
                H = (G - B) / (MAX - MIN);
            if (G == MAX)
                H = 2f + (B - R) / (MAX - MIN);
            if (B == MAX)
                H = 4f + (R - G) / (MAX - MIN);
        }

        H = H * 60;

        // Only the red branch can go negative; e.g. R=255, G=0, B=128 gives -128/255 ≈ -0.502,
        // times 60 ≈ -30.1, plus 360 ≈ 329.9.
        if (H < 0)
            H = H + 360;
        V = Mathf.Max(R, G, B);
        S = MAX == 0 ? 0 : (MAX - MIN) / (MAX);

        return new Vector3(H, S, V);

    }

	public static void changeColorFromHue(Image image,float Hue)
	{
		// Scales the 0–1 channels to 0–255 so V is on that scale; the HSV-to-RGB call then returns
		// 0–255 values, which are divided back by 255. The new Color resets alpha to 1.
		Vector3 HSV = newnewnewRGB_To_HSV(image.color.r * 255f, image.color.g * 255f, image.color.b * 255f);
		HSV.x = Hue;
		Color color = newget_RGB_From_HSV(HSV);
		float R = color.r, 
				G = color.g,
				B = color.b;
		image.color = new Color(R/255.0f,G/255.0f,B/255.0f);
	}
}
