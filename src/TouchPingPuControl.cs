/*
 * Animates a row of fill images like a level meter. runPingPuControl shuffles twelve fixed heights
 * and starts a 0.4 second cycle. In each frame of that cycle the images ease toward their heights
 * during the first 0.2 seconds and back toward empty for the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TouchPingPuControl : MonoBehaviour {
    public AudioSource audio;
    float timeeee=0;
    public float abc = 1f;
    public Image[] _PingPuImages;
    public bool isChangePingPu;
    List<int> _tempList = new List<int>();
	// Use this for initialization
	void Start () {
        audio = GameObject.Find("MusicManager").GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update () {
        newPingPu();
    }
    void randomValueForPingPu()
    {
        _tempList.Clear();
        int[] _tempValues = new int[] { 20,18,18,17,16,15,12,10,10,8,6,4 };
        // Fisher-Yates shuffle: each position from the end swaps with a random one at or before
        // it, so any order of the twelve values can occur.
        for (int i= _tempValues.Length-1; i>0;i--)
        {
            int r = UnityEngine.Random.Range(0, i + 1);
            int temp = _tempValues[r];
            _tempValues[r] = _tempValues[i];
            _tempValues[i] = temp;
        }
        for (int j=0;j< _tempValues.Length; j++)
        {
            _tempList.Add(_tempValues[j]);
        }
    }
    void newPingPu()
    {
        if(isChangePingPu)
        {
            timeeee += Time.deltaTime;
            if (timeeee >= 0.4f)
            {
                timeeee = 0;
                isChangePingPu = false;
            }
            else if (timeeee < 0.2f)
            {
                for (int i = 0; i < _PingPuImages.Length; i++)
                {
                    // A value of 20 fills an image fully. _tempList needs an entry for every
                    // image, so this allows at most twelve images.
                    _PingPuImages[i].fillAmount = Mathf.Lerp(_PingPuImages[i].fillAmount, _tempList[i]/20f, 0.2f);
                }
            }
            else if (timeeee > 0.2f && timeeee < 0.4f)
            {
                for (int i = 0; i < _PingPuImages.Length; i++)
                {
                    _PingPuImages[i].fillAmount = Mathf.Lerp(_PingPuImages[i].fillAmount, 0, 0.2f);
                }
            }
        }
    }
    public void runPingPuControl()
    {
        randomValueForPingPu();
        isChangePingPu = true;
        timeeee = 0;
    }
}
