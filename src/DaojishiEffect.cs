/*
 * Drives a countdown of 3, 2, 1 and then "G" on a UI image, playing one clip from _Clips per step,
 * and then hands control back to the player's movement. It has two separate mechanisms.
 * BeginDaojishi arms a timer that Update advances once per second. newAction and pauseAction
 * instead run a chain of one-second DOTween shake sequences, and each sequence starts the next
 * step from its OnComplete callback. Both paths count an index down past 0 and use it to index
 * _Clips, so _Clips needs entries 0 through 3. The timer path and newAction end in
 * PlayerMove.MoveAction, while pauseAction ends by restoring the pause button and the music.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DaojishiEffect : MonoBehaviour {
    /// <summary>
    /// Seconds since the last timer step; comparing it against time (1) makes the Update path
    /// advance one step per second.
    /// </summary>
    float curtime = 0;
    /// <summary>
    /// Timer step for Update: 3..1 show digits, 0 shows "G", -1 is one extra idle second, and any
    /// value below -1 finishes the countdown.
    /// </summary>
    int index = 3;
    int time = 1;
    /// <summary>
    /// Gates Update; only BeginDaojishi, ChangeTheType and the final reset change it, and the tween
    /// path never reads it.
    /// </summary>
    bool isAction = false;
    public GameObject blockpointer;
    public AudioSource ownSource;
    public AudioClip[] _Clips;
    public GameObject DJandPingPu;
    public Image ownImage;
    /// <summary>
    /// Step for the tween path, lowered by one in each sequence's OnComplete.
    /// </summary>
    int curActionIndex = 0;
    /// <summary>
    /// Holds the running shake so newAction can kill it before starting again.
    /// </summary>
    public Sequence mySequence;
    public GameObject GOgameObjectPrefabs;
    string path = "newres/Game/";
    public GameObject PaseButton;

    /// <summary>
    /// The "number_3" sprite is shown at once, and the first tick one second later reloads it and
    /// plays _Clips[3], so the 3 stays up for about two seconds.
    /// </summary>
    public void BeginDaojishi()
    {
        this.gameObject.SetActive(true);
        index = 3;
        isAction = true;
        curtime = 0;
        ownSource.clip = null;
        this.GetComponent<Image>().sprite = UISpriteAltas.LoadGameSprite("number_3");
        this.GetComponent<Image>().SetNativeSize();
    }
    private void Start()
    {
        mySequence = null;
    }
    public void ChangeTheType(bool _isAction)
    {
        isAction = _isAction;
    }
    /// <summary>
    /// Killing the old sequence first stops two OnComplete chains from both lowering
    /// curActionIndex. Example: newAction(3) shows 3, 2, 1 and "G" one second apart, then calls
    /// goStart after about four seconds.
    /// </summary>
    public void newAction(int index)
    {
        if (mySequence != null)
        {
            mySequence.Kill();
            mySequence = null;
        }

        curActionIndex = index;
        ActionDaojishi();
    }
    /// <summary>
    /// Shows the sprite and clip for curActionIndex, then builds a one-second sequence: six 0.1 s
    /// rotations to 10, -10, 5, -5, 5 and 0 degrees, then a 0.4 s hold at 0.
    /// </summary>
    void ActionDaojishi()
    {
        if (curActionIndex == 0)
        {
            string path = "newres/Game/number_G";
            string spriteName = "number_G";
            ownImage.sprite = UISpriteAltas.LoadGameSprite(spriteName);
            // The "G" sprite sits 150 units left; the digit branch further down moves the image
            // back to the centre.
            this.ownImage.transform.localPosition = new Vector3(-150f, 0, 0);
        }
        else if (curActionIndex == 3)
        {
            this.gameObject.SetActive(true);   
            string path = this.path + "number_" + curActionIndex;
            string spriteName = "number_" + curActionIndex;
            ownImage.sprite = UISpriteAltas.LoadGameSprite(spriteName);

        }
        else
        {
            string path = this.path + "number_" + curActionIndex;
            string spriteName = "number_" + curActionIndex;
            ownImage.sprite = UISpriteAltas.LoadGameSprite(spriteName);
           
        }
        // curActionIndex indexes _Clips directly, so a step outside the array throws here.
        ownSource.clip = this._Clips[curActionIndex];
        ownSource.Play();
       

        this.GetComponent<Image>().SetNativeSize();
        if (curActionIndex == 0)
        {
            
            mySequence = DOTween.Sequence();
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.4f)).
                OnComplete(() =>
                {
                    // Each finished sequence starts the next step; the step after "G" is -1, which
                    // ends the chain.
                    curActionIndex--;
                    if (curActionIndex == -1)
                    {
                        goStart();
                        return;
                    }
                    ActionDaojishi();

                });
        }
        else
        {
            // Clears the left offset that an earlier "G" step may have left.
            ownImage.transform.localPosition = new Vector3(0, 0, 0);
            mySequence = DOTween.Sequence();
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.4f)).
                OnComplete(() =>
                {
                    curActionIndex--;
                    if (curActionIndex == -1)
                    {
                        goStart();
                        return;
                    }
                    ActionDaojishi();

                });
        }
    }
    /// <summary>
    /// Runs the same countdown as newAction but ends in goStartForPauseGame; unlike newAction, it
    /// does not kill mySequence first.
    /// </summary>
    public void pauseAction(int index)
    {
        curActionIndex = index;
        PauseToBegin();
        
    }
    /// <summary>
    /// Mirrors ActionDaojishi step for step, but its callbacks recurse into PauseToBegin so the
    /// chain keeps the resume ending.
    /// </summary>
    public void PauseToBegin()
    {
        if (curActionIndex == 0)
        {
            string path = "newres/Game/number_G";
            string spriteName = "number_G";
            ownImage.sprite = UISpriteAltas.LoadGameSprite(spriteName);
            this.ownImage.transform.localPosition = new Vector3(-150f, 0, 0);
        }
        else if (curActionIndex == 3)
        {
            this.gameObject.SetActive(true);
            string path = this.path + "number_" + curActionIndex;
            string spriteName = "number_" + curActionIndex;
            ownImage.sprite = UISpriteAltas.LoadGameSprite(spriteName);
        }
        else
        {
            string path = this.path + "number_" + curActionIndex;
            string spriteName = "number_" + curActionIndex;
            ownImage.sprite = UISpriteAltas.LoadGameSprite(spriteName);
        }
        ownSource.clip = this._Clips[curActionIndex];
        ownSource.Play();


        this.GetComponent<Image>().SetNativeSize();
        if (curActionIndex == 0)
        {
            mySequence = DOTween.Sequence();
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.4f)).
                OnComplete(() =>
                {
                    curActionIndex--;
                    if (curActionIndex == -1)
                    {
                        goStartForPauseGame();
                        return;
                    }
                    PauseToBegin();

                });
        }
        else
        {
            ownImage.transform.localPosition = new Vector3(0, 0, 0);
            mySequence = DOTween.Sequence();
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, -5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f));
            mySequence.Append(ownImage.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.4f)).
                OnComplete(() =>
                {
                    curActionIndex--;
                    if (curActionIndex == -1)
                    {
                        goStartForPauseGame();
                        return;
                    }
                    PauseToBegin();

                });
        }
    }
    /// <summary>
    /// Resume ending: sets moveBegin on PlayerMove instead of calling MoveAction. It clears
    /// isPauseMusic before unpausing the AudioSource on the object named "MusicManager".
    /// </summary>
    void goStartForPauseGame()
    {
        
        this.gameObject.SetActive(false);
        PaseButton.gameObject.SetActive(true);
        mySequence = null;
        blockpointer.GetComponent<PlayerMove>().moveBegin = true;

        GameObject.Find("MusicManager").GetComponent<MusicManager>().isPauseMusic = false;
        GameObject.Find("MusicManager").GetComponent<AudioSource>().UnPause();
    }
    /// <summary>
    /// Normal ending: clears mySequence, hides the countdown and starts the player's movement.
    /// </summary>
    void goStart()
    {
        Debug.Log("GoStart");
        mySequence = null;
        this.gameObject.SetActive(false);
        blockpointer.GetComponent<PlayerMove>().MoveAction();
        
    }

   

    private void Update()
    {
        if (isAction)//进来倒计时
        {
            // Trace from BeginDaojishi: ticks at 1, 2 and 3 s show 3, 2 and 1; at 4 s "G" plays
            // with _Clips[0]; at 5 s index goes from -1 to -2 with no visible change; the next
            // frame takes the reset branch.
            if (index >= -1)
            {
                
                curtime += Time.deltaTime;
                if (curtime >= time)
                {
                    if (index == -1)
                    {
                        // curtime is not reset here, which does not matter because index -2 sends
                        // the next frame straight to the reset branch.
                        index--;
                        return;
                    }
                    if (index == 0)
                    {
                        string spriteName = "number_G";
                        this.GetComponent<Image>().sprite = UISpriteAltas.LoadGameSprite(spriteName);
                        this.GetComponent<Image>().SetNativeSize();

                        ownSource.clip = this._Clips[index];
                        ownSource.Play();

                        index--;
                        curtime = 0;
                    }
                    else
                    {
                        string spriteName = "number_" + index;
                        this.GetComponent<Image>().sprite = UISpriteAltas.LoadGameSprite(spriteName);
                        this.GetComponent<Image>().SetNativeSize();

                        ownSource.clip = this._Clips[index];
                        ownSource.Play();

                        index--;
                        curtime = 0;
                    }
                }
                

            }
            else
            {
                // Restores the starting values, starts movement and hides the object, which also
                // stops Update until it is enabled again.
                index = 3;
                isAction = false;
                curtime = 0;
                blockpointer.GetComponent<PlayerMove>().MoveAction();
                this.gameObject.SetActive(false);
            }
        }
    }
}
