/*
 * Holds a run's score, combo, gold and life on a component kept across scene loads, next to static
 * tables of level, endless and song data that are filled through the add methods and searched by
 * song ID. Time and speed curves share one formula, Xishu^line * Jishu^2 / KKKK rounded to one
 * decimal, in a shallow and a deep variant, and speed is 750 divided by that time. Start builds
 * the five endless levels. Counter methods push new values to UI objects found by name, and
 * resetAllData clears the counters but leaves the static tables alone.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameConfig : MonoBehaviour
{
    public static GameConfig instance;
    public int GameLevel = 1;


    /// <summary>
    /// Static lists are shared by every instance and survive resetAllData; the add methods append
    /// without checking for duplicates.
    /// </summary>
    public static List<LevelData> _LevelDatas = new List<LevelData>();

    public static List<EndlessLevel> _EndlessLevels = new List<EndlessLevel>();
    public static List<BaseEndlessData> _BaseEndlessDatas = new List<BaseEndlessData>();
    public int GameScore;
    public int GameCombo;
    public int MaxCombo;

    public int curTouchCount;

    public static List<SongIdAndEachLevel> _EachSOngIdAndEachLevels = new List<SongIdAndEachLevel>();

    public static List<SongIdAndEachLevel> _BossSongIDAndEachLevels = new List<SongIdAndEachLevel>();

    public UnityEngine.UI.Text GoldText;
    public int goldnumber; //当前金币数量
    public int curPlayerLife = 0; //当前血
    public Image LifeImage; //血量image
    public GameRandomType CurGameRandomType;

    private static float ShallowKKKK = 4.0f;
    private static float DeepKKKK = 4.0f;

    private static float ShallowXishu = 0.983f;
    private static float DeepXishu = 0.987f;


    private static float ShallowJishu = 3.6f;
    private static float DeepJishu = 3.2f;
    public int blockPointerSize = 25;

    private Text curScoreText;
    private ComboControl comboControl;

    private float[] _ClubAdd = new[] { 0, 0.2f, 0.5f, 1f, 2f, 3f };
    private int perfectRatio = 2;

    public static void addBaseEndlessData(BaseEndlessData data)
    {
        _BaseEndlessDatas.Add(data);
    }

    public static void addEachSOngIdAndEachLevels(SongIdAndEachLevel data)
    {
        _EachSOngIdAndEachLevels.Add(data);
    }

    public static void addBossSongIdAndEachLevels(SongIdAndEachLevel data)
    {
        _BossSongIDAndEachLevels.Add(data);
    }

    public void addLife(int life)
    {
        curPlayerLife += life;

        if (LifeImage == null)
        {
            LifeImage = GameObject.Find("LifeImage").GetComponent<UnityEngine.UI.Image>();
        }

        if (curPlayerLife == 1)
        {
            LifeImage.color = Color.red;
        }
        else
        {
            LifeImage.color = Color.white;
        }
    }

    /// <summary>
    /// Album is 1-based, so only 1 to 6 are valid; 0 or 7 throws IndexOutOfRangeException. For
    /// example, Album 4 returns 7.
    /// </summary>
    public static int getSongNumberFromAlbum(int Album)
    {
        int[] songNumbers = new[] { 8, 8, 8, 7, 8, 7 };
        return songNumbers[Album - 1];
    }

    /// <summary>
    /// This is a linear scan that returns the first entry with a matching ID, so later duplicates
    /// are never reached. With no match it returns a newly constructed instance rather than null.
    /// </summary>
    public static SongIdAndEachLevel getTheSongLevelDataFromSongID(int ID)
    {
        for (int i = 0; i < _EachSOngIdAndEachLevels.Count; i++)
        {
            SongIdAndEachLevel s = _EachSOngIdAndEachLevels[i];

            if (s.ID == ID)
            {
                return s;
            }
        }

        return new SongIdAndEachLevel();
    }

    public static SongIdAndEachLevel getBossLevelFromSongID(int ID)
    {
        for (int i = 0; i < _BossSongIDAndEachLevels.Count; i++)
        {
            SongIdAndEachLevel s = _BossSongIDAndEachLevels[i];

            if (s.ID == ID)
            {
                return s;
            }
        }

        return new SongIdAndEachLevel();
    }


    public static void addLevelData(LevelData data)
    {
        _LevelDatas.Add(data);
    }

    public static float getTheShallowTime(int line)
    {
        float result = Mathf.Pow(ShallowXishu, line) * ShallowJishu * ShallowJishu / ShallowKKKK;

        double tempResult = Math.Round(result, 1, MidpointRounding.AwayFromZero);


        return (float)tempResult;
    }


    public static float getTheDeepTime(int line)
    {
        float result = Mathf.Pow(DeepXishu, line) * DeepJishu * DeepJishu / DeepKKKK;

        double tempResult = Math.Round(result, 1, MidpointRounding.AwayFromZero);


        return (float)tempResult;
    }

    /// <summary>
    /// Any ID not listed falls through to 1, the same value as 104.
    /// </summary>
    public static float getBossStartSpeed(int id)
    {
        switch (id)
        {
            case 104:
                return 1;
            case 108:
                return 5;

            case 204:
                return 10;
            case 208:
                return 15;
            case 304:
                return 15;
            case 308:
                return 20;
            case 404:
                return 20;
            case 407:
                return 25;
            case 504:
                return 25;
            case 508:
                return 30;
            case 607:
                return 35;
        }

        return 1;
    }


    public static float getTheShallowSpeed(int line)
    {
        if (line >= 60)
            line = 60;

        float result = Mathf.Pow(ShallowXishu, line) * ShallowJishu *ShallowJishu / ShallowKKKK;

        double tempResult = Math.Round(result, 1, MidpointRounding.AwayFromZero);


        return (float)(750 / tempResult);
    }


    public static float getTheDeepSpeed(int line)
    {
        if (line >= 60)
            line = 60;
        float result = Mathf.Pow(DeepXishu, line) * DeepJishu * DeepJishu / DeepKKKK;

        double tempResult = Math.Round(result, 1, MidpointRounding.AwayFromZero);


        return (float)(750 / tempResult);
    }


    public static int refreshTheSpeed(int line, float percent)
    {
        if (line >= 20)
            line = 20;
        float curspeed = getTheShallowSpeed(line);

        float differrent = 1000;
        int tempReturn = 0;
        for (int i = 0; i < 20; i++)
        {
            float tempspeed = getTheShallowSpeed(i + 1);

            if (differrent > Mathf.Abs(tempspeed - curspeed * (1f - percent)))
            {
                differrent = Mathf.Abs(tempspeed - curspeed * (1 - percent));
                tempReturn = i + 1;
            }
        }

        Debug.Log("linespeed==" + curspeed);
        Debug.Log("returnline==" + tempReturn);

        return tempReturn;
    }


    void Start()
    {
        // Keeps this object, and its run counters, alive through scene changes.
        DontDestroyOnLoad(this.gameObject);
        CurGameRandomType = new GameRandomType();
        CurGameRandomType.Type = ClickGameType._NormalEndLess_;
        CurGameRandomType.SongId = UserData.getCurSongID();


        // Each Start call appends these five levels to the static list, so the list grows by five
        // every time a GameConfig starts.
        EndlessLevel oneLevel = new EndlessLevel();
        oneLevel.levelNo = 1;
        oneLevel.ShallowMin = 50;
        oneLevel.ShallowRange = new Vector2(50, 60);
        oneLevel.ShallowMax = 60;
        oneLevel.DeepMin = 30;
        oneLevel.DeepRange = new Vector2(40, 50);
        oneLevel.DeepMax = 40;
        oneLevel.ComboRadio = 0.3f;


        EndlessLevel oneLevel1 = new EndlessLevel();
        oneLevel1.levelNo = 2;
        oneLevel1.ShallowMin = 40;
        oneLevel1.ShallowRange = new Vector2(50, 70);
        oneLevel1.ShallowMax = 50;
        oneLevel1.DeepMin = 30;
        oneLevel1.DeepRange = new Vector2(30, 50);
        oneLevel1.DeepMax = 40;
        oneLevel1.ComboRadio = 0.3f;

        EndlessLevel oneLevel2 = new EndlessLevel();
        oneLevel2.levelNo = 3;
        oneLevel2.ShallowMin = 30;
        oneLevel2.ShallowRange = new Vector2(50, 70);
        oneLevel2.ShallowMax = 40;
        oneLevel2.DeepMin = 20;
        oneLevel2.DeepRange = new Vector2(30, 50);
        oneLevel2.DeepMax = 30;
        oneLevel2.ComboRadio = 0.4f;

        EndlessLevel oneLevel3 = new EndlessLevel();
        oneLevel3.levelNo = 4;
        oneLevel3.ShallowMin = 20;
        oneLevel3.ShallowRange = new Vector2(50, 60);
        oneLevel3.ShallowMax = 30;
        oneLevel3.DeepMin = 10;
        oneLevel3.DeepRange = new Vector2(40, 50);
        oneLevel3.DeepMax = 30;
        oneLevel3.ComboRadio = 0.5f;

        EndlessLevel oneLevel4 = new EndlessLevel();
        oneLevel4.levelNo = 5;
        oneLevel4.ShallowMin = 10;
        oneLevel4.ShallowRange = new Vector2(50, 60);
        oneLevel4.ShallowMax = 20;
        oneLevel4.DeepMin = 10;
        oneLevel4.DeepRange = new Vector2(40, 50);
        oneLevel4.DeepMax = 20;
        oneLevel4.ComboRadio = 0.6f;

        _EndlessLevels.Add(oneLevel);
        _EndlessLevels.Add(oneLevel1);
        _EndlessLevels.Add(oneLevel2);
        _EndlessLevels.Add(oneLevel3);
        _EndlessLevels.Add(oneLevel4);
    }


    public void addSpecialScore(float time, float line)
    {
        GameScore += Mathf.FloorToInt(time * GameLevel * 100 * line);
        // Scale is reset and running tweens are killed first, so a new pulse starts from normal
        // size even when the previous one was cut off.
        curScoreText.transform.localScale = new Vector3(1f, 1f, 1f);
        curScoreText.transform.DOKill();

        var mySequence = DOTween.Sequence();
        mySequence.Append(curScoreText.DOText(GameScore.ToString(), 0.2f));
        // Inserting at 0 runs the 0.2 s scale-up together with the 0.2 s text count. The
        // scale-down is started from OnComplete, so it runs outside the sequence.
        mySequence.Insert(0f,
            curScoreText.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                curScoreText.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(Ease.Linear);
            }));
    }


    /// <summary>
    /// Only the ShowTextFromTexture under UICanvas/TextImage is updated here; GoldText is not
    /// touched.
    /// </summary>
    public void addGold(int number)
    {
        goldnumber += number;
        GameObject.Find("UICanvas").transform.Find("TextImage").GetComponent<ShowTextFromTexture>().istest = true;
        GameObject.Find("UICanvas").transform.Find("TextImage").GetComponent<ShowTextFromTexture>().number = goldnumber;
    }


    public void addScore(LineType linetype, int line, bool isPerfect, int lastscore = 0)
    {
        int level = UserData.getClubLevel();
        if (linetype == LineType._gold_)
        {
            int gold = Mathf.CeilToInt(line * level / 5f);
            addGold(gold);
        }
    }

    /// <summary>
    /// A negative value can lower the combo, but it is clamped at 0 before it is shown and before
    /// MaxCombo is compared, so MaxCombo only ever grows.
    /// </summary>
    public int addCombo(int value)
    {
        GameCombo += value;

        if (GameCombo <= 0)
            GameCombo = 0;

        if (comboControl == null)
        {
            comboControl = GameObject.Find("ShakeCanvas").GetComponent<ComboControl>();
        }

        comboControl.changeTheCombo(GameCombo);

        if (GameCombo > MaxCombo)
            MaxCombo = GameCombo;
        return GameCombo;
    }

    public int getCombo()
    {
        return GameCombo >= 0 ? GameCombo : 0;
    }

    /// <summary>
    /// Clears only the per-run counters and their UI text. Static tables and CurGameRandomType keep
    /// their values. The Unity bool checks also skip references to destroyed objects.
    /// </summary>
    public void resetAllData()
    {
        MaxCombo = 0;
        goldnumber = 0;
        curPlayerLife = 0;
        GameLevel = 1;
        GameScore = 0;
        blockPointerSize = 25;
        GameCombo = 0;
        MaxCombo = 0;
        curTouchCount = 0;
        if (comboControl)
        {
            comboControl.resetAllData();
        }

        if (curScoreText != null)
        {
            curScoreText.text = "0";
        }

        if (GoldText)
        {
            GoldText.text = "0";
        }

        if (LifeImage)
        {
            LifeImage.color = Color.white;
        }
    }

    /// <summary>
    /// Unlike addCombo, this hides the combo display instead of sending it the new value, and it
    /// leaves MaxCombo unchanged.
    /// </summary>
    public void resetCombo()
    {
        this.GameCombo = 0;
        if (comboControl == null)
        {
            comboControl = GameObject.Find("ShakeCanvas").GetComponent<ComboControl>();
        }

        comboControl.HideCombo();
    }
}
