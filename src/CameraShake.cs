/*
 * Shakes the camera by jittering its position around where it stood when the shake began.
 * RunOnceShakeActionForCamera stores strength, duration and start point and shrinks the
 * orthographic size slightly. Update then offsets the position randomly each frame until the
 * duration passes, and afterwards sets size 6.67 and position (0, 0, -100).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
//实现抖动效果

public class CameraShake : MonoBehaviour
{
    public float _strengthX = 0.05f;
    public float _strengthY = 0.03f;

    public float _duration = 0;
    bool isShake = false;
    Button button;
    Vector3 beginPoint;
    float curtime = 0;
	void Start () {
   
    }
    void ButtonEvent(GameObject obj)
    {
        RunOnceShakeActionForCamera(0.2f,5,5);
    }
    public  void RunShake()
    {
        RunOnceShakeActionForCamera(0.2f, 5, 5);
    }

    private void Update()
    {
        if (isShake)
        {
            // Each offset is taken from beginPoint rather than added up, so the camera stays
            // within the strength of that point.
            if(curtime<= _duration)
            {
                curtime += Time.deltaTime;
                float x = fgRangeRand(-_strengthX, _strengthX);
                float y = fgRangeRand(-_strengthY, _strengthY);
                Vector3 caculateBeginPoint = beginPoint;
                caculateBeginPoint.x += x;
                caculateBeginPoint.y += y;
                this.transform.position = caculateBeginPoint;
                Debug.Log(this.transform.position);
            }
            else
            {
                isShake = false;
                curtime = 0;
                //一定要在这里导入0
                this.GetComponent<Camera>().orthographicSize = 6.67f;
                this.transform.position = new Vector3(0, 0, -100);

            }
        }
    }

    float fgRangeRand(float min, float max)
    {
        int int_Random = UnityEngine.Random.Range(0, 32767);
        int Int2_Random = UnityEngine.Random.Range(0, 32767);
        // A draw from 0 to 32766 divided by 32767 gives a fraction in [0, 1), scaled onto [min,
        // max]. A fraction of 0.5 gives the midpoint.
        float fac = Int2_Random / 32767f;
        return fac * (max - min) + min;
    }


    public void RunOnceShakeActionForCamera(float duration, float strengthx, float strengthy)
    {
        //计算出比例尺
        _strengthX = strengthx / 100;
        _strengthY = strengthy / 100;
        _duration = duration;
        isShake = true;
        beginPoint = this.transform.position;
        this.GetComponent<Camera>().orthographicSize = 6.6f;

    }

}
