/*
 * Two callbacks: one flips whether BlockImage catches raycasts, and the other hides this object
 * and hands control back to the UICanvas start layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveCallBack : MonoBehaviour
{
    public  Image BlockImage;

    public  void BlockCallBack()
    {
        BlockImage.raycastTarget = !BlockImage.raycastTarget;
    }
    public void JoinTheStartLayer()
    {
        this.gameObject.transform.gameObject.SetActive(false);
        GameObject Ui_Canvas = GameObject.Find("UICanvas");
        StartSceneActionCallBack startcallback = Ui_Canvas.GetComponent<StartSceneActionCallBack>();
        startcallback.ownType = TransType._StartLayer;
        // BlockLayer is set to catch pointer raycasts before the StartLayer trigger fires, so
        // input stays blocked while the transition plays.
        Ui_Canvas.transform.Find("BlockLayer").GetComponent<Image>().raycastTarget = true;
        Ui_Canvas.GetComponent<Animator>().SetTrigger("StartLayer");
    }
}
