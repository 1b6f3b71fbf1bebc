/*
 * Keeps three active missions in static slots, drawn from four mission tables loaded from a CSV,
 * and saves each slot's choice in PlayerPrefs so it outlasts a restart. Awake creates the four
 * tables and three slots, loads the CSV, then groups the type 1 rows into per-album buckets by
 * CompleteNumber. Start either draws fresh missions on the first launch or restores the saved
 * ones. The methods below mostly fill slot 0 with a club-level mission from table 2, slot 1 with a
 * song mission from table 1 or 3, and slot 2 with a random row of table 4; initAllData restores
 * the slots and writes them into UI texts. Saved picks live under LastMissionKey_1 to _3, where -1
 * means none, while MissionID_<type>_key holds a row index that this class only reads, defaulting
 * to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Name of the CSV asset that LoadNEWDAta hands to LoadCSV when the component wakes.
    /// </summary>
    public string CSV_Name;
    
    /// <summary>
    /// Four mission tables, where mission type n lives at index n - 1 (addMissionData takes the
    /// 1-based type). The 4 is only a capacity; the lists themselves are added in Awake. Being
    /// static, the tables are shared by the static methods and every instance.
    /// </summary>
    public static List<List<MissionData>> _MissionDatas = new List<List<MissionData>>(4);

    /// <summary>
    /// Song missions of table 1 bucketed by album: a row whose CompleteNumber is 305 goes to bucket
    /// 305 / 100 - 1 = 2, the bucket for album 3. The six buckets are added by initNewSongMission,
    /// and changeNewSongMission indexes them with the current album minus one.
    /// </summary>
    public static List<List<MissionData>> _newSongMissions = new List<List<MissionData>>(6);

    /// <summary>
    /// The three active missions, created as placeholders in Awake so the methods can assign by
    /// slot index 0, 1 or 2 instead of appending. RandomMission is the exception: it appends, and
    /// acts only while fewer than three entries exist.
    /// </summary>
    public static List<MissionData> _CurMissionDatas = new List<MissionData>();
    
    private MissionType[] _MissionType = new MissionType[]{};
    
    
    //设置当前音乐和棚级，根据此选定MissionText以及任务
    public MissionKeyAndCompelte curMusicMission;
    public MissionKeyAndCompelte curClubMission;
    public MissionKeyAndCompelte curGoalMission;
    public MissionKeyAndCompelte curComboMission;

    public static MissionData ClubLevelMission;

    //MissionText数组
    public Text[] _MissionTexts;

    /// <summary>
    /// Builds the album buckets from table 1, which must already be loaded, so Awake calls this
    /// after LoadNEWDAta. A CompleteNumber below 100 or of 700 and above gives an index outside the
    /// six buckets, and a non-numeric one makes int.Parse throw.
    /// </summary>
    void initNewSongMission()
    {
        for (int i = 0; i < 6; i++)
        {
            _newSongMissions.Add(new List<MissionData>());
        }
        for (int i = 0; i < _MissionDatas[0].Count; i++)
        {
            MissionData mdata = _MissionDatas[0][i];
            // Integer division keeps only the hundreds: "207" gives 2, so that row joins bucket 1.
            int _key = int.Parse(mdata.CompleteNumber) / 100;
            if (_newSongMissions[_key - 1] == null)
            {
                _newSongMissions[_key - 1] = new List<MissionData>();
            }
            _newSongMissions[_key - 1].Add(mdata);
        }
    }

    void Awake()
    {
        // Keeps this object across scene loads; Unity runs Awake before Start, so the tables and
        // slots exist when Start reads them.
        DontDestroyOnLoad(gameObject);

        // The four empty tables must exist before loading, since addMissionData indexes them
        // directly rather than growing the outer list.
        for (int i = 0; i < 4; i++)
        {
            List<MissionData> IntiData = new List<MissionData>();

            _MissionDatas.Add(IntiData);

        }

        // Three placeholders, one per slot, so index assignments in the other methods stay in
        // range.
        for (int i = 0; i < 3; i++)
        {
            _CurMissionDatas.Add(default(MissionData));
        }
        // The order matters: loading fills the tables, and only then can initNewSongMission read
        // table 1.
        LoadNEWDAta();
        initNewSongMission();
    }

    /// <summary>
    /// 切换曲库任务
    /// </summary>
    public static void changeNewSongMission()
    {
        // Fills slot 1 with the next song mission of the current album, which is taken as 1-based,
        // and saves its index in the album's bucket under LastMissionKey_2, or -1 once every
        // mission of that album is done.
        string realkey = "LastMissionKey_" + 2;

        int album = UserData.getCurAlbum();
        int isComplete = UserData.getEachAlbumSongClockIndex(album);
        Debug.Log("已经完成的任务是第几个" + album + "    " + (isComplete + 1));
        // Worked case: with 4 rows in album 2's bucket, isComplete 3 picks row 3, while isComplete
        // 4 gives 4 + 1 > 4 and the album-finished placeholder.
        int totalNumber = _newSongMissions[album - 1].Count;

        if (isComplete + 1 > totalNumber)
        {
            // The finished case builds a placeholder of type _NONE_ holding only a text; saving -1
            // below then makes initAllData show just that intro, without award images.
            MissionData _data = new MissionData();
            _data._MissionType = MissionType._NONE_;
            _data.MissionIntro = "The album's ordinary songs \n have been unlocked.";
            _CurMissionDatas[1] = _data;

            Debug.Log(_CurMissionDatas[1].MissionIntro + "\nGet ");
            PlayerPrefs.SetInt(realkey, -1);
            PlayerPrefs.Save();
        }
        else
        {
            _CurMissionDatas[1] = _newSongMissions[album - 1][isComplete];
            // The mission's CompleteNumber, parsed as an int, is passed to
            // MusicManager.initNewSongCache, so it must be numeric.
            MusicManager.initNewSongCache(int.Parse(_CurMissionDatas[1].CompleteNumber));

            Debug.Log(_CurMissionDatas[1].MissionIntro + "\nGet ");
            PlayerPrefs.SetInt(realkey, isComplete);
            PlayerPrefs.Save();
        }

        
        
    }

    void Start()
    {
        // The isFirstHaveMission flag defaults to 1, so only the first launch on a device takes
        // the draw branch; it is cleared and saved before drawing so later launches restore
        // instead.
        int isfirst = PlayerPrefs.GetInt("isFirstHaveMission", 1);
        if (isfirst == 1)
        {
            PlayerPrefs.SetInt("isFirstHaveMission", 0);
            PlayerPrefs.Save();
            // The slots still hold Awake's placeholders here, so NewRandomMissionWithOutScore
            // refills every slot whose needClubLevel reads 0.
            NewRandomMissionWithOutScore();
        }
        else
        {
            // A later launch puts the saved missions back in their slots (the level-up counts slot 0's).
            FirstInitMission();
        }
    }
    
    /// <summary>
    /// 第一次初始化任务，遍历三个任务类型看有无之前数据，有则按数据实例化，无则无任何显示
    /// </summary>
    public static void FirstInitMission()
    {
        // Restores each slot from LastMissionKey_<slot + 1>; a slot without a saved key gets a
        // default entry. Slot 0 ignores the saved index and looks its row up by club level, while
        // slots 1 and 2 use the saved value as a row index of tables 1 and 4.
        for (int i = 0; i < 3; i++)
        {
            string realkey = "LastMissionKey_" + (i + 1);
            int key = PlayerPrefs.GetInt(realkey, -1);
            if (key != -1)//有数据
            {
                switch (i)
                {
                    case 0:
                        int _level = UserData.getClubLevel();

                        //判断目标是否完成
                        if (_level >= 6)
                        {
                            // Clamping writes level 6 back to UserData, so initAllData's level ==
                            // 6 test also matches a level that had gone above 6.
                            _level = 6;
                            UserData.setClubLevel(6);

                            MissionData _data = new MissionData();
                            _data.MissionIntro = "The club is already  Max level.";
                            _CurMissionDatas[0] = _data;
                            // continue applies to the for loop, so the club row search below is
                            // skipped and the slot keeps the max-level text mission.
                            continue;
                        }
                        // Picks the table 2 row whose needClubLevel equals the level and re-saves
                        // its index; with several matches the last wins, and with none the slot
                        // keeps whatever it held before.
                        for (int j = 0; j < _MissionDatas[1].Count; j++)
                        {
                            if (_MissionDatas[1][j].needClubLevel == _level)
                            {
                                _CurMissionDatas[i] = _MissionDatas[1][j];
                                key = j;
                                PlayerPrefs.SetInt(realkey, key);
                                PlayerPrefs.Save();
                            }

                        }
                        break;
                    case 1:
                        // The saved value is used directly as a row index, so it must lie within
                        // table 1 here, or within table 4 for slot 2.
                        _CurMissionDatas[i] = _MissionDatas[0][key];
                        break;
                    case 2:
                        _CurMissionDatas[i] = _MissionDatas[3][key];
                        break;
                }
            }
            else
            {
                _CurMissionDatas[i] = default(MissionData);
            }
        }
    }

    /// <summary>
    /// 升了棚级之后重新生成棚级任务
    /// </summary>
    public static void resetClubMission()
    {
    }
    
    /// <summary>
    /// 检查最后的任务情况，用以继续上次的任务
    /// </summary>
    public static void checkTheMissionLastToContinue()
    {
        // Restores all three slots from their saved keys but, unlike FirstInitMission, leaves a
        // slot untouched when its key is -1.
        for (int i = 0; i < 3; i++)
        {
            string realkey = "LastMissionKey_" + (i + 1);
            int key = PlayerPrefs.GetInt(realkey, -1);
            if (key != -1)//有数据
            {
                // Keys are decoded as type * 1000 + row, both 1-based: 3007 gives type 3 and row
                // 3007 % 3000 = 7, so _MissionDatas[2][6]. A key below 1000 is a plain 0-based row
                // index, as the other methods store it, of the slot's own table (types 2, 1 and 4 for
                // slots 0, 1 and 2), and is put in that form first.
                if (key < 1000)
                {
                    // Worked case: slot 0 with saved row 4 becomes 4 + 2 * 1000 + 1 = 2005, which
                    // decodes below to type 2, row 5, so _MissionDatas[1][4], the same row.
                    key += new int[] { 2, 1, 4 }[i] * 1000 + 1;
                }
                int dataType = key / 1000;
                // Keys of 1000 and above match the IDs RandomMission saves, whose type
                // RandomMission also reads as ID / 1000.
                int dataId = key % (dataType * 1000);
                _CurMissionDatas[i] = _MissionDatas[dataType - 1][dataId - 1];
            }
        }
    }


    /// <summary>
    /// Reloads the slots and writes them into textArray, one Text per slot, so textArray needs at
    /// least three entries. The Text of slot 0 needs a child named CDName, and those of slots 1 and
    /// 2 need children named TextImage and GoldImage, since Transform.Find looks them up by name.
    /// </summary>
    public static void initAllData(Text[] textArray)
    {
        #region MissionText刷新
        FirstInitMission();
        // Runs after FirstInitMission, so slot 1 ends up with the album mission and
        // LastMissionKey_2 with its bucket index or -1, which the slot 1 branch below reads.
        changeNewSongMission();

        for (int i = 0; i < _CurMissionDatas.Count; i++)
        {
            
            if (i == 0)
            {
                int level = UserData.getClubLevel();
                // Level 6 is the cap FirstInitMission stores; at the cap the intro is the
                // max-level text and the CDName image is hidden.
                if (level == 6)
                {
                    textArray[i].text = _CurMissionDatas[i].MissionIntro;
                    textArray[i].transform.Find("CDName").gameObject.SetActive(false);
                }
                else
                {
                    textArray[i].text = _CurMissionDatas[i].MissionIntro + "\n" + "解锁";
                    String name = "newres/ChooseSong/CDName_" + (_CurMissionDatas[i].needClubLevel + 1) + "_2";
                    // The sprite is named after the level the mission unlocks: needClubLevel 2
                    // loads CDName_3_2 through UISpriteAltas; SetNativeSize then resizes the Image
                    // to that sprite.
                    String path = "CDName_" + (_CurMissionDatas[i].needClubLevel + 1) + "_2";
                    textArray[i].transform.Find("CDName").GetComponent<Image>().sprite =UISpriteAltas.LoadChooseSongSprite(path);
                    textArray[i].transform.Find("CDName").GetComponent<Image>().SetNativeSize();
                    textArray[i].transform.Find("CDName").gameObject.SetActive(true);
                }
            }
            else if (i == 1)
            {
                string realKey = "LastMissionKey_" + (i + 1);
                int key = PlayerPrefs.GetInt(realKey, -1);
                // A key of -1 here means changeNewSongMission found the album finished; then only
                // the intro is shown and both award images are hidden.
                if (key != -1)
                {
                    textArray[i].text = _CurMissionDatas[i].MissionIntro + "\n" + "获得" + " ";
                    textArray[i].transform.Find("TextImage").gameObject.SetActive(true);
                    textArray[i].transform.Find("GoldImage").gameObject.SetActive(true);
                    // The award amount, cast to int, goes to the ShowTextFromTexture on TextImage,
                    // which draws the number next to the gold image.
                    textArray[i].transform.Find("TextImage").GetComponent<ShowTextFromTexture>().number = (int)_CurMissionDatas[i].AwardNumber;
                    textArray[i].transform.Find("TextImage").GetComponent<ShowTextFromTexture>().istest = true;
                }
                else
                {
                    textArray[i].text = _CurMissionDatas[i].MissionIntro;
                    textArray[i].transform.Find("TextImage").gameObject.SetActive(false);
                    textArray[i].transform.Find("GoldImage").gameObject.SetActive(false);
                }
            }
            else
            {
                // Slot 2 reads its own key, LastMissionKey_3; without one the images are hidden,
                // but the text keeps whatever it showed before.
                string realKey = "LastMissionKey_" + (i + 1);
                int key = PlayerPrefs.GetInt(realKey, -1);
                if (key != -1)
                {
                    textArray[i].text = _CurMissionDatas[i].MissionIntro + "\n" + "获得" + " ";
                    textArray[i].transform.Find("TextImage").gameObject.SetActive(true);
                    textArray[i].transform.Find("GoldImage").gameObject.SetActive(true);
                    textArray[i].transform.Find("TextImage").GetComponent<ShowTextFromTexture>().number = (int)_CurMissionDatas[i].AwardNumber;
                    textArray[i].transform.Find("TextImage").GetComponent<ShowTextFromTexture>().istest = true;
                }
                else
                {
                    textArray[i].transform.Find("TextImage").gameObject.SetActive(false);
                    textArray[i].transform.Find("GoldImage").gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 读表得到数据
    /// </summary>
    void LoadNEWDAta()
    {
        Dictionary<string, List<string>> loadedCsv = null;
        // Awake expects the tables filled when this returns, since initNewSongMission reads table
        // 1 right after it.
        LoadCSV.LoadCSV_immediatelyToMission(CSV_Name);
    }

    public static void addMissionData(int index, MissionData data)
    {
        // index is the 1-based mission type, 1 to 4; any other value falls outside the four tables
        // Awake creates. Rows keep the order of the calls, and randomKey and
        // InitMissionToMissionLayer read table order as ascending needClubLevel.
        _MissionDatas[index - 1].Add(data);
    }

    //初始化MissionText(已无用，改为INitAllData)
    List<MissionData> InitMissionToMissionLayer()
    {
        List<MissionData> _datalist = new List<MissionData>();
        // Puts in slot 0 the first row of table 2 whose needClubLevel is not below the club level,
        // assuming rows ascend; the returned list stays empty. Example: rows needing 1, 2 and 3
        // with level 3 give ifNull 2, the row needing 3.
        int level = UserData.getClubLevel();
        int ifNull = 0;

        //初始化棚级任务
        for (int i = 0; i < _MissionDatas[1].Count; i++)
        {
            if (level > _MissionDatas[1][i].needClubLevel)
            {
                ifNull++;
            }
            else
            {
                break;
            }
        }
        _CurMissionDatas[0] = _MissionDatas[1][ifNull];

        return _datalist;
    }

    //排序方式类 直接创建一个方法
    private static int SortCompare(RandomMissionData AF1, RandomMissionData AF2)
    {
        // Orders by ratio, highest first: 1.0 against 0.3 yields -1, so 1.0 sorts ahead; equal
        // ratios give 0 and keep no set order.
        float age1 = AF1.ratio;
        float age2 = AF2.ratio;
        int result = 0;
        if (age1 > age2)
        {
            result = -1;
        }
        else if (age1 < age2)
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// 概率签定，按概率随不同的任务
    /// </summary>
    /// <param name="needrand">需要随几个</param>
    /// <param name="_IDs">端口list（编号id和概率）</param>
    /// <returns></returns>
    static List<RandomMissionData> randomNumber(int needrand, List<RandomMissionData> _IDs)
    {
        // Walks the candidates in list order and keeps each with a chance equal to its ratio;
        // Random.value can reach 1, so a ratio of 1 is always kept. Picks keep list order, and a
        // needrand of 0 or less returns an empty list.
        List<RandomMissionData> _newlist = new List<RandomMissionData>();
        for (int i = 0; i < _IDs.Count; i++)
        {
            // The count is checked at the top of each pass, so the loop ends on the pass after the
            // last needed pick.
            if (needrand <= 0)
            {
                return _newlist;
            }

            float rval = UnityEngine.Random.value;

            if (rval <= _IDs[i].ratio)
            {
                needrand--;
                _newlist.Add(_IDs[i]);
            }
            else
            {
                // When exactly needrand candidates remain after this one, all of them are taken to
                // reach the count. That does not promise the count: with needrand 2 and two
                // candidates, a miss on the first leaves one, so at most one comes back.
                if (_IDs.Count - 1 - i == needrand)
                {
                    for (int j = i + 1; j < _IDs.Count; j++)
                    {
                        _newlist.Add(_IDs[j]);
                    }
                    break;
                }
                else
                {
                    continue;
                }
            }
            
        }
        return _newlist;
    }

    /// <summary>
    /// 随数据
    /// </summary>
    /// <param name="_TargeDatas">目标数据</param>
    /// <param name="key">上一个随机key</param>
    /// <returns></returns>
    static int randomKey(List<MissionData> _TargeDatas, int key = -1)
    {
        // Draws a row index among the leading rows of _TargeDatas that the club level allows.
        // Counting stops at the first row needing a higher level, so rows must ascend by
        // needClubLevel: levels 1, 1, 2, 4 with club level 2 give celigi 3 and an index from 0 to
        // 2.
        int clubLevel = UserData.getClubLevel();
        int celigi = 0;
        for (int i = 0; i < _TargeDatas.Count; i++)
        {
            if (_TargeDatas[i].needClubLevel <= clubLevel)
            {
                celigi = i + 1;
            }
            else
            {
                celigi = i;
                break;
            }
        }
        // The int overload of Random.Range excludes its upper bound; with celigi 0 it returns 0.
        int rkey = UnityEngine.Random.Range(0, celigi);
        // The retry only stops once an index other than key comes up; with a single row to draw
        // from, that row is kept.
        while (rkey == key && celigi > 1)
        {
            rkey = UnityEngine.Random.Range(0, celigi);
        }
        return rkey;
    }

    /// <summary>
    /// 重置任务（已无用，改用RandomMissionWithOutScore）
    /// </summary>
    public static void refreshAllMission()
    {
        // Refills all three slots without calling PlayerPrefs.Save: slot 0 from table 1 at
        // MissionID_1_key, slot 1 a random allowed row of table 3 and slot 2 one of table 4, each
        // avoiding that slot's last saved row when another is allowed.
        for (int i = 0; i < 3; i++)
        {
            switch (i)
            {
                case 0:
                    
                    int missionType = 1;
                    string realkey = "MissionID_" + missionType + "_key";
                    int _key = PlayerPrefs.GetInt(realkey, 0);
                    MissionData _cdata = _MissionDatas[missionType - 1][_key];
                     _CurMissionDatas[i] = _cdata;

                    string realCunKey = "LastMissionKey_" + (i + 1);
                    PlayerPrefs.SetInt(realCunKey, _key);
                    break;
                case 1:
                    int missionType2 = 3;
                    string realCunKey2 = "LastMissionKey_" + (i + 1);
                    int lastKey2 = PlayerPrefs.GetInt(realCunKey2, 0);
                    int _key2 = randomKey(_MissionDatas[missionType2 - 1], lastKey2);
                    _CurMissionDatas[i] = _MissionDatas[missionType2 - 1][_key2];
                    MusicManager.initNewSongCache(int.Parse(_CurMissionDatas[i].CompleteNumber));
                    
                    PlayerPrefs.SetInt(realCunKey2, _key2);
                    break;
                case 2:                    
                    int missionType3 = 4;
                    string realCunKey3 = "LastMissionKey_" + (i + 1);
                    int lastKey3 = PlayerPrefs.GetInt(realCunKey3, 0);
                    int _key3 = randomKey(_MissionDatas[missionType3 - 1], lastKey3);
                    _CurMissionDatas[i] = _MissionDatas[missionType3 - 1][_key3];

                    PlayerPrefs.SetInt(realCunKey3, _key3);
                    break;
            }
        }
    }

    /// <summary>
    /// 重置任务不带分数设定（从Musicscenecontroller跳转过来）
    /// </summary>
    public static void refreshAllMissionWithOutScore()
    {
        // Only slot 2 is redrawn, from table 4 and avoiding its last row; slots 0 and 1 stay as
        // they are, and PlayerPrefs.Save is not called.
        for (int i = 0; i < 3; i++)
        {
            switch (i)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    int missionType3 = 4;
                    string realCunKey3 = "LastMissionKey_" + (i + 1);
                    int lastKey3 = PlayerPrefs.GetInt(realCunKey3, 0);
                
                    int _key3 = randomKey(_MissionDatas[missionType3 - 1], lastKey3);

                    _CurMissionDatas[i] = _MissionDatas[missionType3 - 1][_key3];
                    PlayerPrefs.SetInt(realCunKey3, _key3);
                    break;
            }
        }
    }

    /// <summary>
    /// 生成一个新的任务（无分数）
    /// </summary>
    public static void NewRandomMission()
    {
        for (int i = 0; i < 3; i++)
        {
            // Only slots whose mission has needClubLevel 0 are refilled; a slot holding a mission
            // with a higher needClubLevel is kept. Slot 0 takes table 2 at MissionID_2_key, slot 1
            // a random table 3 row and slot 2 a random table 4 row.
            if (_CurMissionDatas[i].needClubLevel == 0)
            {
                switch (i)
                {
                    case 0:
                        string realCunKey1 = "LastMissionKey_" + (i + 1);
                        int missionType1 = 2;
                        string realkey1 = "MissionID_" + missionType1 + "_key";
                        int _key1 = PlayerPrefs.GetInt(realkey1, 0);
                        MissionData _cdata1 = _MissionDatas[missionType1 - 1][_key1];
                        _CurMissionDatas[i] = _cdata1;

                        PlayerPrefs.SetInt(realCunKey1, _key1);
                        break;
                    case 1:
                        int missionType2 = 3;
                        string realCunKey2 = "LastMissionKey_" + (i + 1);
                        int lastKey2 = PlayerPrefs.GetInt(realCunKey2, 0);
                        int _key2 = randomKey(_MissionDatas[missionType2 - 1], lastKey2);
                        _CurMissionDatas[i] = _MissionDatas[missionType2 - 1][_key2];
                        MusicManager.initNewSongCache(int.Parse(_CurMissionDatas[i].CompleteNumber));

                        PlayerPrefs.SetInt(realCunKey2, _key2);
                        break;
                    case 2:
                        int missionType3 = 4;
                        string realCunKey3 = "LastMissionKey_" + (i + 1);
                        int lastKey3 = PlayerPrefs.GetInt(realCunKey3, 0);

                        int _key3 = randomKey(_MissionDatas[missionType3 - 1], lastKey3);
                        _CurMissionDatas[i] = _MissionDatas[missionType3 - 1][_key3];
                        PlayerPrefs.SetInt(realCunKey3, _key3);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 首次进入阶段，三个生成任务为：：1、拿分2、曲库 3、历史分数
    /// </summary>
    public static void CreateNewMission()
    {
        // Fills all three slots unconditionally: slot 0 from table 2 and slot 1 from table 1, both
        // at their MissionID_<type>_key index, and slot 2 from table 4 at random. PlayerPrefs.Save
        // is not called.
        for (int i = 0; i < 3; i++)
        {
            switch (i)
            {
                case 0:
                    int missionType1 = 2;
                    string realkey1 = "MissionID_" + missionType1 + "_key";
                    int _key1 = PlayerPrefs.GetInt(realkey1, 0);
                    MissionData _cdata1 = _MissionDatas[missionType1 - 1][_key1];
                    _CurMissionDatas[i] = _cdata1;

                    string realCunKey1 = "LastMissionKey_" + (i + 1);
                    PlayerPrefs.SetInt(realCunKey1, _key1);
                    break;
                case 1:
                    string realCunKey2 = "LastMissionKey_" + (i + 1);
                    int missionType2 = 1;
                    string realkey2 = "MissionID_" + missionType2 + "_key";
                    int _key2 = PlayerPrefs.GetInt(realkey2, 0);
                    MissionData _cdata2 = _MissionDatas[missionType2 - 1][_key2];
                    _CurMissionDatas[i] = _cdata2;
                    MusicManager.initNewSongCache(int.Parse(_cdata2.CompleteNumber));

                    PlayerPrefs.SetInt(realCunKey2, _key2);
                    break;
                case 2:
               int missionType3 = 4;
                    string realCunKey3 = "LastMissionKey_" + (i + 1);
                    int lastKey3 = PlayerPrefs.GetInt(realCunKey3, 0);
                
                    int _key3 = randomKey(_MissionDatas[missionType3 - 1], lastKey3);
                    _CurMissionDatas[i] = _MissionDatas[missionType3 - 1][_key3];
                    PlayerPrefs.SetInt(realCunKey3, _key3);
                    break;
            }
        }
    }

    /// <summary>
    /// 生成一个新的任务（无分数）
    /// </summary>
    public static void NewRandomMissionWithOutScore()
    {
        for (int i = 0; i < 3; i++)
        {
            // Same refill rule as NewRandomMission, but slot 1 goes through changeNewSongMission,
            // so it follows the current album, and each change is saved at once.
            if (_CurMissionDatas[i].needClubLevel == 0)
            {
                string realkey;
                switch (i)
                {
                    case 0:
                        string realCunKey1 = "LastMissionKey_" + (i + 1);
                        int missionType1 = 2;
                        realkey = "MissionID_" + missionType1 + "_key";
                        int _key1 = PlayerPrefs.GetInt(realkey, 0);
                        MissionData _cdata1 = _MissionDatas[missionType1 - 1][_key1];
                        _CurMissionDatas[i] = _cdata1;

                        PlayerPrefs.SetInt(realCunKey1, _key1);
                        PlayerPrefs.Save();
                        break;
                    case 1:
                        changeNewSongMission();
                        break;
                    case 2:
                        int missionType3 = 4;
                        string realCunKey3 = "LastMissionKey_" + (i + 1);
                        int lastKey3 = PlayerPrefs.GetInt(realCunKey3, 0);

                        int _key3 = randomKey(_MissionDatas[missionType3 - 1], lastKey3);
                        _CurMissionDatas[i] = _MissionDatas[missionType3 - 1][_key3];
                        PlayerPrefs.SetInt(realCunKey3, _key3);
                        PlayerPrefs.Save();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 更新full combo任务（用时更新）
    /// </summary>
    public static void refreshComboMissionFromTime()
    {
        // Redraws slot 2 from table 4, avoiding the row saved under LastMissionKey_3 when another
        // is allowed, and saves the new row index.
        int missionType3 = 4;
        string realCunKey3 = "LastMissionKey_" + 3;
        int lastKey3 = PlayerPrefs.GetInt(realCunKey3, 0);

        int _key3 = randomKey(_MissionDatas[missionType3 - 1], lastKey3);
        _CurMissionDatas[2] = _MissionDatas[missionType3 - 1][_key3];
        PlayerPrefs.SetInt(realCunKey3, _key3);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 随机生成任务
    /// </summary>
    /// <param name="refreshNumber">重置项（如果默认为0则根据剩余任务相应重置，如果为几则重置几个任务）</param>
    public static void RandomMission(int refreshNumber = 0)
    {
        // Appends missions until three are held, so with three entries already in _CurMissionDatas
        // it does nothing.
        if (_CurMissionDatas.Count == 3)
        {
            return;
        }
        //建立一个key，ratio的列表
        List<RandomMissionData> randomlist = new List<RandomMissionData>();

        // Candidate mission types with their chance of being drawn in randomNumber; type 2, the
        // club table, has ratio 1.
        RandomMissionData _r1 = new RandomMissionData();
        _r1.key = 1;
        _r1.ratio = .3f;

        RandomMissionData _r2 = new RandomMissionData();
        _r2.key = 2;
        _r2.ratio = 1f;

        RandomMissionData _r3 = new RandomMissionData();
        _r3.key = 3;
        _r3.ratio = .4f;

        RandomMissionData _r4 = new RandomMissionData();
        _r4.key = 4;
        _r4.ratio = .3f;

        randomlist.Add(_r1);
        randomlist.Add(_r2);
        randomlist.Add(_r3);
        randomlist.Add(_r4);

        //去掉已有任务类型的key
        for (int i = 0; i < _CurMissionDatas.Count; i++)
        {
            for (int j = randomlist.Count - 1; j >= 0; j--)
            {
                // Drops the candidate whose key equals a held mission's ID / 1000, so ID 3012
                // drops type 3; the break removes at most one candidate per held mission.
                if (_CurMissionDatas[i].ID / 1000 == randomlist[j].key)
                {
                    randomlist.Remove(randomlist[j]);
                    break;
                }
            }
        }

        //如果没有棚级任务则开始按算法随机
        bool isContainClub = false;
        for (int i = 0; i < _CurMissionDatas.Count; i++)
        {
            if (_CurMissionDatas[i]._MissionType == MissionType._ClubLevel_)
            {
                isContainClub = true;
                break;
            }
        }

        if (isContainClub)
        {
            int needNumber;//需要的数字
            // refreshNumber 0 means fill up to three: with one mission held, 3 - 1 = 2 are drawn;
            // any other value is passed to randomNumber as the count.
            if (refreshNumber == 0)
            {
                needNumber = 3 - _CurMissionDatas.Count;
            }
            else
            {
                needNumber = refreshNumber;
            }
            List<RandomMissionData> rs = randomNumber(needNumber, randomlist);
            for (int i = 0; i < rs.Count; i++)
            {
                int _key = 0;
                if (rs[i].key == 4)
                {
                    // Type 4 gets a random row over the whole table, since the int Range excludes
                    // the count and CeilToInt leaves an int unchanged; other types use their
                    // MissionID_<type>_key index.
                    _key = Mathf.CeilToInt(UnityEngine.Random.Range(0, _MissionDatas[rs[i].key - 1].Count));
                }
                else
                {
                    string realkey;
                    realkey = "MissionID_" + rs[i].key + "_key";
                    _key = PlayerPrefs.GetInt(realkey, 0);
                }


                MissionData _cdata = _MissionDatas[rs[i].key - 1][_key];

                string realCunKey = "LastMissionKey_" + (_CurMissionDatas.Count + 1);
                // The next slot number is the held count plus one, and the row's ID rather than
                // its index is saved there; checkTheMissionLastToContinue decodes keys of 1000 and
                // above as type * 1000 + row. No PlayerPrefs.Save follows.
                PlayerPrefs.SetInt(realCunKey, _cdata.ID);

                _CurMissionDatas.Add(_cdata);
                // Only normal music missions hand their CompleteNumber, parsed as an int, to
                // MusicManager.initNewSongCache.
                if (_cdata._MissionType == MissionType._NormalMusic_)
                {
                    MusicManager.initNewSongCache(int.Parse(_cdata.CompleteNumber));
                }

            }
        }
        else
        {
            int clubLevel = UserData.getClubLevel();
            // When the club level is past the last row of table 2, which is taken as the highest,
            // no club mission is left and the draw runs as in the branch above.
            if (clubLevel > _MissionDatas[1].ToList().Last().needClubLevel)//生成新任务（如果棚级已到顶转为一般任务
            {
                int refreve;
                if (refreshNumber == 0)
                {
                    refreve = 3 - _CurMissionDatas.Count;
                }
                else
                {
                    refreve = refreshNumber;
                }
                List<RandomMissionData> rs = randomNumber(refreve, randomlist);
                for (int i = 0; i < rs.Count; i++)
                {
                    int _key = 0;
                    if (rs[i].key == 4)
                    {
                        _key = Mathf.CeilToInt(UnityEngine.Random.Range(0, _MissionDatas[rs[i].key - 1].Count));
                    }
                    else
                    {
                        string realkey;
                        realkey = "MissionID_" + rs[i].key + "_key";
                        _key = PlayerPrefs.GetInt(realkey, 0);
                    }
                    MissionData _cdata = _MissionDatas[rs[i].key - 1][_key];

                    string realCunKey = "LastMissionKey_" + (_CurMissionDatas.Count + 1);
                    PlayerPrefs.SetInt(realCunKey, _cdata.ID);

                    _CurMissionDatas.Add(_cdata);
                    if (_cdata._MissionType == MissionType._NormalMusic_)
                    {
                        MusicManager.initNewSongCache(int.Parse(_cdata.CompleteNumber));
                    }
                }
            }
            else
            {
                // Otherwise every table 2 row needing exactly the current club level is appended,
                // each taking the next slot key.
                for (int i = 0; i < _MissionDatas[1].Count; i++)
                {
                    if (clubLevel == _MissionDatas[1][i].needClubLevel)
                    {
                        MissionData data = _MissionDatas[1][i];
                        string realCunKey = "LastMissionKey_" + (_CurMissionDatas.Count + 1);
                        PlayerPrefs.SetInt(realCunKey, data.ID);

                        _CurMissionDatas.Add(data);
                    }
                }

                // Candidates with ratio 1 are removed so the club type is not drawn again; the
                // count below is taken after the club rows were appended.
                for (int i = 0; i < randomlist.Count; i++)
                {
                    if (randomlist[i].ratio == 1)
                    {
                        randomlist.Remove(randomlist[i]);
                    }
                }

                int refreve;
                if (refreshNumber == 0)
                {
                    refreve = 3 - _CurMissionDatas.Count;
                }
                else
                {
                    refreve = refreshNumber;
                }
                List<RandomMissionData> rs = randomNumber(refreve, randomlist);
                for (int i = 0; i < rs.Count; i++)
                {
                    int _key = 0;
                    if (rs[i].key == 4)
                    {
                        _key = Mathf.CeilToInt(UnityEngine.Random.Range(0, _MissionDatas[rs[i].key - 1].Count));
                    }
                    else
                    {
                        string realkey;
                        realkey = "MissionID_" + rs[i].key + "_key";
                        _key = PlayerPrefs.GetInt(realkey, 0);
                    }
                    MissionData _cdata = _MissionDatas[rs[i].key - 1][_key];

                    string realCunKey = "LastMissionKey_" + (_CurMissionDatas.Count + 1);
                    PlayerPrefs.SetInt(realCunKey, _cdata.ID);

                    _CurMissionDatas.Add(_cdata);
                    if (_cdata._MissionType == MissionType._NormalMusic_)
                    {
                        MusicManager.initNewSongCache(int.Parse(_cdata.CompleteNumber));
                    }
                }
            }
        }
    }

    




    /// <summary>
    /// Returns the text from the first "(" through the first ")", both included: "Combo(12)x" gives
    /// begin 5, end 8 and length 4, so "(12)". Unless a ")" follows the first "(", Substring throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    static string getTheMissionChangeKey(string ChangeStr)
    {
        int beginkey = ChangeStr.IndexOf("(");
        int endkey = ChangeStr.IndexOf(")");
        string str = ChangeStr.Substring(beginkey, endkey + 1 - beginkey);
        return str;
    }  

    void Update()
    {

    }
}
