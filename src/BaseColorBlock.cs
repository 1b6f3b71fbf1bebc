/*
 * A lane block in the play field that owns the child blocks and perfect effects it spawns. It
 * keeps lists of deep, shallow and touch blocks. In gold and music modes it swaps its contents for
 * one full-width shallow block, and on a perfect it spawns a floating rating text plus a white
 * block. resetAllData destroys everything it spawned and starts empty lists. Start caches the
 * Image that changeColor uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BaseColorBlock : MonoBehaviour
{
    // Use this for initialization
    private Image ownImage;
    public int lineindex;
    /// <summary>
    /// Zeroed by both mode-change methods and by resetAllData.
    /// </summary>
    public int perfectnumber;
    public bool isPerfect;
    /// <summary>
    /// Children are added to these lists so the reset and mode-change methods can find and destroy
    /// them.
    /// </summary>
    public List<DeepColorBlock> DeepColorBlocks = new List<DeepColorBlock>();
    public List<ShallowColorBlock> ShallowColorBlocks = new List<ShallowColorBlock>();
    public List<TouchColorBlock> TouchColorBlocks = new List<TouchColorBlock>();
    public GameObject PerfectGameObject;
    public GameObject ShallowColorPreFabs;
    public GameObject PerfectPreFabs;

    //LineType
    public LineType OwnLineType;


    public GameObject PerfectWhiteBlock;
    public GameObject perfectBlockPrefabs;
    void Start()
    {
        ownImage = this.gameObject.GetComponent<Image>();
    }

    //添加touch的时候只要把一整个数组给这个就好
    public void addTouch(TouchColorBlock block)
    {
        // The public list can be set to null from outside. Recreating it here keeps Add from
        // throwing.
        if (TouchColorBlocks == null)
        {
            TouchColorBlocks = new List<TouchColorBlock>();
        }
        TouchColorBlocks.Add(block);
    }

    //创建perfect
    public void createPerfectGameObject()
    {

        // The rating text rises 80 units, fades and grows to 1.2 over 0.3 seconds, then is
        // destroyed when the scale tween completes; the tween keeps its own text, since a newer
        // perfect replaces PerfectGameObject.
        PerfectGameObject = Instantiate(PerfectPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        PerfectGameObject.transform.SetParent(this.gameObject.transform);
        PerfectGameObject.transform.localPosition = new Vector3(0, 0, 0);
        PerfectGameObject.transform.localScale = new Vector3(1, 1, 1);
        //使用DoTween修改
        GameObject perfectText = PerfectGameObject;
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(PerfectGameObject.GetComponent<Text>().DOFade(0, 0.3f).SetEase(Ease.Linear));
        mySequence.Insert(0f, PerfectGameObject.transform.DOLocalMoveY(80, 0.3f).SetEase(Ease.Linear));
        mySequence.Insert(0f, PerfectGameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            GameObject.DestroyImmediate(perfectText.gameObject);
        }));


        //Perfect白块
        PerfectWhiteBlock = Instantiate(perfectBlockPrefabs, new Vector3(0, 0, 0), Quaternion.identity);
        // The white block stays under this block until resetAllData destroys it. Unlike the rating
        // text, it has no tween.
        PerfectWhiteBlock.transform.SetParent(this.gameObject.transform);
        PerfectWhiteBlock.transform.localPosition = new Vector3(0, 0, 0);
        PerfectWhiteBlock.transform.localScale = new Vector3(1, 1, 1);
    }

    public void changeColor(Color _color)
    {
        // ownImage is assigned in Start, so this needs Start to have run first.
        ownImage.color = _color;

    }

    /// <summary>
    /// Replaces every deep and shallow child with one transparent shallow block stretched to 750
    /// units wide, and clears perfectnumber. Touch blocks are left in place.
    /// </summary>
    public void changeTheGoldTypeBlock()
    {
        //清空当前的数据
        if (DeepColorBlocks.Count > 0)
        {
            for (int i = 0; i < DeepColorBlocks.Count; i++)
            {
                GameObject.DestroyImmediate(DeepColorBlocks[i].gameObject);
            }
        }
        if (ShallowColorBlocks.Count > 0)
        {
            for (int i = 0; i < ShallowColorBlocks.Count; i++)
            {
                GameObject.DestroyImmediate(ShallowColorBlocks[i].gameObject);
            }
        }
        // Cleared after destroying, since the entries now refer to destroyed objects.
        DeepColorBlocks.Clear();
        ShallowColorBlocks.Clear();
        //1.自然生成
        GameObject goldObj = GameObject.Instantiate(ShallowColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        //2.拉升宽度
        Vector2 originSize = goldObj.GetComponent<RectTransform>().sizeDelta;
        goldObj.transform.SetParent(this.gameObject.transform);
        // Dividing 750 by the prefab's width stretches it to 750 units, e.g. a 150-wide prefab
        // gets x scale 5. The parent is set first, so this scale is relative to this block.
        goldObj.transform.localScale = new Vector3(750.0f / originSize.x, 1, 1);
        goldObj.transform.localPosition = new Vector3(0, 0, 0);

        // White with zero alpha, so the stretched block is invisible.
        goldObj.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        ShallowColorBlocks.Add(goldObj.GetComponent<ShallowColorBlock>());



        perfectnumber = 0;


    }


    /// <summary>
    /// Follows the same steps as changeTheGoldTypeBlock and ends in the same state: one transparent
    /// full-width shallow block and perfectnumber 0.
    /// </summary>
    public void changeTheMusicTypeBlock()
    {
        //清空当前的数据
        if (DeepColorBlocks.Count > 0)
        {
            for (int i = 0; i < DeepColorBlocks.Count; i++)
            {
                GameObject.DestroyImmediate(DeepColorBlocks[i].gameObject);
            }
        }
        if (ShallowColorBlocks.Count > 0)
        {
            for (int i = 0; i < ShallowColorBlocks.Count; i++)
            {
                GameObject.DestroyImmediate(ShallowColorBlocks[i].gameObject);
            }
        }
        DeepColorBlocks.Clear();
        ShallowColorBlocks.Clear();
        //1.自然生成
        GameObject musicObj = GameObject.Instantiate(ShallowColorPreFabs, new Vector3(0, 0, 0), Quaternion.identity);
        //2.拉升宽度
        Vector2 originSize = musicObj.GetComponent<RectTransform>().sizeDelta;
        musicObj.transform.SetParent(this.gameObject.transform);
        musicObj.transform.localScale = new Vector3(750.0f / originSize.x, 1, 1);
        musicObj.transform.localPosition = new Vector3(0, 0, 0);

        musicObj.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        ShallowColorBlocks.Add(musicObj.GetComponent<ShallowColorBlock>());
        perfectnumber = 0;
    }

    /// <summary>
    /// Also destroys the touch blocks and both perfect effects, and replaces each list with a new
    /// one instead of clearing it.
    /// </summary>
    public void resetAllData()
    {
        lineindex = 0;
        perfectnumber = 0;
        if (DeepColorBlocks.Count > 0)
        {
            for (int i = 0; i < DeepColorBlocks.Count; i++)
            {
                GameObject.DestroyImmediate(DeepColorBlocks[i].gameObject);
            }
        }
        if (ShallowColorBlocks.Count > 0)
        {
            for (int i = 0; i < ShallowColorBlocks.Count; i++)
            {
                GameObject.DestroyImmediate(ShallowColorBlocks[i].gameObject);
            }
        }
        // A null check is needed because TouchColorBlocks is public and may be null.
        if (TouchColorBlocks != null)
        {
            for (int i = 0; i < TouchColorBlocks.Count; i++)
            {
                GameObject.DestroyImmediate(TouchColorBlocks[i].gameObject);
            }
        }
        TouchColorBlocks = new List<TouchColorBlock>();

        DeepColorBlocks = new List<DeepColorBlock>();
        ShallowColorBlocks = new List<ShallowColorBlock>();
        isPerfect = false;
        // The rating text may already be gone through its tween. Unity's overloaded null check
        // treats a destroyed object as null, so it is skipped then.
        if (PerfectGameObject != null)
        {
            GameObject.DestroyImmediate(PerfectGameObject.gameObject);
        }
        if (PerfectWhiteBlock != null)
        {
            GameObject.DestroyImmediate(PerfectWhiteBlock.gameObject);
        }
    }

}
