/*
 * Drives a pointer that moves left across a row of deep and shallow colour blocks, and judges
 * taps, combos, perfect lines and failure. Update moves the pointer each frame by a step that
 * depends on whether checkTheDeepOrShallow finds it over a deep block, and ends the line when a
 * shallow stretch is left without a tap. normalTouch handles each tap: it rejects taps over deep
 * blocks, stacks onto an existing touch block or creates a new one through NormalGameLogic, and
 * updates combo, score and effects. When the pointer passes the left edge, changeToNextLineData
 * resets per-line state and raises the speed level. GameOver sends failures either to a one-time
 * reborn screen or to the game-over canvas.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds the pointer's movement state, its per-line flags and its UI references. Start finds
/// several scene objects by name, and resetAllData reads gameconfig, so those lookups must succeed
/// first.
/// </summary>
public class PlayerMove : MonoBehaviour {
    /// <summary>
    /// Set back to -1 at the start of each line and on reset.
    /// </summary>
    public int curCheckIndexDeepColorBlock = -1;
    /// <summary>
    /// shallowspeed and deepspeed are loaded from GameConfig for the level in curlineindex. Update
    /// moves the pointer by speed/60 each frame.
    /// </summary>
    public float shallowspeed;
    public float deepspeed;
    private float speedtime;
    /// <summary>
    /// Seconds since movement began on the current line. Update holds the pointer still until this
    /// passes 0.1.
    /// </summary>
    private float waittime;
    /// <summary>
    /// Width of the pointer, taken from GameConfig.blockPointerSize. It widens deep blocks in the
    /// tap test and moves the line's end point.
    /// </summary>
    public float pointerSize;
    //声明游戏配置类
    private GameConfig gameconfig; 
    private NormalGameLogic gameLogic;
    //声明底层颜色块1类
    private BaseColorBlock firstimage;
    /// <summary>
    /// True while the pointer is moving. MoveAction toggles it, and GameOver clears it when the
    /// reborn screen opens.
    /// </summary>
    public bool moveBegin;
    /// <summary>
    /// Whether the pointer was over a deep block last frame. Update compares it with the current
    /// test to find the frame where the pointer crosses between deep and shallow.
    /// </summary>
    private bool isdeep=true;
    /// <summary>
    /// Set by an accepted tap during the current shallow stretch. If the pointer leaves that
    /// stretch, or reaches the end of the line, while this is still false, the line fails.
    /// </summary>
    private bool istouch;
    /// <summary>
    /// Once a game-over path sets this, Update does nothing and normalTouch ignores taps until
    /// resetAllData clears it.
    /// </summary>
    private bool isover;
    public int curLifeNumber;
    public GameObject ComboPerfectText;
    public GameObject musicManager;
    /// <summary>
    /// Result of checkTheDeepOrShallow: whether a point counts as deep, and the scaled width of the
    /// block that decided it. Width is 0 when the point is shallow.
    /// </summary>
    public struct DeepOrShallowData
    {
        public bool isDeep;
        public float width;
    }
    public GameObject OwnDJandPingPu;
    public GameObject daojishi;
    public ShowTextFromTexture GoldNumber;
    /// <summary>
    /// The special block whose placement checkTheNewSpecialModeDeepBlockColorColling tests.
    /// ListIndex is its slot in the deep-block list.
    /// </summary>
    private SpecialCollingData curSpecialCollingData=new  SpecialCollingData();
    /// <summary>
    /// Speed level passed to GameConfig's speed lookups. It starts at 1, or at the song's boss
    /// start speed in boss mode, and rises by one per line in endless and boss modes.
    /// </summary>
    private int curlineindex = 1;
    public GameObject DJandPingPu;
    private bool TouchBegin;
    private DeepColorBlock specialTempBlock;
    private float specialtime;
    public GameObject paseButton;
    /// <summary>
    /// Number of the current line, starting at 1. Every tap passes it to addScore.
    /// </summary>
    private int comboline = 1;
    private bool isAutoTouch = true;
    private float autotime;
    //设置指针长度属性
    public float TotalLength;
    private float curLength;
    /// <summary>
    /// GameScore captured when a line with a perfect target begins. It is passed to addScore when
    /// that line is finished as perfect.
    /// </summary>
    private int RecordLastLineScore;
    /// <summary>
    /// Whether the line just played reached its perfect target. If it did not, PerfectTimes is
    /// reset when the next line with a target starts.
    /// </summary>
    private bool isPerfect;
    public GameObject SpeedText;
    /// <summary>
    /// Counts perfect lines in a row. It sets the strength of the light effect and the combo bonus
    /// on each perfect.
    /// </summary>
    private int PerfectTimes;//记录下用户一轮圆圈内触发touch的次数
    public GameObject RayTouchGameObjectBg;
    /// <summary>
    /// Blink state started by runBlink and advanced in Update. blinktemptime adds up seconds toward
    /// the next colour flip.
    /// </summary>
    private bool isBlink;
    private float blinktemptime;
    //设置闪烁时间 
    public float BlinkDuration;
   
    /// <summary>
    /// Number of colour flips the current blink should run. curBlinkTimes counts the flips done so
    /// far.
    /// </summary>
    public int blinktimes;
    private int curBlinkTimes;
    public UnityEngine.UI.Image TrulyPointer;
    public ComboControl shakeCombo;
    public GameObject gameOverCanvas;
    //设置更新星星效果
    public RandonLight LightScript;
    public GameObject blockpointer;
    public GameObject ClickImagePrefabs;
    //获取click效果
    public ControlEffectAlpha LightEffect;
    public GameObject RebornCanvas;
    /// <summary>
    /// True once the reborn offer has been used in this game. The next non-boss failure then goes
    /// straight to the game-over canvas.
    /// </summary>
    public bool isADReborn;
    //记录碰撞数组
    CollingData collingSaveData = new CollingData();
    public GameObject SmallLight;
    /// <summary>
    /// Set when a tap on a gold line swaps the pointer to golden sprites. The tap animation's
    /// completion in rotateTheSquare reads it to swap the sprites back to blue.
    /// </summary>
    bool isGolden;
    /// <summary>
    /// Finds the scene objects, calls newAction(3) on the countdown object and resets all play
    /// state. The pointer does not move until MoveAction sets moveBegin.
    /// </summary>
    void Start()
    {
        string jiami = EncryptionManagement.EncryptDES("Suigui23111111", "Shgougou");
        Debug.Log("jiami+ "+jiami);
        string jiemi = EncryptionManagement.DecryptDES(jiami, "Sagougou");
        Debug.Log("jiemi+ " + jiemi);
        // The lookups use fixed object names. Renaming MusicManager, GameData, MainCanvas or Block
        // (1) in the scene makes the GetComponent calls fail.
        musicManager = GameObject.Find("MusicManager");
        gameconfig = GameObject.Find("GameData").GetComponent<GameConfig>();
        gameLogic = GameObject.Find("MainCanvas").GetComponent<NormalGameLogic>();
        firstimage = GameObject.Find("Block (" + 1 + ")").GetComponent<BaseColorBlock>();
        collingSaveData.ListIndex = -100;
        daojishi.GetComponent<DaojishiEffect>().newAction(3);
        resetAllData();
        
    }
    
    /// <summary>
    /// Returns every per-game field to its starting state so a new round begins at the first line.
    /// It reads gameconfig, so it needs Start to have assigned that field.
    /// </summary>
    public void resetAllData()
    {
        
        GoldNumber.number = UserData.getPlayerGold();
       GoldNumber.istest = true;
        isADReborn = false;
        speedtime = 0;
        waittime = 0;
        curCheckIndexDeepColorBlock = -1;
        moveBegin = false;
        istouch = false;
        isdeep = true;
        isover = false;
        curLifeNumber = 0;
        curSpecialCollingData = new SpecialCollingData();
        TouchBegin = false;
       specialTempBlock = null;
        specialtime = 0;
        // Boss rounds begin at a song-specific speed level instead of 1. The cast truncates the
        // value from getBossStartSpeed to a whole level.
        if (gameconfig.CurGameRandomType .Type == ClickGameType._Boss_)
        {
            curlineindex =(int) GameConfig.getBossStartSpeed(gameconfig.CurGameRandomType.SongId);
        }
        else
        {
            curlineindex = 1;
        }
        autotime = 0;
        TotalLength = 0;
        curLength = 0;
        comboline = 1;
        RecordLastLineScore = 0;
        isPerfect =false;
        PerfectTimes = 0;
        isAutoTouch = true;
        collingSaveData = new CollingData();
        // (362.5, 270) is the starting point of every line. Update lowers x from here toward -375.
        transform.localPosition = new Vector3(362.5f, 270, 0);
        
       ComboPerfectText.gameObject.SetActive(false);
        SpeedText.GetComponent<ShowTextFromTexture>().number =curLifeNumber;
        SpeedText.GetComponent<ShowTextFromTexture>().istest = true;
        // Combo 0 gives the slowest DJ beat and hides both speed effects.
        DjSpeedChange(0);

    }

    /// <summary>
    /// Toggles movement, and only the switch to moving does any work. It shows the pause button,
    /// starts either the boss song or the last song of the current album, shows the perfect counter
    /// if the line has a target, and loads the speeds for the current level without raising it.
    /// Calling it while moving only stops the pointer.
    /// </summary>
    public void MoveAction()
    {

        moveBegin = !moveBegin;
        if (moveBegin)
        {
            paseButton.transform.gameObject.SetActive(true);
            if (gameconfig.CurGameRandomType.Type == ClickGameType._Boss_)
          {
              musicManager.GetComponent<MusicManager>().playBossSong(gameconfig.CurGameRandomType.SongId);
          }
          else
          {
              int curAlbum = UserData.getCurAlbum();
              int lastSong = UserData.getEachAlbumLastSongForID(curAlbum);
              musicManager.GetComponent<MusicManager>().playSongFromUnClockSongList(lastSong);
          }
            musicManager.GetComponent<MusicManager>().isPauseMusic = false;
            if (firstimage.GetComponent<BaseColorBlock>().perfectnumber> 0)
            {
                ComboPerfectText.GetComponent<ShowTextFromTexture>().number = firstimage.GetComponent<BaseColorBlock>().perfectnumber;
                ComboPerfectText.GetComponent<ShowTextFromTexture>().istest = true;
                ComboPerfectText.gameObject.SetActive(true);
                // PerfectTimes is kept only if the line before ended perfect.
                if (!isPerfect)
                {
                   
                    PerfectTimes = 0;
                }
                isPerfect = false;
                RecordLastLineScore = gameconfig.GameScore;
            }

            SpeedText.GetComponent<ShowTextFromTexture>().number = curLifeNumber;
            SpeedText.GetComponent<ShowTextFromTexture>().istest = true;
            shallowspeed = GameConfig.getTheShallowSpeed(curlineindex);
            deepspeed = GameConfig.getTheDeepSpeed(curlineindex);
            pointerSize = gameconfig.blockPointerSize;

        }
    }

//检测是否发生碰撞
    bool checkTheNewSpecialModeDeepBlockColorColling()
    {
        // Tests whether the special block fits in the gap beside its neighbours in
        // DeepColorBlocks. Each edge is measured as localPosition.x ± scale.x·sizeDelta.x/2, and
        // lower indexes sit at higher x. Slot 0 reads index 1, so it needs at least two deep
        // blocks; its gap runs from the upper edge of block 1 up to 375.
        if (curSpecialCollingData.ListIndex == 0)
        {
            float baseLeftPoint = 375;
            Vector2 lastDeepColorSize = firstimage.DeepColorBlocks[1].GetComponent<RectTransform>().sizeDelta;
            float lastDeepColorXScale = firstimage.DeepColorBlocks[1].transform.localScale.x;
            float lastDeepLeftPoint = firstimage.DeepColorBlocks[1].transform.localPosition.x + lastDeepColorXScale * lastDeepColorSize.x / 2;
            Vector2 cruSpecialPointerColorSize = curSpecialCollingData.DeepColorBlock.GetComponent<RectTransform>().sizeDelta;
            float curSecialPointerColorXScale = curSpecialCollingData.DeepColorBlock.transform.localScale.x;
            float cruSpecialPointerColorRightPoint = curSpecialCollingData.DeepColorBlock.transform.localPosition.x + curSecialPointerColorXScale * cruSpecialPointerColorSize.x / 2;
            float cruSpecialPointerColorLeftPoint = curSpecialCollingData.DeepColorBlock.transform.localPosition.x - curSecialPointerColorXScale * cruSpecialPointerColorSize.x / 2;
            if (cruSpecialPointerColorRightPoint <= baseLeftPoint && cruSpecialPointerColorLeftPoint >= lastDeepLeftPoint)
            {
                return true;

            }
            else
            {
                return false;
            }

        }
        else if (curSpecialCollingData.ListIndex == firstimage.DeepColorBlocks.Count - 1)
        {
            int preDeepColorBlocksIndex = curSpecialCollingData.ListIndex - 1;
            Vector2 preDeepColorSize = firstimage.DeepColorBlocks[preDeepColorBlocksIndex].GetComponent<RectTransform>().sizeDelta;
            float preDeepColorXScale = firstimage.DeepColorBlocks[preDeepColorBlocksIndex].transform.localScale.x;
            float preDeepColorRightPoint = firstimage.DeepColorBlocks[preDeepColorBlocksIndex].transform.localPosition.x - preDeepColorXScale * preDeepColorSize.x / 2;
            float baseRightPoint = -375f;
            Vector2 curSpecialPointerColorSize = curSpecialCollingData.DeepColorBlock.GetComponent<RectTransform>().sizeDelta;
            float curSecialPointerColorXScale = curSpecialCollingData.DeepColorBlock.transform.localScale.x;
            float curSpecialPointerColorRightPoint = curSpecialCollingData.DeepColorBlock.transform.localPosition.x + curSecialPointerColorXScale * curSpecialPointerColorSize.x / 2;
            float curSpecialPointerColorLeftPoint = curSpecialCollingData.DeepColorBlock.transform.localPosition.x - curSecialPointerColorXScale * curSpecialPointerColorSize.x / 2;
            if (curSpecialPointerColorRightPoint <= preDeepColorRightPoint && curSpecialPointerColorLeftPoint >= baseRightPoint)
            {
                return true;

            }
            else
            {
                return false;
            }
        }
        else
        {
            // In a middle slot, the gap runs from the next block's upper edge to the previous
            // block's lower edge. Example: previous block at x=200 with width 100 (lower edge
            // 150), next block at x=-100 with width 100 (upper edge -50), special block at x=50
            // with width 100 spanning 0 to 100: it fits, so the result is true.
            int preDeepColorBlocksIndex = curSpecialCollingData.ListIndex - 1;
            Vector2 preDeepColorSize = firstimage.DeepColorBlocks[preDeepColorBlocksIndex].GetComponent<RectTransform>().sizeDelta;
            float preDeepColorXScale = firstimage.DeepColorBlocks[preDeepColorBlocksIndex].transform.localScale.x;
            float preDeepColorRightPoint = firstimage.DeepColorBlocks[preDeepColorBlocksIndex].transform.localPosition.x - preDeepColorXScale * preDeepColorSize.x / 2;
            int nextDeepColorBlocksIndex = curSpecialCollingData.ListIndex + 1;
            Vector2 nextDeepColorSize = firstimage.DeepColorBlocks[nextDeepColorBlocksIndex].GetComponent<RectTransform>().sizeDelta;
            float nextDeepColorXScale = firstimage.DeepColorBlocks[nextDeepColorBlocksIndex].transform.localScale.x;
            float nextDeepColorLeftPoint = firstimage.DeepColorBlocks[nextDeepColorBlocksIndex].transform.localPosition.x + nextDeepColorXScale * nextDeepColorSize.x / 2;
            Vector2 curSpecialPointerColorSize= curSpecialCollingData.DeepColorBlock.GetComponent<RectTransform>().sizeDelta;
            float curSecialPointerColorXScale= curSpecialCollingData.DeepColorBlock.transform.localScale.x;
            float curSpecialPointerColorRightPoint = curSpecialCollingData.DeepColorBlock.transform.localPosition.x+ curSecialPointerColorXScale* curSpecialPointerColorSize.x / 2;
            float curSpecialPointerColorLeftPoint = curSpecialCollingData.DeepColorBlock.transform.localPosition.x- curSecialPointerColorXScale* curSpecialPointerColorSize.x / 2;
            if (curSpecialPointerColorRightPoint <= preDeepColorRightPoint &&curSpecialPointerColorLeftPoint>=nextDeepColorLeftPoint)
            {
                return true;

            }
            else
            {
                return false;
            }
        }
    }

    //定义函数来调用 进入下一次LIne 指针变换
    public void changeToNextLineData()
    {
       
        // Clears the per-line flags so the next line starts as if over a deep block with no tap.
        // Update and turnNexLineFromReborn call this once a line is finished.
        TouchBegin = false;
        isdeep = true;
        istouch = false;
        waittime = 0;
        curCheckIndexDeepColorBlock = -1;
        // Only endless and boss modes speed up. The speeds use the current level and curlineindex
        // is raised afterwards, so from level 1 the first two lines both run at level 1 and the
        // third at level 2. SpeedText shows the level in effect for the coming line.
        if (gameconfig.CurGameRandomType.Type == ClickGameType._NormalEndLess_ || gameconfig.CurGameRandomType.Type == ClickGameType._Boss_)
        {
           
           
            SpeedText.GetComponent<ShowTextFromTexture>().number = curlineindex;
            SpeedText.GetComponent<ShowTextFromTexture>().istest = true;
            shallowspeed = GameConfig.getTheShallowSpeed(curlineindex);
            deepspeed = GameConfig.getTheDeepSpeed(curlineindex);
            curlineindex = curlineindex + 1;
        }
        pointerSize = gameconfig.blockPointerSize;
        // The pointer jumps back to the right end, and the wait timer cleared above holds it there
        // for about 0.1 s.
        transform.localPosition = new Vector3(362.5f, 270, 0);
        TotalLength = 0;
        curLength = 0;
        // A positive perfectnumber means the new line has a perfect target. The counter starts at
        // that value, and the current score is recorded for the perfect bonus.
        if (firstimage.GetComponent<BaseColorBlock>().perfectnumber > 0)
        {
            ComboPerfectText.GetComponent<ShowTextFromTexture>().number = firstimage.GetComponent<BaseColorBlock>().perfectnumber;
            ComboPerfectText.GetComponent<ShowTextFromTexture>().istest = true;
            ComboPerfectText.gameObject.SetActive(true);
            if (!isPerfect)
            {
                PerfectTimes = 0;
                GameObject.Find("ShakeCanvas").GetComponent<ComboControl>().ChangeThePerfect(false);
            }
            isPerfect = false;
            RecordLastLineScore = gameconfig.GameScore;
        }
        else
        {
            ComboPerfectText.gameObject.SetActive(false);
        }
        // Raising comboline changes the line number that later taps pass to addScore.
        comboline++;
       
    }

    /// <summary>
    /// Lets other code shift the speed level by a percentage through GameConfig.refreshTheSpeed.
    /// The new speeds apply at once, in the middle of a line.
    /// </summary>
    public void refreshTheSpeedFromPercent(float percent)
    {
        curlineindex= GameConfig.refreshTheSpeed(curlineindex, percent);
        shallowspeed = GameConfig.getTheShallowSpeed(curlineindex);
        deepspeed = GameConfig.getTheDeepSpeed(curlineindex);
    }
    /// <summary>
    /// Starts the pointer blink. Update flips the green and blue channels every 0.05 s, so from
    /// white the pointer alternates between white and red; after the given number of flips it is
    /// forced to white. runBlink(6) lasts about 0.3 s. BlinkDuration is overwritten here whatever
    /// its Inspector value.
    /// </summary>
    void runBlink(int times)
    {
        isBlink = true;
        blinktimes = times;
        BlinkDuration = 0.05f;
        blinktemptime = 0;
        curBlinkTimes = 0;
    }

    //时时监视深浅色触点，碰撞等检测
    void Update()
    {
        // Stops all per-frame work after game over.
        if (isover)
        {
            return;
        }
        // A zero frame time, as when the time scale is 0 during a pause, freezes both the blink
        // and the pointer.
        if (Time.deltaTime == 0)
        {
            return;
        }
        // The blink is advanced before the movement check, so it keeps running while the pointer
        // is stopped.
        if (isBlink)
        {
            blinktemptime = blinktemptime + Time.deltaTime;
            if (blinktemptime >= BlinkDuration)
            {
                blinktemptime = 0;
                Color curColor = TrulyPointer.color;
                // The three-argument Color constructor sets alpha to 1.
                TrulyPointer.color = new Color(curColor.r, 1 - curColor.g, 1 - curColor.b);
               curBlinkTimes++;
                if (curBlinkTimes >= blinktimes)
                {
                    isBlink = false;
                    TrulyPointer.color = new Color(1, 1, 1);
                }
            }
        }
        if (moveBegin)
        {
            // Each line starts with a hold of just over 0.1 s.
            if (waittime <=0.1f)
            {
                waittime = waittime + Time.deltaTime;
                return;
            }
            Vector3 curpoint = transform.localPosition;
            
            // The line ends once x drops to -375 - pointerSize/2 + 3. With pointerSize 25 that is
            // -384.5.
            if (curpoint.x> -375f- pointerSize/2+3)
            {
                DeepOrShallowData curdata = checkTheDeepOrShallow(curpoint);
                if (curdata.isDeep)
                {
                    // Moving from a shallow stretch back onto a deep block without a tap in that
                    // stretch fails the line.
                    if (!isdeep)
                    {
                        if (!istouch)
                        {
                            GameOver();
                            return;
                        }
                      
                        curLength = 0;
                        TotalLength = 0;
                    }
                  
                    isdeep = true;
                    istouch = false;
                    // The step is per frame and not scaled by Time.deltaTime: a deepspeed of 300
                    // moves 5 units each frame.
                    curpoint.x = curpoint.x - deepspeed / 60;
                }
                else
                {
                    // Entering a shallow stretch clears the tap flag, so each stretch needs its
                    // own tap. TotalLength takes that stretch's range from NormalGameLogic.
                    if (isdeep)
                    {
                        istouch = false;
                        curLength = 0;
                        TotalLength = gameLogic.getThecurShallowRange(curpoint);
                    }
                    isdeep = false;
                    curpoint.x = curpoint.x - shallowspeed / 60;
                }

                transform.localPosition = curpoint;
            }
            else
            {
                // At the end of the line, an untapped final shallow stretch fails. Otherwise the
                // next line is built.
                if (!isdeep && !istouch)
                {

                    GameOver();
                    return;
                }
                else
                {
                    // In new-song random mode, the special level goes on while the music plays.
                    // Once the song has stopped, the mode is switched to endless for the rest of
                    // the game, and the line is rebuilt like any other.
                    if (gameconfig.CurGameRandomType.Type == ClickGameType._NewSongRandom_)
                    {
                        if (musicManager.GetComponent<AudioSource>().isPlaying)
                        {
                            gameLogic.TurnUpForSpecialSongLevel();
                            changeToNextLineData();
                        
                            return;
                        }
                        else
                        {
                            gameconfig.CurGameRandomType.Type = ClickGameType._NormalEndLess_;
                        }
                    }
          
                        gameLogic.ChangeTheDeepColorBlockForGoldColorBlockForNewSong(SpecialClickType._NONE_,false);
                        changeToNextLineData();
                    return;
                }
            }
        }
        else
        {
            return;
        }

    }

    /// <summary>
    /// Final game over. It hides the pause button and the perfect counter, resets the combo shaker,
    /// and sets isover so that Update and normalTouch stop. It then makes the game-over canvas
    /// visible and clickable and triggers its entry animation.
    /// </summary>
    public void JoinTheGameOver()
    {
        paseButton.transform.gameObject.SetActive(false);
        shakeCombo.resetAllData();
        ComboPerfectText.gameObject.SetActive(false);
        isover = true;
        Debug.Log("gameOver");
        refreshEndLayer();
        gameOverCanvas.GetComponent<CanvasGroup>().interactable = true;
        gameOverCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        gameOverCanvas.GetComponent<CanvasGroup>().alpha = 1;
        gameOverCanvas.GetComponent<Animator>().SetTrigger("JoinOver");
        gameOverCanvas.GetComponent<GameOverEvent>().initAllText();

    }

    /// <summary>
    /// Works like JoinTheGameOver, but first tells GameOverEvent whether the boss song was
    /// completed. GameOver always passes false.
    /// </summary>
    public void JoinTheBossGameOver(bool isCompleteBoss)
    {
        paseButton.transform.gameObject.SetActive(false);
        shakeCombo.resetAllData();
        ComboPerfectText.gameObject.SetActive(false);
        isover = true;
        Debug.Log("gameOver");
        refreshEndLayer();
        gameOverCanvas.GetComponent<GameOverEvent>().isCompleteBoss = isCompleteBoss;
        gameOverCanvas.GetComponent<CanvasGroup>().interactable = true;
        gameOverCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        gameOverCanvas.GetComponent<CanvasGroup>().alpha = 1;
        gameOverCanvas.GetComponent<Animator>().SetTrigger("JoinOver");
        gameOverCanvas.GetComponent<GameOverEvent>().initAllText();

    }
    /// <summary>
    /// Decides what a failure does. A boss round ends at once. Otherwise the first failure stops
    /// movement and music and shows the reborn canvas, and any later failure in the same game ends
    /// it.
    /// </summary>
    public void GameOver()
    {
        if (gameconfig.CurGameRandomType.Type == ClickGameType._Boss_)
        {
            JoinTheBossGameOver(false);
            return;
        }
        if (isADReborn == false)
        {
            moveBegin = false;
            // The offer is marked as used before it is shown, so a second failure skips the reborn
            // screen.
            isADReborn = true;
            musicManager.GetComponent<MusicManager>().isPauseMusic = true;
            musicManager.GetComponent<AudioSource>().Pause();
            paseButton.gameObject.SetActive(false);
            RebornCanvas.GetComponent<CanvasGroup>().interactable = true;
            RebornCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
            RebornCanvas.GetComponent<CanvasGroup>().alpha = 1;
            Debug.Log("复活");
            return;
        }
        JoinTheGameOver();
    }
    /// <summary>
    /// After a reborn, skips the failed line by building the next one the same way Update does at a
    /// line's end, then calls pauseAction(3) on the countdown object. It does not set moveBegin
    /// itself.
    /// </summary>
    public void turnNexLineFromReborn()
    {
        if (gameconfig.CurGameRandomType.Type == ClickGameType._NewSongRandom_)
        {
            gameLogic.TurnUpForSpecialSongLevel();
            changeToNextLineData();
            daojishi.GetComponent<DaojishiEffect>().pauseAction(3);
            return;
        }
        gameLogic.ChangeTheDeepColorBlockForGoldColorBlockForNewSong(SpecialClickType._NONE_, false);
        changeToNextLineData();
        daojishi.GetComponent<DaojishiEffect>().pauseAction(3);
    }
    void refreshEndLayer()
    {
        

    }
    //检测游戏是否可以结束
    bool checkTheGameIsOver()
    {
        // True only when there is at least one deep block and none has isTouchDeep set. An empty
        // list gives false.
        if (firstimage.DeepColorBlocks.Count > 0)
        {
            for (int i = 0; i < firstimage.DeepColorBlocks.Count; i++)
            {
                DeepColorBlock curdataBlock = firstimage.DeepColorBlocks[i];
                if (curdataBlock.isTouchDeep)
                {
                    return false;
                }

            }
            return true;

        }
        else
        {
            return false;
        }

    
    }
    
//检测点是否在颜色块DeepColor上
    DeepOrShallowData checkTheDeepOrShallow(Vector2 curpoint)
    {
        // Scans the deep blocks in list order. A block counts when isTouchDeep is not set and x
        // lies between its lower edge (RightPoint) and its upper edge (LeftPoint). Example: a
        // block at x=100 with width 200 covers 0 to 200, so x=150 is deep with width 200.
        DeepOrShallowData curdata = new DeepOrShallowData();
        for (int i = 0; i < firstimage.DeepColorBlocks.Count; i++)
        {
           
            DeepColorBlock curdataBlock = firstimage.DeepColorBlocks[i];

            float scaleX = curdataBlock.transform.localScale.x;
            float sizeX = curdataBlock.GetComponent<RectTransform>().sizeDelta.x;
            float LeftPoint = curdataBlock.transform.localPosition.x + scaleX * sizeX / 2;
            // An upper edge within 1 unit of 750 is snapped to exactly 750.
            float width = 750 - LeftPoint;
            if (Mathf.Abs(width) < 1)
            {
                LeftPoint = 750;

            }
            float RightPoint = curdataBlock.transform.localPosition.x - scaleX * sizeX / 2 ;
            
            if (!curdataBlock.isTouchDeep && curpoint.x >= RightPoint && curpoint.x <= LeftPoint)
            {
                curdata.isDeep = true;
                 curdata.width = sizeX*scaleX;
                return curdata;
                
            }
            else//分别在颜色块1和2之间
            {

                // Any point left of -375 is reported deep as soon as one block fails the range
                // test, so the area past the left edge never counts as an untapped shallow
                // stretch.
                if (curpoint.x < -375)
                {
                    curdata.isDeep = true;
                    curdata.width = sizeX * scaleX;
                    return curdata;
                }

            }

        }
        // No block covers the point, so it is shallow with width 0. This is also the result when
        // there are no deep blocks.
        curdata.isDeep = false;
        curdata.width = 0;
        return curdata;
    }

    // 通过轮询的方式检测特殊点击功能的碰撞
    private bool checkTheSpecialClickColling(Vector3 curpoint)
    {
        // Returns true at the first shallow block whose SpecialClick object reports the point as
        // touched. Blocks without one are skipped.
        for(int i=0;i< firstimage.ShallowColorBlocks.Count; i++)
        {
            GameObject curblock = firstimage.ShallowColorBlocks[i].SpecialClick;
            if (curblock != null)
            {
                if (curblock.GetComponent<SpecialClick>().checkTheTouch(curpoint))
                {
                    return true;
                }
            }
        }
        return false;

    }
    /// <summary>
    /// Finds the first existing touch block whose centre lies within half its scaled width plus
    /// 12.5 of point.x, on either side. Example: a block at x=100 with width 25 accepts points
    /// strictly between 75 and 125. A miss and a null list both return index 0, so callers must
    /// check isTouchSelf.
    /// </summary>
    private TouchSelfData chechTouchTheSelf(Vector3 point)
    {
        TouchSelfData result = new TouchSelfData(); 
        BaseColorBlock firstObject = firstimage.GetComponent<BaseColorBlock>();
        if (firstObject.TouchColorBlocks != null)
        {

        }
        else
        {
            result.isTouchSelf = false;
            result.TouchColorBlocksIndex = 0;
            return result;
        }
            for (int i=0;i< firstObject.TouchColorBlocks.Count;i++)
            {
                Vector3 curDeepPoint = firstObject.TouchColorBlocks[i].transform.localPosition;
                Vector2 sizeDelta = firstObject.TouchColorBlocks[i].GetComponent<RectTransform>().sizeDelta;
                Vector3 scale = firstObject.TouchColorBlocks[i].transform.localScale;
               if (point.x> curDeepPoint.x)
            {
                        float separationPoint = point.x - curDeepPoint.x;
                        if (separationPoint < scale.x * sizeDelta.x / 2 + 12.5f)
                        {

                            result.isTouchSelf = true;
                            result.TouchColorBlocksIndex = i;
                            return result;
                        }
            

            }
            else
            {
                        float separationPoint = curDeepPoint.x - point.x;
                        if (separationPoint < scale.x * sizeDelta.x / 2+12.5f)
                        {
                           
                            result.isTouchSelf = true;
                            result.TouchColorBlocksIndex = i;
                         
                            return result;
                        }
                        

            }
        }
        
        result.isTouchSelf = false;
        result.TouchColorBlocksIndex = 0;
        return result;
        
    }

    /// <summary>
    /// Rejects a tap when the pointer centre is strictly inside any deep block widened by
    /// pointerSize/2 on each side. Example: a block at 0 with width 100 and pointerSize 25 blocks x
    /// in (-62.5, 62.5). Unlike checkTheDeepOrShallow, this test ignores isTouchDeep. ListIndex is
    /// always -1 in the result.
    /// </summary>
    private CollingData CheckTheCollingFromColorBlock()
    {
        CollingData result = new CollingData();
        result.ListIndex = -1;
        result.isCanCreate = true;
        float base_X = transform.localPosition.x;
        for (int j = 0; j < firstimage.DeepColorBlocks.Count; j++)
        {
            Vector2 cruDeepColorSize = firstimage.DeepColorBlocks[j].GetComponent<RectTransform>().sizeDelta;
            float cruColorXsacleSize = firstimage.DeepColorBlocks[j].transform.localScale.x;
            float cruDeepColorLeftPoint = firstimage.DeepColorBlocks[j].transform.localPosition.x - cruColorXsacleSize * cruDeepColorSize.x / 2-pointerSize/2;
            float cruDeepColorRightPoint = firstimage.DeepColorBlocks[j].transform.localPosition.x + cruColorXsacleSize * cruDeepColorSize.x / 2 + pointerSize / 2;
            if (base_X < cruDeepColorRightPoint && base_X > cruDeepColorLeftPoint)
            {
                result.isCanCreate = false;
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Handles one tap, and does nothing unless the pointer is moving and the game is live. A tap
    /// over a deep block fails the line. Otherwise the tap marks the current shallow stretch as
    /// tapped, then either stacks onto the touch block already at the pointer or places a new one
    /// and updates combo, score and the perfect countdown.
    /// </summary>
    public void normalTouch()
    {
        if (moveBegin && !isover)
        {
        }
        else
        {
            return;
        }

        //判断按下的位置能创建珠子;


        CollingData newCollingData = CheckTheCollingFromColorBlock();
        // The square animation plays for every tap that passes the guard, including one that then
        // fails.
        rotateTheSquare();
        if (newCollingData.isCanCreate)
        {
            // Clearing isdeep here stops the next frame in Update from treating the pointer as
            // newly entering shallow, which would clear istouch again.
            if (!istouch)
            {
                isdeep = false;
                istouch = true;
            }
           
            SmallLight.GetComponent<ControlEffectAlpha>().ShowOnce(0);
            TouchSelfData touchSelf = chechTouchTheSelf(transform.localPosition);
            if (touchSelf.isTouchSelf)
            {
                
                // A tap on an existing touch block does not score. It costs one combo and blinks
                // the pointer six times.
                firstimage.TouchColorBlocks[touchSelf.TouchColorBlocksIndex].DiejiaBlock(transform.localPosition);
                int diejiacombo = gameconfig.addCombo(-1);
                DjSpeedChange(diejiacombo);
                runBlink(6);
                

            }
            else
            {
               
                LightScript.GameTouchCreateLight(transform.localPosition);
                LineType curLineType = firstimage.GetComponent<BaseColorBlock>().OwnLineType;
                // The new touch block is pointerSize wide and 262 tall, placed at the pointer.
                firstimage.addTouch(gameLogic.addTouchBlock(new Vector2(pointerSize, 262), transform.localPosition,1));
                int cruCombo =gameconfig.addCombo(1);
                DjSpeedChange(cruCombo);
                 if (curLineType== LineType._gold_)
                {
                    changeTheGolden();
                }
                 // The perfect counter's number is the count of taps still needed for a perfect
                 // line, and each new block lowers it by one.
                 int prefectIndex = int.Parse(ComboPerfectText.GetComponent<ShowTextFromTexture>().number.ToString());
                 prefectIndex--;
                 if (prefectIndex > 0)
                 {
                     gameconfig.addScore(curLineType, comboline, false, 0);
                     ComboPerfectText.GetComponent<ShowTextFromTexture>().number = prefectIndex;
                     ComboPerfectText.GetComponent<ShowTextFromTexture>().istest = true;
                     ComboPerfectText.GetComponent<ComboPerfectText>().RunOnceShakeAction(0.2f, 5, 5);

                 }
                 else
                 {
                     // Reaching zero while the counter is still visible completes the perfect
                     // line. The counter hides, addScore gets the perfect flag and the score from
                     // the line's start, and the combo gains PerfectTimes, so the third perfect
                     // line in a row adds 3.
                     if (ComboPerfectText.gameObject.activeSelf)
                     {
                         
                         GameObject.Find("ShakeCanvas").GetComponent<ComboControl>().ChangeThePerfect(true);
                         firstimage.GetComponent<BaseColorBlock>().createPerfectGameObject();
                         ComboPerfectText.gameObject.SetActive(false);
                         gameconfig.addScore(curLineType, comboline, true, RecordLastLineScore);
                         isPerfect = true;
                         PerfectTimes++;
                         LightEffect.ShowOnce(PerfectTimes);
                         //更新震荡分数
                         //同时播放特效
                         int comboRise = gameconfig.addCombo(PerfectTimes);
                         DjSpeedChange(comboRise);

                     }
                     else
                     {
                         // The target was already met, or the line had none, so the tap scores
                         // normally.
                         gameconfig.addScore(curLineType, comboline, false, 0);
                     }
                   
                 }
              
                Vector3 curpoint = transform.localPosition;
                // A hit on a special click ends the tap here, before the click effect and the
                // PingPu control run.
                if (checkTheSpecialClickColling(curpoint))
                {
                    return;
                }

            }
            // The click effect type follows the combo: 1 below 50, 2 from 50 to 99, and 3 from
            // 100.
            if (gameconfig.GameCombo >= 50 && gameconfig.GameCombo < 100)
            {
                GameObject newClickImage = GameObject.Instantiate(ClickImagePrefabs);
                newClickImage.GetComponent<ClickEffect>().SetEffectType(2);
                newClickImage.GetComponent<ClickEffect>().Pos = blockpointer.transform.position;
                newClickImage.transform.SetParent(blockpointer.transform.parent);
                newClickImage.transform.localScale = new Vector3(1, 1, 1);
                newClickImage.transform.position = blockpointer.transform.position;

            }else if ( gameconfig.GameCombo >= 100)
            {
               GameObject newClickImage = GameObject.Instantiate(ClickImagePrefabs);
             
                newClickImage.GetComponent<ClickEffect>().SetEffectType(3);
                 newClickImage.transform.SetParent(blockpointer.transform.parent);
                newClickImage.GetComponent<ClickEffect>().Pos = blockpointer.transform.position;
                newClickImage.transform.localScale = new Vector3(1, 1, 1);
                // The integer form of Random.Range gives a whole-degree rotation from 0 to 359.
                newClickImage.transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
                newClickImage.transform.position = blockpointer.transform.position;

            }
            else
            {
                GameObject newClickImage = GameObject.Instantiate(ClickImagePrefabs);

                newClickImage.GetComponent<ClickEffect>().SetEffectType(1);
                newClickImage.GetComponent<ClickEffect>().Pos = blockpointer.transform.position;
                newClickImage.transform.SetParent(blockpointer.transform.parent);
                newClickImage.transform.localScale = new Vector3(1, 1, 1);
                newClickImage.transform.position = blockpointer.transform.position;


            }
            OwnDJandPingPu.GetComponent<TouchPingPuControl>().runPingPuControl();
            return;
        }else
        { 
        
            // After the guard at the top, moveBegin is always true here, so a tap over a deep
            // block fails the line.
            if (moveBegin)
            {
                GameOver();
                return;

            }


        }

    }
  /// <summary>
  /// Tap animation. It pauses the BigCDRotation spin on both squares and turns them 120° in
  /// opposite directions while they shrink to zero over 0.2 s. Then they turn back and grow to
  /// scale 100 over another 0.2 s, and the spin resumes.
  /// </summary>
  void  rotateTheSquare()
    {
        Transform big=transform.Find("bigsquare");
        Transform small = transform.Find("smallsquare");
        big.GetComponent<BigCDRotation>().isRotate = false;
        small.GetComponent<BigCDRotation>().isRotate = false;
        big.DOKill();
        small.DOKill();
        Sequence mysequence = DOTween.Sequence();
        mysequence.Append(big.DOLocalRotate(new Vector3(0, 0, 120), 0.2f));
        mysequence.Insert(0, big.transform.DOScale(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.Linear).OnComplete(()=> {

            Sequence mysequence1 = DOTween.Sequence();
            mysequence1.Append(big.DOLocalRotate(new Vector3(0, 0, -120), 0.2f));
            mysequence1.Insert(0, big.transform.DOScale(new Vector3(100, 100, 1), 0.2f).SetEase(Ease.Linear)).OnComplete(() => {
                big.GetComponent<BigCDRotation>().isRotate = true;
            });
            
            
        }));


        Sequence mysequence2 = DOTween.Sequence();
        mysequence2.Append(small.DOLocalRotate(new Vector3(0, 0, -120), 0.2f));
        mysequence2.Insert(0, small.transform.DOScale(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.Linear).OnComplete(() => {

            Sequence mysequence3 = DOTween.Sequence();
            mysequence3.Append(small.DOLocalRotate(new Vector3(0, 0, 120), 0.2f));
            mysequence3.Insert(0, small.transform.DOScale(new Vector3(100, 100, 1), 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                // This completion runs about 0.4 s after the tap and also restores the blue
                // sprites if changeTheGolden ran. A gold-line tap therefore shows the golden
                // pointer only for the length of this animation.
                small.GetComponent<BigCDRotation>().isRotate = true;
               if(isGolden)
                {
                    isGolden = false;
                    transform.Find("light").GetComponent<SpriteRenderer>().sprite = UISpriteAltas.LoadGameSprite("pointLight_blue");
                    transform.Find("bigsquare").GetComponent<SpriteRenderer>().sprite = UISpriteAltas.LoadGameSprite("bigSquare_blue");
                    transform.Find("smallsquare").GetComponent<SpriteRenderer>().sprite = UISpriteAltas.LoadGameSprite("smallSquare_blue");
                }
            }));


        }));





    }
    /// <summary>
    /// Swaps the light and both squares to golden sprites. rotateTheSquare reverts them once its
    /// animation ends.
    /// </summary>
    void changeTheGolden()
    {
        isGolden = true;
        transform.Find("light").GetComponent<SpriteRenderer>().sprite = UISpriteAltas.LoadGameSprite("pointLight_golden");
        transform.Find("bigsquare").GetComponent<SpriteRenderer>().sprite = UISpriteAltas.LoadGameSprite("bigSquare_golden");
        transform.Find("smallsquare").GetComponent<SpriteRenderer>().sprite = UISpriteAltas.LoadGameSprite("smallSquare_golden");
        
    }
    //根据连击数准备改变dj跳动频率
    public GameObject fastEffect;
    /// <summary>
    /// fastEffect and slowEffect are switched on and off by DjSpeedChange according to the combo
    /// level.
    /// </summary>
    public GameObject slowEffect;
    public DJDance DjDance;
    /// <summary>
    /// Turns the combo into a DJ tempo level: combo/30 - 1, clamped to 0..8. Levels 4 to 7 show
    /// slowEffect, and level 8 (combo 270 or more) shows fastEffect. The beat duration is 0.32 / (1
    /// + 0.3·level); for example, combo 150 gives level 4, speed 2.2 and a duration of about 0.145.
    /// </summary>
    void DjSpeedChange(int combo)
    {
        // Integer division truncates, so every combo below 60, negative values included, ends up
        // at level 0.
        int prepareState = combo / 30-1;
        if (prepareState <= 0)
        {
            prepareState = 0;


        }else if (prepareState >=8)
        {
            prepareState = 8;
        }
        if (prepareState == 8)
        {
            fastEffect.SetActive(true);
            slowEffect.SetActive(false);

        }else if (prepareState >= 4)
        {
            fastEffect.SetActive(false);
            slowEffect.SetActive(true);
        }
        else
        {
            fastEffect.SetActive(false);
            slowEffect.SetActive(false);

        }
        float speed = 1.00f + prepareState * 0.3f;
        
        DjDance.duration = 0.32f / speed;




    }
}
