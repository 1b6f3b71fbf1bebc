using UnityEngine;

/// <summary>
/// Pulses its object once per duration, the beat length PlayerMove sets from the combo.
/// </summary>
public class DJDance : MonoBehaviour
{
    public float duration = 0.32f;
    private float curtime = 0;
    private Vector3 originScale;

    void Awake()
    {
        originScale = transform.localScale;
    }

    void Update()
    {
        curtime += Time.deltaTime;
        if (curtime >= duration)
        {
            curtime = 0;
        }
        // Grows to 1.1 at mid-beat and back to 1 at the beat's end.
        float t = curtime / duration;
        transform.localScale = originScale * (1 + 0.1f * (1 - Mathf.Abs(2 * t - 1)));
    }
}
