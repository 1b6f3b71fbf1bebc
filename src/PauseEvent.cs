/*
 * Runs the in-game pause overlay. pauseGame halts the pointer, the countdown sequence and the
 * music, then shows the overlay. The Start-wired buttons return to the start UI, restart, or
 * resume. The overlay is shown or hidden by setting its CanvasGroup's alpha, interactable and
 * raycast blocking together.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseEvent : MonoBehaviour
{
    public NormalGameLogic normalGameLogic;
    public Button Homepage;
    public Button ReStart;
    public Button Continue;
    public GameObject SceneObject;
    public GameObject UICanvas;
    public MusicManager musicmanager;

    public PlayerMove pointer;
    /// <summary>
    /// Set by pauseGame when the pointer was moving, so Continue only restarts movement that was
    /// active before the pause.
    /// </summary>
    bool isStart = false;
    public DaojishiEffect daojishi;

    public GameObject pauseButton;
    void Start()
    {
        // Looked up at Start, replacing any Inspector value, so an object named MusicManager must
        // exist.
        musicmanager = GameObject.Find("MusicManager").GetComponent<MusicManager>();

        Homepage.onClick.AddListener(() =>
        {
            normalGameLogic.resetAllData();
            GetComponent<CanvasGroup>().interactable = false;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().alpha = 0;
            SceneObject.SetActive(false);
            UICanvas.SetActive(true);
            UICanvas.GetComponent<Animator>().SetTrigger("JoinChoose");
            SDKManager.Instance.TableScreenPauseToReturnStart();
        });
        ReStart.onClick.AddListener(() =>
        {
            normalGameLogic.resetAllData();
            daojishi.newAction(3);
            GetComponent<CanvasGroup>().interactable = false;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().alpha = 0;
        });
        Continue.onClick.AddListener(() =>
        {
            // A non-null sequence was paused by pauseGame, so it restarts and the music resumes.
            // Otherwise pauseAction(3) is called instead, and the music is left as is.
            if (daojishi.mySequence != null)
            {
                if (isStart)
                {
                    pointer.moveBegin = true;
                }
                daojishi.mySequence.Restart(true);
                musicmanager.isPauseMusic = false;
                musicmanager.GetComponent<AudioSource>().UnPause();
            }
            else
            {
                daojishi.pauseAction(3);
            }

            GetComponent<CanvasGroup>().interactable = false;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().alpha = 0;
        });
    }

    public void pauseGame()
    {
        pauseButton.gameObject.SetActive(false);
        isStart = false;

        // Only a moving pointer is stopped and flagged; otherwise isStart stays false from the
        // line above.
        if (pointer.moveBegin == true)
        {
            pointer.moveBegin = false;
            isStart = true;
        }
        if (daojishi.mySequence != null)
        {
            daojishi.mySequence.Pause();
        }
        musicmanager.isPauseMusic = true;
        musicmanager.GetComponent<AudioSource>().Pause();
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<CanvasGroup>().alpha = 1;
    }
}
