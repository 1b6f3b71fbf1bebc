/*
 * Runs the wait timers for missions and gold rewards from timestamps stored as text. While
 * UserData's mission-begin flag is 1, Update calls BeginTimeToMission about once a second. That
 * method either ends the 8-hour wait and refreshes the combo mission, or writes the hours and
 * minutes left into "leftImage3/Text_3" while a task animation is playing. The static
 * checkTheGoldAward and CheckADAward methods set a reward button's state, gold text, time text and
 * fill ring from an 8-hour and a 5-minute cooldown. Stored times are read with DateTime.Parse,
 * which matches the DateTime.Now.ToString() written when a combo mission starts its wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//管理所有与时间相关的模块
public class GameTimeManager : MonoBehaviour
{

    public DateTime curTime;

    public Animator UiCanvasAnimator;

    void Start()
    {

    }

    /// <summary>
    /// Sums frame time, and Update resets it to 0 once it reaches 1 second; the fraction past one
    /// second is dropped.
    /// </summary>
    float durationtime;
    void TestFunction()
    {

        DateTime idayTime = System.DateTime.Now;
        string sDayTime = idayTime.ToShortDateString();

        // Passing the time through ToString and Parse drops fractions of a second. With the begin
        // time 3 hours ahead, the gap is 3h 0m, which shows as 5 hours and 60 minutes.
        DateTime iBeginTime = System.DateTime.Parse(idayTime.ToString());
        iBeginTime = iBeginTime.AddHours(3);
        SggTimeData leaveTime = getMinutesLeave(iBeginTime, idayTime);
        int curMinutes = 8;
        int curSecond = 60;
        if (leaveTime.minutes > 0)
        {

            curMinutes--;
        }
        curMinutes -= leaveTime.hour;
        curSecond -= leaveTime.minutes;






        int curMissionIndex = MissionManager._CurMissionDatas.Count;

        string taskName = "Task" + (curMissionIndex + 1);
        UnityEngine.GameObject task = UnityEngine.GameObject.Find(taskName);

        if (task != null)
        {
            UnityEngine.Transform textObject = task.transform.Find("Text");
            string thestr = curMinutes + "  Hour\t" + curSecond + "  Min\t";
            textObject.GetComponent<UnityEngine.UI.Text>().text = thestr;

        }

    }


    //任务完成任务计时
    void BeginTimeToMission()
    {
        // Runs once a second while the mission wait is active, and parses the begin time written
        // when a combo mission was completed.
        DateTime idayTime = System.DateTime.Now;
        string sDayTime = idayTime.ToShortDateString();

        String beginTime = UserData.getBeginMissionTime();
        DateTime iBeginTime = System.DateTime.Parse(beginTime);

        if (TimeComplete(idayTime, iBeginTime))
        {
            UserData.setIsMissionBegin(0);
            int curMissionIndex = MissionManager._CurMissionDatas.Count;
            UnityEngine.GameObject leftImage = UnityEngine.GameObject.Find("leftImage3");

            MissionManager.refreshComboMissionFromTime();





            AnimatorStateInfo curAI = UiCanvasAnimator.GetCurrentAnimatorStateInfo(0);
            // && binds tighter than ||, so both alternatives require leftImage; the text reads
            // slot 2, so at least three mission slots must exist.
            if (leftImage != null && curAI.IsName("TaskAnimation") || leftImage != null && curAI.IsName("NOBossTaskAnimation"))
            {
                UnityEngine.Transform textObject = leftImage.transform.Find("Text_3");
                textObject.GetComponent<UnityEngine.UI.Text>().text = MissionManager._CurMissionDatas[2].MissionIntro + "\n获得 " + MissionManager._CurMissionDatas[2].AwardNumber + MissionManager._CurMissionDatas[2].CompleteAward;
            }

        }
        else
        {
            // curMinutes actually counts hours. For example, 2h 15m elapsed gives 8 - 1 - 2 = 5
            // and 60 - 15 = 45, shown as "5 Hour 45 Min".
            SggTimeData leaveTime = getMinutesLeave(iBeginTime, idayTime);
            int curMinutes = 8;
            int curSecond = 60;
            if (leaveTime.minutes > 0)
            {

                curMinutes--;
            }
            curMinutes -= leaveTime.hour;

            // With no whole minute passed the display shows 0 minutes instead of 60.
            if (leaveTime.minutes == 0)
            {
                curSecond = 0;
            }
            else
            {
                curSecond -= leaveTime.minutes;
            }


            UnityEngine.GameObject leftImage = UnityEngine.GameObject.Find("leftImage3");

            AnimatorStateInfo curAI = UiCanvasAnimator.GetCurrentAnimatorStateInfo(0);
            if (leftImage != null && curAI.IsName("TaskAnimation") || leftImage != null && curAI.IsName("NOBossTaskAnimation"))
            {
                UnityEngine.Transform textObject = leftImage.transform.Find("Text_3");
                string thestr = curMinutes + "  Hour\t" + curSecond + "  Min\t";
                textObject.GetComponent<UnityEngine.UI.Text>().text = thestr;

            }
        }

    }

    //返回间隔了多少分钟
    static SggTimeData getMinutesLeave(DateTime DateTime1, DateTime DateTime2)
    {
        string dateDiff = null;
        System.TimeSpan ts1 = new System.TimeSpan(DateTime1.Ticks);
        System.TimeSpan ts2 = new System.TimeSpan(DateTime2.Ticks);
        System.TimeSpan ts = ts1.Subtract(ts2).Duration();


        SggTimeData data = new SggTimeData();
        data.day = ts.Days;
        data.hour = ts.Hours;
        data.minutes = ts.Minutes;
        return data;
    }

    /// <summary>
    /// True once the gap, in either direction, reaches 8 hours. Days is checked first because Hours
    /// only counts the part below a full day, so 1 day 2h has Hours 2.
    /// </summary>
    static bool TimeComplete(DateTime DateTime1, DateTime DateTime2)
    {
        string dateDiff = null;
        System.TimeSpan ts1 = new System.TimeSpan(DateTime1.Ticks);
        System.TimeSpan ts2 = new System.TimeSpan(DateTime2.Ticks);
        System.TimeSpan ts = ts1.Subtract(ts2).Duration();

        System.TimeSpan ts4 = ts2.Subtract(ts1).Duration();

        if (ts.Days >= 1)
        {
            return true;
        }
        if (ts.Hours >= 8)
        {
            return true;
        };

        return false;
    }

    void refreshTimeShow()
    {
        DateTime idayTime = System.DateTime.Now;
        DateTime iBeginTime = new DateTime();
        string sDayTime = idayTime.ToShortDateString();
        string[] sArray = sDayTime.Split(new char[1] { '/' });

        String beginTime = UserData.getBeginMissionTime();
        iBeginTime = System.DateTime.Parse(beginTime);


        if (TimeComplete(idayTime, iBeginTime))
        {

        }

    }

    /// <summary>
    /// The timer only advances while the mission-begin flag is 1; GameOverEvent sets it and
    /// BeginTimeToMission clears it.
    /// </summary>
    void Update()
    {
        if (UserData.getIsMissionBegin() == 1)
        {


            durationtime += Time.deltaTime;
            if (durationtime >= 1)
            {
                durationtime = 0;
                BeginTimeToMission();
            }
        }
    }

    /// <summary>
    /// Updates the timed gold reward button from the last claim time. The per-hour rates are
    /// indexed by club level minus one, so levels 1 to 6 are valid. Nothing is written back to
    /// storage here.
    /// </summary>
    public static void checkTheGoldAward(UnityEngine.GameObject GoldBgGameObject, int hour)
    {

        DateTime idayTime = System.DateTime.Now;
        string sDayTime = idayTime.ToShortDateString();

        String DateTimeKey = UserData.getLastgetGoldAwardTime();
        DateTime iBeginTime = System.DateTime.Parse(DateTimeKey);


        if (TimeComplete(idayTime, iBeginTime))
        {
            int[] GoldCount = new int[] { 300, 360, 420, 480, 600, 660 };
            int shichang = 8;
            int Second = 60;

            int clubLevel = UserData.getClubLevel();
            int leijiGoldNumber = UserData.getLeijiGoldAward();

            // Once 8 hours have passed, the full 8 hours at the level's rate are added to the
            // stored amount; level 2 adds 360 * 8 = 2880.
            leijiGoldNumber += GoldCount[clubLevel - 1] * shichang;






            GoldBgGameObject.GetComponent<Button>().interactable = true;
            GoldBgGameObject.transform.parent.transform.Find("GoldText").GetComponent<Text>().text = leijiGoldNumber + "";
            GoldBgGameObject.transform.parent.transform.Find("TimeText").GetComponent<Text>().text = "获得";

            GoldBgGameObject.transform.parent.transform.Find("yellowhuan").GetComponent<Image>().fillAmount = 1;
        }
        else
        {
            int[] GoldCount = new int[] { 300, 360, 420, 480, 600, 660 };
            SggTimeData leaveTime = getMinutesLeave(iBeginTime, idayTime);
            int shichang = 8;
            int Second = 60;

            int leaveShichang = UserData.getLeijiGoldAward();

            int clubLevel = UserData.getClubLevel();

            // Example: at level 1 with 3h 20m elapsed, 3 * 300 = 900 is added, the button is
            // enabled and the ring fills to 3/8. Under one hour the button stays disabled.
            if (leaveTime.day > 1 || leaveTime.hour >= 8)
            {
                leaveTime.hour = 8;
                leaveShichang += GoldCount[clubLevel - 1] * leaveTime.hour;

                GoldBgGameObject.GetComponent<Button>().interactable = true;
            }
            else if (leaveTime.hour >= 1)
            {
                leaveShichang += GoldCount[clubLevel - 1] * leaveTime.hour;
                GoldBgGameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                GoldBgGameObject.GetComponent<Button>().interactable = false;
            }






            GoldBgGameObject.transform.parent.transform.Find("GoldText").GetComponent<Text>().text = leaveShichang + "";
            SggTimeData needTime = getNeedTimeFromTime(leaveTime);
            string thestr = needTime.hour + "Hour " + needTime.minutes + "Min";
            GoldBgGameObject.transform.parent.transform.Find("TimeText").GetComponent<Text>().text = thestr;

            GoldBgGameObject.transform.parent.transform.Find("yellowhuan").GetComponent<Image>().fillAmount = (float)leaveTime.hour / 8;
        }
    }


    //得到指定时差需要多少分钟
    static SggTimeData getNeedTimeFromTime(SggTimeData DateTime1)
    {
        int curMinutes = 8;
        int curSecond = 0;
        if (DateTime1.minutes > 0)
        {
            curSecond = 60 - DateTime1.minutes;
            curMinutes--;
        }
        else
        {

        }
        curMinutes -= DateTime1.hour;

        SggTimeData needTime = new SggTimeData();
        needTime.day = 0;
        needTime.hour = curMinutes;
        needTime.minutes = curSecond;
        return needTime;
    }

    /// <summary>
    /// True once the two times are at least 5 minutes apart in either direction; the whole gap
    /// counts, so 1 hour 2 minutes is ready too.
    /// </summary>
    static bool TimeCompleteFrom5Min(DateTime DateTime1, DateTime DateTime2)
    {
        string dateDiff = null;
        System.TimeSpan ts1 = new System.TimeSpan(DateTime1.Ticks);
        System.TimeSpan ts2 = new System.TimeSpan(DateTime2.Ticks);
        System.TimeSpan ts = ts1.Subtract(ts2).Duration();

        System.TimeSpan ts4 = ts2.Subtract(ts1).Duration();

        if (ts.Days >= 1)
        {
            return true;
        }
        if (ts.TotalMinutes >= 5)
        {
            return true;
        };

        return false;
    }
    /// <summary>
    /// Updates the ad reward button from the last ad claim time with a 5-minute cooldown; this
    /// version changes only the time text, fill ring and interactable state.
    /// </summary>
    public static void CheckADAward(UnityEngine.GameObject GoldBgGameObject, int hour)
    {

        DateTime idayTime = System.DateTime.Now;
        string sDayTime = idayTime.ToShortDateString();

        String DateTimeKey = UserData.getLastgetGoldADTime();
        DateTime iBeginTime = System.DateTime.Parse(DateTimeKey);


        if (TimeCompleteFrom5Min(idayTime, iBeginTime))
        {
            GoldBgGameObject.GetComponent<Button>().interactable = true;


            GoldBgGameObject.transform.parent.transform.Find("TimeText").GetComponent<Text>().text = "获得";

            GoldBgGameObject.transform.parent.transform.Find("yellowhuan").GetComponent<Image>().fillAmount = 1;
        }
        else
        {
            int[] GoldCount = new int[] { 300, 360, 420, 480, 600, 660 };
            SggTimeData leaveTime = getMinutesLeave(iBeginTime, idayTime);

            // Inside this branch less than 5 minutes have passed. For example, 3 minutes gives a
            // ring fill of 0.6 and the text "2Min ".
            if (leaveTime.day > 1 || leaveTime.minutes >= 5)
            {

                GoldBgGameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                GoldBgGameObject.GetComponent<Button>().interactable = false;
            }


            SggTimeData needTime = getNeedTimeFromMinSec(leaveTime);
            string thestr = needTime.minutes + "Min ";
            GoldBgGameObject.transform.parent.transform.Find("TimeText").GetComponent<Text>().text = thestr;

            GoldBgGameObject.transform.parent.transform.Find("yellowhuan").GetComponent<Image>().fillAmount = (float)leaveTime.minutes / 5;
        }
    }
    //得到指定时差需要多少分钟
    static SggTimeData getNeedTimeFromMinSec(SggTimeData DateTime1)
    {
        int curMinutes = 5;

        curMinutes -= DateTime1.minutes;

        SggTimeData needTime = new SggTimeData();
        needTime.day = 0;
        needTime.minutes = curMinutes;
        return needTime;
    }
}
