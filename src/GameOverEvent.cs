/*
 * Builds and drives the end-of-game panel. Start looks up the music manager and game config by
 * object name and wires the panel's buttons, so it must run before initAllText, which reads both.
 * initAllText resets the panel widgets and adds boss and mission gold to this game's gold. It then
 * checks each current mission slot against the final combo and score, credits the player's stored
 * gold, reorders the top-three combo ranks and decides whether to show the level-up prompt. The
 * restart, home and level-up buttons each clear game data and hide the panel through its
 * CanvasGroup. GameOverADward grants a random extra gold reward once per game over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Runtime.InteropServices;

public class GameOverEvent : MonoBehaviour
{
    /// <summary>
    /// Gold choices for the ad reward; GameOverADward picks an index with Random.Range(0, 3), whose
    /// upper bound is exclusive, so each of the three entries can come up.
    /// </summary>
    int[] AwardsGold = new int[] { 200, 500, 1000 };


    //游戏结束处理
    public GameObject UICanvas, SceneObject;
    public NormalGameLogic normalGameLogic;
    public Button AgainButton, BackButton, ShareButton;
    public GameConfig gameconfig;
    public GameObject  musicManager;
    public GameObject daojishi;

    public Image MissionCompleteImage;
    public GameObject LishiMaxConboText;
    /// <summary>
    /// Missions finished in the current game over; initAllText replaces the list each time, so
    /// earlier games never carry over.
    /// </summary>
    List<MissionData> _CompleteMission;
    public Text[] MissionCompleteTexts;
    /// <summary>
    /// Gold earned from the boss and from missions in one game over; zeroed at the start of
    /// initAllText and added into gameconfig.goldnumber near its end.
    /// </summary>
    int getGold;
    public Image completeSongName;
    public Text ComboMission;
    public GameObject completeSongNameReach, ComboMissionReach;

    public GameObject CompleteTip, ComboTip, UnlockSongTip, DontComlete;


    public Button ADdoubleGold;
    public Image AdGoldContent;

    public Text MaxComboTextNumber;
    public Text GoldTextNumber;
    public GameObject ParticleSystem;

    public GameObject NewRecordCanvas;


    /// <summary>
    /// Read only by initAllText, and only counts when the current game type is also the boss type.
    /// </summary>
    public bool isCompleteBoss;

    public Button CompleteBossButton;

    //ClubLevelUp
    public GameObject LevelUp, getSong;

    public GameObject LevelUpText;

    public GameObject GoldTextGameObject;
    int Toucount;

    public Image blockImage;
    public Text PlayerGoldText;

    /// <summary>
    /// Set to true at the end of initAllText, while endGoldGoal takes this game's gold total.
    /// </summary>
    bool isChangePlayerGold;
    float eachDuration;
    float endGoldGoal;
    float GoldTime;
    public GameObject CompleteMissionTextPrefabs;
    public Image MissionImageQian, MissionImageHou;



    static UnityAction cb;
    static Social.ShareBoardDismissDelegate cc;
    static Social.ShareDelegate cd;

    /// <summary>
    /// "__Internal" binds to functions linked into the app binary itself, as Unity requires for
    /// native plugins on iOS builds.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void openGameCenter();

    [DllImport("__Internal")]
    private static extern void gameCenterAuthenticateLocalUser();

    [DllImport("__Internal")]
    private static extern void reportGameCenterScore(string s, int score);

    /// <summary>
    /// Both lookups go by exact object name, so "MusicManager" and "GameData" must be active in the
    /// scene when this runs; each listener is added once per component life.
    /// </summary>
    void Start()
    {

        musicManager = GameObject.Find("MusicManager");

        _CompleteMission = new List<MissionData>();
        gameconfig = GameObject.Find("GameData").GetComponent<GameConfig>();

        AgainButton.onClick.AddListener(() =>
        {
            GoReStart();
        });
        BackButton.onClick.AddListener(() =>
        {
            GoHomePage();
        });
        ShareButton.onClick.AddListener(() =>
        {
            GoShare();
        });




        // Does the same teardown as GoHomePage, but it also stores "JoinChoose" as the last UI,
        // switches the camera's layer type and plays the level-up entry animation instead of the
        // choose animation.
        LevelUp.GetComponent<Button>().onClick.AddListener(() =>
        {
            closeTheEffect();
            normalGameLogic.resetAllData();

            GetComponent<CanvasGroup>().interactable = false;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().alpha = 0;

            SceneObject.SetActive(false);
            UICanvas.SetActive(true);

            UserData.setLastUI("JoinChoose");
            // GameObject.Find sees only active objects, so this lookup has to come after the
            // canvas is activated; the field now points at whatever "UICanvasNew" is.
            UICanvas = GameObject.Find("UICanvasNew");

            GameObject camera = GameObject.Find("Main Camera");

            camera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._ChooseLayer);

            UICanvas.GetComponent<Animator>().SetTrigger("JoinLevelUp");

        });


        // After a boss win AgainButton is hidden, so this is the panel's way out.
        CompleteBossButton.onClick.AddListener(() =>
        {
            GoHomePage();
        });
        ADdoubleGold.onClick.AddListener(() =>
        {

            SDKManager.Instance.GameOverAward();
        });

        // The pulse fades the image to 0.7 over 2 s and back over 2 s, and SetLoops(-1) repeats it
        // forever.
        Sequence tween = DOTween.Sequence();
        tween.Append(CompleteBossButton.GetComponent<Image>().DOFade(0.7f, 2));
        tween.Append(CompleteBossButton.GetComponent<Image>().DOFade(1, 2));
        tween.SetLoops(-1);
    }


    /// <summary>
    /// Maps a boss song id to its gold reward; any id not listed falls through to 500. For example,
    /// 308 returns 4000, and an unknown 999 returns 500.
    /// </summary>
    int getTheBossGold(int id)
    {
        switch (id)
        {
            case 104://琴弦断了
                return 500;
            case 108://生命勋章
                return 600;
            case 204://可能不疼
                return 1000;
            case 208://最后一战
                return 1000;
            case 304://青春卷
                return 2000;
            case 308://闪静夜 盼幻音
                return 4000;
            case 404://愿你归来
                return 2000;
            case 407://圆梦少女
                return 5000;
            case 504://著情鸢
                return 5000;
            case 508://未来切片
                return 8000;
            case 607://樱花圆舞曲
                return 10000;
        }
        return 500;
    }


    /// <summary>
    /// 在这里完成ui初始化
    /// </summary>
    public void initAllText()
    {
        // Refills the panel for one game over. The panel is reused, so every widget is reset
        // first. getGold must be zeroed before the boss and mission rewards are added. Gold is
        // credited before the level-up check so that the new total counts toward it.
        SDKManager.Instance.TableScreenGameOver();

        // Puts the ad button back in its ready state; GameOverADward swaps in the spent sprite and
        // disables the button.
        AdGoldContent.sprite = Resources.Load<Sprite>("NewRes2018_3_1/AD_ran");
        AdGoldContent.SetNativeSize();
        ADdoubleGold.image.sprite = Resources.Load<Sprite>("NewRes2018_3_1/Purple_full");
        ADdoubleGold.image.SetNativeSize();
        ADdoubleGold.interactable = true;


        // The flag is cleared here, so only the game over that directly follows an ad revive
        // reports it.
        if (UserData.getUseAdReBorn())
        {
            UserData.setUseAdReBorn(0);
            SDKManager.Instance.Reborn();
            Debug.Log("通过广告复活的gameover");
        }
        else
        {
            Debug.Log("正常gameover");
        }



        musicManager.GetComponent<AudioSource>().Stop();
        musicManager.GetComponent<MusicManager>().isPauseMusic = true;


        _CompleteMission = new List<MissionData>();

        getGold = 0;
        getSong.transform.DOKill();
        getSong.gameObject.SetActive(false);

        ComboMission.transform.gameObject.SetActive(false);
        completeSongName.transform.gameObject.SetActive(false);

        completeSongNameReach.transform.gameObject.SetActive(false);
        ComboMissionReach.transform.gameObject.SetActive(false);

        // The "not complete" tip is shown by default; the boss, combo and song-unlock mission
        // branches below hide it.
        DontComlete.SetActive(true);
        CompleteTip.SetActive(false);
        ComboTip.SetActive(false);
        UnlockSongTip.SetActive(false);

        AgainButton.gameObject.SetActive(true);
        CompleteBossButton.gameObject.SetActive(false);

        if (gameconfig.CurGameRandomType.Type == ClickGameType._Boss_ && isCompleteBoss)
        {

            CompleteBossButton.gameObject.SetActive(true);

            int curAlbumId = UserData.getCurAlbum();

            string lockNameKey = "isUnlock_" + gameconfig.CurGameRandomType.SongId;
            PlayerPrefs.SetInt(lockNameKey, 1);
            PlayerPrefs.Save();

            // For example, a completed boss with SongId 504 adds 5000 to getGold.
            int bossGold = getTheBossGold(gameconfig.CurGameRandomType.SongId);
            getGold += bossGold;

            musicManager.GetComponent<MusicManager>().refreshTheSongList(curAlbumId);
            AgainButton.gameObject.SetActive(false);
        }
        else
        {

        }


        // Every slot, slot 0 included, is checked from the last one down; an empty list skips the
        // loop.
        for (int i = MissionManager._CurMissionDatas.Count - 1; i >= 0; i--)
        {

            MissionData _data = MissionManager._CurMissionDatas[i];
            switch (_data._MissionType)
            {
                case MissionType._Boss_:
                    if (_data.isComplete)
                    {
                        DontComlete.SetActive(false);
                    }
                    break;
                case MissionType._ClubLevel_:

                    break;
                case MissionType._ComboType_:
                    // CompleteNumber must hold an integer string, or int.Parse throws. Example:
                    // MaxCombo 120 against "100" completes the mission.
                    if (gameconfig.MaxCombo >= int.Parse(_data.CompleteNumber)) //combo
                    {
                        DontComlete.SetActive(false);
                        ComboMission.text = MissionManager._CurMissionDatas[i].CompleteNumber + "";
                        ComboMission.transform.gameObject.SetActive(true);
                        CompleteTip.SetActive(true);
                        ComboTip.SetActive(true);

                        ComboMissionReach.transform.gameObject.SetActive(true);

                        getGold += (int)_data.AwardNumber;
                        _data.isComplete = true;


                        string playerPrefKeyCount = "MissionID_" + MissionManager._CurMissionDatas[i].ID / 1000 + "_key";
                        int playerIsLocked = PlayerPrefs.GetInt(playerPrefKeyCount, 0);
                        PlayerPrefs.SetInt(playerPrefKeyCount, playerIsLocked + 1);


                        _CompleteMission.Add(MissionManager._CurMissionDatas[i]);



                        // The slot gets a _NONE_ mission, which the switch has no case for, so
                        // later passes skip the slot until something else refills it.
                        var placeholder = new MissionData();
                        placeholder.needClubLevel = 0;
                        placeholder._MissionType = MissionType._NONE_;
                        MissionManager._CurMissionDatas[i] = placeholder;






                        // The key uses the 1-based slot number, so slot 0 writes
                        // "LastMissionKey_1". The begin time is stored as DateTime.Now.ToString(),
                        // and GameTimeManager parses it back with DateTime.Parse once the begin
                        // flag is 1.
                        string playerPrefKeyBegin = "LastMissionKey_" + (i + 1);
                        PlayerPrefs.SetInt(playerPrefKeyBegin, -1);
                        PlayerPrefs.Save();
                        UserData.setIsMissionBegin(1);
                        string beginTime = DateTime.Now.ToString();
                        UserData.setBeginMissionTime(beginTime);
                    }
                    break;

                case MissionType._GoalType_:
                    // Compares the final score with the target; on success the slot gets a fresh
                    // MissionData whose intro reads "wait time".
                    if (gameconfig.GameScore >= int.Parse(_data.CompleteNumber))
                    {
                        getGold += (int)_data.AwardNumber;
                        _data.isComplete = true;

                        string playerPrefKeyCount = "MissionID_" + MissionManager._CurMissionDatas[i].ID / 1000 + "_key";
                        int playerIsLocked = PlayerPrefs.GetInt(playerPrefKeyCount, 0);

                        Debug.Log("完成任务" + playerPrefKeyCount + "    " + (playerIsLocked + 1));
                        PlayerPrefs.SetInt(playerPrefKeyCount, playerIsLocked + 1);

                        _CompleteMission.Add(MissionManager._CurMissionDatas[i]);

                        MissionManager._CurMissionDatas[i] = new MissionData()
                        {

                            MissionIntro = "wait time",
                            needClubLevel = 0,
                        };
                    }
                    break;
                case MissionType._NormalMusic_:
                    // isComplete is read here, not set, so this branch only pays out a song
                    // mission already marked complete. It unlocks the song whose id is
                    // CompleteNumber and advances the album's unlock index by one.
                    if (_data.isComplete)
                    {
                        DontComlete.SetActive(false);
                        CompleteTip.SetActive(true);
                        getSong.gameObject.SetActive(true);
                        UnlockSongTip.SetActive(true);

                        getGold += (int)_data.AwardNumber;
                        string playerPrefKey = "isUnlock_" + MissionManager._CurMissionDatas[i].CompleteNumber;
                        PlayerPrefs.SetInt(playerPrefKey, 1);
                        PlayerPrefs.Save();

                        int curAlbumId = UserData.getCurAlbum();
                        int curSongIndex = UserData.getEachAlbumSongClockIndex(curAlbumId);
                        curSongIndex += 1;
                        UserData.setEachAlbumSongClockIndex(curAlbumId, curSongIndex);

                        _CompleteMission.Add(MissionManager._CurMissionDatas[i]);
                        string unlockNumber = MissionManager._CurMissionDatas[i].CompleteNumber + "";
                        // The last two digits pick the song in the album. For example,
                        // CompleteNumber "305" in album 3 gives songIndex 5 and the sprite name
                        // "SongName_3_5_2".
                        int songIndex = int.Parse(unlockNumber) % 100;
                        string interface_name = "SongName_" + curAlbumId + "_" + songIndex + "_2";
                        completeSongName.sprite = UISpriteAltas.LoadSongNameSprite(interface_name);
                        completeSongName.SetNativeSize();
                        completeSongName.transform.gameObject.SetActive(true);

                        completeSongNameReach.transform.gameObject.SetActive(true);

                        musicManager.GetComponent<MusicManager>().refreshTheSongList(curAlbumId);

                        MissionManager.changeNewSongMission();
                    }
                    break;
            }
        }





        // Adds this game's rewards to its gold and then credits the whole amount to the stored
        // player gold. For example, 150 gold from play plus getGold 500 adds 650.
        gameconfig.goldnumber = gameconfig.goldnumber + getGold;
        UserData.setPlayerGold(UserData.getPlayerGold() + gameconfig.goldnumber);

        MaxComboTextNumber.text = gameconfig.MaxCombo + "";
        GoldTextNumber.text = gameconfig.goldnumber + "";

        /// <summary>
        /// 判断最大连击记录
        /// </summary>

        int curCombo = gameconfig.MaxCombo;
        int curIndex = -1;//是否有创造排名的
        // Combo ranks are held in slots 1 to 3; a new combo takes the first rank it beats and each
        // beaten record moves down one rank. curIndex keeps the new combo's slot, used for the
        // "new" marker.
        for (int i = 0; i < 3; i++)
        {
            // Example: stored ranks 300, 200, 100 and combo 250. At i=0 nothing happens. At i=1
            // curIndex becomes 1, rank 2 becomes 250 and curCombo becomes 200. At i=2 rank 3
            // becomes 200 and the old 100 drops out. The trace point is sent once, for the first
            // rank beaten.
            int clubMaxCombo = UserData.getMaxCombo(i + 1);
            if (curCombo > clubMaxCombo)
            {
                if (curIndex == -1)
                {
                    curIndex = i;
                    SDKManager.Instance.PlayerTracePoint(curCombo);
                }
                UserData.setMaxCombo(i + 1, curCombo);
                curCombo = clubMaxCombo;
            }
        }


        /// <summary>
        /// 判断最大连击历史记录的
        /// </summary>
        for (int i = 0; i < 3; i++)
        {
            string rank = "Rank_" + (i + 1);
            int theMaxCombo = UserData.getMaxCombo(i + 1);

            // A stored value of -1 or lower hides the rank row, while 0 is still shown.
            if (theMaxCombo > -1)
            {

                LishiMaxConboText.transform.Find(rank).GetComponent<Text>().text = theMaxCombo + "";
                LishiMaxConboText.transform.Find(rank).transform.gameObject.SetActive(true);

                if (curIndex == i)
                {
                    LishiMaxConboText.transform.Find(rank).transform.Find("new").gameObject.SetActive(true);

                }
                else
                {
                    LishiMaxConboText.transform.Find(rank).transform.Find("new").gameObject.SetActive(false);
                }
            }
            else
            {
                LishiMaxConboText.transform.Find(rank).transform.gameObject.SetActive(false);
            }

        }
        if (curIndex != -1)
        {
            ParticleSystem.gameObject.SetActive(true);
            ParticleSystem.GetComponent<ParticleSystem>().loop = true;
            NewRecordCanvas.gameObject.SetActive(true);
            // Puts the marker beside its rank row: rank 1 gives y 29, rank 2 gives -31 and rank 3
            // gives -91.
            NewRecordCanvas.transform.Find("NewRecord").localPosition = new Vector3(0, 89 - (curIndex + 1) * 60, 0);
            NewRecordCanvas.GetComponent<Animator>().SetTrigger("NewRecrod");

        }





        /// <summary>
        /// 判断升级情况
        /// </summary>
        int[] levelGoldAwardNot = new int[] { 2000, 8000, 20000, 40000, 80000 };
        // The threshold array is indexed by club level minus one, so levels 1 to 5 use it, level 6
        // and above skip the check, and the level must be at least 1. For example, level 2 needs
        // 8000 gold.
        int curClubLevel = UserData.getClubLevel();
        if (curClubLevel >= 6)
        {

        }
        else if (UserData.getPlayerGold() >= levelGoldAwardNot[curClubLevel - 1])
        {
            LevelUp.gameObject.SetActive(true);
            LevelUp.transform.DOKill();
            Sequence tween = DOTween.Sequence();
            tween.Append(LevelUp.GetComponent<Image>().DOFade(0.3f, 2));
            tween.Append(LevelUp.GetComponent<Image>().DOFade(1, 2));
            tween.SetLoops(-1);
            tween.SetTarget(LevelUp.transform);

            LevelUpText.gameObject.SetActive(true);
        }
        else
        {
            LevelUpText.gameObject.SetActive(false);
            LevelUp.gameObject.SetActive(false);
        }


        // The texture counter shows the player's total stored gold, while endGoldGoal holds only
        // this game's gold.
        GoldTextGameObject.GetComponent<ShowTextFromTexture>().istest = true;
        GoldTextGameObject.GetComponent<ShowTextFromTexture>().changeNumber(UserData.getPlayerGold());
        endGoldGoal = gameconfig.goldnumber;
        isChangePlayerGold = true;

        Toucount = 0;

        ADdoubleGold.gameObject.SetActive(true);
    }
    void Update()
    {

    }
    /// <summary>
    /// Clears game data, starts a 3-step countdown and hides the panel. Setting alpha to 0 and
    /// turning off raycast blocking hides the panel while it stays active.
    /// </summary>
    public void GoReStart()
    {
        closeTheEffect();
        //reset 出来后重新开始，相当于全都新鲜的来一遍  
        normalGameLogic.resetAllData();

        daojishi.GetComponent<DaojishiEffect>().newAction(3);

        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GetComponent<CanvasGroup>().alpha = 0;
    }
    void closeTheEffect()
    {
        // A zero-delay Invoke defers the particle shutdown to a later update instead of running it
        // inline.
        Invoke("CloseParticuler", 0);
        NewRecordCanvas.gameObject.SetActive(false);


    }
    void CloseParticuler()
    {
        ParticleSystem.gameObject.SetActive(false);
    }
    /// <summary>
    /// Clears game data, hides the panel and game scene, and plays the canvas's "JoinChoose"
    /// animation.
    /// </summary>
    public void GoHomePage()
    {
        closeTheEffect();

        //reset 出来后重新开始，相当于全都新鲜的来一遍  
        normalGameLogic.resetAllData();


        GetComponent<CanvasGroup>().interactable = false;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GetComponent<CanvasGroup>().alpha = 0;

        SceneObject.SetActive(false);
        UICanvas.SetActive(true);
        UICanvas.GetComponent<Animator>().SetTrigger("JoinChoose");

    }
    public void GoShare()
    {
        // On mobile platforms a bare file name is saved under Application.persistentDataPath,
        // which is the path handed to the share call below.
        ScreenCapture.CaptureScreenshot("Screenshot.png");


        var dismissDelegate = new Social.ShareBoardDismissDelegate(() =>
        {
            Debug.Log("xxxxxx" + "  dismiss");
        });

        // A status code of 200 is logged as success; any other code only builds a local message.
        var shareDelegate = new Social.ShareDelegate((Platform platform, int stCode, string errorMsg) =>
        {

            if (stCode == 200)
            {
                Debug.Log("xxxxxx" + "  share success");
                string result = "success";

                Debug.Log("直接分享");
            }
            else
            {
                string result = "fail" + errorMsg;
            }

        });


        string unityShareURL = string.Format("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}", "YOUR_APP_ID");
        Platform[] possiblePlatforms = { Platform.QQ, Platform.QZONE, Platform.SINA, Platform.WEIXIN, Platform.WEIXIN_CIRCLE, Platform.TWITTER, Platform.FACEBOOK };

        Social.setDismissDelegate(dismissDelegate);

        Social.OpenShareWithImagePath(possiblePlatforms, "DjFybe", Application.persistentDataPath + "/Screenshot.png", "DjFybe", unityShareURL, shareDelegate);

    }

    /// <summary>
    /// Picks one of the three rewards at random, shows its sprite, credits the gold and disables
    /// the button until initAllText resets it. For example, index 1 gives 500 and loads
    /// "NewRes2018_3_1/AD_500".
    /// </summary>
    public void GameOverADward()
    {

        int curIndex = UnityEngine.Random.Range(0, 3);

        int awardGoldNumber = AwardsGold[curIndex];

        string goldInterfaceName = "NewRes2018_3_1/AD_" + awardGoldNumber;

        AdGoldContent.sprite = Resources.Load<Sprite>(goldInterfaceName);
        AdGoldContent.SetNativeSize();

        ADdoubleGold.image.sprite = Resources.Load<Sprite>("NewRes2018_3_1/Purple_null");
        ADdoubleGold.image.SetNativeSize();

        ADdoubleGold.interactable = false;
        UserData.setPlayerGold(UserData.getPlayerGold() + awardGoldNumber);


        GetGoldEffect.CreateGoldEffect(awardGoldNumber, 0, 0);

    }
}
