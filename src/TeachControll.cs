/*
 * Runs a tutorial round on a strip 750 units wide, centred on x = 0. A marker walks right to left
 * over alternating dark (deep) and light (shallow) blocks, and taps are scored against the gaps
 * between the dark blocks. resetAllThings destroys the old blocks and builds a new line, and Start
 * calls it before Update ever reads the block lists. Update moves the marker, runs the grayscale
 * fade and sets mission flags 1 and 2; normalTouch handles each tap and sets flag 0 on the first
 * miss. Once every entry of _MissionBools is true, a word is shown and GotoHomePage resets the
 * tutorial and hands control back to LayerCanvas.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class TeachControll : MonoBehaviour
{
    /// <summary>
    /// The moving marker; its localPosition.x is its place on the strip, starting at 363 and moving
    /// toward negative x.
    /// </summary>
    public GameObject blockPointer;
    /// <summary>
    /// Holds the deep, shallow and touch block lists that this class fills, searches and clears.
    /// </summary>
    public BaseColorBlock blockbg;
    public GameObject ShallowColorPreFabs;
    public GameObject DeepColorPreFabs;
    public GameObject DJWord;
    public Text[] DjHintText;
    /// <summary>
    /// True while the marker moves and taps are scored; false after a miss (until retry or reset)
    /// and after success.
    /// </summary>
    private bool moveBegin;
    private bool istouch;
    private float shallowspeed;
    private float deepspeed;
    private int touchCount;
    private bool isChangeGray;
    private bool isReady;
    public Text ComboText;
    public GameObject DJHint;
    public GameObject DJWord_2;
    public GameObject DJWord_3;
    public GameObject ClickImagePrefabs;
    public GameObject LayerCanvas;
    public GameObject DJandPingPu;
    public GameObject OwnDJandPingPu;
    public Button backButton;
    public bool isHaveCancel;
    public bool isDeadMission;
    public GameObject reachArray;
    public GameObject TouchBlockColorPreFabs;
    public GameObject SmallLight;

    /// <summary>
    /// Stores whether the tutorial can be left. The back button listener reads it on every click,
    /// while its visibility follows it only at the next resetAllThings.
    /// </summary>
    public void changeCancel(bool isCancel)
    {
        isHaveCancel = isCancel;
    }
    // Use this for initialization
    void Start()
    {

        shallowspeed = GameConfig.getTheShallowSpeed(1);
        deepspeed = GameConfig.getTheDeepSpeed(1);
        moveBegin = true;
        istouch = false;
        isdeep = true;
        isReady = false;

        // The flag is read when the button is clicked, not when the listener is added, so later
        // changeCancel calls apply.
        backButton.onClick.AddListener(() =>
        {
            if (isHaveCancel)
            {
                gameObject.SetActive(false);
                LayerCanvas.GetComponent<Animator>().SetTrigger("JoinStart");
            }
        });

        // Builds the first line of blocks; Update and normalTouch index DeepColorBlocks and need
        // it filled first.
        resetAllThings(1);
    }
    private bool isdeep = true;
    private int curTouchNumber = 1;
    /// <summary>
    /// Index 0 is set by the first missed tap in normalTouch; indices 1 and 2 are set in Update
    /// from JudgeTheMissionSucFromIndex(2) and (3).
    /// </summary>
    public bool[] _MissionBools = new bool[3];
    /// <summary>
    /// Seconds left in the grayscale fade, counted from 1 down to 0 and passed straight to
    /// Grayscale.statution.
    /// </summary>
    private float changeGrayTime = 1f;
    /// <summary>
    /// One free retry: the first tap during the blink resumes play; a tap with no life left resets
    /// the whole line.
    /// </summary>
    public int curLife = 1;
    /// <summary>
    /// Index 2 is met as soon as any touch block has isDoubleClick false; index 3 needs at least
    /// six such blocks. Any other index, or an empty list, gives false. Example: blocks [double,
    /// single] meet 2 (one single) but not 3 (1 &lt; 6).
    /// </summary>
    private bool JudgeTheMissionSucFromIndex(int index)
    {
        switch (index)
        {
            case 2:
                int touchallCount = 0;
                for (int i = 0; i < blockbg.TouchColorBlocks.Count; i++)
                {
                    if (!blockbg.TouchColorBlocks[i].isDoubleClick)
                    {
                        return true;
                    }
                }
                break;
            case 3:
                int touchlessCount = 0;
                for (int i = 0; i < blockbg.TouchColorBlocks.Count; i++)
                {
                    if (!blockbg.TouchColorBlocks[i].isDoubleClick)
                    {
                        touchlessCount += 1;
                    }
                }
                if (touchlessCount >= 6)
                {
                    return true;
                }
                break;
        }

        return false;
    }
    /// <summary>
    /// True only when every flag is set; an empty array would count as done.
    /// </summary>
    private bool JudgeTheSuc()
    {
        for (int i = 0; i < _MissionBools.Length; i++)
        {
            if (_MissionBools[i] == false)
            {
                return false;

            }
        }
        return true;
    }
    #region 创建新手模式
    public void resetAllThings(int level)
    {
        backButton.interactable = true;
        DJWord.gameObject.SetActive(false);
        if (!isHaveCancel)
        {
            backButton.gameObject.SetActive(false);
        }
        else
        {
            backButton.gameObject.SetActive(true);
        }

        curLife = 1;
        isDeadMission = false;
        istouch = false;
        isdeep = true;
        curTouchNumber = level;
        // Hides the Mission_1 to Mission_3 children of reachArray; each is shown again only when
        // its flag is set.
        for (int i = 0; i < 3; i++)
        {
            string reachMissionString = "Mission_" + (i + 1);
            reachArray.transform.Find(reachMissionString).gameObject.SetActive(false);

        }
        isReady = false;
        for (int i = 0; i < _MissionBools.Length; i++)
        {
            _MissionBools[i] = false;
        }

        // DestroyImmediate removes the objects in this frame, before new blocks are parented to
        // blockbg; the lists, still holding the destroyed entries, are emptied further down.
        if (blockbg.DeepColorBlocks.Count > 0)
        {
            for (int i = 0; i < blockbg.DeepColorBlocks.Count; i++)
            {
                DestroyImmediate(blockbg.DeepColorBlocks[i].gameObject);
            }
        }
        if (blockbg.ShallowColorBlocks.Count > 0)
        {
            for (int i = 0; i < blockbg.ShallowColorBlocks.Count; i++)
            {
                DestroyImmediate(blockbg.ShallowColorBlocks[i].gameObject);
            }
        }
        if (blockbg.TouchColorBlocks.Count > 0)
        {
            for (int i = 0; i < blockbg.TouchColorBlocks.Count; i++)
            {
                DestroyImmediate(blockbg.TouchColorBlocks[i].gameObject);
            }
        }

        isChangeGray = false;
        touchCount = 0;
        // Puts back the value the fade starts from, ending any fade left from a miss.
        Camera.main.GetComponent<Grayscale>().statution = 1;
        // 363 is just inside the right edge (+375) of the strip, so each round starts from the
        // right.
        blockPointer.transform.localPosition = new Vector3(363, 0, 0);
        blockPointer.GetComponent<TeachPlayerShake>().StopBlink();
        blockbg.DeepColorBlocks.Clear();
        blockbg.ShallowColorBlocks.Clear();
        blockbg.TouchColorBlocks.Clear();
        shallowspeed = GameConfig.getTheShallowSpeed(1);
        deepspeed = GameConfig.getTheDeepSpeed(1);
        moveBegin = true;

        // The builder returns TouchCount 0, so perfectnumber is set to 0.
        EachLineDataForDeepAndShallow data = FirstcreateEachLineDataForDeepAndShallow(1, 1);
        int PerfectNumber = data.TouchCount;
        List<DeepColorBlock> _tempDeepColorBlocks = data._tempDeepColorBlocks;
        List<ShallowColorBlock> _TempShallowColorBlocks = data._TempShallowColorBlocks;
        // Sorted by x from right to left, so index 0 is the rightmost dark block;
        // CheckTheCollingFromColorBlock walks the gaps in this order.
        _tempDeepColorBlocks.Sort(SortCompare);
        _TempShallowColorBlocks.Sort(SortCompareShallow);
        blockbg.DeepColorBlocks = _tempDeepColorBlocks;
        blockbg.ShallowColorBlocks = _TempShallowColorBlocks;
        blockbg.perfectnumber = PerfectNumber;
        blockbg.OwnLineType = LineType._normal_;


        DjHintText[0].text = "      Don't click on the dark area.\nTouch the screen anywhere,\n the square left dark.";
        DjHintText[1].text = "In the light area 3 Combo.";
        blockbg.GetComponent<CanvasGroup>().alpha = 1;
        blockPointer.GetComponent<CanvasGroup>().alpha = 1;
        DJHint.GetComponent<CanvasGroup>().alpha = 1;
    }

    /// <summary>
    /// Orders blocks by descending localPosition.x: AF1 at 200 and AF2 at -100 gives -1, so the
    /// block at 200 comes first; equal x gives 0.
    /// </summary>
    private static int SortCompare(DeepColorBlock AF1, DeepColorBlock AF2)
    {
        float F_1 = AF1.transform.localPosition.x;
        float F_2 = AF2.transform.localPosition.x;
        int order = 0;
        if (F_1 > F_2)
        {
            order = -1;
        }
        else if (F_1 < F_2)
        {
            order = 1;
        }

        return order;
    }
    /// <summary>
    /// Same descending-x order as SortCompare, for shallow blocks.
    /// </summary>
    private static int SortCompareShallow(ShallowColorBlock AF1, ShallowColorBlock AF2)
    {
        float F_1 = AF1.transform.localPosition.x;
        float F_2 = AF2.transform.localPosition.x;
        int order = 0;
        if (F_1 > F_2)
        {
            order = -1;
        }
        else if (F_1 < F_2)
        {
            order = 1;
        }

        return order;
    }


    /// <summary>
    /// Checks the dark blocks in list order and reports dark for the first one whose span holds the
    /// point and is not marked isTouchDeep; width is that block's scaled width. Span is centre ±
    /// scale * sizeDelta.x / 2, e.g. x = 100, width 150, scale 1 gives 25..175, so a point at 120
    /// is dark with width 150. With no dark blocks the result is not dark.
    /// </summary>
    private PlayerMove.DeepOrShallowData checkTheDeepOrShallow(Vector2 curpoint)
    {

        PlayerMove.DeepOrShallowData data = new PlayerMove.DeepOrShallowData();
        for (int i = 0; i < blockbg.DeepColorBlocks.Count; i++)
        {


            DeepColorBlock deepcolor = blockbg.DeepColorBlocks[i];
            float luck = deepcolor.transform.localScale.x;
            float size = deepcolor.GetComponent<RectTransform>().sizeDelta.x / 2;
            float realxpos = deepcolor.transform.localPosition.x + luck * size;
            // A right edge within 1 unit of 750 is snapped to exactly 750.
            float Visitxpos = 750 - realxpos;
            if (Mathf.Abs(Visitxpos) < 1)
            {
                realxpos = 750;
            }

            double left = deepcolor.transform.localPosition.x - luck * size;
            if (!deepcolor.isTouchDeep && curpoint.x >= left && curpoint.x <= realxpos)
            {

                data.isDeep = true;
                data.width = size * 2 * luck;
                return data;

            }
            else if (curpoint.x < -750 / 2)
            {
                data.isDeep = true;
                data.width = size * 2 * luck;
                return data;
            }



        }
        data.isDeep = false;
        data.width = 0;
        return data;
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        // Fades over one second: the timer is clamped at 0, the flag is dropped, and the final 0
        // is still written to the camera.
        if (isChangeGray)
        {
            changeGrayTime -= Time.deltaTime;
            if (changeGrayTime <= 0)
            {
                changeGrayTime = 0;
                isChangeGray = false;
            }
            GoToGrayScreen(changeGrayTime);

        }
        if (moveBegin)
        {
            // Starts at 1 because flag 0 is set by a miss in normalTouch; each mission is shown
            // once, since a set flag skips the check.
            for (int i = 1; i < 3; i++)
            {
                if (!_MissionBools[i] && JudgeTheMissionSucFromIndex(i + 1))
                {
                    string reachMissionString = "Mission_" + (i + 1);
                    _MissionBools[i] = true;
                    reachArray.transform.Find(reachMissionString).gameObject.SetActive(true);
                }
            }
            // On success the marker stops, the back button is disabled, and GotoHomePage runs 2
            // seconds later through Invoke by method name.
            if (JudgeTheSuc())
            {
                Debug.Log("完成新手模式");
                DJWord.gameObject.SetActive(true);
                moveBegin = false;
                backButton.interactable = false;
                Invoke("GotoHomePage", 2);
                return;
            }
            Vector3 blockpointerpos = blockPointer.transform.localPosition;
            // The marker moves until it passes -384.5, just past the left edge, then wraps to 363
            // on the next frame.
            if (blockpointerpos.x > -384.5)
            {
                if (checkTheDeepOrShallow(blockpointerpos).isDeep)
                {
                    if (!isdeep && !istouch)
                    {
                    }

                    isdeep = true;
                    istouch = false;
                    // Moves speed / 60 per frame, without Time.deltaTime, so the marker covers the
                    // speed value every 60 frames.
                    blockpointerpos.x -= (deepspeed / 60);
                }
                else
                {
                    // Leaving a dark block clears istouch, so the next tap in a light area marks a
                    // new touch again.
                    if (isdeep)
                    {
                        istouch = false;
                    }
                    isdeep = false;
                    blockpointerpos.x -= shallowspeed / 60;

                }
                blockPointer.transform.localPosition = blockpointerpos;
            }
            else
            {
                blockPointer.transform.localPosition = new Vector3(363, 0, 0);
            }

        }
        else
        {

            return;
        }
    }

    #region OnlyUse
    /// <summary>
    /// Fills the strip from its right edge (+375) leftward, alternating dark and light blocks whose
    /// widths are percentages of 750. Light gets a random 50-60 percent budget and dark the rest.
    /// Example, light 55: dark max 40, min 30, budget 45; the first dark block is fixed at 20 (150
    /// units, centre 300). Light takes, say, 52 (390 units, centre -30), leaving 3. Dark's
    /// remaining 25 is below its minimum, so the last 210 units become a dark block at -270.
    /// </summary>
    private EachLineDataForDeepAndShallow FirstcreateEachLineDataForDeepAndShallow(int Blockrow, int lineindex)
    {

        // absLine only feeds the log line; the level values below are fixed.
        int absLine = lineindex % 40;
        if (absLine == 0)
        {
            absLine = 40;
        }
        Debug.Log("absline" + absLine);
        EndlessLevel level = new EndlessLevel();
        level.levelNo = 1;
        level.ShallowMin = 50;
        level.ShallowRange = new Vector2(50, 60);
        level.ShallowMax = 60;
        level.DeepMin = 30;
        level.DeepRange = new Vector2(40, 50);
        level.DeepMax = 40;
        level.ComboRadio = 0.5f;
        List<DeepColorBlock> _tempDeepColorBlocks = new List<DeepColorBlock>();
        List<ShallowColorBlock> _TempShallowColorBlocks = new List<ShallowColorBlock>();
        bool isDeepFirst = true;
        bool isShallowFirst = true;
        float curShallowRange = Random.Range(level.ShallowRange.x, level.ShallowRange.y);
        float curShallowMaxWidth = level.ShallowMax;
        if (curShallowMaxWidth > curShallowRange)
        {
            curShallowMaxWidth = curShallowRange;
        }
        float curShallowMinWidth = level.ShallowMin;
        float curDeepRange = 100 - curShallowRange;
        float curDeepMaxWidth = level.DeepMax;
        if (curDeepMaxWidth > curDeepRange)
        {
            curDeepMaxWidth = curDeepRange;
        }
        float curDeepMinWidth = level.DeepMin;
        ReturnDataFromRandomWidth deepdata = new ReturnDataFromRandomWidth();
        deepdata.allWidth = curDeepRange;
        deepdata.maxWidth = curDeepMaxWidth;
        deepdata.minWidth = curDeepMinWidth;

        ReturnDataFromRandomWidth shallowdata = new ReturnDataFromRandomWidth();
        shallowdata.allWidth = curShallowRange;
        shallowdata.maxWidth = curShallowMaxWidth;
        shallowdata.minWidth = curShallowMinWidth;

        int _PositionY = 0;
        // Only 2 and 3 are set below: even builds a dark block next, odd a light one, so the line
        // always opens with dark.
        int createType = 2;//0-no deep 1-only first deep,2-no first deep,3-only last deep
        float curwidthcount = 0;
        float shallowTempWidth = 0;
        float _shallowWidth = 0;

        bool isFirstRunDeepBetter = true;
        while (true)
        {
            if (createType % 2 == 0)
            {
                if (isFirstRunDeepBetter)
                {
                    deepdata = FirstDeeprandWidthForData(deepdata.allWidth, deepdata.maxWidth, deepdata.minWidth);
                    isFirstRunDeepBetter = false;
                }
                else
                {
                    deepdata = randWidthForData(deepdata.allWidth, deepdata.maxWidth, deepdata.minWidth);
                }


                float curWidthforData = deepdata.n;

                // Zero means the dark budget is spent: whatever is left of the 750 units becomes
                // one last dark block and the line ends.
                if (curWidthforData == 0)
                {
                    if (curwidthcount >= 750)
                    {
                        break;
                    }

                    float curwidth = 750 - curwidthcount;
                    Vector2 deepSizeLast = new Vector2(curwidth, 262);
                    // A block starting curwidthcount units from the right edge and w wide is
                    // centred at 375 - curwidthcount - w / 2.
                    Vector2 deepPos = new Vector2(375 - curwidthcount - curwidth * 0.5f, _PositionY);

                    _tempDeepColorBlocks.Add(addDeepBlock(deepSizeLast, deepPos, Blockrow));
                    break;
                }

                float luck = curWidthforData / 100;
                float width = luck * 750;
                float curpointx = curwidthcount;
                Vector2 deepPos1 = new Vector2(375 - curpointx - width * 0.5f, _PositionY);
                curwidthcount += width;

                // If the units left would fall below either minimum (compared as given, 50 or 30),
                // this block grows to fill the rest of the strip, which ends the line on the next
                // pass.
                if (750 - curwidthcount < curShallowMinWidth || 750 - curwidthcount < curDeepMinWidth)
                {
                    width += 750 - curwidthcount;
                    deepPos1 = new Vector2(375 - curpointx - width * 0.5f, _PositionY);
                    curwidthcount += 750 - curwidthcount;

                }
                Vector2 deepSize = new Vector2(width, 262);
                _tempDeepColorBlocks.Add(addDeepBlock(deepSize, deepPos1, Blockrow));
                createType = 3;
                continue;
            }
            else
            {

                shallowdata = randWidthForData(shallowdata.allWidth, shallowdata.maxWidth, shallowdata.minWidth);
                float curWidthforshallowdata = shallowdata.n;
                if (curWidthforshallowdata == 0)
                {
                    if (curwidthcount >= 750)
                    {
                        break;
                    }

                    float curwidth = 750 - curwidthcount;


                    Vector2 deepSizeLast = new Vector2(curwidth, 262);
                    Vector2 deepPos = new Vector2(375 - curwidthcount - curwidth * 0.5f, _PositionY);
                    // A light remainder of 25 units or less becomes a dark block; anything wider
                    // becomes the closing light block.
                    if (curwidth <= 25)
                    {
                        _tempDeepColorBlocks.Add(addDeepBlock(deepSizeLast, deepPos, Blockrow));
                    }
                    else
                    {
                        shallowTempWidth += curwidth;
                        _TempShallowColorBlocks.Add(addShallowBlock(deepSizeLast, deepPos, Blockrow));
                    }

                    break;
                }

                float luck = curWidthforshallowdata / 100;
                float width = luck * 750;
                float curpointx = curwidthcount;
                Vector2 deepPos1 = new Vector2(375 - curpointx - width * 0.5f, _PositionY);
                curwidthcount += width;

                if (750 - curwidthcount < curShallowMinWidth || 750 - curwidthcount < curDeepMinWidth)
                {
                    width += 750 - curwidthcount;
                    deepPos1 = new Vector2(375 - curpointx - width * 0.5f, _PositionY);
                    curwidthcount += 750 - curwidthcount;

                }
                Vector2 deepSize = new Vector2(width, 262);
                shallowTempWidth += width;
                if (width <= 25)
                {
                    Debug.Log("123");
                }
                _TempShallowColorBlocks.Add(addShallowBlock(deepSize, deepPos1, Blockrow));
                createType = 2;
            }
        }


        shallowTempWidth *= 0.6f;

        return new EachLineDataForDeepAndShallow()
        {
            _tempDeepColorBlocks = _tempDeepColorBlocks,
            _TempShallowColorBlocks = _TempShallowColorBlocks,
            TouchCount = 0
        };

    }
    /// <summary>
    /// Takes one width, in percent, from a budget and returns the rest. A budget below the minimum
    /// gives n = 0 and nothing is spent; a budget equal to it is spent whole. Otherwise n =
    /// floor((max - min) * Random.value + min), which can reach max since Random.value includes 1.
    /// maxWidth is then capped to what is left. Example (55, 55, 50), value 0.5: n = 52, leaving 3
    /// with max 3.
    /// </summary>
    public ReturnDataFromRandomWidth randWidthForData(float allWidth, float maxWidth, float minWidth)
    {
        ReturnDataFromRandomWidth data = new ReturnDataFromRandomWidth();
        float curWidth = allWidth;
        float curMaxWidth = maxWidth;
        float curMinWidth = minWidth;
        if (curWidth < curMinWidth)
        {
            data.allWidth = curWidth;
            data.maxWidth = curMaxWidth;
            data.minWidth = curMinWidth;
            data.n = 0;
            return data;
        }
        else if (curWidth == curMinWidth)
        {
            curWidth = 0;
            data.allWidth = curWidth;
            data.maxWidth = curMaxWidth;
            data.minWidth = curMinWidth;
            data.n = curMinWidth;
            return data;
        }
        int randomwidth = Mathf.FloorToInt((curMaxWidth - curMinWidth) * UnityEngine.Random.value + curMinWidth);
        curWidth -= randomwidth;
        if (curMaxWidth > curWidth)
        {
            curMaxWidth = curWidth;
        }

        data.allWidth = curWidth;
        data.maxWidth = curMaxWidth;
        data.minWidth = curMinWidth;
        data.n = randomwidth;
        return data;
    }

    /// <summary>
    /// Same budget rules as randWidthForData, but a budget above the minimum always yields 20, so
    /// the first dark block of the line is 150 units wide.
    /// </summary>
    public ReturnDataFromRandomWidth FirstDeeprandWidthForData(float allWidth, float maxWidth, float minWidth)
    {
        ReturnDataFromRandomWidth data = new ReturnDataFromRandomWidth();
        float curWidth = allWidth;
        float curMaxWidth = maxWidth;
        float curMinWidth = minWidth;
        if (curWidth < curMinWidth)
        {
            data.allWidth = curWidth;
            data.maxWidth = curMaxWidth;
            data.minWidth = curMinWidth;
            data.n = 0;
            return data;
        }
        else if (curWidth == curMinWidth)
        {
            curWidth = 0;
            data.allWidth = curWidth;
            data.maxWidth = curMaxWidth;
            data.minWidth = curMinWidth;
            data.n = curMinWidth;
            return data;
        }
        float randomwidth = 20;
        curWidth -= randomwidth;
        if (curMaxWidth > curWidth)
        {
            curMaxWidth = curWidth;
        }

        data.allWidth = curWidth;
        data.maxWidth = curMaxWidth;
        data.minWidth = curMinWidth;
        data.n = randomwidth;
        return data;
    }
    /// <summary>
    /// Unlike dark and touch blocks, a light block gets its width from localScale.x = size.x on top
    /// of the prefab size. Its image is fully transparent and ignores raycasts, and y is forced to
    /// 0 whatever point.y is.
    /// </summary>
    private ShallowColorBlock addShallowBlock(Vector2 size, Vector2 point, int row, SpecialClickType type = SpecialClickType._NONE_)
    {

        GameObject colorblock = GameObject.Instantiate(ShallowColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        Vector2 previewsize = colorblock.GetComponent<RectTransform>().sizeDelta;
        if (size.x <= 25)
        {
            Debug.Log("123333");
        }
        colorblock.transform.SetParent(blockbg.gameObject.transform);
        colorblock.transform.localScale = new Vector3(size.x, 1, 1);
        colorblock.transform.localPosition = new Vector3(point.x, 0, 0);
        colorblock.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        colorblock.GetComponent<Image>().raycastTarget = false;

        return colorblock.GetComponent<ShallowColorBlock>();
    }
    /// <summary>
    /// Sets the width through sizeDelta with a fixed height of 262 and scale 1. isTouchDeep blocks
    /// are skipped by checkTheDeepOrShallow.
    /// </summary>
    public DeepColorBlock addDeepBlock(Vector2 size, Vector2 point, int row, bool isTouchDeep = false, bool isScaleTouch = false)
    {

        GameObject colorblock = GameObject.Instantiate(DeepColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        Vector2 previewsize = colorblock.GetComponent<RectTransform>().sizeDelta;
        colorblock.GetComponent<Image>().raycastTarget = false;
        colorblock.transform.SetParent(blockbg.gameObject.transform);
        colorblock.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, 262);
        colorblock.transform.localScale = new Vector3(1, 1, 1);
        colorblock.transform.localPosition = new Vector3(point.x, 0, 0);
        colorblock.GetComponent<DeepColorBlock>().isTouchDeep = isTouchDeep;
        colorblock.GetComponent<DeepColorBlock>().isScaleTouch = isScaleTouch;
        return colorblock.GetComponent<DeepColorBlock>();
    }
    /// <summary>
    /// Built like a dark block: sizeDelta sets the width and scale is 1; normalTouch passes a width
    /// of 25.
    /// </summary>
    public TouchColorBlock addTouchBlock(Vector2 size, Vector2 point, int row)
    {
        GameObject colorblock = GameObject.Instantiate(TouchBlockColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        Vector2 previewsize = colorblock.GetComponent<RectTransform>().sizeDelta;
        colorblock.GetComponent<Image>().raycastTarget = false;
        colorblock.transform.SetParent(blockbg.gameObject.transform);
        colorblock.transform.localScale = new Vector3(1, 1, 1);
        colorblock.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, 262);
        colorblock.transform.localPosition = new Vector3(point.x, 0, 0);
        return colorblock.GetComponent<TouchColorBlock>();
    }
    #endregion

    #region helper Create
    /// <summary>
    /// Looks for the light gap holding the marker, treating sorted dark blocks as walls and
    /// shrinking each gap by 12 units on both sides. ListIndex i is the gap between block i-1 and
    /// i; Count is the gap left of the last block down to -387.5. Example: blocks at 300 (width
    /// 150) and -270 (width 210) give the gap 213 to -153, so a marker at 0 returns index 1.
    /// DeepColorBlocks must hold at least one block.
    /// </summary>
    private CollingData CheckTheCollingFromColorBlock()
    {

        CollingData data = new CollingData();
        data.ListIndex = -1;
        data.isCanCreate = false;
        float pointerpos = blockPointer.transform.localPosition.x;
        Vector2 firstcolorsize = blockbg.DeepColorBlocks[0].GetComponent<RectTransform>().sizeDelta;
        float curscale = blockbg.DeepColorBlocks[0].transform.localScale.x;
        float left = curscale * firstcolorsize.x / 2;
        float remainleft = blockbg.DeepColorBlocks[0].transform.localPosition.x - left - 12;
        for (int i = 1; i < blockbg.DeepColorBlocks.Count; i++)
        {
            Vector2 firstcolorsize1 = blockbg.DeepColorBlocks[i].GetComponent<RectTransform>().sizeDelta;
            float curscale1 = blockbg.DeepColorBlocks[i].transform.localScale.x;
            float left1 = curscale1 * firstcolorsize1.x / 2;
            float remainleft1 = blockbg.DeepColorBlocks[i].transform.localPosition.x + left1 + 12;
            if (pointerpos <= remainleft && pointerpos >= remainleft1)
            {
                data.isCanCreate = true;
                data.ListIndex = i;
                return data;
            }
            remainleft = blockbg.DeepColorBlocks[i].transform.localPosition.x - left1 - 12;

        }
        float remainlast = -387.5f;
        if (remainlast <= pointerpos && pointerpos <= remainleft)
        {
            data.isCanCreate = true;
            data.ListIndex = blockbg.DeepColorBlocks.Count;
            return data;
        }

        return data;

    }


    #endregion
    #region FulfillMissionControl

    /// <summary>
    /// Begins a timed chain: Word_2 gets alpha 1 and a one-second entry in TeachAlphaControl on
    /// this object, then Word_3 follows after 0.8 seconds, then GotoHomePage after 1 more second.
    /// </summary>
    private void Word_2AlphaAction()
    {
        AlphaStruct Word_2 = new AlphaStruct();
        Word_2.changeObject = DJWord_2.gameObject;
        Word_2.curtime = 0;
        Word_2.needtime = 1;
        DJWord_2.GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<TeachAlphaControl>()._AlphaStructs.Add(Word_2);
        Invoke("Word_3AlphaAction", 0.8f);
    }
    private void Word_3AlphaAction()
    {
        AlphaStruct Word_3 = new AlphaStruct();
        Word_3.changeObject = DJWord_3.gameObject;
        Word_3.curtime = 0;
        Word_3.needtime = 1;
        DJWord_3.GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<TeachAlphaControl>()._AlphaStructs.Add(Word_3);
        Invoke("GotoHomePage", 1);
    }
    /// <summary>
    /// Resets before deactivating, so the tutorial is fresh when it is enabled again, then starts
    /// the same JoinStart trigger as the back button.
    /// </summary>
    private void GotoHomePage()
    {
        resetAllThings(1);
        gameObject.SetActive(false);
        if (!DJandPingPu.gameObject.activeSelf)
        {
            DJandPingPu.gameObject.SetActive(true);
        }
        LayerCanvas.GetComponent<Animator>().SetTrigger("JoinStart");
    }
    private void delayTime()
    {

        isReady = true;

    }
    /// <summary>
    /// Finds the first touch block whose centre lies within its scaled half-width plus 12.5 of the
    /// point, 12.5 being half the 25-unit width normalTouch gives new blocks. Example: block at
    /// 100, width 25, scale 1 gives a limit of 25, so a point at 120 (20 away) hits it. A null list
    /// or no hit gives false with index 0.
    /// </summary>
    private TouchSelfData chechTouchTheSelf(Vector3 point)
    {
        TouchSelfData data = new TouchSelfData();
        BaseColorBlock basecolorblock = blockbg.GetComponent<BaseColorBlock>();
        if (basecolorblock.TouchColorBlocks == null)
        {
            data.isTouchSelf = false;
            data.TouchColorBlocksIndex = 0;
            return data;
        }
        for (int i = 0; i < basecolorblock.TouchColorBlocks.Count; i++)
        {
            Vector3 pos = basecolorblock.TouchColorBlocks[i].transform.localPosition;
            Vector2 size = basecolorblock.TouchColorBlocks[i].GetComponent<RectTransform>().sizeDelta;
            Vector3 scale = basecolorblock.TouchColorBlocks[i].transform.localScale;
            if (point.x > pos.x)
            {
                float disx = point.x - pos.x;
                if (disx < scale.x * size.x / 2 + 12.5f)
                {
                    data.isTouchSelf = true;
                    data.TouchColorBlocksIndex = i;
                    return data;
                }

            }
            else
            {
                float disx = pos.x - point.x;
                if (disx < scale.x * size.x / 2 + 12.5f)
                {
                    data.isTouchSelf = true;
                    data.TouchColorBlocksIndex = i;
                    return data;
                }
            }
        }
        data.isTouchSelf = false;
        data.TouchColorBlocksIndex = 0;
        return data;
    }
    #endregion
    /// <summary>
    /// While stopped, a tap only counts during the failure blink: with a life left it resumes play,
    /// otherwise it resets the line; taps after success do nothing. While moving, a tap in a light
    /// gap stacks onto a nearby touch block or adds a new one and plays effects. A tap anywhere
    /// else is a miss: it sets mission flag 0 once, then starts the fade, shake and blink.
    /// </summary>
    public void normalTouch()
    {

        if (!moveBegin)
        {
            if (blockPointer.GetComponent<TeachPlayerShake>().isBlink)
            {
                if (curLife == 1)
                {
                    curLife--;
                    moveBegin = true;
                    isChangeGray = false;
                    Camera.main.GetComponent<Grayscale>().statution = 1;
                    blockPointer.GetComponent<TeachPlayerShake>().StopBlink();
                }
                else
                {
                    // curLife is already 0 here; resetAllThings puts it back to 1 and rebuilds the
                    // line.
                    resetAllThings(curTouchNumber);
                }
            }
        }
        else
        {
            Debug.Log("PlayerMoveDown");
            if (CheckTheCollingFromColorBlock().isCanCreate)
            {
                // istouch stays true until the marker leaves a dark block in Update, so only the
                // first tap in a light run changes it.
                if (!istouch)
                {
                    isdeep = false;
                    istouch = true;
                }
                SmallLight.GetComponent<ControlEffectAlpha>().ShowOnce(0);
                rotateTheSquare();
                TouchSelfData touchSelf = chechTouchTheSelf(blockPointer.transform.localPosition);
                if (touchSelf.isTouchSelf)
                {
                    blockbg.TouchColorBlocks[touchSelf.TouchColorBlocksIndex].DiejiaBlock(blockPointer.transform.localPosition);
                }
                else
                {
                    blockbg.addTouch(addTouchBlock(new Vector2(25, 262), blockPointer.transform.localPosition, 1));
                }
                GameObject click9Effect = Instantiate(ClickImagePrefabs);
                click9Effect.GetComponent<ClickEffect>().SetEffectType(1);
                // The effect is placed in world space before and after parenting, so it ends up
                // exactly on the marker.
                click9Effect.GetComponent<ClickEffect>().Pos = blockPointer.transform.position;
                click9Effect.transform.SetParent(blockPointer.transform.parent);

                click9Effect.transform.localScale = new Vector3(1, 1, 1);
                click9Effect.transform.position = blockPointer.transform.position;
                OwnDJandPingPu.GetComponent<TouchPingPuControl>().runPingPuControl();
            }
            else
            {
                if (!isDeadMission)
                {
                    isDeadMission = true;
                    reachArray.transform.Find("Mission_1").gameObject.SetActive(true);
                    _MissionBools[0] = true;
                }
                // The fade restarts from 1 second on each miss, and Update writes the falling
                // value to the grayscale effect.
                changeGrayTime = 1f;
                isChangeGray = true;
                moveBegin = false;

                blockPointer.GetComponent<TeachPlayerShake>().RunOnceShakeAction(0.2f, 5, 5);
                blockPointer.GetComponent<TeachPlayerShake>().RunBlink(0.1f);
            }
        }

    }

    /// <summary>
    /// Stops the idle spin and kills running tweens on both squares so quick repeated taps don't
    /// stack. Each square turns 120 degrees while shrinking to scale 0 in 0.2 seconds. It then
    /// turns back while growing to scale 100, and the spin resumes when that finishes. The small
    /// square mirrors the big one's directions.
    /// </summary>
    private void rotateTheSquare()
    {
        Transform big = blockPointer.transform.Find("bigsquare");
        Transform small = blockPointer.transform.Find("smallsquare");

        big.GetComponent<BigCDRotation>().isRotate = false;
        small.GetComponent<BigCDRotation>().isRotate = false;
        big.DOKill();
        small.DOKill();
        {
            Sequence s = DOTween.Sequence();
            s.Append(big.DOLocalRotate(new Vector3(0, 0, 120), 0.2f));
            s.Insert(0, big.transform.DOScale(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                {
                    Sequence inner = DOTween.Sequence();
                    inner.Append(big.DOLocalRotate(new Vector3(0, 0, -120), 0.2f));
                    inner.Insert(0, big.transform.DOScale(new Vector3(100, 100, 1), 0.2f).SetEase(Ease.Linear))
                    .OnComplete(() =>
                    {
                        big.GetComponent<BigCDRotation>().isRotate = true;
                    });
                }
            }));

        }
        {
            Sequence s = DOTween.Sequence();
            s.Append(small.DOLocalRotate(new Vector3(0, 0, -120), 0.2f));
            s.Insert(0, small.transform.DOScale(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                {
                    Sequence inner = DOTween.Sequence();
                    inner.Append(small.DOLocalRotate(new Vector3(0, 0, 120), 0.2f));
                    inner.Insert(0, small.transform.DOScale(new Vector3(100, 100, 1), 0.2f).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        small.GetComponent<BigCDRotation>().isRotate = true;
                    }));
                }
            }));
        }

    }

    #region UIAction

    /// <summary>
    /// Called each frame of the fade with the seconds left, so the camera gets values falling from
    /// 1 to 0.
    /// </summary>
    private void GoToGrayScreen(float value)
    {
        Camera.main.GetComponent<Grayscale>().statution = value;

    }





    #endregion

}
