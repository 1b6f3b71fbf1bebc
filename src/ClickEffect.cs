/*
 * Plays a click animation by loading sprites GameUI/Click/Click_<type>_<frame> from Resources one
 * frame at a time. It holds the object at Pos and destroys its GameObject after the last frame.
 * SetEffectType must set a type from 1 to 3 before Update runs, because the type indexes
 * MaxImageIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickEffect : MonoBehaviour
{
    public AudioClip Aclip;
    public Vector3 Pos;
    public Image OwnImage;
    int EffectIndex;
    string ResPath = "GameUI/Click/";
    int CurImageIndex = 1;
    int[] MaxImageIndex = new int[3] { 30, 33, 33 };
    float curTime;
    float duration = 0.01f;

    public void PlayEffect()
    {

    }

    private void Awake()
    {
        if (transform.position != Pos)
        {
            transform.position = Pos;
        }
    }

    public void SetEffectType(int effectindex)
    {
        EffectIndex = effectindex;
        CurImageIndex = 1;
        curTime = 0;
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        if (transform.position != Pos)
        {
            transform.position = Pos;
        }
        // A frame advances only once curTime passes 0.01 s, so at most one frame per Update; e.g.
        // type 1 steps from frame 2 up to 30, then destroys itself.
        if (curTime <= duration)
        {
            curTime += Time.deltaTime;
            return;
        }
        curTime = 0;
        if (CurImageIndex < MaxImageIndex[EffectIndex - 1])
        {
            CurImageIndex++;
            string nsname = ResPath + "Click_" + EffectIndex + "_"+ CurImageIndex;
            OwnImage.sprite = Resources.Load<Sprite>(nsname);
            OwnImage.SetNativeSize();
            OwnImage.transform.position = Pos;
        }
        else
        {
            DestroySelf();
        }
    }
}
