/*
 * Spins the object about Z while isRotate is set, at rotatejiaodu degrees per second, independent
 * of frame rate.
 */
using UnityEngine;

public class BigCDRotation : MonoBehaviour
{
    public bool isRotate = false;
    public float rotatejiaodu = 0;//旋转角度
    void Start()
    {

    }
    void Update()
    {
        if (isRotate)
        {
           
            this.transform.Rotate(0, 0, Time.deltaTime * rotatejiaodu);
        }
    }
}
