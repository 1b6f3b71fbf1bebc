/*
 * Fades a CanvasGroup from opaque to transparent over a set time: RunAlphaAction starts the
 * countdown and Update lowers alpha each frame.
 */
using UnityEngine;
using DG.Tweening;
public class AlphaAction : MonoBehaviour
{
    public bool isAction = false;
    //渐次逐渐消失//动画执行时间
    public float needtime = 0;
    public float alltime = 0;
    private void Update()
    {
        if (isAction)
        {
            if (needtime > 0)
            {
                needtime -= Time.deltaTime;
              
                // Alpha is the remaining time over the total, e.g. 0.25 s left of 1 s gives alpha
                // 0.25.
                this.GetComponent<CanvasGroup>().alpha = needtime / alltime;
            }
            else
            {
               
                isAction = false;
                needtime = 0;
                alltime = 0;

            }
        }
    }

    public  void RunAlphaAction(float time)
    {
        this.GetComponent<CanvasGroup>().alpha = 1;
        isAction = true;
        needtime = time;
        alltime = time;

    }
}
