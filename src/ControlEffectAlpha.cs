/*
 * Flashes a graphic through its material's _Color. ShowOnce makes it opaque white; Update holds
 * that for durationGoing, then fades alpha linearly to 0 over durationDisapper and clears its
 * flags. The Image's material is used when an Image exists, otherwise the SpriteRenderer's. With
 * an Image and a number of 2 or more, AddCanvasGroup and NumberCanvasGroup show the number through
 * ShowTextFromTexture and fade in step.
 */
using UnityEngine;
using UnityEngine.UI;
public class ControlEffectAlpha : MonoBehaviour
{
    public bool isShine;
    public float durationShow;
    public float durationGoing;
    public float durationDisapper;
    public float curtime;

    public Color color;

    public bool isShow;
    public bool isGoing;
    public bool isDisapper;
    public CanvasGroup AddCanvasGroup;
    public CanvasGroup NumberCanvasGroup;
    private int perfectnumber = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Starts fully transparent, so nothing shows until ShowOnce.
        if (GetComponent<Image>() == null)
        {
            GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, 0));
        }
        else
        {
            GetComponent<Image>().material.SetColor("_Color", new Color(1, 1, 1, 0));

        }
    }

    /// <summary>
    /// Calling again mid-fade restarts from full white, since curtime and the stage flags are
    /// reset.
    /// </summary>
    public void ShowOnce(int number = 0)
    {
        curtime = 0;
        isShine = true;
        isDisapper = false;
        isGoing = true;
        perfectnumber = number;
        if (GetComponent<Image>() == null)
        {

            GetComponent<SpriteRenderer>().material.SetColor("_Color", Color.white);
        }
        else
        {
            GetComponent<Image>().material.SetColor("_Color", Color.white);
            if (perfectnumber >= 2)
            {
                AddCanvasGroup.alpha = 1;
                NumberCanvasGroup.alpha = 1;
                NumberCanvasGroup.GetComponent<ShowTextFromTexture>().number = number;
                NumberCanvasGroup.GetComponent<ShowTextFromTexture>().istest = true;
            }
            else if (AddCanvasGroup != null)
            {
                // A number below 2 hides what an earlier, still fading number left showing.
                AddCanvasGroup.alpha = 0;
                NumberCanvasGroup.alpha = 0;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isShine)
        {
            curtime += Time.deltaTime;
            if (isGoing)
            {
                // Returning on the switch frame keeps that frame's time out of the fade, which
                // starts from 0 on the next frame.
                if (curtime >= durationGoing)
                {
                    isGoing = false;
                    isDisapper = true;
                    curtime = 0;
                    return;

                }
            }
            if (isDisapper)
            {
                if (curtime < durationDisapper)
                {
                    // Alpha falls from 1 to 0; e.g. durationDisapper 0.5 and curtime 0.2 give 0.6.
                    var color = new Color(1, 1, 1, (durationDisapper - curtime) / durationDisapper);

                    if (GetComponent<Image>() == null)
                    {
                        GetComponent<SpriteRenderer>().material.SetColor("_Color", color);
                    }
                    else
                    {
                        GetComponent<Image>().material.SetColor("_Color", color);
                        // Number groups fade only for counts of 2 or more, matching ShowOnce,
                        // which showed them only then.
                        if (perfectnumber >= 2)
                        {
                            AddCanvasGroup.alpha = (durationDisapper - curtime) / durationDisapper;
                            NumberCanvasGroup.alpha = (durationDisapper - curtime) / durationDisapper;
                        }
                    }
                }
                else
                {
                    // Once the fade time passes, alpha is set to exactly 0 so no partial step
                    // lingers, and all flags are cleared so Update idles until the next ShowOnce.
                    if (GetComponent<Image>() == null)
                    {
                        GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, 0));
                    }
                    else
                    {
                        GetComponent<Image>().material.SetColor("_Color", new Color(1, 1, 1, 0));
                        if (perfectnumber >= 2)
                        {
                            AddCanvasGroup.alpha = 0;
                            NumberCanvasGroup.alpha = 0;
                        }
                    }

                    isShow = false;
                    isGoing = false;
                    isDisapper = false;
                    isShine = false;
                    curtime = 0;
                }
            }
        }

    }
}
