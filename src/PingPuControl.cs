/*
 * Animates two rows of bars from the music's spectrum. Each frame oldPingPu reads 128 FFT bins
 * from the MusicManager's AudioSource. Once the accumulated time reaches 0.03 seconds, it refills
 * each bar from summed bins and scales the right row randomly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PingPuControl : MonoBehaviour {

    public AudioSource audio;
    public Image[] _NotesImages;
    public Image[] _NotesImagesright;
    float timeeee;

    void Start () {
        audio = GameObject.Find("MusicManager").GetComponent<AudioSource>();
    }

    void oldPingPu()
    {
        float[] data = audio.GetSpectrumData(128, 0, FFTWindow.BlackmanHarris);
        if (timeeee >= 0.03f)
        {
            timeeee = 0f;

            // datasamples
            int[] sampleNo = new int[] { 4, 8, 16, 32, 64, 128 };
            for (int index = 0; index < sampleNo.Length; index++)
            { 
                int newIndex = 1;
                // caculate fft
                float fft = 0f;
                // Sums bins 1 to sampleNo[index]-2; for 4 that adds data[1] and data[2]. Each
                // image array needs at least six entries.
                while (newIndex < (sampleNo[index] - 1))
                {
                    fft = fft + data[newIndex];
                    newIndex++;
                }
                float ran = Random.Range(0.3f, 1f);
                _NotesImages[index].fillAmount = fft;
                _NotesImagesright[index].fillAmount = fft * ran;
            }
            return;
        }
        timeeee += Time.deltaTime;
    }
	// Update is called once per frame
	void Update () {
        oldPingPu();
    }
    
    public void changeAudio(AudioSource source)
    {
    }
}
