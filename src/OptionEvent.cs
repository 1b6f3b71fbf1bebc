/*
 * Wires the option menu's buttons to handlers in Start. Going back tells the InitData on the Main
 * Camera which layer to switch to and fires the canvas's JoinLeave animation trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionEvent : MonoBehaviour
{
    public Button rank;
    public Button share;
    public Button sound;
    public Button Evaluate;
    public Button Back;

    public GameObject UICanvas;
    void Start()
    {
        rank.onClick.AddListener(() => { goRank(); });
        share.onClick.AddListener(() => { goShare(); });
        sound.onClick.AddListener(() => { goSound(); });
        Evaluate.onClick.AddListener(() => { goEvaluate(); });
        Back.onClick.AddListener(() => { goBack(); });
    }

    void goBack()
    {
        string swtichName = "JoinStart";
        GameObject mainCamera = GameObject.Find("Main Camera");
        // A scene object named Main Camera carrying InitData must exist, or Find returns null and
        // this call throws.
        mainCamera.GetComponent<InitData>().changeTheCurLayerType(InitData.swithTheLastUI(swtichName));
        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");
    }

    void goRank()
    {
    }

    void goSound()
    {

    }

    void goShare()
    {

    }

    void goEvaluate()
    {

    }
}
