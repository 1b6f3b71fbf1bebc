/*
 * Gives a block an optional special-click child. createTheSpecialClick picks a sound name for a
 * known click type, creates PrefabsSpecial under this block and hands the type and sound to the
 * child's SpecialClick component. DestroySelf removes the whole block at once.
 */
using UnityEngine;
using DG.Tweening;

public class ShallowColorBlock : MonoBehaviour
{
    public int lineindex = 0;

    public GameObject PrefabsSpecial;

    public GameObject SpecialClick;

    public bool isSpecial = false;

    // Use this for initialization
    void Start()
    {
    }

    public void DestroySelf() {
         DestroyImmediate(this.gameObject);
    }

    public void createTheSpecialClick(SpecialClickType type){
        string soundName = null;
        switch (type)
        {
            case SpecialClickType._GoldClick_:
                soundName = "gold";
				break;
            case SpecialClickType._MusicClick_:
				soundName = "gold";
                break;
            case SpecialClickType._LifeClick_:
				soundName = "gold";
                break;
            case SpecialClickType._DiskClick_:
				soundName = "gold";
                break;
            // Any type other than the four listed returns before anything is created, so
            // SpecialClick keeps whatever it held before.
            default:
                return;
        }
        SpecialClick = Instantiate(PrefabsSpecial, new Vector3(0, 0, 0), Quaternion.identity);
        SpecialClick.transform.SetParent(this.gameObject.transform);
        // SetParent keeps the world position, so the anchored position and scale are reset
        // afterwards to centre the child on the block at unit size.
        SpecialClick.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        SpecialClick.transform.localScale = new Vector3(1, 1, 1);
        SpecialClick.GetComponent<SpecialClick>().createTheSpecialClick(type, soundName);
    }
}
