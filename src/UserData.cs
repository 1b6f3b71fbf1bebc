/*
 * Static accessors over PlayerPrefs for the player's saved progress, gold, album and song choices,
 * mission and reward times, and ad state. Every setter writes and saves at once, and every getter
 * reads with a default that applies until a value is stored. Some keys are built from a rank or
 * album number. Three time getters store the current time on their first read, so later reads
 * return that same moment. setMaxCombo also reports rank 0 combos through Social.ReportScore.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

using UnityEngine.SocialPlatforms;//这个命名空间用来后面登录和上传成绩用

public class UserData : MonoBehaviour
{
    /// <summary>
    /// Defaults to level 1.
    /// </summary>
    public static int getClubLevel()
    {
        int level = PlayerPrefs.GetInt("curClubLevel", 1);
        return level;
    }

    public static void setClubLevel(int level)
    {
        PlayerPrefs.SetInt("curClubLevel", level);
        PlayerPrefs.Save();
    }
    
    public static int getMaxCombo(int rank)
    {
        string tempkey = "MaxCombo_" + rank;
        // -1 means no combo has been saved for this rank, which is distinct from a saved 0.
        int combo = PlayerPrefs.GetInt(tempkey, -1);
        return combo;
    }
    public static void setMaxCombo(int rank, int combo)
    {
        
        // Only rank 0 with a positive combo goes to the "MaxCombo" leaderboard; the local value is
        // saved for every rank either way.
        if (rank == 0 && combo > 0)
        {
            // The callback only logs the result, and the local save below does not wait for it.
            UnityEngine.Social.ReportScore(combo, "MaxCombo", (bool success) => {
                Debug.Log("ReportScore上传Gamecenter回调" + success);
            });
        }

        string tempkey = "MaxCombo_" + rank;
        PlayerPrefs.SetInt(tempkey, combo);
        PlayerPrefs.Save();


    }

    public static int getMaxScore()
    {
        int score = PlayerPrefs.GetInt("MaxScore", 0);
        
        return score;
    }
    public static void setMaxScore(int score)
    {
        PlayerPrefs.SetInt("MaxScore", score);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 任务开始计时的年份
    /// </summary>
    public static int getMissionBeginYear()
    {
        // 0 means no year has been saved yet.
        int year = PlayerPrefs.GetInt("MissionBeginYear", 0);
        return year;
    }
    public static void setMissionBeginYear(int year)
    {
        PlayerPrefs.SetInt("MissionBeginYear", year);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 任务开始计时的月份
    /// </summary>
    public static int getMissionBeginMonth()
    {
        int month = PlayerPrefs.GetInt("MissionBeginMonth", 0);
        return month;
    }
    public static void setMissionBeginMonth(int month)
    {
        PlayerPrefs.SetInt("MissionBeginMonth", month);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 任务开始计时的日期
    /// </summary>
    public static int getMissionBeginDay()
    {
        int day = PlayerPrefs.GetInt("MissionBeginDay", 0);
        return day;
    }
    public static void setMissionBeginDay(int day)
    {
        PlayerPrefs.SetInt("MissionBeginDay", day);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 设置金币
    /// </summary>
    /// <param name="gold"></param>
    public static void setPlayerGold(int gold)
    {
        PlayerPrefs.SetInt("PlayerGold", gold);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 得到金币数
    /// </summary>
    /// <returns></returns>
    public static int getPlayerGold()
    {
        int tempgold = PlayerPrefs.GetInt("PlayerGold", 0);
        return tempgold;
    }
    
    /// <summary>
    /// 危界面管理--记住上一次界面
    /// </summary>
    /// <param name="lastui"></param>
    public static void setLastUI(string lastui)
    {
        PlayerPrefs.SetString("LastUI", lastui);
        PlayerPrefs.Save();
    }
    /// <summary> 
    /// 危界面管理--记住上一次界面
    /// </summary>
    /// <returns></returns>
    public static string getLastUI()
    {
        // Returns "JoinStart" until a screen has been stored.
        string lastui = PlayerPrefs.GetString("LastUI", "JoinStart");
        return lastui;
    }
    
    /// <summary>
    /// 设置任务开始执行的时间
    /// </summary>
    /// <param name="timestr"></param>
    public static void setBeginMissionTime(string timestr)
    {
        PlayerPrefs.SetString("BeginMissionTime", timestr);
        PlayerPrefs.Save();
    }
    public static string getBeginMissionTime()
    {
        // An empty string means unset. The current local time is then saved and returned, so the
        // first read fixes the start time.
        string temptimestr = PlayerPrefs.GetString("BeginMissionTime", string.Empty);
        if (temptimestr == string.Empty)
        {
            // DateTime.Now.ToString uses the current culture's format, so any parsing must use the
            // same culture.
            temptimestr = DateTime.Now.ToString();
            PlayerPrefs.SetString("BeginMissionTime", temptimestr);
            PlayerPrefs.Save();
        }
        return temptimestr;
    }
  
    public static void setIsMissionBegin(int isbegin)
    {
        PlayerPrefs.SetInt("isMissionTimeBegin", isbegin);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 是否已经进入了时间计时
    /// </summary>
    public static int getIsMissionBegin()
    {
        // Stored as an int flag, 0 until set.
        int temptiem = PlayerPrefs.GetInt("isMissionTimeBegin", 0);
        return temptiem;
    }
    
    /// <summary>
    /// 设置每5小时的金币奖励
    /// </summary>
    /// <param name="gold"></param>
    public static void setLeijiGoldAward(int gold)
    {
        PlayerPrefs.SetInt("LeiJiGoldAward", gold);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 得到5小时的金币奖励
    /// </summary>
    /// <returns></returns>
    public static int getLeijiGoldAward()
    {
        int tempgold = PlayerPrefs.GetInt("LeiJiGoldAward", 0);
        return tempgold;
    }

    public static void setLastgetGoldAwardTime(string timestr)
    {
        PlayerPrefs.SetString("LastgetGoldAwardTime", timestr);
        PlayerPrefs.Save();
    }

    public static string getLastgetGoldAwardTime()
    {
        // Same first-read rule as getBeginMissionTime, under its own key.
        string temptimestr = PlayerPrefs.GetString("LastgetGoldAwardTime", string.Empty);
        if (temptimestr == string.Empty)
        {
            temptimestr = DateTime.Now.ToString();
            PlayerPrefs.SetString("LastgetGoldAwardTime", temptimestr);
            PlayerPrefs.Save();
        }
        return temptimestr;
    }

    public static void setCurSongID(int songId)
    {
        PlayerPrefs.SetInt("curSongId", songId);
        PlayerPrefs.Save();
    }
    public static int getCurSongID()
    {
        int songId = PlayerPrefs.GetInt("curSongId", 0);
        return songId;
    }

    public static void setCurAlbum(int album)
    {
        PlayerPrefs.SetInt("CurAlbum", album);
        PlayerPrefs.Save();
    }
    public static int getCurAlbum()
    {
        // Defaults to album 1, matching the 1-based CD numbering.
        int album = PlayerPrefs.GetInt("CurAlbum", 1);
        return album;
    }

    public static void setCurAlbumSongIndex(int songIndex)
    {
        PlayerPrefs.SetInt("CurAlbumSongIndex", songIndex);
        PlayerPrefs.Save();
    }
    public static int getCurAlbumSongIndex()
    {
        int songIndex = PlayerPrefs.GetInt("CurAlbumSongIndex", 0);
        return songIndex;
    }
    public static void setLastChooseSongIndex(int album, int songIndex)
    {
        // One key per album; album 2 uses "LastChooseSongIndex_2".
        string tempkey = "LastChooseSongIndex_" + album;
        PlayerPrefs.SetInt(tempkey, songIndex);
        PlayerPrefs.Save();
    }
    public static int getLastChooseSongIndex(int album)
    {
        string tempkey = "LastChooseSongIndex_" + album;
        int songIndex = PlayerPrefs.GetInt(tempkey, 0);
        return songIndex;
    }
    //每个乐曲的专辑内可以显示的时刻位
    public static void setEachAlbumSongClockIndex(int Album, int clockIndex)
    {
        // Album 3, for example, uses "Album_3_SongClockIndex".
        string tempkey = "Album_" + Album + "_SongClockIndex";
        PlayerPrefs.SetInt(tempkey, clockIndex);
        PlayerPrefs.Save();
    }
    public static int getEachAlbumSongClockIndex(int Album)
    {
        string tempkey = "Album_" + Album + "_SongClockIndex";
        int clockIndex = PlayerPrefs.GetInt(tempkey, 0);
        return clockIndex;
    }
    //每个专辑目前打到第几首了
    public static void setEachAlbumLastSongForID(int Album, int songId)
    {
        string tempkey = "LastSongIDFromAlbum_" + Album;
        PlayerPrefs.SetInt(tempkey, songId);
        PlayerPrefs.Save();
    }
    public static int getEachAlbumLastSongForID(int Album)
    {
        //注意20170720补丁升级用
        string tempkey = "LastSongIDFromAlbum_" + Album;
        // The default song id is the album times 100 plus 1, so album 2 gives 201.
        int tempDefaultValue = (Album*100) + 1;
        int songId = PlayerPrefs.GetInt(tempkey, tempDefaultValue);
        return songId;
    }

    public static void setUseAdReBorn(int bValue)
    {
        // Appending an empty string leaves the key as "UseAdReBorn".
        string tempkey = "UseAdReBorn" + "";
        PlayerPrefs.SetInt(tempkey, bValue);
        PlayerPrefs.Save();
    }
    public static bool getUseAdReBorn()
    {
        string tempkey = "UseAdReBorn" + "";
        int bValue = PlayerPrefs.GetInt(tempkey, 0);
        // Only a stored 1 counts as true; any other value, including the default 0, gives false.
        return (bValue ==1) ? true : false;
    }

    /// <summary>
    /// 上次观看给予奖励的广告时间
    /// </summary>
    /// <param name="timestr"></param>
    public static void setLastgetGoldADTime(string timestr)
    {
        PlayerPrefs.SetString("ADAwardTime", timestr);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 得到上次观看给予奖励的广告时间
    /// </summary>
    /// <returns></returns>
    public static string getLastgetGoldADTime()
    {
        // Same first-read rule as getBeginMissionTime, stored under "ADAwardTime".
        string temptimestr = PlayerPrefs.GetString("ADAwardTime", string.Empty);
        if (temptimestr == string.Empty)
        {
            temptimestr = DateTime.Now.ToString();
            PlayerPrefs.SetString("ADAwardTime", temptimestr);
            PlayerPrefs.Save();
        }
        return temptimestr;
    }

    public static void setLastAdShowType(string type)
    {
        PlayerPrefs.SetString("LastAdShowType", type);
        PlayerPrefs.Save();
    }
    public static string getLastAdShowType()
    {
        // Empty when no ad type has been stored.
        string tempType = PlayerPrefs.GetString("LastAdShowType", string.Empty);
        return tempType;
    }
}
