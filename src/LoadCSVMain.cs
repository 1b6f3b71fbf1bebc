/*
 * Loads four CSV tables from Resources when the component starts, each parsed and registered
 * synchronously by LoadCSV's static loaders. The order is the endless table named by
 * QueueMissionName, then GameLevel, SongIDLevel and BossIDLevel. The coroutines do the same for
 * the level and endless tables. Each attaches a fresh LoadCSV component, waits on its load and
 * logs the elapsed time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
public class LoadCSVMain : MonoBehaviour 
{
    /// <summary>
    /// Resource name of the endless table under Data/, set in the Inspector; it must name an
    /// existing asset before Start runs.
    /// </summary>
    public string QueueMissionName;
	void Start()
	{
		LoadNEWDAta();
        LoadLevelData();
		readTheSongEachLevel();
		readBossLevel();
	}
   
	IEnumerator loadingQueueMission()
	{

		yield return StartCoroutine(LoadCSVData_Queue());
	}

	IEnumerator loadingQueueMissio111n()
	{

		yield return StartCoroutine(LoadCSVData_Queue1111());
	}
	IEnumerator LoadCSVData_Queue()
	{
		DateTime startTime = DateTime.Now;
		LoadCSV loadcsv = gameObject.AddComponent<LoadCSV>();
		Dictionary<string, List<string>> data = null;
		// The callback runs before LoadCSV_toDirectory's first yield, so data is already set when
		// the wait ends.
		yield return StartCoroutine(loadcsv.LoadCSV_toDirectory("GameLevel", (csvdata) => {
			data = csvdata;
		}));
		Debug.Log("数据赋值时间:" + (DateTime.Now - startTime).TotalMilliseconds + "ms");
		LoadCSV.QueueMissionReadAndSave(data);
	}

	IEnumerator LoadCSVData_Queue1111()
	{
		DateTime startTime = DateTime.Now;
		LoadCSV loadcsv = gameObject.AddComponent<LoadCSV>();
		Dictionary<string, List<string>> data = null;
		yield return StartCoroutine(loadcsv.LoadCSV_toDirectory(QueueMissionName, (csvdata) => {
			data = csvdata;
		}));
		Debug.Log("数据赋值时间:" + (DateTime.Now - startTime).TotalMilliseconds + "ms");
		LoadCSV.EndLessLevel(data);
	}

	void LoadNEWDAta()
	{
		//加载资源
		DateTime startTime = DateTime.Now;
		Dictionary<string, List<string>> data = null;
		LoadCSV.LoadCSV_immediately(QueueMissionName);
	}


	void LoadLevelData()
	{
		//加载资源
		DateTime startTime = DateTime.Now;
		Dictionary<string, List<string>> data = null;
		LoadCSV.LoadCSVGameLevel_immediately("GameLevel");
	}

	void readTheSongEachLevel()
	{
		//加载资源
		DateTime startTime = DateTime.Now;
		Dictionary<string, List<string>> data = null;
		LoadCSV.LoadCSVSongIDLevel_immediately("SongIDLevel");
	}

	void readBossLevel()
	{
		//加载资源
		DateTime startTime = DateTime.Now;
		Dictionary<string, List<string>> data = null;
		LoadCSV.LoadCSVBossIDLevel_immediately("BossIDLevel");
	}


}
