using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On "UICanvas". Callers set ownType, block input through BlockLayer and fire "StartLayer";
/// that animation ends in StartLayerCallBack.
/// </summary>
public class StartSceneActionCallBack : MonoBehaviour
{
    public TransType ownType;

    public void StartLayerCallBack()
    {
        if (ownType == TransType._StartLayer)
        {
            GameObject.Find("UICanvasNew").GetComponent<Animator>().SetTrigger("JoinStart");
        }
        transform.Find("BlockLayer").GetComponent<Image>().raycastTarget = false;
    }
}
