/*
 * Visualises the playing audio's spectrum each frame. It draws the 64 bins as debug lines in
 * linear and log forms, sums bins 1 to 62 into a level, and scales and tints this object's Image
 * from that level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class audioTest : MonoBehaviour
{
    public GameObject obj;
    public AudioSource audio;

	void Start () {
      
    }

    void Update() {
        // GetSpectrumData needs a power-of-two sample count, and 64 is the smallest allowed.
        float[] spectrum = audio.GetSpectrumData(64, -1, FFTWindow.BlackmanHarris);//返回某一时刻64个频率相关的“音量”值  

        //遍历数组所有的64个值  
        for (int i = 1; i < 63; i++)
        {
            //画出64个频率波行  
            Debug.DrawLine(new Vector3(i - 1, spectrum[i] + 10, 0), new Vector3(i, spectrum[i + 1] + 10, 0), Color.red);
            Debug.DrawLine(new Vector3(i - 1, Mathf.Log(spectrum[i - 1]) + 10, 2), new Vector3(i, Mathf.Log(spectrum[i]) + 10, 2), Color.cyan);
            Debug.DrawLine(new Vector3(Mathf.Log(i - 1), spectrum[i - 1] - 10, 1), new Vector3(Mathf.Log(i), spectrum[i] - 10, 1), Color.green);
            Debug.DrawLine(new Vector3(Mathf.Log(i - 1), Mathf.Log(spectrum[i - 1]), 3), new Vector3(Mathf.Log(i), Mathf.Log(spectrum[i]), 3), Color.yellow);

        }
        float avg = 0;
        for (int i = 1; i < 63; i++)
        {
            avg += spectrum[i];
        }
        print(avg);
        // A sum above 1 has 1 taken off once rather than being clamped, so 1.4 becomes 0.4 and 2.5
        // becomes 1.5.
        if (avg > 1)
        {
            avg -= 1;
        }
        else if (avg < 0)
        {
            avg = 0;
        }

        Image img = GetComponent<Image>();
        // The scale changes only when avg exceeds 0.4, and with zero duration it applies at once.
        if (avg * 5 > 2)
            transform.DOScale(new Vector3(1, avg * 5, avg + 1), 0);
        // avg 0 gives pure green, and avg 1 gives (1, 0, 0.5).
        img.color = new Color(avg, 1- avg, avg/2);
    }
}
