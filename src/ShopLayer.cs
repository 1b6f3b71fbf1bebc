/*
 * Drives the shop screen. The back button returns to the UI that UserData recorded as the last one
 * and fires the canvas's JoinLeave animation trigger. The content buttons slide in or out with
 * random staggered tweens. A purchase sends a prefixed product id to a native BuyProduct call, and
 * ProvideContent turns a returned id into gold added to UserData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Runtime.InteropServices;

public class ShopLayer : MonoBehaviour

{
    public Button[] ContentButtons;
    public Button GetGoldButton;
    public Button BackButton;
    public Button ADbutton;
    public GameObject UICanvas;

    public int temptest = 0;

    public GameObject GoalBgGameObject;
    private float m_time = 60f;

    /// <summary>
    /// These externs bind to functions linked into the native player build through the "__Internal"
    /// library name.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void TestGetString();
    [DllImport("__Internal")]
    private static extern bool IsProductAvailable();
    [DllImport("__Internal")]
    private static extern void BuyProduct(string s);
    // Use this for initialization
    void Start()
    {
        BackButton.onClick.AddListener(() => {
            this.goBack();
        });
        GetGoldButton.onClick.AddListener(() => {
        });
        ADbutton.onClick.AddListener(() => {
        });
    }

    private void goBack(){
        string lastUI = UserData.getLastUI();
        GameObject.Find("Main Camera").GetComponent<InitData>().changeTheCurLayerType(InitData.swithTheLastUI(lastUI));

        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");
    }

    public void randomMoveForContent() {
        for (int i = 0; i < ContentButtons.Length; i++) {
            Button one = ContentButtons[i];
            // Random.value lies in [0, 1], so delaySteps is 0 to 5 and each button waits 0 to 0.5
            // s in 0.1 s steps before moving.
            int delaySteps = Mathf.FloorToInt(5.0f * UnityEngine.Random.value);
            float delay = delaySteps * 0.1f;
            one.transform.DOLocalMoveX(20.5f,1.15f).SetEase(Ease.OutBack).SetDelay(delay);
        }
    }

    public void randomMoveForContentReverse()
    {
        for (int i = 0; i < ContentButtons.Length; i++)
        {
            Button one = ContentButtons[i];
            int delaySteps = Mathf.FloorToInt(5.0f * UnityEngine.Random.value);
            float delay = delaySteps * 0.1f;
            // This is the same staggered tween as randomMoveForContent, but towards x = 1089
            // instead of 20.5.
            one.transform.DOLocalMoveX(1089f, 1.15f).SetEase(Ease.OutBack).SetDelay(delay);
        }
    }

    public void initAllData() {
        // This resets the timer to its starting 60 seconds and then runs one Update pass directly.
        m_time = 60f;
        Update();
    }

    // Update is called once per frame
    void Update () {
    }

    public void BuyProductOwn(string s) {
        // For example, "30" from ShopItem is sent to the native side as "djfybe_30".
        string ss = "djfybe_" + s;
        BuyProduct(ss);

    }

    void IOSToU(string s)
    {
        Debug.Log("[LPL-----MsgFrom ios]" + s);
    }

    void ShowProductList(string s)
    {

    }

    void ProvideContent(string s)
    {
        Debug.Log("[MsgFrom ios]proivideContent : " + s);
        int gold = 0;
        // The ids map as follows: djfybe_12 gives 8000 gold, djfybe_30 gives 20000 and djfybe_68
        // gives 50000. Any other id leaves gold at 0, so the stored total is written back
        // unchanged.
        if (s == "djfybe_12")
        {
            gold = 8000;
        }
        else if (s == "djfybe_30")
        {
            gold = 20000;
        }
        else if (s == "djfybe_68")
        {
            gold = 50000;
        }
        UserData.setPlayerGold(UserData.getPlayerGold() + gold);

    }
}
