/*
 * Fills a row of achievement buttons from a static list of AchieveData and slides them sideways
 * with DOTween. Start asks LoadCSV to load the named data, then wires the "init" button: each
 * click renames, relabels and initialises every content button from the list entry at the same
 * index, and the "BackBox" button fires the CloseLayer animator trigger. Entries reach the list
 * through addAchieveData. A separate coroutine path times a LoadCSV_toDirectory load and hands the
 * resulting dictionary to AchievementContent.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementLayer : MonoBehaviour
{
    public Button[] ContentButtons;
    public string AchimentDataName;

    /// <summary>
    /// Static, so it is shared by every instance; entry i feeds ContentButtons[i].
    /// </summary>
    public static List<AchieveData> _AchieveDatas = new List<AchieveData>();

    public static void addAchieveData(AchieveData data)
    {
        _AchieveDatas.Add(data);
    }
    void Start()
    {
        LoadCSV.LoadCSVNEWNEWNEWNEW(AchimentDataName);
        int biaoji = 0;
        Button initcsv = GameObject.Find("init").GetComponent<Button>();
        initcsv.onClick.AddListener(() =>
        {
            // The inner lambdas capture biaoji itself, so they log the current click count. Each
            // click adds another listener per button, so after n clicks one press logs n times.
            biaoji += 1;
            for (int i = 0; i < ContentButtons.Length; i++)
            {
                // A per-iteration local, so each inner lambda keeps its own button instead of the
                // shared loop index.
                Button button = ContentButtons[i];
                ContentButtons[i].name = "Content_" + (i + 1);
                ContentButtons[i].transform.Find("Text").GetComponent<Text>().text = (i + 1).ToString();
                ContentButtons[i].transform.Find("Text").GetComponent<Text>().fontSize = 50;
                // Throws if the list holds fewer entries than there are buttons.
                AchieveData data = _AchieveDatas[i];
                ContentButtons[i].GetComponent<AchieveContentClass>().initData(data.No, data.ID, data.Number);
                ContentButtons[i].onClick.AddListener(() =>
                {
                    Debug.Log(biaoji + "   " + button.name + "   " + button.transform.Find("Text").GetComponent<Text>().text);
                });
            }
        });
        Button back = GameObject.Find("BackBox").GetComponent<Button>();
        back.onClick.AddListener(() =>
        {
            GetComponent<Animator>().SetTrigger("CloseLayer");
        });

    }
    public void randomMoveForContent()
    {
        for (int i = 0; i < ContentButtons.Length; i++)
        {
            Button button = ContentButtons[i];
            // Random.value lies in [0,1], so this is 0 to 5, with 5 only at exactly 1; for example
            // 0.73 gives 3, a 0.3 s delay.
            int delayvalue = Mathf.FloorToInt(5 * UnityEngine.Random.value);
            float delayflloat = delayvalue * 0.1f;
            button.transform.DOLocalMoveX(20.5f, 1.15f).SetEase(Ease.OutQuad).SetDelay(delayflloat);
        }
    }
    public void randomMoveForContentReverse()
    {

        for (int i = 0; i < ContentButtons.Length; i++)
        {
            Button button = ContentButtons[i];
            int delayvalue = Mathf.FloorToInt(5 * UnityEngine.Random.value);
            float delayflloat = delayvalue * 0.1f;
            button.transform.DOLocalMoveX(1089, 1.15f).SetEase(Ease.OutQuad).SetDelay(delayflloat);
        }
    }


    IEnumerator loadingQueueMission()
    {
        yield return StartCoroutine(LoadCSVData_Queue());
    }
    IEnumerator LoadCSVData_Queue()
    {
        DateTime csvboot = DateTime.Now;
        LoadCSV loadcsv = gameObject.AddComponent<LoadCSV>();
        Dictionary<String, List<String>> data = null;

        // The yield waits for the loader to finish, so data holds the dictionary below if the
        // callback ran before then.
        yield return StartCoroutine(loadcsv.LoadCSV_toDirectory(AchimentDataName, delegate (Dictionary<string, List<string>> csvdata)
        {
            data = csvdata;
        }));

        Debug.Log("数据赋值时间:" + (DateTime.Now - csvboot).TotalMilliseconds + "ms");

        LoadCSV.AchievementContent(data);
    }
}
