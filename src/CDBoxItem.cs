/*
 * Switches a CD entry between its selected and unselected looks. The name and disc sprites come
 * from the choose-song atlas with suffix 2 when selected and 1 when not, and the square marker
 * shows only when selected.
 */
using UnityEngine;
using UnityEngine.UI;
public class CDBoxItem : MonoBehaviour
{
    public Image ChildImage;
    public Image OwnImage;
    public GameObject square;
    public int index = 0;
    void Start()
    {

    }
    void Update()
    {

    }

    public void UnSelectCD()
    {
        // For example, index 3 gives "CDName_3_1". SetNativeSize then resizes each Image to its
        // new sprite.
        string labelstring = "CDName_" + index + "_" + 1;
        string labelstring1 = "newres/ChooseSong/" + "CDName_" + index + "_" + 1;
        ChildImage.sprite = UISpriteAltas.LoadChooseSongSprite(labelstring);
        ChildImage.SetNativeSize();

        OwnImage.sprite = UISpriteAltas.LoadChooseSongSprite("CD_1");
        OwnImage.SetNativeSize();
        square.gameObject.SetActive(false);
    }

    public void SelectCD()
    {
        string labelstring = "CDName_" + index + "_" + 2;
        string labelstring1 = "newres/ChooseSong/" + "CDName_" + index + "_" + 2;
        ChildImage.sprite = UISpriteAltas.LoadChooseSongSprite(labelstring);
        ChildImage.SetNativeSize();

        OwnImage.sprite = UISpriteAltas.LoadChooseSongSprite("CD_2");
        OwnImage.SetNativeSize();
        square.gameObject.SetActive(true);
    }

}
