/*
 * Shakes the object for a set time. RunOnceShakeAction records the current local position. Each
 * Update until _duration elapses then places the object at that point plus random offsets within
 * ±strength on x and y.
 */
using UnityEngine;

public class ComboPerfectText : MonoBehaviour
{
    Vector3 beginPoint;
    float curtime;
    public float _strengthX;
    public float _strengthY;
    public float _duration;
    bool isShake;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void RunOnceShakeAction(float duration, float strengthx, float strengthy)
    {
        _strengthX = strengthx;
        _strengthY = strengthy;
        _duration = duration;

        isShake = true;
        beginPoint = transform.localPosition;
    }

    private float fgRangeRand(float min, float max)
    {
        int rand1 = Random.Range(0, 0x7fff);
        int rand2 = Random.Range(0, 0x7fff);
        float randNum = (float)rand2 / 0x7fff;

        // rand2 / 0x7fff lies in [0, 1) because the int Range excludes its maximum, so the result
        // lies in [min, max); e.g. 0.5 with min -10 and max 10 gives 0.
        return randNum * (max - min) + min;
    }

    // Update is called once per frame
    void Update()
    {
        if (isShake)
        {
            if (curtime <= _duration)
            {
                curtime += Time.deltaTime;

                float rndX = fgRangeRand(-_strengthX, _strengthX);
                float rndY = fgRangeRand(-_strengthY, _strengthY);
                Vector3 bPos = beginPoint;


                bPos.x += rndX;
                bPos.y += rndY;
                transform.localPosition = bPos;
            }
            else
            {
                isShake = false;
                curtime = 0;
                // The shake ends at local zero, not at the recorded start point.
                transform.localPosition = Vector3.zero;
            }
        }
    }
}
