using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Jitters this object's local position around a saved start point for a set time. It can also
/// blink its Image by flipping the green and blue channels.
/// </summary>
public class TeachPlayerShake : MonoBehaviour {
    /// <summary>
    /// 老板们防止游戏Object阔能出现抖动时而忘记原始坐标的情况。所以将原坐标所存储了起来。
    /// </summary>
    private Vector3 beginPoint;
    /// <summary>
    /// 老板们防止游戏Object阔能出现抖动时而忘记原始坐标的情况。所以将记录抖动过程的流去的时间。
    /// </summary>
    private float curtime;
    /// <summary>
    /// X轴震荡服的效果量度，量度越高，震荡越大。
    /// </summary>
    public float _strengthX = 0.1f;
    /// <summary>
    /// Y轴震荡服的效果量度，量度越高，震荡越大。
    /// </summary>
    public float _strengthY = 0.1f;
    /// <summary>
    /// 震荡服的做出来的时间。越高，震荡的时间越长，震荡的次数也就越多。
    /// </summary>
    public float _duration = 0.3f;
    bool isShake = false;

    public bool isBlink;

    float BlinkDuration = 0f;
    float blinktemptime = 0f;
    void Start() {
    }

    /// <summary>
    /// 当过程时间超过震荡时间后，就停下来。
    /// </summary>
    /// <param name="duration"></param>
    public void RunOnceShakeAction(float duration, float strengthx, float strengthy) {
        _strengthX = strengthx;
        _strengthY = strengthy;
        _duration = duration;
        // The shake ends by restoring this point, so it must be read before any jitter is applied:
        // a shake still running keeps the point it saved, and only its time starts again.
        if (!isShake)
            beginPoint = this.transform.localPosition;
        isShake = true;
        curtime = 0;
        // Needs an object named "Main Camera" with a CameraShake component.
        GameObject.Find("Main Camera").GetComponent<CameraShake>().RunShake();
    }

    public void RunBlink(float duration) {
        BlinkDuration = duration;
        isBlink = true;
    }

    public void StopBlink() {
        isBlink = false;
        this.GetComponent<Image> ().color = new Color (1f, 1f, 1f);
    }
    void Update() {
        if (isBlink) {
            blinktemptime += Time.deltaTime;
            if (blinktemptime >= BlinkDuration) {
                blinktemptime = 0f;
                var color = this.GetComponent<Image> ().color;
                // Red is kept and green and blue map to one minus themselves. From white (1,1,1)
                // this gives (1,0,0), and the next toggle returns to white.
                this.GetComponent<Image> ().color = new Color (color.r,1f-color.g,1f-color.b);
            }
        }
        if (isShake) {
            if (curtime <= _duration) {
                curtime += Time.deltaTime;
                var randx = fgRangeRand(-_strengthX, _strengthX);
                var randy = fgRangeRand(-_strengthY, _strengthY);
                var position = beginPoint;
                position.x += randx;
                position.y += randy;
                this.transform.localPosition = position;
            } else {
                isShake = false;
                curtime = 0;
                // Resetting curtime lets the next RunOnceShakeAction run for its full duration.
                this.transform.localPosition = beginPoint;
            }
        }
    }
    float fgRangeRand(float min, float max)
    {
        int unusedDraw = Random.Range(0, 32767);
        int draw = Random.Range(0, 32767);
        // draw is at most 32766, so the result lies in [min, max). With min -0.1, max 0.1 and draw
        // 16383 it is about 0.
        float fraction = draw / 32767f;
        return fraction * (max - min) + min;
    }
}
