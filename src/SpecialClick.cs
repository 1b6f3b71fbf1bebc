using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pickup on a light block (ShallowColorBlock.PrefabsSpecial); needs an Image and a RectTransform.
/// </summary>
public class SpecialClick : MonoBehaviour
{
    public SpecialClickType type;

    public void createTheSpecialClick(SpecialClickType clickType, string soundName)
    {
        type = clickType;
        // The block is widened through its x scale; undoing it keeps the pickup's own width.
        transform.localScale = new Vector3(1 / transform.parent.localScale.x, 1, 1);
        GetComponent<Image>().sprite = Resources.Load<Sprite>("GameUI/SpecialClick/" + clickType);
    }

    /// <summary>
    /// point is the pointer's local position; like PlayerMove's block checks, it takes the row's x
    /// as the pointer's. A hit removes the pickup and applies it once.
    /// </summary>
    public bool checkTheTouch(Vector3 point)
    {
        Transform block = transform.parent;
        float center = block.localPosition.x + transform.localPosition.x * block.localScale.x;
        float halfWidth = GetComponent<RectTransform>().sizeDelta.x * transform.localScale.x * block.localScale.x / 2;
        if (Mathf.Abs(point.x - center) > halfWidth)
        {
            return false;
        }
        block.GetComponent<ShallowColorBlock>().SpecialClick = null;
        Destroy(gameObject);

        NormalGameLogic gameLogic = GameObject.Find("MainCanvas").GetComponent<NormalGameLogic>();
        if (type == SpecialClickType._GoldClick_)
        {
            // Rows 2 to 4, every row below the pointer's.
            gameLogic.GoGoldLevel(3);
        }
        else if (type == SpecialClickType._MusicClick_)
        {
            gameLogic.GoNewMusicLevel();
        }
        return true;
    }
}
