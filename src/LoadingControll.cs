/*
 * Waits 8 s, fades this loading screen out over 1 s, hides it and shows MainCanvas. It then opens
 * the tutorial on the first launch or fires "JoinStart" on the layer animator.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingControll : MonoBehaviour {
    public GameObject MainCanvas;
    public Animator LayerAnimator;
    public TeachControll TeachCanvas;
    
    public CanvasGroup canvas;
	void Start () {
        DOVirtual.DelayedCall(8f, () =>
        {
            canvas.DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                this.gameObject.SetActive(false);
                MainCanvas.gameObject.SetActive(true);
                // The flag defaults to 1, so a fresh install counts as a first launch.
                int isFirstJoinGame = PlayerPrefs.GetInt("isFirstJoinGame", 1);
                if (isFirstJoinGame == 1)
                {
                    Invoke("GoToTeachCanvas", 0);
                }
                else {
                    LayerAnimator.SetTrigger("JoinStart");
                }
            });
        });
    }

    /// <summary>
    /// Clears and saves the flag so the tutorial opens only once, resets it through
    /// resetAllThings(1) and fades it in after 0.5 s.
    /// </summary>
    void GoToTeachCanvas() {
        PlayerPrefs.SetInt("isFirstJoinGame", 0);
        PlayerPrefs.Save();
        TeachCanvas.GetComponent<TeachControll>().changeCancel(false);
        TeachCanvas.GetComponent<TeachControll>().resetAllThings(1);
        TeachCanvas.gameObject.SetActive(true);
        TeachCanvas.GetComponent<CanvasGroup>().DOFade(1, 1).SetDelay(0.5f).OnComplete(() =>
        {
        }); ;
    }
}
