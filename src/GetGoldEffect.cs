/*
 * Spawns a floating gold-amount label from the ShowGoldEffect resource under the scene's
 * GetGoldCanvas and sets its number. It then plays a DOTween sequence that pops the label, moves
 * it up and fades it out, and finally destroys it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class GetGoldEffect : MonoBehaviour
{
    public ShowTextFromTexture Number;


    //获得金币飞行效果
    public static GetGoldEffect CreateGoldEffect(int gold, float duration = 0, float delay = 0)
    {

        // Requires a GameObject named GetGoldCanvas in the scene; if it is missing, Find returns
        // null and the transform access throws.
        Transform canvasTrans = GameObject.Find("GetGoldCanvas").transform;
        GetGoldEffect effect = GameObject.Instantiate(Resources.Load<GetGoldEffect>("ShowGoldEffect"));


        effect.transform.SetParent(canvasTrans);
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = Vector3.zero;//根据飘字的大小，调整此值能保证飘字的居中

        effect.SetGold(gold);

        Sequence q = DOTween.Sequence();
        // Blendable scale-by adds to the current scale, so the +0.2 and -0.2 steps return it to
        // where it started, for example 1 → 1.2 → 1 over 0.4s.
        q.Append(effect.transform.DOBlendableScaleBy(new Vector3(0.2f, 0.2f, 0), 0.2f));
        q.Append(effect.transform.DOBlendableScaleBy(new Vector3(-0.2f, -0.2f, 0), 0.2f));
        q.Append(effect.transform.DOBlendableMoveBy(new Vector3(0, 200, 0), 0.8f).SetEase(Ease.Linear));
        // The prefab must carry a CanvasGroup. OnComplete is attached to the whole sequence, so
        // destruction comes after the fade, 1.6s after start plus any delay.
        q.Append(effect.transform.GetComponent<CanvasGroup>().DOFade( //设置成功字体也淡化消失
           0, 0.4f)).OnComplete(delegate
           {
                   //最后一段再执行删除飘字
                   Destroy(effect.gameObject);
           });
        if (delay > 0) q.SetDelay(delay);

        q.Play();

        return effect;
    }

    //设置文字信息和表现等
    public void SetGold(int gold)
    {
        Number.changeNumber(gold);
    }
}
