/*
 * Fills and scrolls rows of deep and shallow color blocks. Line generators turn per-line level
 * data into random block widths, create blocks under a _ColorBlocks row and return their lists.
 * Push methods hand those lists by reference toward row 1 and refill the highest row (row 2 in the
 * three-row push). They park the line leaving row 1 in TempTopLineColorBlockData until the next
 * push destroys it. curLineIndex, or NewSongCurIndex in song levels, selects level data and
 * special-click positions. H, S, V and _R, _G, _B are scratch shared by the color conversions:
 * callers convert to HSV, replace H, then convert back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class NormalGameLogic : MonoBehaviour {

    /// <summary>
    /// Base hue in degrees that all recoloring starts from. The top-line tint uses it unchanged.
    /// Per-row and per-block tints add 5 degrees per index and subtract 360 once when the sum
    /// passes the wrap test.
    /// </summary>
    [SerializeField, Range(0, 359)]
    public int Hue = 181;
    /// <summary>
    /// Hue in degrees, written by newnewnewRGB_To_HSV and read by newget_RGB_From_HSV. Callers
    /// overwrite it between those two calls, so between frames it holds whatever the last
    /// conversion left.
    /// </summary>
    [SerializeField, Range(0, 359)]
    public float H;
    /// <summary>
    /// Saturation as a ratio from 0 to 1, computed as (max - min) / max of the input channels. It
    /// is not on the 0 to 255 scale that the other channels use.
    /// </summary>
    [SerializeField, Range(0, 255)]
    public float S;
    /// <summary>
    /// Value on the 0 to 255 scale, equal to the largest of the three input channels.
    /// </summary>
    [SerializeField, Range(0, 255)]
    public float V;
    /// <summary>
    /// _R, _G and _B are the output channels of newget_RGB_From_HSV on the 0 to 255 scale. They are
    /// divided by 255 only when the returned Color is built.
    /// </summary>
    [SerializeField, Range(0, 255)]
    public float _R;
    [SerializeField, Range(0, 255)]
    public float _G;
    [SerializeField, Range(0, 255)]
    public float _B;

	/// <summary>
	/// Row images of the board. Index 0 is only read for its color, which feeds the top-line tint.
	/// Indices 1 upward carry BaseColorBlock components whose block lists are filled and shifted,
	/// and the highest index receives most new lines. initAllDeepColorArray and resetAllData
	/// address rows 1 to 4, so the array needs at least five entries.
	/// </summary>
	public Image[] _ColorBlocks;
    /// <summary>
    /// Images recolored every frame by Update. Each keeps its own saturation and value but takes
    /// hue Hue + 5 × its index.
    /// </summary>
    public Image[] _bianseBlocks;
    /// <summary>
    /// Config component found on the GameData object. It supplies the game type, the player's life
    /// count and blockPointerSize, which turns shallow width into a touch count.
    /// </summary>
    private GameConfig myGameCongfig;

    /// <summary>
    /// These four prefabs are instantiated by addTouchBlock, addDeepBlock, addNewSongDeepBlock and
    /// the two shallow-block helpers.
    /// </summary>
    public GameObject TouchBlockColorPreFabs;
    public GameObject DeepColorPreFabs;
    public GameObject NewSongDeepColorPreFabs;
    public GameObject ShallowColorPreFabs;

    /// <summary>
    /// Pointer component looked up by object name in Start. resetAllData resets it, and
    /// GoNewMusicLevel advances it with changeToNextLineData.
    /// </summary>
    public PlayerMove blockPointer;

    public CurGameType curGameType;
    /// <summary>
    /// Object found by name in Start. GoNewMusicLevel asks its MusicManager component to change the
    /// song.
    /// </summary>
    public GameObject musicManager;

    /// <summary>
    /// Tip prefab spawned by GoNewMusicLevel. It needs a CanvasGroup for the fade and a child named
    /// SongName with an Image.
    /// </summary>
    public GameObject MissionTipPrefabs;

    /// <summary>
    /// Blocks of the line that most recently left row 1. They remain children of row 1, moved up
    /// 268 units, until the next push destroys them and stores the next departing line here.
    /// resetAllData destroys them and replaces this with an empty record.
    /// </summary>
    public EachLineDataForDeepAndShallow TempTopLineColorBlockData = new EachLineDataForDeepAndShallow();
    //是否可以创建生命图标出来
    private bool isCanCreateLifeClick = true;
    private int newSongIndex = 1;
    /// <summary>
    /// Gates music special clicks. It is cleared when a music click is placed and set again when a
    /// line's cycle position reaches 40 or on reset.
    /// </summary>
    private bool isCanCreateNewSongBlock = true;

    /// <summary>
    /// Line counter for song levels. GoNewMusicLevel sets it to 1, and TurnUpForSpecialSongLevel
    /// uses it to pick each new line's level before incrementing it.
    /// </summary>
    public int NewSongCurIndex = 1;
    /// <summary>
    /// Number of the next line to generate, starting at 1. Its position in the 40-line cycle
    /// (lineindex % 40, with 0 read as 40) chooses the level data and special-click slots. Starting
    /// from 1, initAllDeepColorArray leaves it at 5 after filling rows 1 to 4.
    /// </summary>
    public int curLineIndex = 1;

    private void Awake()
    {
        
    }
    // Use this for initialization
    void Start () {
        // The three objects are found by name, so the scene must contain blockPointer, GameData
        // and MusicManager. The config is cached before initAllDeepColorArray because every line
        // generator reads its game type and blockPointerSize.
        blockPointer = GameObject.Find("blockPointer").GetComponent<PlayerMove>();
        myGameCongfig = GameObject.Find("GameData").GetComponent<GameConfig>();
        musicManager = GameObject.Find("MusicManager");
        initAllDeepColorArray();
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame, every image in _bianseBlocks keeps its saturation and value but gets hue Hue
        // + 5 × i. Example: with Hue 181, the image at index 3 gets hue 196.
        for (int i = 0; i < _bianseBlocks.Length; i++)
        {
            Image acColorImage = _bianseBlocks[i];
            // Called for its side effect of filling S and V from the current color. The H it also
            // writes is replaced on the next line.
            newnewnewRGB_To_HSV(acColorImage.color.r * 255, acColorImage.color.g * 255, acColorImage.color.b * 255);
            H = Hue + i * 5f;
            // Only one 360 is subtracted. Example: Hue 358 at index 1 gives 363, which becomes 3.
            if (H >= 360)
            {
                H = H - 360;
            }
            // The returned Color always has alpha 1, so any transparency the image had is
            // replaced.
            acColorImage.color = newget_RGB_From_HSV();
        }
    }

    /// <summary>
    /// Takes channels on the 0 to 255 scale and stores hue in degrees in H, value (the largest
    /// channel) in V and saturation (max - min) / max in S, returning H. The three channel tests
    /// are separate ifs, so when two channels tie for the maximum, the later test overwrites H.
    /// Example: (255, 0, 0) has max 255 and min 0, so H = 0, S = 1 and V = 255.
    /// </summary>
    public float newnewnewRGB_To_HSV(float R, float G, float B)
    {
        float max = Mathf.Max(R, G, B);
        float min = Mathf.Min(R, G, B);

        if (R == max)
        {
            H = (G - B) / (max - min);
        }
        if (G == max)
        {
            H = 2.0f + (B - R) / (max - min);
        }
        if (B == max)
        {
            H = 4.0f + (R - G) / (max - min);
        }

        // The branch results are in units of 60 degrees, ranging from -1 to 5, so multiplying by
        // 60 turns them into degrees.
        H = H * 60;

        // A red-maximum color with B above G gives a negative hue, and adding 360 moves it into
        // range. Example: (255, 0, 51) gives (0 - 51) / 255 = -0.2, so H = -12, which is stored as
        // 348.
        if (H < 0.0f)
        {
            H = H + 360;
        }

        V = Mathf.Max(R, G, B);
        S = (max - min) / max;
        return H;
    }

    /// <summary>
    /// Converts the H, S and V fields back to RGB with the sextant method. It writes _R, _G and _B
    /// on the 0 to 255 scale and returns them divided by 255 with alpha 1. It takes no arguments,
    /// so it must follow a call that set S and V and an assignment to H.
    /// </summary>
    public Color newget_RGB_From_HSV()
    {
        // Zero saturation is gray: all three channels take V and the hue is ignored.
        if (S == 0)
        {
            _R = _G = _B = V;
        }
        else
        {
            // H / 60 picks the sextant; index is its integer part and fx the position inside it.
            // Example: H 181, S 1, V 255 gives index 3 and fx ≈ 0.017, so a = 0, b ≈ 250.75 and c
            // ≈ 4.25. Case 3 then yields (0, 250.75, 255).
            float sextant = H / 60;
            int index = (int)sextant;
            float fx = sextant - index;
            // a is the lowest channel, b falls from V toward a across the sextant, and c rises
            // from a toward V. Each case assigns them to the channels in the order the hue passes
            // through them.
            float a = V * (1.0f - S);
            float b = V * (1.0f - S * fx);
            float c = V * (1.0f - S * (1.0f - fx));
            switch (index)
            {
                case 0:
                    _R = V;
                    _G = c;
                    _B = a;
                    break;
                case 1:
                    _R = b;
                    _G = V;
                    _B = a;
                    break;
                case 2:
                    _R = a;
                    _G = V;
                    _B = c;
                    break;
                case 3:
                    _R = a;
                    _G = b;
                    _B = V;
                    break;
                case 4:
                    _R = c;
                    _G = a;
                    _B = V;
                    break;
                case 5:
                    _R = V;
                    _G = a;
                    _B = b;
                    break;
            }
        }

        return new Color(_R / 255, _G / 255, _B / 255, 1);
    }



    /// <summary>
    /// Pushes the board by one line. Walking from the last row down to row 1, the last row gets a
    /// freshly generated line. Each lower row i takes the lists row i + 1 held, and row 1's
    /// outgoing lists are parked in TempTopLineColorBlockData. tempData carries one row's lists
    /// into the next iteration, so block objects are only reparented, apart from the new line and
    /// the destroyed old park.
    /// </summary>
    public void ChangeTheDeepColorBlock() {
        EachLineDataForDeepAndShallow tempData = new EachLineDataForDeepAndShallow();
        // The loop stops before index 0, so that row's lists are never shifted. Its image only
        // supplies the color for the top-line tint.
        for (int i = _ColorBlocks.Length - 1;i > 0;i--) {
            Image acColorImage = _ColorBlocks[i];
            BaseColorBlock acBaseColorBlock = acColorImage.GetComponent<BaseColorBlock>();
            // The last row first hands its current lists to tempData, then receives a new line
            // built for curLineIndex. The generator creates those blocks directly under this row.
            if (i == _ColorBlocks.Length - 1) {
                tempData.TouchCount = acBaseColorBlock.perfectnumber;
                tempData._tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks;
                tempData._TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks;
                EachLineDataForDeepAndShallow newSetting = createDeepColorArray(i,curLineIndex);
                acBaseColorBlock.DeepColorBlocks = newSetting._tempDeepColorBlocks;
                acBaseColorBlock.perfectnumber = newSetting.TouchCount;
                acBaseColorBlock.ShallowColorBlocks = newSetting._TempShallowColorBlocks;

                // Both lists are sorted by descending local x, so each list runs from the right
                // edge toward the left.
                acBaseColorBlock.DeepColorBlocks.Sort(SortCompare);
                acBaseColorBlock.ShallowColorBlocks.Sort(SortCompareShallow);
                // curLineIndex advances once per push, after it has been used for the new line.
                curLineIndex++;

                
            }else if (i == 0) {
                continue;
            }else if (i == 2){//顶部下推出去会被销毁
                // This step runs at i == 2, before row 1 is overwritten at i == 1, so row 1 still
                // holds the line about to leave. The previous park is destroyed immediately, then
                // row 1's current lists become the new park.
                if (TempTopLineColorBlockData._tempDeepColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._tempDeepColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._tempDeepColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData._TempShallowColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._TempShallowColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._TempShallowColorBlocks[pi].gameObject);
                    }
                }

                //获取顶部的数据
                Image acColorImage1 = _ColorBlocks[1];
                BaseColorBlock acBaseColorBlock1 = acColorImage1.GetComponent<BaseColorBlock>();
                TempTopLineColorBlockData._tempDeepColorBlocks = acBaseColorBlock1.DeepColorBlocks;
                TempTopLineColorBlockData._TempShallowColorBlocks = acBaseColorBlock1.ShallowColorBlocks;
                //设置好位置
                for (int ooi = 0; ooi < acBaseColorBlock1.DeepColorBlocks.Count; ooi++)
                {
                    // The anchored position is built from localPosition.y plus 262 + 6. Each push
                    // therefore raises the parked block 268 units from wherever it is, rather than
                    // setting a fixed height.
                    acBaseColorBlock1.DeepColorBlocks[ooi].GetComponent<RectTransform>().anchoredPosition = new Vector3(acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition.x,
                    acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                }

                //改颜色
                Image topColorImage = _ColorBlocks[0];
                // Only S and V of the index-0 image are kept. H is replaced with Hue, so every
                // parked shallow block gets the same tint, with alpha 1 instead of the alpha 0
                // that addShallowBlock gave it.
                newnewnewRGB_To_HSV(topColorImage.color.r * 255, topColorImage.color.g * 255, topColorImage.color.b * 255);
                H = Hue;
                if (H > 360)
                {
                    H = H - 360;
                }
                Color tint = newget_RGB_From_HSV();

                for (int ooi = 0; ooi < acBaseColorBlock1.ShallowColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock1.ShallowColorBlocks[ooi].GetComponent<RectTransform>().anchoredPosition = new Vector3(acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition.x,
                        acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);

                    acBaseColorBlock1.ShallowColorBlocks[ooi].GetComponent<Image>().color = tint;
                }

            }
            // Shift step for every row below the last. The lists carried in tempData, from row i +
            // 1, are installed here, and row i's own lists become the new carry. The step is
            // skipped when the carried line has no shallow blocks; the row then keeps its lists
            // and the carry passes unchanged to the next row.
            if (i != _ColorBlocks.Length - 1 && tempData._TempShallowColorBlocks.Count > 0)
            {
                //改变之前的数据
                EachLineDataForDeepAndShallow oldTemp = tempData;
                // A new record is built instead of editing tempData, because oldTemp still refers
                // to the previous record, whose lists are about to be installed in this row.
                tempData = new EachLineDataForDeepAndShallow()
                {
                    _tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks,
                    _TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks,
                    TouchCount = acBaseColorBlock.perfectnumber
                };
                acBaseColorBlock.DeepColorBlocks = oldTemp._tempDeepColorBlocks;
                acBaseColorBlock.ShallowColorBlocks = oldTemp._TempShallowColorBlocks;
                acBaseColorBlock.perfectnumber = oldTemp.TouchCount;

                // The received blocks were children of row i + 1, or were just created under the
                // last row. Reparenting and zeroing local y puts them on this row while keeping
                // the x that localPosition reports after SetParent.
                for (int pi = 0; pi < acBaseColorBlock.DeepColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.DeepColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                }

                for (int pi = 0; pi < acBaseColorBlock.ShallowColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                    // Shallow blocks take this row's image color, so a line's tint follows the row
                    // it currently sits on.
                    acBaseColorBlock.ShallowColorBlocks[pi].GetComponent<Image>().color = acColorImage.color;
                }
                
                
            }
        }

        

    }

    public void ChangeTheDeepColorBlock_________OldFunction()
    {
    }


    //下推场景纯金场景用的函数
    public void ChangeTheDeepColorBlockForGoldColorBlock(SpecialClickType type = SpecialClickType._NONE_,bool isSpecial = false)
    {
        // Same push as ChangeTheDeepColorBlock, but it also carries each row's OwnLineType, moves
        // a parked PerfectGameObject, and may put a special click on the new line. The isSpecial
        // argument is overwritten before use, while type chooses which click a special line
        // receives. GetCuPosition lists positions in the 40-line cycle that may be special.
        int[] GetCuPosition = { 13, 26,38};
        EachLineDataForDeepAndShallow tempData = new EachLineDataForDeepAndShallow();
        for (int i = _ColorBlocks.Length - 1; i > 0; i--)
        {
            Image acColorImage = _ColorBlocks[i];
            BaseColorBlock acBaseColorBlock = acColorImage.GetComponent<BaseColorBlock>();
            if (i == _ColorBlocks.Length - 1)
            {
                tempData.TouchCount = acBaseColorBlock.perfectnumber;
                tempData._tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks;
                tempData._TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks;
                tempData.OwnLineType = acBaseColorBlock.OwnLineType;
                EachLineDataForDeepAndShallow newSetting;
                isSpecial = false;
                int tempPosition = curLineIndex % (40);

                if (tempPosition == 0)
                {
                    tempPosition = 40;
                    isCanCreateLifeClick = true;
                }

                // The bound is Length - 1, so only positions 13 and 26 are tested here. A match
                // has a 50% chance to make the line special, and the break stops the search at the
                // first match.
                for (int Z = 0; Z < GetCuPosition.Length - 1; Z++)
                {
                    if (tempPosition == GetCuPosition[Z])
                    {
                        isSpecial = true;
                        float getResultis = UnityEngine.Random.value;
                        if (getResultis <= 0.5f)
                        {
                            isSpecial = true;
                        }
                        else
                        {
                            isSpecial = false;
                        }
                        break;
                    }
                }
                
                if (isSpecial == true)
                {
                    // Special lines are generated from the 40-line endless table whatever the game
                    // type is. A click is then placed only if type is one of the four click kinds.
                    newSetting = createDeepColorArraySpecialClick(i, curLineIndex);

                    switch (type)
                    {
                        case SpecialClickType._GoldClick_:
                        case SpecialClickType._MusicClick_:
                        case SpecialClickType._LifeClick_:
                        case SpecialClickType._DiskClick_:
                            bool isNotSelect = true;
                            while (isNotSelect)
                            {
                                // Random.Range with int bounds excludes the upper bound, so the
                                // index runs from 0 to Count - 1. Draws repeat until the picked
                                // shallow block is at least 70 units wide. Width is sizeDelta.x
                                // times scale.x because addShallowBlock sizes shallow blocks
                                // through their x scale.
                                int getrandom = Mathf.FloorToInt(UnityEngine.Random.Range(0, newSetting._TempShallowColorBlocks.Count));
                                float getrandomSize = newSetting._TempShallowColorBlocks[getrandom].GetComponent<RectTransform>().sizeDelta.x * newSetting._TempShallowColorBlocks[getrandom].transform.localScale.x;
                                if (getrandomSize >= 70)
                                {
                                    isNotSelect = false;
                                    newSetting._TempShallowColorBlocks[getrandom].createTheSpecialClick(type);
                                }

                            }

                            break;
                        default:
                            break;
                    }
                }
                else if (isCanCreateLifeClick && myGameCongfig.curPlayerLife == 0)
                {

                    // This branch is reached only while isCanCreateLifeClick is set and
                    // curPlayerLife is 0. The chance of a life click then falls linearly through
                    // the cycle.
                    float getresult = UnityEngine.Random.value;
                    // Example: at position 10 the chance is 1 - 10/40 = 0.75; at position 30 it is
                    // 0.25; at position 40 it is 0.
                    float getresultRadio = 1 - (tempPosition / 40f);
                    if (getresult <= getresultRadio)
                    {
                        // type is forced to life here, so the switch below always takes the
                        // placement path.
                        type = SpecialClickType._LifeClick_;
                        newSetting = createDeepColorArraySpecialClick(i, curLineIndex);

                        switch (type)
                        {
                            case SpecialClickType._GoldClick_:
                            case SpecialClickType._MusicClick_:
                            case SpecialClickType._LifeClick_:
                            case SpecialClickType._DiskClick_:
                                bool isNotSelect = true;
                                while (isNotSelect)
                                {
                                    int getrandom = Mathf.FloorToInt(UnityEngine.Random.Range(0, newSetting._TempShallowColorBlocks.Count));
                                    float getrandomSize = newSetting._TempShallowColorBlocks[getrandom].GetComponent<RectTransform>().sizeDelta.x * newSetting._TempShallowColorBlocks[getrandom].transform.localScale.x;
                                    if (getrandomSize >= 70)
                                    {
                                        isNotSelect = false;
                                        newSetting._TempShallowColorBlocks[getrandom].createTheSpecialClick(type);
                                        // Clearing the flag blocks further life clicks until a
                                        // line position reaches 40 again or the board is reset.
                                        isCanCreateLifeClick = false;
                                    }

                                }

                                break;
                            default:
                                break;
                        }
                    }
                    else{
                        // A failed life roll gives a plain line that follows the current game
                        // type.
                        newSetting = createDeepColorArray(i, curLineIndex);
                    }
                }else{
                    newSetting = createDeepColorArray(i, curLineIndex);
                }

                
                // The new line replaces the last row's lists. The old ones are already held in
                // tempData and move toward row 1 as the loop continues.
                acBaseColorBlock.DeepColorBlocks = newSetting._tempDeepColorBlocks;
                acBaseColorBlock.perfectnumber = newSetting.TouchCount;
                acBaseColorBlock.ShallowColorBlocks = newSetting._TempShallowColorBlocks;

                acBaseColorBlock.DeepColorBlocks.Sort(SortCompare);
                acBaseColorBlock.ShallowColorBlocks.Sort(SortCompareShallow);
                // The new line is always marked _normal_, even when it carries a special click.
                acBaseColorBlock.OwnLineType = LineType._normal_;
                curLineIndex++;


            }
            else if (i == 0)
            {
                continue;
            }
            else if (i == 2)
            {//顶部下推出去会被销毁
                // Besides the deep and shallow blocks, the parked PerfectGameObject is destroyed.
                // Row 1's PerfectGameObject, if it has one, becomes the new parked one and moves
                // up 268 units with the rest.
                if (TempTopLineColorBlockData._tempDeepColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._tempDeepColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._tempDeepColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData._TempShallowColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._TempShallowColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._TempShallowColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData.PerfectGameObject != null)
                {
                    DestroyImmediate(TempTopLineColorBlockData.PerfectGameObject);
                }

                //获取顶部的数据
                Image acColorImage1 = _ColorBlocks[1];
                BaseColorBlock acBaseColorBlock1 = acColorImage1.GetComponent<BaseColorBlock>();
                TempTopLineColorBlockData._tempDeepColorBlocks = acBaseColorBlock1.DeepColorBlocks;
                TempTopLineColorBlockData._TempShallowColorBlocks = acBaseColorBlock1.ShallowColorBlocks;

                if(acBaseColorBlock1.PerfectGameObject != null)
                {
                    TempTopLineColorBlockData.PerfectGameObject = acBaseColorBlock1.PerfectGameObject;

                    TempTopLineColorBlockData.PerfectGameObject.transform.localPosition = new Vector3(
                        TempTopLineColorBlockData.PerfectGameObject.transform.localPosition.x,
                        TempTopLineColorBlockData.PerfectGameObject.transform.localPosition.y + 262 + 6, 0);
                }
                else {
                    TempTopLineColorBlockData.PerfectGameObject = null;
                }

                //设置好位置
                for (int ooi = 0; ooi < acBaseColorBlock1.DeepColorBlocks.Count; ooi++)
                {
                    // The parked blocks are moved through localPosition here, while
                    // ChangeTheDeepColorBlock uses anchoredPosition.
                    acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition = new Vector3(acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition.x,
                    acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                }

                //改颜色
                Image topColorImage = _ColorBlocks[0];
               
                // The tint is built the same way as in ChangeTheDeepColorBlock: the index-0
                // image's saturation and value with hue Hue.
                newnewnewRGB_To_HSV(topColorImage.color.r * 255, topColorImage.color.g * 255, topColorImage.color.b * 255);
                H = Hue;
                if (H > 360)
                {
                    H = H - 360;
                }
                Color tint = newget_RGB_From_HSV();

                for (int ooi = 0; ooi < acBaseColorBlock1.ShallowColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition = new Vector3(
                        acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition.x,
                        acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);

                    acBaseColorBlock1.ShallowColorBlocks[ooi].GetComponent<Image>().color = tint;
                }

            }
            // The carry here also holds OwnLineType, so a row's line type travels with its blocks
            // when they shift toward row 1.
            if (i != _ColorBlocks.Length - 1 && tempData._TempShallowColorBlocks.Count > 0)
            {
                //改变之前的数据
                EachLineDataForDeepAndShallow oldTemp = tempData;
                tempData = new EachLineDataForDeepAndShallow()
                {
                    _tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks,
                    _TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks,
                    TouchCount = acBaseColorBlock.perfectnumber
                    ,OwnLineType = acBaseColorBlock.OwnLineType
                };
                

                acBaseColorBlock.DeepColorBlocks = oldTemp._tempDeepColorBlocks;
                acBaseColorBlock.ShallowColorBlocks = oldTemp._TempShallowColorBlocks;
                acBaseColorBlock.perfectnumber = oldTemp.TouchCount;
                acBaseColorBlock.OwnLineType = oldTemp.OwnLineType;

                for (int pi = 0; pi < acBaseColorBlock.DeepColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.DeepColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                }

                for (int pi = 0; pi < acBaseColorBlock.ShallowColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                    acBaseColorBlock.ShallowColorBlocks[pi].GetComponent<Image>().color = acColorImage.color;
                }


            }
        }



    }

    /// <summary>
    /// Chooses the special click for a line from its position in the 40-line cycle. A music click
    /// can come only from positions 7 to 12, 21 to 25 and 34 to 37, and only when music is allowed.
    /// Otherwise gold is possible at 13, 26 and 38, and every other case returns _NONE_. Reaching
    /// position 40 re-enables both the life and music flags as a side effect.
    /// </summary>
    private SpecialClickType randomSpecialClickType(int line) {
        //第一步：当前关卡位置对应的参数
        int tempIndex = line % (40);
        if (tempIndex == 0)
        {
            tempIndex = 40;
            isCanCreateLifeClick = true;
            isCanCreateNewSongBlock = true;
        }

        int[] GetCuPosition = { 13, 26, 38 };
        int[] getCurMusicIndex = { 7, 8, 9, 10, 11, 12, 21, 22, 23, 24,25, 34, 35, 36, 37 };
        // isTempLevel decides whether music clicks are allowed. It is false in boss games.
        // Otherwise it is true only when the second current mission has an ID above 1000, is an
        // unfinished _NormalMusic_ mission, and the club level is at least its CompleteNumber
        // divided by 100.
        int mySelfClubLevel = UserData.getClubLevel();
        bool isTempLevel = false;
        if (myGameCongfig.CurGameRandomType.Type == ClickGameType._Boss_) {
            isTempLevel = false;
        }else if (MissionManager._CurMissionDatas[1].ID > 1000)
        {
            // int.Parse throws if CompleteNumber is not a plain integer. Example: "305" gives 305,
            // and integer division by 100 gives 3, so club level 3 or higher qualifies.
            int CuSongCId = int.Parse(MissionManager._CurMissionDatas[1].CompleteNumber);
            int realCId = CuSongCId / 100;
            if (MissionManager._CurMissionDatas[1]._MissionType == MissionType._NormalMusic_)
            {
                if (mySelfClubLevel >= realCId && !MissionManager._CurMissionDatas[1].isComplete)
                {
                    isTempLevel = true;
                }
            }

            if (myGameCongfig.CurGameRandomType.Type == ClickGameType._Boss_)
            {
                isTempLevel = false;
            }
        }

        //第二步：先处理音乐图标
        if (isCanCreateNewSongBlock && isTempLevel) {
            // Position 37 always yields music. Other music positions have a 50% chance, and a
            // failed roll breaks out so the gold check below still runs.
            for (int i = 0; i < getCurMusicIndex.Length; i++)
            {
                if (tempIndex == getCurMusicIndex[i]) {
                    if (tempIndex == 37)
                    {
                        return SpecialClickType._MusicClick_;
                    }else {
                        float getresult = UnityEngine.Random.value;
                        if (getresult <= 0.5)
                        {
                            return SpecialClickType._MusicClick_;
                        }
                        else {
                            break;
                        }
                    }
                    
                } 
            }
        }
        
        
        //第三步：处理金币图标
        for (int i = 0; i < GetCuPosition.Length; i++)
        {
            // Gold positions 13, 26 and 38 each have a 50% chance. All three entries are tested
            // here, and a failed roll stops the search.
            if (tempIndex == GetCuPosition[i])
            {
                float getresult = UnityEngine.Random.value;
                if (getresult <= 0.5)
                {
                    return SpecialClickType._GoldClick_;
                }
                else {
                    break;
                }

            }
        }



        return SpecialClickType._NONE_;
    }
    //下推场景纯金场景用的函数,三行阶梯
    public void ChangeTheDeepColorBlockForGoldColorBlockForThreeLine(SpecialClickType type = SpecialClickType._NONE_, bool isSpecial = false)
    {
        // Variant of ChangeTheDeepColorBlockForGoldColorBlock in which a special line always gets
        // a gold click, whatever type was passed. The top-line parking runs at i == 1 instead of i
        // == 2. Within that iteration the park happens before the shift step, so row 1's outgoing
        // lists are stored before row 1 receives the carried ones.
        int[] GetCuPosition = { 13, 26, 38 };
        EachLineDataForDeepAndShallow tempData = new EachLineDataForDeepAndShallow();
        for (int i = _ColorBlocks.Length - 1; i > 0; i--)
        {
            Image acColorImage = _ColorBlocks[i];
            BaseColorBlock acBaseColorBlock = acColorImage.GetComponent<BaseColorBlock>();
            if (i == _ColorBlocks.Length - 1)
            {
                tempData.TouchCount = acBaseColorBlock.perfectnumber;
                tempData._tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks;
                tempData._TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks;
                tempData.OwnLineType = acBaseColorBlock.OwnLineType;
                EachLineDataForDeepAndShallow newSetting;
                isSpecial = false;
                int tempPosition = curLineIndex % (40);

                if (tempPosition == 0)
                {
                    tempPosition = 40;
                    isCanCreateLifeClick = true;
                }

                // As in the other gold push, the Length - 1 bound limits the test to positions 13
                // and 26.
                for (int Z = 0; Z < GetCuPosition.Length - 1; Z++)
                {
                    if (tempPosition == GetCuPosition[Z])
                    {
                        isSpecial = true;
                        float getResultis = UnityEngine.Random.value;
                        if (getResultis <= 0.5f)
                        {
                            isSpecial = true;
                        }
                        else
                        {
                            isSpecial = false;
                        }
                        break;
                    }
                }

                if (isSpecial == true)
                {
                    newSetting = createDeepColorArraySpecialClick(i, curLineIndex);
                    // type is overwritten with gold, so the switch below always takes the
                    // placement path.
                    type = SpecialClickType._GoldClick_;

                    switch (type)
                    {
                        case SpecialClickType._GoldClick_:
                        case SpecialClickType._MusicClick_:
                        case SpecialClickType._LifeClick_:
                        case SpecialClickType._DiskClick_:
                            bool isNotSelect = true;
                            while (isNotSelect)
                            {
                                int getrandom = Mathf.FloorToInt(UnityEngine.Random.Range(0, newSetting._TempShallowColorBlocks.Count));
                                float getrandomSize = newSetting._TempShallowColorBlocks[getrandom].GetComponent<RectTransform>().sizeDelta.x* newSetting._TempShallowColorBlocks[getrandom].transform.localScale.x;
                                if (getrandomSize >= 70)
                                {
                                    isNotSelect = false;
                                    newSetting._TempShallowColorBlocks[getrandom].createTheSpecialClick(type);
                                }

                            }

                            break;
                        default:
                            break;
                    }
                }
                else if (isCanCreateLifeClick && myGameCongfig.curPlayerLife == 0)
                {

                    // The life-click path matches ChangeTheDeepColorBlockForGoldColorBlock, with
                    // chance 1 - position/40 and the flag cleared once a click is placed.
                    float getresult = UnityEngine.Random.value;
                    float getresultRadio = 1 - (tempPosition / 40f);
                    if (getresult <= getresultRadio)
                    {
                        type = SpecialClickType._LifeClick_;
                        newSetting = createDeepColorArraySpecialClick(i, curLineIndex);

                        switch (type)
                        {
                            case SpecialClickType._GoldClick_:
                            case SpecialClickType._MusicClick_:
                            case SpecialClickType._LifeClick_:
                            case SpecialClickType._DiskClick_:
                                bool isNotSelect = true;
                                while (isNotSelect)
                                {
                                    int getrandom = Mathf.FloorToInt(UnityEngine.Random.Range(0, newSetting._TempShallowColorBlocks.Count));
                                    float getrandomSize = newSetting._TempShallowColorBlocks[getrandom].GetComponent<RectTransform>().sizeDelta.x * newSetting._TempShallowColorBlocks[getrandom].transform.localScale.x;
                                    if (getrandomSize >= 70)
                                    {
                                        isNotSelect = false;
                                        newSetting._TempShallowColorBlocks[getrandom].createTheSpecialClick(type);
                                        isCanCreateLifeClick = false;
                                    }

                                }

                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        newSetting = createDeepColorArray(i, curLineIndex);
                    }
                }
                else
                {
                    // With neither a special nor a life click, the line comes from
                    // createDeepColorArray, which follows the current game type.
                    newSetting = createDeepColorArray(i, curLineIndex);
                }


                acBaseColorBlock.DeepColorBlocks = newSetting._tempDeepColorBlocks;
                acBaseColorBlock.perfectnumber = newSetting.TouchCount;
                acBaseColorBlock.ShallowColorBlocks = newSetting._TempShallowColorBlocks;

                acBaseColorBlock.DeepColorBlocks.Sort(SortCompare);
                acBaseColorBlock.ShallowColorBlocks.Sort(SortCompareShallow);
                acBaseColorBlock.OwnLineType = LineType._normal_;
                curLineIndex++;


            }
            else if (i == 0)
            {
                continue;
            }
            else if (i == 1)
            {//顶部下推出去会被销毁
                // The previous park is cleared first, including its PerfectGameObject. Otherwise
                // it would remain in the scene once the record is overwritten below.
                if (TempTopLineColorBlockData._tempDeepColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._tempDeepColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._tempDeepColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData._TempShallowColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._TempShallowColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._TempShallowColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData.PerfectGameObject != null)
                {
                    DestroyImmediate(TempTopLineColorBlockData.PerfectGameObject);
                }

                //获取顶部的数据
                Image acColorImage1 = _ColorBlocks[1];
                BaseColorBlock acBaseColorBlock1 = acColorImage1.GetComponent<BaseColorBlock>();
                TempTopLineColorBlockData._tempDeepColorBlocks = acBaseColorBlock1.DeepColorBlocks;
                TempTopLineColorBlockData._TempShallowColorBlocks = acBaseColorBlock1.ShallowColorBlocks;

                if (acBaseColorBlock1.PerfectGameObject != null)
                {
                    TempTopLineColorBlockData.PerfectGameObject = acBaseColorBlock1.PerfectGameObject;

                    TempTopLineColorBlockData.PerfectGameObject.transform.localPosition = new Vector3(
                        TempTopLineColorBlockData.PerfectGameObject.transform.localPosition.x,
                        TempTopLineColorBlockData.PerfectGameObject.transform.localPosition.y + 262 + 6, 0);
                }
                else
                {
                    TempTopLineColorBlockData.PerfectGameObject = null;
                }

                //设置好位置
                for (int ooi = 0; ooi < acBaseColorBlock1.DeepColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition = new Vector3(acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition.x,
                    acBaseColorBlock1.DeepColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                }

                //改颜色
                Image topColorImage = _ColorBlocks[0];

                newnewnewRGB_To_HSV(topColorImage.color.r * 255, topColorImage.color.g * 255, topColorImage.color.b * 255);
                H = Hue;
                if (H > 360)
                {
                    H = H - 360;
                }
                Color tint = newget_RGB_From_HSV();

                for (int ooi = 0; ooi < acBaseColorBlock1.ShallowColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition = new Vector3(
                        acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition.x,
                        acBaseColorBlock1.ShallowColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);

                    acBaseColorBlock1.ShallowColorBlocks[ooi].GetComponent<Image>().color = tint;
                }

            }
            if (i != _ColorBlocks.Length - 1 && tempData._TempShallowColorBlocks.Count > 0)
            {
                //改变之前的数据
                EachLineDataForDeepAndShallow oldTemp = tempData;
                tempData = new EachLineDataForDeepAndShallow()
                {
                    _tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks,
                    _TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks,
                    TouchCount = acBaseColorBlock.perfectnumber
                    ,OwnLineType = acBaseColorBlock.OwnLineType
                };


                acBaseColorBlock.DeepColorBlocks = oldTemp._tempDeepColorBlocks;
                acBaseColorBlock.ShallowColorBlocks = oldTemp._TempShallowColorBlocks;
                acBaseColorBlock.perfectnumber = oldTemp.TouchCount;
                acBaseColorBlock.OwnLineType = oldTemp.OwnLineType;

                for (int pi = 0; pi < acBaseColorBlock.DeepColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.DeepColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                }

                for (int pi = 0; pi < acBaseColorBlock.ShallowColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                    acBaseColorBlock.ShallowColorBlocks[pi].GetComponent<Image>().color = acColorImage.color;
                }


            }
        }



    }

    //第一期功能：下推场景金币场景用的函数 每40关出一次
    public void ChangeTheDeepColorBlockForGoldColorBlockForNewSong(SpecialClickType type = SpecialClickType._NONE_, bool isSpecial = false)
    {
        // Push used by the click-based endless mode. When isSpecial is true, the new line comes
        // from the song level data and gets no click. Otherwise randomSpecialClickType picks the
        // click, a matching line is generated and the click is placed. This push also carries
        // touch blocks and PerfectWhiteBlock and moves the parked line through anchoredPosition.
        EachLineDataForDeepAndShallow tempData = new EachLineDataForDeepAndShallow();
        for (int i = _ColorBlocks.Length - 1; i > 0; i--)
        {
            Image acColorImage = _ColorBlocks[i];
            BaseColorBlock acBaseColorBlock = acColorImage.GetComponent<BaseColorBlock>();
            if (i == _ColorBlocks.Length - 1)
            {
                tempData.TouchCount = acBaseColorBlock.perfectnumber;
                tempData._tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks;
                tempData._TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks;
                tempData.OwnLineType = acBaseColorBlock.OwnLineType;

                

                EachLineDataForDeepAndShallow newSetting;
                if (isSpecial)
                {
                    //创建没有金币的数据
                    newSetting = createDeepColorArrayForNewSong(i,curLineIndex);
                }
                else {
                    //创建有金币的数据 设置好下次的状态
                    isSpecial = false;
                    // This position check and flag reset repeat what randomSpecialClickType does
                    // for the same line, so reaching 40 restores both flags before the pick.
                    int tempPosition = curLineIndex % (40);
                   
                    if (tempPosition == 0)
                    {
                        tempPosition = 40;
                        isCanCreateLifeClick = true;
                        isCanCreateNewSongBlock = true;
                    }

                    //获取随机类型
                    SpecialClickType tempRandomType = randomSpecialClickType(curLineIndex);
                    
                    // Any click type gets its line from createDeepColorArraySpecialClick, which
                    // always reads the 40-line endless table. _NONE_ uses createDeepColorArray,
                    // which follows the game type.
                    if (tempRandomType == SpecialClickType._GoldClick_)
                    {
                        newSetting = createDeepColorArraySpecialClick(i, curLineIndex);
                        
                    }else if (tempRandomType == SpecialClickType._LifeClick_){
                        newSetting = createDeepColorArraySpecialClick(i, curLineIndex);
                     
                    }else if (tempRandomType == SpecialClickType._MusicClick_)
                    {
                        newSetting = createDeepColorArraySpecialClick(i, curLineIndex);
                      
                    }else {
                        newSetting = createDeepColorArray(i, curLineIndex);
                    }

                    //上面处理好逻辑之后开始制造挂件
                    bool isNotSelect = true;
                    // The placement loop runs on every non-special line. createTheSpecialClick
                    // receives the picked type even when it is _NONE_, on the first shallow block
                    // found that is at least 70 units wide.
                    while (isNotSelect)
                    {
                        int getrandom = Mathf.FloorToInt(UnityEngine.Random.Range(0, newSetting._TempShallowColorBlocks.Count));
                        float getrandomSize = newSetting._TempShallowColorBlocks[getrandom].GetComponent<RectTransform>().sizeDelta.x * newSetting._TempShallowColorBlocks[getrandom].transform.localScale.x;
                        if (getrandomSize >= 70)
                        {
                            isNotSelect = false;
                            newSetting._TempShallowColorBlocks[getrandom].createTheSpecialClick(tempRandomType);
                        }

                    }

                    //制造挂件的状态改变
                    switch (tempRandomType)
                    {
                        // Placing a music or life click clears its flag until the cycle reaches 40
                        // or the board resets. Gold and disk leave the flags unchanged.
                        case SpecialClickType._GoldClick_:  
                            break;
                        case SpecialClickType._MusicClick_:
                            isCanCreateNewSongBlock = false;
                            break;
                        case SpecialClickType._LifeClick_:
                            isCanCreateLifeClick = false;
                            break;
                        case SpecialClickType._DiskClick_:
                            break;
                        default:
                            break;
                    }
                    
                }
                
                acBaseColorBlock.DeepColorBlocks = newSetting._tempDeepColorBlocks;
                acBaseColorBlock.perfectnumber = newSetting.TouchCount;
                acBaseColorBlock.ShallowColorBlocks = newSetting._TempShallowColorBlocks;

                acBaseColorBlock.DeepColorBlocks.Sort(SortCompare);
                acBaseColorBlock.ShallowColorBlocks.Sort(SortCompareShallow);
                acBaseColorBlock.OwnLineType = LineType._normal_;
                // In the isSpecial case, curLineIndex still advances even though the line's level
                // came from the song data.
                curLineIndex++;


            }
            else if (i == 0)
            {
                continue;
            }
            else if (i == 1)
            {//顶部下推出去会被销毁
                // Here acBaseColorBlock is row 1 itself. The old park, including touch blocks,
                // PerfectGameObject and PerfectWhiteBlock, is destroyed. Row 1's own blocks are
                // then raised 268 units in place, and the shift step below, which also runs at i
                // == 1, records them as the new park.
                if (TempTopLineColorBlockData._tempDeepColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._tempDeepColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._tempDeepColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData._TempShallowColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._TempShallowColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._TempShallowColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData._tempTouchColorBLocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._tempTouchColorBLocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._tempTouchColorBLocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData.PerfectGameObject != null)
                {
                    DestroyImmediate(TempTopLineColorBlockData.PerfectGameObject);
                }

                if (TempTopLineColorBlockData.PerfectWhiteBlock != null)
                {
                    DestroyImmediate(TempTopLineColorBlockData.PerfectWhiteBlock);
                }

                if (acBaseColorBlock.PerfectGameObject != null)
                {
                    acBaseColorBlock.PerfectGameObject.transform.localPosition = new Vector3(
                        acBaseColorBlock.PerfectGameObject.transform.localPosition.x,
                        acBaseColorBlock.PerfectGameObject.transform.localPosition.y + 262 + 6, 0);
                }
                else
                {
                    TempTopLineColorBlockData.PerfectGameObject = null;
                }

                if (acBaseColorBlock.PerfectWhiteBlock != null)
                {
                    acBaseColorBlock.PerfectWhiteBlock.transform.localPosition = new Vector3(
                        acBaseColorBlock.PerfectWhiteBlock.transform.localPosition.x,
                        acBaseColorBlock.PerfectWhiteBlock.transform.localPosition.y + 262 + 6, 0);
                }
                else
                {
                    acBaseColorBlock.PerfectWhiteBlock = null;
                }

                //设置好位置
                for (int ooi = 0; ooi < acBaseColorBlock.DeepColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock.DeepColorBlocks[ooi].GetComponent<RectTransform>().anchoredPosition = new Vector3(acBaseColorBlock.DeepColorBlocks[ooi].transform.localPosition.x,
                    acBaseColorBlock.DeepColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                }

                // TouchColorBlocks can be null on a row, so that list is checked before its blocks
                // are raised.
                if (acBaseColorBlock.TouchColorBlocks != null)
                {
                    for (int ooi = 0; ooi < acBaseColorBlock.TouchColorBlocks.Count; ooi++)
                    {
                        acBaseColorBlock.TouchColorBlocks[ooi].GetComponent<RectTransform>().anchoredPosition = new Vector3(acBaseColorBlock.TouchColorBlocks[ooi].transform.localPosition.x,
                       acBaseColorBlock.TouchColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                    }
                }
                
                for (int ooi = 0; ooi < acBaseColorBlock.ShallowColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock.ShallowColorBlocks[ooi].GetComponent<RectTransform>().anchoredPosition = new Vector3(
                        acBaseColorBlock.ShallowColorBlocks[ooi].transform.localPosition.x,
                        acBaseColorBlock.ShallowColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                }
                

            }
            // The carry includes touch blocks and PerfectWhiteBlock. Touch blocks are reparented
            // with the others, and a null or empty touch list is skipped.
            if (i != _ColorBlocks.Length - 1 && tempData._TempShallowColorBlocks.Count > 0)
            {
                //改变之前的数据
                EachLineDataForDeepAndShallow oldTemp = tempData;
                tempData = new EachLineDataForDeepAndShallow()
                {
                    _tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks,
                    _TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks,
                    _tempTouchColorBLocks = acBaseColorBlock.TouchColorBlocks,
                    TouchCount = acBaseColorBlock.perfectnumber
                    , OwnLineType = acBaseColorBlock.OwnLineType
                    , PerfectWhiteBlock = acBaseColorBlock.PerfectWhiteBlock
                };
                // At row 1 the lists leaving the board are recorded as the new park after they
                // were raised in the branch above. Row 1 then receives the carried lists.
                if (i == 1)
                {
                    TempTopLineColorBlockData._tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks;
                    TempTopLineColorBlockData._TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks;
                    TempTopLineColorBlockData._tempTouchColorBLocks = acBaseColorBlock.TouchColorBlocks;
                    TempTopLineColorBlockData.PerfectWhiteBlock = acBaseColorBlock.PerfectWhiteBlock;
                }

                acBaseColorBlock.DeepColorBlocks = oldTemp._tempDeepColorBlocks;
                acBaseColorBlock.ShallowColorBlocks = oldTemp._TempShallowColorBlocks;
                acBaseColorBlock.TouchColorBlocks = oldTemp._tempTouchColorBLocks;
                acBaseColorBlock.perfectnumber = oldTemp.TouchCount;
                acBaseColorBlock.OwnLineType = oldTemp.OwnLineType;

                for (int pi = 0; pi < acBaseColorBlock.DeepColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.DeepColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.DeepColorBlocks[pi].GetComponent<RectTransform>().anchoredPosition = new Vector3(
                        acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                }

                for (int pi = 0; pi < acBaseColorBlock.ShallowColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.ShallowColorBlocks[pi].GetComponent<RectTransform>().anchoredPosition = new Vector3(
                        acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                }

                if (acBaseColorBlock.TouchColorBlocks != null && acBaseColorBlock.TouchColorBlocks.Count > 0)
                {
                    for (int p = 0; p < acBaseColorBlock.TouchColorBlocks.Count; p++)
                    {
                        acBaseColorBlock.TouchColorBlocks[p].transform.SetParent(acColorImage.transform);
                        acBaseColorBlock.TouchColorBlocks[p].GetComponent<RectTransform>().anchoredPosition = new Vector3(
                        acBaseColorBlock.TouchColorBlocks[p].transform.localPosition.x,
                        0,
                        0);
                    }
                }
            }
        }
    }

    //三行阶梯逻辑
    public void TurnUpWithThreeKindOfBlock(SpecialClickType type = SpecialClickType._NONE_, bool isSpecial = false)
    {
        // Three-row push, in which only rows 1 and 2 change. The old park is destroyed, and row
        // 1's line is raised and parked. Row 2's lists then move into row 1, and a new line with
        // its special click is generated into row 2, after which curLineIndex advances.
        if (TempTopLineColorBlockData._tempDeepColorBlocks != null)
        {
            for (int pi = 0; pi < TempTopLineColorBlockData._tempDeepColorBlocks.Count; pi++)
            {
                DestroyImmediate(TempTopLineColorBlockData._tempDeepColorBlocks[pi].gameObject);
            }
        }

        if (TempTopLineColorBlockData._TempShallowColorBlocks != null)
        {
            for (int pi = 0; pi < TempTopLineColorBlockData._TempShallowColorBlocks.Count; pi++)
            {
                DestroyImmediate(TempTopLineColorBlockData._TempShallowColorBlocks[pi].gameObject);
            }
        }

        if (TempTopLineColorBlockData._tempTouchColorBLocks != null)
        {
            for (int pi = 0; pi < TempTopLineColorBlockData._tempTouchColorBLocks.Count; pi++)
            {
                DestroyImmediate(TempTopLineColorBlockData._tempTouchColorBLocks[pi].gameObject);
            }
        }

        if (TempTopLineColorBlockData.PerfectGameObject != null)
        {
            DestroyImmediate(TempTopLineColorBlockData.PerfectGameObject);
        }

        if (TempTopLineColorBlockData.PerfectWhiteBlock != null)
        {
            DestroyImmediate(TempTopLineColorBlockData.PerfectWhiteBlock);
        }

        // bottomLine is row 1. Its PerfectGameObject, PerfectWhiteBlock and deep, touch and
        // shallow blocks are raised 268 units before the whole set is recorded as the new park.
        BaseColorBlock bottomLine = _ColorBlocks[1].GetComponent<BaseColorBlock>();

        if (bottomLine.PerfectGameObject != null)
        {
            bottomLine.PerfectGameObject.transform.localPosition = new Vector3(
                bottomLine.PerfectGameObject.transform.localPosition.x,
                bottomLine.PerfectGameObject.transform.localPosition.y + 262 + 6, 0);
        }
        else
        {
            TempTopLineColorBlockData.PerfectGameObject = null;
        }

        if (bottomLine.PerfectWhiteBlock != null)
        {
            bottomLine.PerfectWhiteBlock.transform.localPosition = new Vector3(
                bottomLine.PerfectWhiteBlock.transform.localPosition.x,
                bottomLine.PerfectWhiteBlock.transform.localPosition.y + 262 + 6, 0);
        }
        else
        {
            bottomLine.PerfectWhiteBlock = null;
        }

        //设置好位置
        for (int ooi = 0; ooi < bottomLine.DeepColorBlocks.Count; ooi++)
        {
            bottomLine.DeepColorBlocks[ooi].transform.localPosition = new Vector3(bottomLine.DeepColorBlocks[ooi].transform.localPosition.x,
            bottomLine.DeepColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
        }

        for (int ooi = 0; ooi < bottomLine.TouchColorBlocks.Count; ooi++)
        {
            bottomLine.TouchColorBlocks[ooi].transform.localPosition = new Vector3(bottomLine.TouchColorBlocks[ooi].transform.localPosition.x,
            bottomLine.TouchColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
        }

        for (int ooi = 0; ooi < bottomLine.ShallowColorBlocks.Count; ooi++)
        {
            bottomLine.ShallowColorBlocks[ooi].transform.localPosition = new Vector3(
                bottomLine.ShallowColorBlocks[ooi].transform.localPosition.x,
                bottomLine.ShallowColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
        }

        //改变之前的数据
        TempTopLineColorBlockData = new EachLineDataForDeepAndShallow();
        // The park is a fresh record, so nothing from the destroyed park survives. Its lists are
        // shared with bottomLine only until bottomLine is given row 2's lists below.
        TempTopLineColorBlockData._TempShallowColorBlocks = bottomLine.ShallowColorBlocks;
        TempTopLineColorBlockData._tempDeepColorBlocks = bottomLine.DeepColorBlocks;
        TempTopLineColorBlockData.TouchCount = bottomLine.perfectnumber;
        TempTopLineColorBlockData._tempTouchColorBLocks = bottomLine.TouchColorBlocks;
        TempTopLineColorBlockData.PerfectWhiteBlock = bottomLine.PerfectWhiteBlock;
        TempTopLineColorBlockData.PerfectGameObject = bottomLine.PerfectGameObject;

        //处理三层关系中间那一层
        int midIndex = 2;
        // Row 2's lists are assigned to row 1 by reference, and their blocks are reparented to row
        // 1 at local y 0. Touch blocks also take row 2's image color.
        Image midLineBlocks = _ColorBlocks[midIndex];
        BaseColorBlock midLineColorData1 = midLineBlocks.GetComponent<BaseColorBlock>();
        bottomLine.DeepColorBlocks = midLineColorData1.DeepColorBlocks;
        bottomLine.ShallowColorBlocks = midLineColorData1.ShallowColorBlocks;
        bottomLine.TouchColorBlocks = midLineColorData1.TouchColorBlocks;
        bottomLine.perfectnumber = midLineColorData1.perfectnumber;
        bottomLine.OwnLineType = midLineColorData1.OwnLineType;
        
        for (int pi = 0; pi < bottomLine.DeepColorBlocks.Count; pi++)
        {
            bottomLine.DeepColorBlocks[pi].transform.SetParent(bottomLine.transform);
            bottomLine.DeepColorBlocks[pi].transform.localPosition = new Vector3(
                bottomLine.DeepColorBlocks[pi].transform.localPosition.x,
                0,
                0
                );
        }

        for (int pi = 0; pi < bottomLine.ShallowColorBlocks.Count; pi++)
        {
            bottomLine.ShallowColorBlocks[pi].transform.SetParent(bottomLine.transform);
            bottomLine.ShallowColorBlocks[pi].transform.localPosition = new Vector3(
                bottomLine.ShallowColorBlocks[pi].transform.localPosition.x,
                0,
                0
                );

        }

        if (bottomLine.TouchColorBlocks != null)
        {
            for (int pi = 0; pi < bottomLine.TouchColorBlocks.Count; pi++)
            {
                bottomLine.TouchColorBlocks[pi].transform.SetParent(bottomLine.transform);
                bottomLine.TouchColorBlocks[pi].transform.localPosition = new Vector3(
                    bottomLine.TouchColorBlocks[pi].transform.localPosition.x,
                    0,
                    0
                    );
                bottomLine.TouchColorBlocks[pi].GetComponent<Image>().color = midLineBlocks.color;
            }
        }

        //设置最新获取数据
        isSpecial = false;
        // The new line for row 2 is chosen the same way as in
        // ChangeTheDeepColorBlockForGoldColorBlockForNewSong, with the 40-position flag reset
        // happening before the pick.
        EachLineDataForDeepAndShallow newSetting;
        int tempPosition = curLineIndex % (40);

        if (tempPosition == 0)
        {
            tempPosition = 40;
            isCanCreateLifeClick = true;
            isCanCreateNewSongBlock = true;
        }

        //获取随机类型
        SpecialClickType tempRandomType = randomSpecialClickType(curLineIndex);

        if (tempRandomType == SpecialClickType._GoldClick_)
        {
            newSetting = createDeepColorArraySpecialClick(midIndex, curLineIndex);

        }
        else if (tempRandomType == SpecialClickType._LifeClick_)
        {
            newSetting = createDeepColorArraySpecialClick(midIndex, curLineIndex);

        }
        else if (tempRandomType == SpecialClickType._MusicClick_)
        {
            newSetting = createDeepColorArraySpecialClick(midIndex, curLineIndex);

        }
        else
        {
            newSetting = createDeepColorArray(midIndex, curLineIndex);
        }

        //上面处理好逻辑之后开始制造挂件
        bool isNotSelect = true;
        // The placement loop runs for every new line here, including those whose type is _NONE_.
        while (isNotSelect)
        {
            int getrandom = Mathf.FloorToInt(UnityEngine.Random.Range(0, newSetting._TempShallowColorBlocks.Count));
            float getrandomSize = newSetting._TempShallowColorBlocks[getrandom].GetComponent<RectTransform>().sizeDelta.x * newSetting._TempShallowColorBlocks[getrandom].transform.localScale.x;
            if (getrandomSize >= 70)
            {
                isNotSelect = false;
                newSetting._TempShallowColorBlocks[getrandom].createTheSpecialClick(tempRandomType);
            }

        }

        //制造挂件的状态改变
        switch (tempRandomType)
        {
            case SpecialClickType._GoldClick_:
                break;
            case SpecialClickType._MusicClick_:
                isCanCreateNewSongBlock = false;
                break;
            case SpecialClickType._LifeClick_:
                isCanCreateLifeClick = false;
                break;
            case SpecialClickType._DiskClick_:
                break;
            default:
                break;
        }

        //修改数据
        midLineColorData1.DeepColorBlocks = newSetting._tempDeepColorBlocks;
        // Row 2 takes the new lists. Its previous lists now belong to row 1, so row 2 no longer
        // refers to them.
        midLineColorData1.TouchColorBlocks = newSetting._tempTouchColorBLocks;
        midLineColorData1.perfectnumber = newSetting.TouchCount;
        midLineColorData1.ShallowColorBlocks = newSetting._TempShallowColorBlocks;

        midLineColorData1.DeepColorBlocks.Sort(SortCompare);
        midLineColorData1.ShallowColorBlocks.Sort(SortCompareShallow);
        midLineColorData1.OwnLineType = LineType._normal_;
        curLineIndex++;
    }

    /// <summary>
    /// Push used during a song level. Shifting, parking and touch-block handling match
    /// ChangeTheDeepColorBlockForGoldColorBlockForNewSong. The new line, however, always comes from
    /// the song level data indexed by NewSongCurIndex, carries no special click and is marked
    /// _music_. It advances NewSongCurIndex instead of curLineIndex.
    /// </summary>
    public void TurnUpForSpecialSongLevel()
    {
        EachLineDataForDeepAndShallow tempData = new EachLineDataForDeepAndShallow();
        for (int i = _ColorBlocks.Length - 1; i > 0; i--)
        {
            Image acColorImage = _ColorBlocks[i];
            BaseColorBlock acBaseColorBlock = acColorImage.GetComponent<BaseColorBlock>();
            if (i == _ColorBlocks.Length - 1)
            {
                tempData.TouchCount = acBaseColorBlock.perfectnumber;
                tempData._tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks;
                tempData._TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks;
                tempData.OwnLineType = acBaseColorBlock.OwnLineType;
                // The last row's PerfectWhiteBlock joins the carry along with its lists, count and
                // line type.
                tempData.PerfectWhiteBlock = acBaseColorBlock.PerfectWhiteBlock;

                EachLineDataForDeepAndShallow newSetting = createDeepColorArrayForNewSong(i, NewSongCurIndex);
                acBaseColorBlock.DeepColorBlocks = newSetting._tempDeepColorBlocks;
                acBaseColorBlock.perfectnumber = newSetting.TouchCount;
                acBaseColorBlock.ShallowColorBlocks = newSetting._TempShallowColorBlocks;

                acBaseColorBlock.DeepColorBlocks.Sort(SortCompare);
                acBaseColorBlock.ShallowColorBlocks.Sort(SortCompareShallow);
                acBaseColorBlock.OwnLineType = LineType._music_;
                NewSongCurIndex++;


            }
            else if (i == 0)
            {
                continue;
            }
            else if (i == 1)
            {//顶部下推出去会被销毁
                // Park handling matches the new-song push, except that blocks are raised through
                // localPosition instead of anchoredPosition.
                if (TempTopLineColorBlockData._tempDeepColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._tempDeepColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._tempDeepColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData._TempShallowColorBlocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._TempShallowColorBlocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._TempShallowColorBlocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData._tempTouchColorBLocks != null)
                {
                    for (int pi = 0; pi < TempTopLineColorBlockData._tempTouchColorBLocks.Count; pi++)
                    {
                        DestroyImmediate(TempTopLineColorBlockData._tempTouchColorBLocks[pi].gameObject);
                    }
                }

                if (TempTopLineColorBlockData.PerfectGameObject != null)
                {
                    DestroyImmediate(TempTopLineColorBlockData.PerfectGameObject);
                }

                if (TempTopLineColorBlockData.PerfectWhiteBlock != null)
                {
                    DestroyImmediate(TempTopLineColorBlockData.PerfectWhiteBlock);
                }

                if (acBaseColorBlock.PerfectGameObject != null)
                {
                    acBaseColorBlock.PerfectGameObject.transform.localPosition = new Vector3(
                        acBaseColorBlock.PerfectGameObject.transform.localPosition.x,
                        acBaseColorBlock.PerfectGameObject.transform.localPosition.y + 262 + 6, 0);
                }
                else
                {
                    TempTopLineColorBlockData.PerfectGameObject = null;
                }

                if (acBaseColorBlock.PerfectWhiteBlock != null)
                {
                    acBaseColorBlock.PerfectWhiteBlock.transform.localPosition = new Vector3(
                        acBaseColorBlock.PerfectWhiteBlock.transform.localPosition.x,
                        acBaseColorBlock.PerfectWhiteBlock.transform.localPosition.y + 262 + 6, 0);
                }
                else
                {
                    acBaseColorBlock.PerfectWhiteBlock = null;
                }

                //设置好位置
                for (int ooi = 0; ooi < acBaseColorBlock.DeepColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock.DeepColorBlocks[ooi].transform.localPosition = new Vector3(acBaseColorBlock.DeepColorBlocks[ooi].transform.localPosition.x,
                    acBaseColorBlock.DeepColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                }

                if (acBaseColorBlock.TouchColorBlocks != null)
                {
                    for (int ooi = 0; ooi < acBaseColorBlock.TouchColorBlocks.Count; ooi++)
                    {
                        acBaseColorBlock.TouchColorBlocks[ooi].transform.localPosition = new Vector3(acBaseColorBlock.TouchColorBlocks[ooi].transform.localPosition.x,
                       acBaseColorBlock.TouchColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                    }
                }

                for (int ooi = 0; ooi < acBaseColorBlock.ShallowColorBlocks.Count; ooi++)
                {
                    acBaseColorBlock.ShallowColorBlocks[ooi].transform.localPosition = new Vector3(
                        acBaseColorBlock.ShallowColorBlocks[ooi].transform.localPosition.x,
                        acBaseColorBlock.ShallowColorBlocks[ooi].transform.localPosition.y + 262 + 6, 0);
                }

            }
            if (i != _ColorBlocks.Length - 1 && tempData._TempShallowColorBlocks.Count > 0)
            {
                //改变之前的数据
                EachLineDataForDeepAndShallow oldTemp = tempData;
                tempData = new EachLineDataForDeepAndShallow()
                {
                    _tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks,
                    _TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks,
                    _tempTouchColorBLocks = acBaseColorBlock.TouchColorBlocks,
                    TouchCount = acBaseColorBlock.perfectnumber
                    ,
                    OwnLineType = acBaseColorBlock.OwnLineType
                    , PerfectWhiteBlock = acBaseColorBlock.PerfectWhiteBlock
                };

                // At row 1 the outgoing lists and PerfectWhiteBlock become the new park before row
                // 1 receives the carried lists.
                if (i == 1)
                {
                    TempTopLineColorBlockData._tempDeepColorBlocks = acBaseColorBlock.DeepColorBlocks;
                    TempTopLineColorBlockData._TempShallowColorBlocks = acBaseColorBlock.ShallowColorBlocks;
                    TempTopLineColorBlockData._tempTouchColorBLocks = acBaseColorBlock.TouchColorBlocks;
                    TempTopLineColorBlockData.PerfectWhiteBlock = acBaseColorBlock.PerfectWhiteBlock;
                }

                acBaseColorBlock.DeepColorBlocks = oldTemp._tempDeepColorBlocks;
                acBaseColorBlock.ShallowColorBlocks = oldTemp._TempShallowColorBlocks;
                acBaseColorBlock.TouchColorBlocks = oldTemp._tempTouchColorBLocks;
                acBaseColorBlock.perfectnumber = oldTemp.TouchCount;
                acBaseColorBlock.OwnLineType = oldTemp.OwnLineType;

                for (int pi = 0; pi < acBaseColorBlock.DeepColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.DeepColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.DeepColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                }

                for (int pi = 0; pi < acBaseColorBlock.ShallowColorBlocks.Count; pi++)
                {
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.SetParent(acColorImage.transform);
                    acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition = new Vector3(
                        acBaseColorBlock.ShallowColorBlocks[pi].transform.localPosition.x,
                        0,
                        0
                        );
                }

                if (acBaseColorBlock.TouchColorBlocks != null && acBaseColorBlock.TouchColorBlocks.Count > 0)
                {
                    for (int p = 0; p < acBaseColorBlock.TouchColorBlocks.Count; p++)
                    {
                        acBaseColorBlock.TouchColorBlocks[p].transform.SetParent(acColorImage.transform);
                        acBaseColorBlock.TouchColorBlocks[p].transform.localPosition = new Vector3(
                        acBaseColorBlock.TouchColorBlocks[p].transform.localPosition.x,
                        0,
                        0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the row width left for shallow blocks: 750 minus the summed scaled widths of the
    /// given deep blocks. Example: deep widths 200 and 150 at scale 1 leave 400, and an empty list
    /// gives 750.
    /// </summary>
    public float getTheShallowRange(List<DeepColorBlock> _tempBlocks)
    {
        float result = 0;
        for (int i = 0; i < _tempBlocks.Count; i++)
        {
            float getSingleWidth = _tempBlocks[i].transform.GetComponent<RectTransform>().sizeDelta.x;
            float scale = _tempBlocks[i].transform.localScale.x;
            result = result + getSingleWidth * scale;
        }

        return 750 - result;
    }

    public float getThecurShallowRange(Vector3 point)
    {
        // Looks up row 1 by its object name on every call. It returns the scaled width of the
        // first shallow block whose span contains point.x, with edges included, or 0 if none does.
        // point.x must be in the blocks' local space. Example: a block centred at 100 with width
        // 150 covers 25 to 175.
        BaseColorBlock Searchline = GameObject.Find("Block (1)").GetComponent<BaseColorBlock>();
        for (int i = 0; i < Searchline.ShallowColorBlocks.Count; i++)
        {
            ShallowColorBlock acBlock = Searchline.ShallowColorBlocks[i];
            float scale = acBlock.transform.localScale.x;
            float acWidth = acBlock.GetComponent<RectTransform>().sizeDelta.x;
            float acLeftPoint = acBlock.transform.localPosition.x - (scale * acWidth) / 2;
            float acRightPoint = acBlock.transform.localPosition.x + (scale * acWidth) / 2;
            if (point.x >= acLeftPoint && point.x <= acRightPoint)
            {
                return scale * acWidth;
            }
        }

        return 0;
    }

    /// <summary>
    /// Fills rows 1 to 4 with fresh lines numbered from curLineIndex upward. Row 1 uses the
    /// first-line generator, which starts with a fixed 20 percent deep block at the right edge.
    /// Rows 2 to 4 use createDeepColorArray. Each row's lists are sorted by descending x and marked
    /// _normal_.
    /// </summary>
    private void initAllDeepColorArray()
    {
        for (int i = 1; i < 5; i++)
        {
            EachLineDataForDeepAndShallow newSetting;
           
           

            if (i == 1)
            {
                newSetting = FirstcreateEachLineDataForDeepAndShallow(i, curLineIndex);
                int perfectnumber = newSetting.TouchCount;
                List<DeepColorBlock> _tempDeepColorBlocks = newSetting._tempDeepColorBlocks;
                List<ShallowColorBlock> _TempShallowColorBlocks = newSetting._TempShallowColorBlocks;

                _tempDeepColorBlocks.Sort(SortCompare);
                _TempShallowColorBlocks.Sort(SortCompareShallow);
                _ColorBlocks[i].GetComponent<BaseColorBlock>().DeepColorBlocks = _tempDeepColorBlocks;
                _ColorBlocks[i].GetComponent<BaseColorBlock>().ShallowColorBlocks = _TempShallowColorBlocks;
                _ColorBlocks[i].GetComponent<BaseColorBlock>().perfectnumber = perfectnumber;
                _ColorBlocks[i].GetComponent<BaseColorBlock>().OwnLineType = LineType._normal_;
            }
            else {
                newSetting = createDeepColorArray(i, curLineIndex);
                int perfectnumber = newSetting.TouchCount;
                List<DeepColorBlock> _tempDeepColorBlocks = newSetting._tempDeepColorBlocks;
                List<ShallowColorBlock> _TempShallowColorBlocks = newSetting._TempShallowColorBlocks;

                _tempDeepColorBlocks.Sort(SortCompare);
                _TempShallowColorBlocks.Sort(SortCompareShallow);
                _ColorBlocks[i].GetComponent<BaseColorBlock>().DeepColorBlocks = _tempDeepColorBlocks;
                _ColorBlocks[i].GetComponent<BaseColorBlock>().ShallowColorBlocks = _TempShallowColorBlocks;
                _ColorBlocks[i].GetComponent<BaseColorBlock>().perfectnumber = perfectnumber;
                _ColorBlocks[i].GetComponent<BaseColorBlock>().OwnLineType = LineType._normal_;
            }

            // curLineIndex advances once per row, so the next pushed line continues the numbering
            // after row 4.
            curLineIndex++;
                    
        }
    }

    /// <summary>
    /// Returns the board to its starting state. The game type stays boss or becomes normal endless,
    /// and counters and click flags reset. Rows 1 to 4, the pointer and the config reset
    /// themselves, then the parked line's blocks are destroyed and initAllDeepColorArray generates
    /// four new lines.
    /// </summary>
    public void resetAllData()
    {
        UserData.setUseAdReBorn(0);
        if (myGameCongfig.CurGameRandomType.Type == ClickGameType._Boss_)
        {
            myGameCongfig.CurGameRandomType.Type = ClickGameType._Boss_;
        }else {
            myGameCongfig.CurGameRandomType.Type = ClickGameType._NormalEndLess_;
        }
        
        curLineIndex = 1;
        newSongIndex = 1;
        isCanCreateLifeClick = true;
        isCanCreateNewSongBlock = true;

        for (int i = 1; i < 5; i++)
        {
            _ColorBlocks[i].GetComponent<BaseColorBlock>().resetAllData();
        }

        blockPointer.resetAllData();
        myGameCongfig.resetAllData();

        // Parked blocks are children of row 1 but are not in its lists, so they are destroyed here
        // separately before the new lines are built.
        if (TempTopLineColorBlockData._tempDeepColorBlocks != null && TempTopLineColorBlockData._tempDeepColorBlocks.Count > 0) {
            for (int i = 0; i < TempTopLineColorBlockData._tempDeepColorBlocks.Count; i++)
            {
                DestroyImmediate(TempTopLineColorBlockData._tempDeepColorBlocks[i].gameObject);
            }
        }

        if (TempTopLineColorBlockData._TempShallowColorBlocks != null && TempTopLineColorBlockData._TempShallowColorBlocks.Count > 0)
        {
            for (int i = 0; i < TempTopLineColorBlockData._TempShallowColorBlocks.Count; i++)
            {
                DestroyImmediate(TempTopLineColorBlockData._TempShallowColorBlocks[i].gameObject);
            }
        }

        if (TempTopLineColorBlockData._tempTouchColorBLocks != null && TempTopLineColorBlockData._tempTouchColorBLocks.Count > 0)
        {
            for (int i = 0; i < TempTopLineColorBlockData._tempTouchColorBLocks.Count; i++)
            {
                DestroyImmediate(TempTopLineColorBlockData._tempTouchColorBLocks[i].gameObject);
            }
        }

        if (TempTopLineColorBlockData.PerfectWhiteBlock != null) {
            DestroyImmediate(TempTopLineColorBlockData.PerfectWhiteBlock.gameObject);
        }

        // A fresh record leaves the park empty, so the first push after reset has nothing of the
        // old board to destroy.
        TempTopLineColorBlockData = new EachLineDataForDeepAndShallow();
        initAllDeepColorArray();
    }


    /// <summary>
    /// Orders deep blocks by descending local x. Example: x values -200, 100 and 50 sort to 100,
    /// 50, -200. Equal x returns 0, and List.Sort is not stable, so tied blocks may come out in
    /// either order.
    /// </summary>
    private static int SortCompare(DeepColorBlock AF1, DeepColorBlock AF2)
    {
        float x1 = AF1.transform.localPosition.x;  //得到第一个方块的坐标
        float x2 = AF2.transform.localPosition.x;  //得到第二个方块的坐标
        int order = 0;

        if (x1 > x2)
        {
            order = -1;
        }
        else if (x1 < x2)
        {
            order = 1;
        }

        return order;
    }

    //上面函数是降序
    private static int SortCompareShallow(ShallowColorBlock AF1, ShallowColorBlock AF2)
    {
        // Same ordering for shallow blocks, so both lists of a row begin with the block furthest
        // right.
        float x1 = AF1.transform.localPosition.x;  //得到第一个方块的坐标
        float x2 = AF2.transform.localPosition.x;  //得到第二个方块的坐标
        int order = 0;

        if (x1 > x2)
        {
            order = -1;
        }
        else if (x1 < x2)
        {
            order = 1;
        }

        return order;
    }

    /// <summary>
    /// Returns a function that yields one width: 0 when allWidth is below minWidth, minWidth when
    /// they are equal, and otherwise a random value from minWidth to maxWidth. The reduced
    /// remaining width stays local and is not passed back.
    /// </summary>
    private Func<float> randWidth(float allWidth,float maxWidth, float minWidth){
		float n = allWidth;
		float maxw = maxWidth;
		float min = minWidth;

		if (n < min)
		{
			return () => {return (0);};
		}

		
		if (n == min) {
			n = 0;
			return () => {return (min);};
		}
		// Random.Range with float bounds can return either bound.
		float rand = UnityEngine.Random.Range (min,maxw);
		n = n - rand;
		if (maxw > n) {
			maxw = n;
		}

		
		return () => {return (rand);};
	}

    /// <summary>
    /// Draws one block width, in percent of the row, from a pool. It returns the width in n along
    /// with the pool's new remaining width and cap, and n = 0 signals that the pool cannot fit a
    /// block of minWidth. Example with allWidth 60, maxWidth 30, minWidth 10: a roll of 0.5 gives
    /// floor(20 × 0.5 + 10) = 20, leaving 40. A roll of 0.9 then gives 28, leaving 12 and capping
    /// max at 12.
    /// </summary>
    public ReturnDataFromRandomWidth randWidthForData(float allWidth, float maxWidth, float minWidth)
    {
        ReturnDataFromRandomWidth result = new ReturnDataFromRandomWidth();
        float allw = allWidth;
        float maxw = maxWidth;
        float minw = minWidth;

        if (allw < minw)
        {
            result.allWidth = allw;
            result.maxWidth = maxw;
            result.minWidth = minw;
            result.n = 0;
            return result;
        }



        // An exact fit hands out the whole remainder and empties the pool.
        if (allw == minw)
        {
            allw = 0;
            result.allWidth = allw;
            result.maxWidth = maxw;
            result.minWidth = minw;
            result.n = minw;
            return result;
        }
        // Flooring makes n a whole percentage from minWidth up to maxWidth. maxWidth itself is
        // reached only when Random.value returns 1.
        int rand = Mathf.FloorToInt(((maxw - minw) * UnityEngine.Random.value + minw));

        allw = allw - rand;
        // Capping maxWidth at the remaining width keeps later draws within the pool.
        if (maxw > allw)
        {
            maxw = allw;
        }
        result.allWidth = allw;
        result.maxWidth = maxw;
        result.minWidth = minw;
        result.n = rand;
        return result;
    }

    /// <summary>
    /// Same as randWidthForData except that a successful draw is always 20 percent, which is 150
    /// units of the 750-unit row. FirstcreateEachLineDataForDeepAndShallow uses it for the first
    /// deep block of row 1.
    /// </summary>
    public ReturnDataFromRandomWidth FirstDeeprandWidthForData(float allWidth, float maxWidth, float minWidth)
    {
        ReturnDataFromRandomWidth result = new ReturnDataFromRandomWidth();
        float allw = allWidth;
        float maxw = maxWidth;
        float minw = minWidth;

        if (allw < minw)
        {
            result.allWidth = allw;
            result.maxWidth = maxw;
            result.minWidth = minw;
            result.n = 0;
            return result;
        }



        if (allw == minw)
        {
            allw = 0;
            result.allWidth = allw;
            result.maxWidth = maxw;
            result.minWidth = minw;
            result.n = minw;
            return result;
        }

        int rand = 20;

        allw = allw - rand;
        if (maxw > allw)
        {
            maxw = allw;
        }
        result.allWidth = allw;
        result.maxWidth = maxw;
        result.minWidth = minw;
        result.n = rand;
        return result;
    }


    /// <summary>
    /// Creates a deep block under the given row with width size.x and height 262, centred at x =
    /// point.x and y 0; size.y and point.y are ignored. Raycasts are turned off so UI hit tests
    /// skip the block. SetParent keeps world transforms by default, so scale and position are set
    /// after it.
    /// </summary>
    public DeepColorBlock addDeepBlock(Vector2 size, Vector2 point, int row,bool isTouchDeep = false,bool isScaleTouch = false) {
		
		GameObject acObj = Instantiate (DeepColorPreFabs, new Vector3 (0, 0, 0), Quaternion.identity);
		Vector2 acSize = acObj.GetComponent<RectTransform> ().sizeDelta;
        acObj.GetComponent<Image>().raycastTarget = false;
        acObj.transform.SetParent (_ColorBlocks[row].gameObject.transform);
		acObj.GetComponent<RectTransform> ().sizeDelta = new Vector2 (size.x, 262);
		acObj.transform.localScale = new Vector3 (1, 1, 1);
		acObj.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (point.x, 0, 0);
        acObj.GetComponent<DeepColorBlock>().isTouchDeep = isTouchDeep;
        acObj.GetComponent<DeepColorBlock>().isScaleTouch = isScaleTouch;
        return acObj.GetComponent<DeepColorBlock>();
	}


    /// <summary>
    /// Same as addDeepBlock but from the song-level prefab, positioned through localPosition
    /// instead of anchoredPosition.
    /// </summary>
    public DeepColorBlock addNewSongDeepBlock(Vector2 size, Vector2 point, int row, bool isTouchDeep = false, bool isScaleTouch = false)
    {

        GameObject acObj = Instantiate(NewSongDeepColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        Vector2 acSize = acObj.GetComponent<RectTransform>().sizeDelta;
        acObj.GetComponent<Image>().raycastTarget = false;
        acObj.transform.SetParent(_ColorBlocks[row].gameObject.transform);
        acObj.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, 262);
        acObj.transform.localScale = new Vector3(1, 1, 1);
        acObj.transform.localPosition = new Vector3(point.x, 0, 0);
        acObj.GetComponent<DeepColorBlock>().isTouchDeep = isTouchDeep;
        acObj.GetComponent<DeepColorBlock>().isScaleTouch = isScaleTouch;
        return acObj.GetComponent<DeepColorBlock>();
    }

    /// <summary>
    /// Touch-block counterpart of addDeepBlock, with the same size and position rules and no flags.
    /// </summary>
    public TouchColorBlock addTouchBlock(Vector2 size, Vector2 point, int row)
    {

        GameObject acObj = Instantiate(TouchBlockColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        Vector2 acSize = acObj.GetComponent<RectTransform>().sizeDelta;
        acObj.GetComponent<Image>().raycastTarget = false;
        acObj.transform.SetParent(_ColorBlocks[row].gameObject.transform);
        acObj.transform.localScale = new Vector3(1, 1, 1);
        acObj.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, 262);
        acObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(point.x, 0, 0);
        return acObj.GetComponent<TouchColorBlock>();
    }

    /// <summary>
    /// Creates a shallow block whose width comes from its x scale, size.x divided by the prefab's
    /// own width, so readers take width as sizeDelta.x times scale.x. Its color keeps the row
    /// image's saturation and value, takes hue Hue + 5 × row and starts with alpha 0. Example: a
    /// 100-unit prefab asked for 225 gets scale 2.25. Widths of 25 or less write a debug log line.
    /// </summary>
    private ShallowColorBlock addShallowBlockOLD(Vector2 size, Vector2 point, int row,SpecialClickType type = SpecialClickType._NONE_) {
		GameObject acObj = Instantiate (ShallowColorPreFabs, new Vector3 (0, 0, 0), Quaternion.identity);
		Vector2 acSize = acObj.GetComponent<RectTransform> ().sizeDelta;

        if (size.x <= 25)
        {
            Debug.Log("123333");
        }

        acObj.transform.SetParent (_ColorBlocks[row].gameObject.transform);
		acObj.transform.localScale = new Vector3 (size.x / acSize.x , 1, 1);
		acObj.transform.localPosition = new Vector3 (point.x, 0, 0);
        Image acColorImage = _ColorBlocks[row];
        newnewnewRGB_To_HSV(acColorImage.color.r*255, acColorImage.color.g * 255, acColorImage.color.b * 255);
        H = Hue + row * 5f;
        if (H > 360) {
            H = H - 360;
        }
        Color tint = newget_RGB_From_HSV();
        tint.a = 0;
        acObj.GetComponent<Image>().color = tint;
        return acObj.GetComponent<ShallowColorBlock>();
    }

    /// <summary>
    /// Same as addShallowBlockOLD except that it positions through anchoredPosition and turns
    /// raycasts off. The line generators call this version.
    /// </summary>
    private ShallowColorBlock addShallowBlock(Vector2 size, Vector2 point, int row, SpecialClickType type = SpecialClickType._NONE_)
    {
        GameObject acObj = Instantiate(ShallowColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        Vector2 acSize = acObj.GetComponent<RectTransform>().sizeDelta;

        if (size.x <= 25)
        {
            Debug.Log("123333");
        }

        acObj.transform.SetParent(_ColorBlocks[row].gameObject.transform);
        acObj.transform.localScale = new Vector3(size.x / acSize.x, 1, 1);
        acObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(point.x, 0, 0);
        Image acColorImage = _ColorBlocks[row];
        newnewnewRGB_To_HSV(acColorImage.color.r * 255, acColorImage.color.g * 255, acColorImage.color.b * 255);
        // Example: Hue 181 on row 3 gives hue 196; Hue 355 on row 2 gives 365, stored as 5.
        H = Hue + row * 5f;
        if (H > 360)
        {
            H = H - 360;
        }
        Color tint = newget_RGB_From_HSV();
        tint.a = 0;
        acObj.GetComponent<Image>().color = tint;
        acObj.GetComponent<Image>().raycastTarget = false;
        return acObj.GetComponent<ShallowColorBlock>();
    }

    private float getLinePosY(int line) {
        return _ColorBlocks[line-1].transform.localPosition.y;
    }

    /// <summary>
    /// Turns rows 2 through 1 + number into gold rows. Example: number 3 changes rows 2, 3 and 4,
    /// and _ColorBlocks must have at least 2 + number entries. Zero or a negative number changes
    /// nothing.
    /// </summary>
    public void GoGoldLevel(int number)
    {
        for (int i = 2; i < 2 + number; i++)
        {
            _ColorBlocks[i].GetComponent<BaseColorBlock>().changeTheGoldTypeBlock();
            _ColorBlocks[i].GetComponent<BaseColorBlock>().OwnLineType = LineType._gold_;
        }
        
    }

    /// <summary>
    /// Switches to a song level. It sets a new _NewSongRandom_ game type with a song id, turns row
    /// 2 gold and restarts NewSongCurIndex. It then pushes one song line, moves the pointer on and
    /// changes the music. Last, it shows a tip that floats up 200 units while fading out over 2
    /// seconds, then is destroyed.
    /// </summary>
    public void GoNewMusicLevel()
    {
        Debug.Log("LLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLLL");
        myGameCongfig.CurGameRandomType = new GameRandomType();
        myGameCongfig.CurGameRandomType.Type = ClickGameType._NewSongRandom_;

        // The song id is parsed from CompleteNumber of the first current mission that is
        // _NormalMusic_ with an ID above 1000. If none matches, the initial value stays, and
        // int.Parse throws on a non-numeric CompleteNumber.
        int songId = 102;
        for (int i = 0; i < MissionManager._CurMissionDatas.Count; i++)
        {
            if (MissionManager._CurMissionDatas[i]._MissionType == MissionType._NormalMusic_)
            {
                if (MissionManager._CurMissionDatas[i].ID > 1000)
                {
                    songId = int.Parse(MissionManager._CurMissionDatas[i].CompleteNumber);
                    break;
                }

            }
        }
        
        myGameCongfig.CurGameRandomType.SongId = songId;

        _ColorBlocks[2].GetComponent<BaseColorBlock>().changeTheGoldTypeBlock();
        // NewSongCurIndex is reset before TurnUpForSpecialSongLevel so the first song line uses
        // the first entry of the song's LineLevel list.
        NewSongCurIndex = 1;
        TurnUpForSpecialSongLevel();
        blockPointer.changeToNextLineData();

        // The song index is the id modulo 100, passed to the music manager zero-based. Example: id
        // 305 gives 5, so changeTheNewSong(4) is called.
        int songIndex = myGameCongfig.CurGameRandomType.SongId % 100;
        musicManager.GetComponent<MusicManager>().changeTheNewSong(songIndex - 1);

        GameObject clickImage = Instantiate(MissionTipPrefabs, Vector3.zero, Quaternion.identity);
        clickImage.transform.SetParent(transform);
        clickImage.transform.localPosition = new Vector3(-50, 387, 0);
        clickImage.transform.localScale = new Vector3(1, 1, 1);

        // The fade and the upward move both start at time 0 and last 2 seconds with linear easing.
        // OnComplete attaches to the sequence that Insert returns, so the tip is destroyed when
        // the whole sequence ends.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(clickImage.GetComponent<CanvasGroup>().DOFade(0, 2).SetEase(Ease.Linear));
        mySequence.Insert(0, clickImage.transform.DOBlendableLocalMoveBy(new Vector3(0, 200, 0), 2).SetEase(Ease.Linear))
        .OnComplete(() =>
        {
            Destroy(clickImage.gameObject);
        });

        // The tip's title sprite is named from the second current mission. Example: CompleteNumber
        // 305 gives 3 and 5, so the name is SongName_3_5_2.
        int CuSongCId = int.Parse(MissionManager._CurMissionDatas[1].CompleteNumber);
        int realCId = CuSongCId / 100;
        int firstOrSecondSong = CuSongCId % 100;
        string acId = "SongName_" + realCId + "_" + firstOrSecondSong+"_2";

        clickImage.transform.Find("SongName").GetComponent<Image>().sprite = UISpriteAltas.LoadSongNameSprite(acId);

        clickImage.transform.Find("SongName").GetComponent<Image>().SetNativeSize();
    }


    /// <summary>
    /// lineindex 是当前的行数 一般传 curlineindex
    /// </summary>
    /// <param name="lineindex"></param>
    private EachLineDataForDeepAndShallow createDeepColorArray(int Blockrow, int lineindex) {

        // Builds one line of blocks under row Blockrow, laid out left to right, and returns its
        // lists plus a touch count. Level data comes from the 40-line endless table in normal
        // endless mode and from the song's LineLevel list otherwise. Widths are drawn in percent
        // of the row, with blocks alternating between a shallow and a deep pool until the pool
        // whose turn it is runs out.
        EndlessLevel myEndlessLevelData;
        if (myGameCongfig.CurGameRandomType.Type == ClickGameType._NormalEndLess_)
        {
            int tempIndex = lineindex % 40;
            if (tempIndex == 0)
            {
                tempIndex = 40;
            }
            int nomalEndLessLevelIndex = GameConfig._BaseEndlessDatas[tempIndex - 1].Level;
            myEndlessLevelData = GameConfig._EndlessLevels[nomalEndLessLevelIndex - 1];
        }
        else
        {
            SongIdAndEachLevel getBossMusicEachLevelAndNumber = GameConfig.getBossLevelFromSongID(myGameCongfig.CurGameRandomType.SongId);
            int tempIndex = lineindex % getBossMusicEachLevelAndNumber.LineLevel.Count;
            if (tempIndex == 0)
            {
                tempIndex = getBossMusicEachLevelAndNumber.LineLevel.Count;
            }
            int nomalEndLessLevelIndex = getBossMusicEachLevelAndNumber.LineLevel[tempIndex - 1];
            myEndlessLevelData = GameConfig._EndlessLevels[nomalEndLessLevelIndex - 1];
        }

        List<DeepColorBlock> acDeepColorBlocks = new List<DeepColorBlock>();
        List<ShallowColorBlock> acShallowColorBlocks = new List<ShallowColorBlock>();
        //左边最大的区域
        bool selectA = true;
        //右边最大的区域
        bool selectB = true;
        //当前行里面的浅色总区域
        float newShallowRange = UnityEngine.Random.Range(myEndlessLevelData.ShallowRange.x, myEndlessLevelData.ShallowRange.y);
        //每个浅色区域的最大宽度
        float newShallowA = myEndlessLevelData.ShallowMax;
        // The shallow share of this line is drawn from ShallowRange. The per-block maximum is
        // capped at that share so a single draw cannot exceed its pool.
        if (newShallowA > newShallowRange)
        {
            newShallowA = newShallowRange;
        }
        //能够容纳下去的最小的浅色区域
        float newShallowMin = myEndlessLevelData.ShallowMin;
        // Deep gets whatever percentage shallow does not. Example: a shallow share of 35 leaves 65
        // for deep, and DeepMax is capped at 65.
        float newDeepRange = 100 - newShallowRange;

        float newDeepA = myEndlessLevelData.DeepMax;
        if (newDeepA > newDeepRange)
        {
            newDeepA = newDeepRange;
        }
        float newDeepMin = myEndlessLevelData.DeepMin;

        ReturnDataFromRandomWidth newDeepData = new ReturnDataFromRandomWidth();
        newDeepData.allWidth = newDeepRange;
        newDeepData.maxWidth = newDeepA;
        newDeepData.minWidth = newDeepMin;

        ReturnDataFromRandomWidth newShallowData = new ReturnDataFromRandomWidth();
        newShallowData.allWidth = newShallowRange;
        newShallowData.maxWidth = newShallowA;
        newShallowData.minWidth = newShallowMin;

        //每层条的高度Y
        int pointY = 0;
        // newStatus is even when a deep block comes next and odd when a shallow one does. The coin
        // flip decides which kind starts at the left edge.
        int newStatus = 2;
        float newCurWdith = UnityEngine.Random.value;
        if (newCurWdith > 0.5)
        {
            newStatus = 2;
        }
        else
        {
            newStatus = 3;
        }

        //左侧的方块都添加好了 开始左方块的占据区域
        float len3 = 0;

        float totalComboNumber = 0;

        //右侧浅色的方块添加好了 开始右侧浅色的占据区域
        float len = 0;
        // len2 sums the shallow widths in units and feeds the touch count at the end. len3,
        // declared above, is the filled width from the left edge, from 0 to 750.
        float len2 = 0;

        

        // The loop ends only when the pool whose turn it is returns n = 0. The block for that turn
        // then fills the rest of the row.
        while (true)
        {
            if (newStatus % 2 == 0)
            {
                newDeepData = randWidthForData(newDeepData.allWidth, newDeepData.maxWidth, newDeepData.minWidth);
                float ReR = newDeepData.n;
                // The deep pool is exhausted. If the row is not yet full, the rest is filled with
                // one deep block and the line ends.
                if (ReR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一区
                    float lastwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastwitdth, 262);
                    // The centre x is -375 + start + width / 2, so blocks run from the left edge
                    // at -375 toward 375. Example: with 600 filled, a 150-unit remainder is
                    // centred at 300.
                    Vector2 OriginPointPosition = new Vector2(-375 + len3 + lastwitdth * 0.5f, pointY);
                    acDeepColorBlocks.Add(addDeepBlock(Originsize, OriginPointPosition, Blockrow));

                    break;
                }


                // Percent is converted to units: n = 20 becomes 150 units. As the first block, it
                // is centred at -375 + 75 = -300.
                float acRatio = ReR / 100;
                float tempWdith = acRatio * 750;
                float oldLen = len3;
                Vector2 pointPosition = new Vector3(-375 + oldLen + tempWdith * 0.5f, pointY);
                len3 += tempWdith;

                // If what is left of the row is smaller than newDeepMin or newShallowMin, this
                // block is widened to the row end and len3 becomes 750. Example: with 590 filled,
                // a 150-unit block leaves 10. If either minimum is above 10, the block grows to
                // 160.
                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdith = tempWdith + (750 - (len3));
                    pointPosition = new Vector3(-375 + oldLen + tempWdith * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size = new Vector2(tempWdith, 262);
                acDeepColorBlocks.Add(addDeepBlock(size, pointPosition, Blockrow));

                newStatus = 3;

            }
            else
            {
                // On a shallow turn the steps mirror the deep turn, but the widths count toward
                // len2, and an exhausted pool ends the line with one last block.
                newShallowData = randWidthForData(newShallowData.allWidth, newShallowData.maxWidth, newShallowData.minWidth);

                float acR = newShallowData.n;
                if (acR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一个浅色区域
                    float lastLeftwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastLeftwitdth, 262);
                    Vector2 OriginPointPosition = new Vector2(-375 + len3 + lastLeftwitdth * 0.5f, pointY);
                    // A remainder of 75 units or less becomes a deep block instead of a shallow
                    // one, so it adds nothing to len2.
                    if (lastLeftwitdth <= 75)
                    {
                        DeepColorBlock acDeepBlock = addDeepBlock(Originsize, OriginPointPosition, Blockrow);
                        acDeepColorBlocks.Add(acDeepBlock);
                    }
                    else
                    {
                        len2 = len2 + lastLeftwitdth;
                        acShallowColorBlocks.Add(addShallowBlock(Originsize, OriginPointPosition, Blockrow));
                    }
                    
                    break;
                }


                float acRatioRight = acR / 100;
                float tempWdithRight = acRatioRight * 750;
                float oldLenRight = len3;
                Vector2 pointPositionRight = new Vector3(-375 + oldLenRight + tempWdithRight * 0.5f, pointY);
                len3 += tempWdithRight;
                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdithRight = tempWdithRight + (750 - (len3));
                    pointPositionRight = new Vector3(-375 + oldLenRight + tempWdithRight * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size2 = new Vector2(tempWdithRight, 262);
                len2 = len2 + tempWdithRight;
                // Shallow widths of 25 units or less write a debug log line; the block is still
                // added.
                if (tempWdithRight <= 25)
                {
                    Debug.Log("123");
                }
                acShallowColorBlocks.Add(addShallowBlock(size2, pointPositionRight, Blockrow));

                newStatus = 2;

            }

        }

        // The touch count is shallow units times ComboRadio, divided by blockPointerSize and
        // floored. Example: 300 shallow units, ComboRadio 0.5 and blockPointerSize 50 give
        // floor(150 / 50) = 3.
        totalComboNumber = len2 * myEndlessLevelData.ComboRadio;
        int TotalNumber = Mathf.FloorToInt(totalComboNumber / myGameCongfig.blockPointerSize);
        return new EachLineDataForDeepAndShallow()
        {
            _tempDeepColorBlocks = acDeepColorBlocks,
            _TempShallowColorBlocks = acShallowColorBlocks,
            TouchCount = TotalNumber
        };

    }

    /// <summary>
    /// Line generator for row 1 at start or reset. It always uses the 40-line endless table, always
    /// starts with a deep block whose first width is fixed at 20 percent, and lays blocks out from
    /// the right edge at 375 toward the left.
    /// </summary>
    private EachLineDataForDeepAndShallow FirstcreateEachLineDataForDeepAndShallow(int Blockrow, int lineindex)
    {

        
        int tempIndex = lineindex % 40;
        if (tempIndex == 0)
        {
            tempIndex = 40;
        }
        int nomalEndLessLevelIndex = GameConfig._BaseEndlessDatas[tempIndex - 1].Level;
        EndlessLevel myEndlessLevelData = GameConfig._EndlessLevels[nomalEndLessLevelIndex - 1];
       

        List<DeepColorBlock> acDeepColorBlocks = new List<DeepColorBlock>();
        List<ShallowColorBlock> acShallowColorBlocks = new List<ShallowColorBlock>();
        //左边最大的区域
        bool selectA = true;
        //右边最大的区域
        bool selectB = true;
        //当前行里面的浅色总区域
        float newShallowRange = UnityEngine.Random.Range(myEndlessLevelData.ShallowRange.x, myEndlessLevelData.ShallowRange.y);
        //每个浅色区域的最大宽度
        float newShallowA = myEndlessLevelData.ShallowMax;
        if (newShallowA > newShallowRange)
        {
            newShallowA = newShallowRange;
        }
        //能够容纳下去的最小的浅色区域
        float newShallowMin = myEndlessLevelData.ShallowMin;
        float newDeepRange = 100 - newShallowRange;

        float newDeepA = myEndlessLevelData.DeepMax;
        if (newDeepA > newDeepRange)
        {
            newDeepA = newDeepRange;
        }
        float newDeepMin = myEndlessLevelData.DeepMin;

        ReturnDataFromRandomWidth newDeepData = new ReturnDataFromRandomWidth();
        newDeepData.allWidth = newDeepRange;
        newDeepData.maxWidth = newDeepA;
        newDeepData.minWidth = newDeepMin;

        ReturnDataFromRandomWidth newShallowData = new ReturnDataFromRandomWidth();
        newShallowData.allWidth = newShallowRange;
        newShallowData.maxWidth = newShallowA;
        newShallowData.minWidth = newShallowMin;

        //每层条的高度Y
        int pointY = 0;
        int newStatus = 2;
        

        //左侧的方块都添加好了 开始左方块的占据区域
        float len3 = 0;

        //右侧浅色的方块添加好了 开始右侧浅色的占据区域
        float len = 0;
        float len2 = 0;
        
        bool isFirstRun = true;

        while (true)
        {
            if (newStatus % 2 == 0)
            {
                if (isFirstRun)
                {
                    // isFirstRun makes only the first deep draw fixed; later deep draws are random
                    // as usual.
                    newDeepData = FirstDeeprandWidthForData(newDeepData.allWidth, newDeepData.maxWidth, newDeepData.minWidth);
                    isFirstRun = false;
                }
                else {
                    newDeepData = randWidthForData(newDeepData.allWidth, newDeepData.maxWidth, newDeepData.minWidth);
                }
                
                float ReR = newDeepData.n;
                if (ReR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一区
                    float lastwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastwitdth, 262);
                    // The final deep block spans from the left end of the filled part down to
                    // -375.
                    Vector2 OriginPointPosition = new Vector2(375 - len3 - lastwitdth * 0.5f, pointY);
                    acDeepColorBlocks.Add(addDeepBlock(Originsize, OriginPointPosition, Blockrow));

                    break;
                }


                float acRatio = ReR / 100;
                float tempWdith = acRatio * 750;
                float oldLen = len3;
                // Centres are 375 - start - width / 2, mirroring the left-to-right generators.
                // Example: the first 150-unit deep block is centred at 300.
                Vector2 pointPosition = new Vector3(375 - oldLen - tempWdith * 0.5f, pointY);
                len3 += tempWdith;

                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdith = tempWdith + (750 - (len3));
                    pointPosition = new Vector3(375 - oldLen - tempWdith * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size = new Vector2(tempWdith, 262);
                acDeepColorBlocks.Add(addDeepBlock(size, pointPosition, Blockrow));

                newStatus = 3;

            }
            else
            {
                newShallowData = randWidthForData(newShallowData.allWidth, newShallowData.maxWidth, newShallowData.minWidth);

                float acR = newShallowData.n;
                if (acR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一个浅色区域
                    float lastLeftwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastLeftwitdth, 262);
                    Vector2 OriginPointPosition = new Vector2(375 - len3 - lastLeftwitdth * 0.5f, pointY);
                    // Remainders of up to 75 units go to the deep list here as well.
                    if (lastLeftwitdth <= 75)
                    {
                        acDeepColorBlocks.Add(addDeepBlock(Originsize, OriginPointPosition, Blockrow));
                    }
                    else
                    {
                        len2 = len2 + lastLeftwitdth;
                        acShallowColorBlocks.Add(addShallowBlock(Originsize, OriginPointPosition, Blockrow));
                    }

                    break;
                }


                float acRatioRight = acR / 100;
                float tempWdithRight = acRatioRight * 750;
                float oldLenRight = len3;
                Vector2 pointPositionRight = new Vector3(375 - oldLenRight - tempWdithRight * 0.5f, pointY);
                len3 += tempWdithRight;
                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdithRight = tempWdithRight + (750 - (len3));
                    pointPositionRight = new Vector3(375 - oldLenRight - tempWdithRight * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size2 = new Vector2(tempWdithRight, 262);
                len2 = len2 + tempWdithRight;
                if (tempWdithRight <= 25)
                {
                    Debug.Log("123");
                }
                acShallowColorBlocks.Add(addShallowBlock(size2, pointPositionRight, Blockrow));
                newStatus = 2;

            }

        }

        // len2 itself is scaled by ComboRadio before the division. The touch count is the same as
        // in createDeepColorArray.
        len2 *= myEndlessLevelData.ComboRadio;
        
        int TotalNumber = Mathf.FloorToInt(len2 / myGameCongfig.blockPointerSize);
        return new EachLineDataForDeepAndShallow()
        {
            _tempDeepColorBlocks = acDeepColorBlocks,
            _TempShallowColorBlocks = acShallowColorBlocks,
            TouchCount = TotalNumber
        };

    }

    /// <summary>
    /// Same generator as createDeepColorArray, laid out left to right with a random first kind.
    /// Level data, however, always comes from the 40-line endless table, even in boss or song
    /// modes, and no debug lines are written. The push methods call it for lines that receive a
    /// special click.
    /// </summary>
    private EachLineDataForDeepAndShallow createDeepColorArraySpecialClick(int Blockrow, int lineindex)
    {
        int tempIndex = lineindex % 40;
        if (tempIndex == 0)
        {
            tempIndex = 40;
        }
        int nomalEndLessLevelIndex = GameConfig._BaseEndlessDatas[tempIndex - 1].Level;
        EndlessLevel myEndlessLevelData = GameConfig._EndlessLevels[nomalEndLessLevelIndex - 1];

        List<DeepColorBlock> acDeepColorBlocks = new List<DeepColorBlock>();
        List<ShallowColorBlock> acShallowColorBlocks = new List<ShallowColorBlock>();
        //左边最大的区域
        bool selectA = true;
        //右边最大的区域
        bool selectB = true;
        //当前行里面的浅色总区域
        float newShallowRange = UnityEngine.Random.Range(myEndlessLevelData.ShallowRange.x, myEndlessLevelData.ShallowRange.y);
        //每个浅色区域的最大宽度
        float newShallowA = myEndlessLevelData.ShallowMax;
        if (newShallowA > newShallowRange)
        {
            newShallowA = newShallowRange;
        }
        //能够容纳下去的最小的浅色区域
        float newShallowMin = myEndlessLevelData.ShallowMin;
        float newDeepRange = 100 - newShallowRange;

        float newDeepA = myEndlessLevelData.DeepMax;
        if (newDeepA > newDeepRange)
        {
            newDeepA = newDeepRange;
        }
        float newDeepMin = myEndlessLevelData.DeepMin;

        ReturnDataFromRandomWidth newDeepData = new ReturnDataFromRandomWidth();
        newDeepData.allWidth = newDeepRange;
        newDeepData.maxWidth = newDeepA;
        newDeepData.minWidth = newDeepMin;

        ReturnDataFromRandomWidth newShallowData = new ReturnDataFromRandomWidth();
        newShallowData.allWidth = newShallowRange;
        newShallowData.maxWidth = newShallowA;
        newShallowData.minWidth = newShallowMin;

        //每层条的高度Y
        int pointY = 0;
        // Above 0.5 the line starts with a deep block; otherwise it starts with a shallow one.
        float newCurWdith = UnityEngine.Random.value;

        int newStatus = 2;
        if (newCurWdith > 0.5)
        {
            newStatus = 2;
        }
        else
        {
            newStatus = 3;
        }

        //左侧的方块都添加好了 开始左方块的占据区域
        float len3 = 0;

        //右侧浅色的方块添加好了 开始右侧浅色的占据区域
        float len = 0;
        float len2 = 0;



        while (true)
        {
            if (newStatus % 2 == 0)
            {
                newDeepData = randWidthForData(newDeepData.allWidth, newDeepData.maxWidth, newDeepData.minWidth);
                float ReR = newDeepData.n;
                if (ReR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一区
                    float lastwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastwitdth, 262);
                    Vector2 OriginPointPosition = new Vector2(-375 + len3 + lastwitdth * 0.5f, pointY);
                    acDeepColorBlocks.Add(addDeepBlock(Originsize, OriginPointPosition, Blockrow));

                    break;
                }


                float acRatio = ReR / 100;
                float tempWdith = acRatio * 750;
                float oldLen = len3;
                Vector2 pointPosition = new Vector3(-375 + oldLen + tempWdith * 0.5f, pointY);
                len3 += tempWdith;

                // The same widening rule applies: a leftover smaller than either minimum is
                // absorbed by this block.
                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdith = tempWdith + (750 - (len3));
                    pointPosition = new Vector3(-375 + oldLen + tempWdith * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size = new Vector2(tempWdith, 262);
                acDeepColorBlocks.Add(addDeepBlock(size, pointPosition, Blockrow));

                newStatus = 3;

            }
            else
            {
                newShallowData = randWidthForData(newShallowData.allWidth, newShallowData.maxWidth, newShallowData.minWidth);

                float acR = newShallowData.n;
                if (acR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一个浅色区域
                    float lastLeftwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastLeftwitdth, 262);
                    Vector2 OriginPointPosition = new Vector2(-375 + len3 + lastLeftwitdth * 0.5f, pointY);
                    if (lastLeftwitdth <= 75)
                    {
                        acDeepColorBlocks.Add(addDeepBlock(Originsize, OriginPointPosition, Blockrow));
                    }
                    else
                    {
                        len2 = len2 + lastLeftwitdth;
                        acShallowColorBlocks.Add(addShallowBlock(Originsize, OriginPointPosition, Blockrow));
                    }

                    break;
                }


                float acRatioRight = acR / 100;
                float tempWdithRight = acRatioRight * 750;
                float oldLenRight = len3;
                Vector2 pointPositionRight = new Vector3(-375 + oldLenRight + tempWdithRight * 0.5f, pointY);
                len3 += tempWdithRight;
                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdithRight = tempWdithRight + (750 - (len3));
                    pointPositionRight = new Vector3(-375 + oldLenRight + tempWdithRight * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size2 = new Vector2(tempWdithRight, 262);

                len2 = len2 + tempWdithRight;
                acShallowColorBlocks.Add(addShallowBlock(size2, pointPositionRight, Blockrow));
                newStatus = 2;

            }

            

        }

        len2 *= myEndlessLevelData.ComboRadio;
        int TotalNumber = Mathf.FloorToInt(len2 / myGameCongfig.blockPointerSize);
        return new EachLineDataForDeepAndShallow()
        {
            _tempDeepColorBlocks = acDeepColorBlocks,
            _TempShallowColorBlocks = acShallowColorBlocks,
            TouchCount = TotalNumber
        };

    }


    /// <summary>
    /// Generator for song-level lines. Level data comes from getTheSongLevelDataFromSongID for the
    /// current SongId and is cycled over its LineLevel list by lineindex. Deep blocks use the
    /// song-level prefab through addNewSongDeepBlock, while shallow blocks still come from
    /// addShallowBlock.
    /// </summary>
    private EachLineDataForDeepAndShallow createDeepColorArrayForNewSong(int Blockrow, int lineindex)
    {

        
       
        SongIdAndEachLevel getTheBossMusicLevelData = GameConfig.getTheSongLevelDataFromSongID(myGameCongfig.CurGameRandomType.SongId);
        // Example: with 8 entries, lineindex 9 maps to entry 1 and lineindex 16 to entry 8.
        int tempIndex = lineindex % getTheBossMusicLevelData.LineLevel.Count;
        if (tempIndex == 0)
        {
            tempIndex = getTheBossMusicLevelData.LineLevel.Count;
        }
        int nomalEndLessLevelIndex = getTheBossMusicLevelData.LineLevel[tempIndex - 1];
        EndlessLevel myEndlessLevelData = GameConfig._EndlessLevels[nomalEndLessLevelIndex - 1];

        List<DeepColorBlock> acDeepColorBlocks = new List<DeepColorBlock>();
        List<ShallowColorBlock> acShallowColorBlocks = new List<ShallowColorBlock>();
        //左边最大的区域
        bool selectA = true;
        //右边最大的区域
        bool selectB = true;
        //当前行里面的浅色总区域
        float newShallowRange = UnityEngine.Random.Range(myEndlessLevelData.ShallowRange.x, myEndlessLevelData.ShallowRange.y);
        //每个浅色区域的最大宽度
        float newShallowA = myEndlessLevelData.ShallowMax;

        if (newShallowA > newShallowRange)
        {
            newShallowA = newShallowRange;
        }
        //能够容纳下去的最小的浅色区域
        float newShallowMin = myEndlessLevelData.ShallowMin;
        float newDeepRange = 100 - newShallowRange;

        float newDeepA = myEndlessLevelData.DeepMax;
        if (newDeepA > newDeepRange)
        {
            newDeepA = newDeepRange;
        }
        float newDeepMin = myEndlessLevelData.DeepMin;

        ReturnDataFromRandomWidth newDeepData = new ReturnDataFromRandomWidth();
        newDeepData.allWidth = newDeepRange;
        newDeepData.maxWidth = newDeepA;
        newDeepData.minWidth = newDeepMin;

        ReturnDataFromRandomWidth newShallowData = new ReturnDataFromRandomWidth();
        newShallowData.allWidth = newShallowRange;
        newShallowData.maxWidth = newShallowA;
        newShallowData.minWidth = newShallowMin;

        //每层条的高度Y
        int pointY = 0;
        float newCurWdith = UnityEngine.Random.value;

        int newStatus = 2;
        if (newCurWdith > 0.5)
        {
            newStatus = 2;
        }
        else
        {
            newStatus = 3;
        }

        //左侧的方块都添加好了 开始左方块的占据区域
        float len3 = 0;

        //右侧浅色的方块添加好了 开始右侧浅色的占据区域
        float len = 0;
        float len2 = 0;

        

        while (true)
        {
            if (newStatus % 2 == 0)
            {
                newDeepData = randWidthForData(newDeepData.allWidth, newDeepData.maxWidth, newDeepData.minWidth);
                float ReR = newDeepData.n;
                if (ReR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一区
                    float lastwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastwitdth, 262);
                    Vector2 OriginPointPosition = new Vector2(-375 + len3 + lastwitdth * 0.5f, pointY);
                    // Every deep block on a song line, including the final filler, comes from the
                    // song-level prefab.
                    acDeepColorBlocks.Add(addNewSongDeepBlock(Originsize, OriginPointPosition, Blockrow));

                    break;
                }


                float acRatio = ReR / 100;
                float tempWdith = acRatio * 750;
                float oldLen = len3;
                Vector2 pointPosition = new Vector3(-375 + oldLen + tempWdith * 0.5f, pointY);
                len3 += tempWdith;

                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdith = tempWdith + (750 - (len3));
                    pointPosition = new Vector3(-375 + oldLen + tempWdith * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size = new Vector2(tempWdith, 262);
                acDeepColorBlocks.Add(addNewSongDeepBlock(size, pointPosition, Blockrow));

                newStatus = 3;

            }
            else
            {
                newShallowData = randWidthForData(newShallowData.allWidth, newShallowData.maxWidth, newShallowData.minWidth);

                float acR = newShallowData.n;
                if (acR == 0)
                {
                    if (len3 >= 750)
                    {
                        break;
                    }
                    //创建最后一个浅色区域
                    float lastLeftwitdth = 750 - len3;
                    Vector2 Originsize = new Vector2(lastLeftwitdth, 262);
                    Vector2 OriginPointPosition = new Vector2(-375 + len3 + lastLeftwitdth * 0.5f, pointY);
                    // The cut-off is strictly below 75 here, so a remainder of exactly 75 units
                    // becomes shallow, while the other generators make it deep.
                    if (lastLeftwitdth < 75)
                    {
                        DeepColorBlock acDeepBlock = addNewSongDeepBlock(Originsize, OriginPointPosition, Blockrow);
                        acDeepColorBlocks.Add(acDeepBlock);
                    }
                    else
                    {
                        len2 = len2 + lastLeftwitdth;
                        acShallowColorBlocks.Add(addShallowBlock(Originsize, OriginPointPosition, Blockrow));
                    }

                    break;
                }


                float acRatioRight = acR / 100;
                float tempWdithRight = acRatioRight * 750;
                float oldLenRight = len3;
                Vector2 pointPositionRight = new Vector3(-375 + oldLenRight + tempWdithRight * 0.5f, pointY);
                len3 += tempWdithRight;
                if ((750 - (len3) < newDeepMin) || (750 - (len3) < newShallowMin))
                {
                    tempWdithRight = tempWdithRight + (750 - (len3));
                    pointPositionRight = new Vector3(-375 + oldLenRight + tempWdithRight * 0.5f, pointY);
                    len3 += 750 - (len3);
                }

                Vector2 size2 = new Vector2(tempWdithRight, 262);
                len2 = len2 + tempWdithRight;
                
                acShallowColorBlocks.Add(addShallowBlock(size2, pointPositionRight, Blockrow));


               

                newStatus = 2;

            }

        }

        // The touch count uses the same formula as the other generators, with this song level's
        // ComboRadio.
        len2 *= myEndlessLevelData.ComboRadio;
        int TotalNumber = Mathf.FloorToInt(len2 / myGameCongfig.blockPointerSize);
        return new EachLineDataForDeepAndShallow()
        {
            _tempDeepColorBlocks = acDeepColorBlocks,
            _TempShallowColorBlocks = acShallowColorBlocks,
            TouchCount = TotalNumber
        };

    }
}
