/*
 * Animation event relay for the shop. It forwards move calls to ShopLayer, toggles BlockImage
 * raycasting, and returns to the start layer by hiding itself and triggering UICanvas.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
public class AnimationCallbackToMoveContent : MonoBehaviour
{
    public ShopLayer layer;
    public Image BlockImage;

    public void playMoveCallBack()
    {
        layer.randomMoveForContent();
    }
    public void playMoveCallBackReverse()
    {
        layer.randomMoveForContentReverse();
    }

    /// <summary>
    /// Each call flips raycastTarget, so calls must come in pairs to leave blocking where it
    /// started.
    /// </summary>
    public void BLockLayerCallBack()
    {
        BlockImage.raycastTarget = !BlockImage.raycastTarget;
    }
    public void JoinTheStartLayer()
    {
        this.gameObject.transform.gameObject.SetActive(false);
        GameObject Ui_Canvas = GameObject.Find("UICanvas");
        StartSceneActionCallBack startcallback = Ui_Canvas.GetComponent<StartSceneActionCallBack>();
        startcallback.ownType = TransType._StartLayer;
        Ui_Canvas.transform.Find("BlockLayer").GetComponent<Image>().raycastTarget = true;
        Ui_Canvas.GetComponent<Animator>().SetTrigger("StartLayer");
    }
}
