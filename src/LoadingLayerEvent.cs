/*
 * Runs the start screen. Its boxes pulse between scales 1 and 0.8 without end. The start button
 * leads to the tutorial on the first launch; otherwise it fades this screen out, activates
 * DJandPingPu if needed and fires "JoinStart".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class LoadingLayerEvent : MonoBehaviour {
    public Image[] StartBox;
    public Button StartButton;

    public GameObject TeachCanvas;
    public GameObject LayerCanvas;
    public GameObject BlockLayer;
    public GameObject DJandPingPu;
    
	void Start()
    {
        for (int i = 0; i < StartBox.Length; i++)
        {
            // Passing i%2+1 makes neighbouring boxes start in opposite scale phases.
            RunScaleAction(StartBox[i].gameObject, i%2+1);
        }

        StartButton.onClick.AddListener(() => {
            int isFirstJoinGame = PlayerPrefs.GetInt("isFirstJoinGame", 1);
            if (isFirstJoinGame == 1)
            {
                // The block layer catches clicks while it fades in; the tutorial opens 3 s after
                // the fade ends.
                BlockLayer.GetComponent<Image>().raycastTarget = true;
                BlockLayer.GetComponent<CanvasGroup>().DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Invoke("GoToTeachCanvas", 3);
                });
            }
            else
            {
                GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
                {
                    // Stops the faded screen from catching clicks meant for the layers behind it.
                    GetComponent<CanvasGroup>().blocksRaycasts = false;
                    if (!DJandPingPu.gameObject.activeSelf)
                    {
                        DJandPingPu.gameObject.SetActive(true);
                    }
                    LayerCanvas.GetComponent<Animator>().SetTrigger("JoinStart");
                });
            }
        });
    }
    /// <summary>
    /// Clears and saves the first-launch flag and activates the tutorial. It fades this screen out,
    /// then fades the tutorial in after 0.5 s.
    /// </summary>
    void GoToTeachCanvas() { 
        PlayerPrefs.SetInt("isFirstJoinGame", 0);
        PlayerPrefs.Save();
        TeachCanvas.gameObject.SetActive(true);
        GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
        {
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            TeachCanvas.GetComponent<CanvasGroup>().DOFade(1, 1).SetDelay(0.5f).OnComplete(() =>
            {
            });
        });
    }

    /// <summary>
    /// A value of 1 scales to 1 and 2 scales to 0.8, each over 1 s. The value then flips between 1
    /// and 2 and the method calls itself on completion, so each box alternates without end.
    /// </summary>
    void RunScaleAction(GameObject box, int isLarge) {
        float targetScale = 1;
        if (isLarge == 1)
        {
            targetScale = 1;
        }
        else {
            targetScale = 0.8f;
        }
        isLarge++;
        if (isLarge > 2)
        {
            isLarge = 1;
        }
        box.transform.DOScale(targetScale, 1).SetEase(Ease.Linear).OnComplete(() => {
            RunScaleAction(box, isLarge);
        });
    }
}
