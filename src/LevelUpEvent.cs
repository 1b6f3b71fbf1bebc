/*
 * Runs the club upgrade panel. Start sets up a looping pulse on the upgrade button and the click
 * handlers, clamps a stored level of 6 or more back to 6, and draws the panel through initText. An
 * upgrade pays the cost for the current level from UserData gold, stores the next level, redraws,
 * and advances a mission counter in PlayerPrefs. Both navigation handlers pass the next layer to
 * InitData on "Main Camera" and fire "JoinLeave" on the UI canvas animator.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class LevelUpEvent : MonoBehaviour {
    public GameObject UICanvas;
    public Button BackButton;
    public Button DownShopButton;
    public Button LevelUpClub;
    public Image curLevelText;
    public Text needGoldText;
    public GameObject curGoldText;
    public Button GoShop;

    public GameObject LevelParticle;
    public GameObject completeMission;
    public Text MissionText;
    public Image blocklayer;
    public bool isTouch;

    public int temptest;

    public GameObject GoalBgGameObject;

    float m_time = 60; // 剩余时间

    private void Start()
    {
        // One pulse is a 1.2 s linear shrink to 0.9 and 1.2 s back to 1, so a cycle takes 2.4 s;
        // SetLoops(-1) repeats it without end.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(LevelUpClub.transform.DOScale(new Vector3(0.9f, 0.9f, 1), 1.2f).SetEase(Ease.Linear));
        mySequence.Append(LevelUpClub.transform.DOScale(new Vector3(1, 1, 1), 1.2f));
        mySequence.SetLoops(-1);
        mySequence.Play();

        BackButton.GetComponent<Button>().onClick.AddListener(() => {
            backEvent();
        });
        GoalBgGameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            getGoldFromTime();
        });

        DownShopButton.GetComponent<Button>().onClick.AddListener(() => {
            goShop();
        });

        LevelUpClub.GetComponent<Button>().onClick.AddListener(() => {
            GoLevelUpTheDJ();
        });



        int curlevel = UserData.getClubLevel();
        if (curlevel >= 6)
        {
            UserData.setClubLevel(6);
            LevelUpClub.interactable = false;
        }

        GoShop.onClick.AddListener(() => { goShop(); });
        initText();
    }

    void goShop() { 
    
        UserData.setLastUI("JoinLevelUp");
        // Replaces the inspector reference with the object named "UICanvasNew", so backEvent later
        // triggers that canvas too.
        UICanvas = GameObject.Find("UICanvasNew");
        GameObject mainCamera = GameObject.Find("Main Camera");
        mainCamera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._ShopLayer_);
        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");
    }
    void getGoldFromTime() { 
        SDKManager.Instance.OfflineGold();
    }
    void GoLevelUpTheDJ()
    {
        int curlevel = UserData.getClubLevel();
        if (curlevel >= 6)
        {
            UserData.setClubLevel(6);
            LevelUpClub.interactable = false;
            return;
        }
        int curGoldNumber = UserData.getPlayerGold();
        int clubLevel = UserData.getClubLevel();
        int[] _levelAmount = { 0, 20, 50, 100, 200, 300 };
        int[] _upgradeCostGold = {  2000, 8000, 20000, 40000, 80000 };
        // The cost is indexed by level minus one. At level 1 with 2500 gold the cost is 2000,
        // which leaves 500 gold and level 2. At level 5 the cost is 80000 and the level becomes 6.
        // With too little gold the method returns and nothing changes.
        if (curGoldNumber >= _upgradeCostGold[clubLevel-1])
        {
            curGoldNumber -= _upgradeCostGold[clubLevel - 1];
            UserData.setPlayerGold(curGoldNumber);
            clubLevel += 1;
            if (clubLevel >= 6)
            {
                clubLevel = 6;
            }
            UserData.setClubLevel(clubLevel);
            initText();

            LevelParticle.gameObject.SetActive(true);
            DOVirtual.DelayedCall(1f, () =>
            {
                LevelParticle.gameObject.SetActive(false);
            });
        }
        else {
            return;
        }

        //检查是否完成任务
        #region
        string curKey = "MissionID_" + (MissionManager._CurMissionDatas[0].ID / 1000) + "_key";
        int missionRow = PlayerPrefs.GetInt(curKey, 0);
        Debug.Log("完成任务" + curKey + "    " + (missionRow + 1));
        PlayerPrefs.SetInt(curKey, missionRow + 1);
        MissionManager.resetClubMission();
#endregion
    }

    void blockChange() {
        isTouch = true;
    }
    /// <summary>
    /// Hides the mission panel only after blockChange has set isTouch; initAllData clears the flag
    /// again.
    /// </summary>
    public void blocktouch() {
        if (isTouch)
        {
            completeMission.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the stored level to the display: sprite "needgold_" plus the level (level 3 loads
    /// "needgold_3"), the gold counter and the button state. At level 6 the button is disabled.
    /// Below 6 it stays clickable but is drawn at 0.7 alpha when gold is short, for example level 3
    /// with 15000 gold against a cost of 20000.
    /// </summary>
    void initText() {
        int curlevel = UserData.getClubLevel();
        int[] _levelAmount = { 0, 20, 50, 100, 200, 300 };
        int[] _upgradeCostGold = { 2000, 8000, 20000, 40000, 80000 };
        string txtPath = "needgold_" + curlevel;
        string tempstr = "newres/LevelUp/needgold_" + curlevel;
        curLevelText.sprite = UISpriteAltas.LoadLevelUpSprite(txtPath);
        curLevelText.SetNativeSize();
        curGoldText.GetComponent<ShowTextFromTexture>().changeNumber(UserData.getPlayerGold());

        int curgold = UserData.getPlayerGold();
        if (curlevel == 6)
        {
            LevelUpClub.interactable = false;
        }
        else {
            if (curgold < _upgradeCostGold[curlevel - 1])
            {
                LevelUpClub.image.color = new Color(1, 1, 1, 0.7f);
            }
            else
            {
                LevelUpClub.image.color = new Color(1, 1, 1, 1f);
            }
            LevelUpClub.interactable = true;
        }
    }

    void backEvent() {
        string curName = "JoinChoose";
        GameObject mainCamera = GameObject.Find("Main Camera");
        mainCamera.GetComponent<InitData>().changeTheCurLayerType(InitData.swithTheLastUI(curName));
        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");
    }

    void rankEvent() { 
        
    }

    public void initAllData() {
        isTouch = false;
        m_time = 60;
        initText();
    }

    void Update() {
    }

    /// <summary>
    /// Adds 500 gold through UserData and plays the gold effect for that amount.
    /// </summary>
    public void GetAdAwardCallback()
    {
        int costGold = UserData.getPlayerGold();
        costGold += 500;
        UserData.setPlayerGold(costGold);
        GetGoldEffect.CreateGoldEffect(500, 0, 0);
    }
}
