/*
 * Lets the player pick one of three shop packs, identified by index 1, 2 or 3. The first click on
 * an item selects it: it shows the highlighted "_2" sprite and its sibling "control" object, and
 * resets the other two items to the "_1" sprite with their controls hidden. A second click on the
 * selected item asks ShopLayer to buy the pack that matches its index.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{

    public int index = 0;
    public bool isChoose = false;

    public Button ownButton;
    public ShopLayer shopLayer;
    // Use this for initialization
    void Start()
    {
        ownButton.onClick.AddListener(() => {
            if (isChoose)
            {
                // Index 1 buys "12" and index 2 buys "30". Any other index falls through to "68".
                if (index == 1)
                {
                    Debug.Log("[Buy]Gold_12");
                    shopLayer.BuyProductOwn("12");
                }
                else if (index == 2)
                {
                    Debug.Log("[Buy]Gold_30");
                    shopLayer.BuyProductOwn("30");
                }
                else
                {
                    Debug.Log("[Buy]Gold_68");
                    shopLayer.BuyProductOwn("68");
                }
            }
            else
            {
                isChoose = true;
                // For example, index 2 builds "shop_2_2", which is loaded as a Sprite from
                // Resources under newres/Shop/.
                string shop_leftSend = "shop_" + index + "_" + 2;
                ownButton.GetComponent<Image>().sprite = Resources.Load("newres/Shop/" + shop_leftSend, typeof(Sprite)) as Sprite;
                ownButton.GetComponent<Image>().SetNativeSize();
                ownButton.transform.parent.Find("control").gameObject.SetActive(true);
                // The other items are found by name two levels up, as leftImage1 to leftImage3,
                // each with a "Text" child holding its ShopItem and a "control" child. Clearing
                // their isChoose means their next click selects them again instead of buying.
                for (int i = 0; i < 3; i++)
                {
                    if (index != (i + 1))
                    {
                        string leftImagename = "leftImage" + (i + 1);
                        string shop_left = "shop_" + (i + 1) + "_" + 1;
                        transform.parent.transform.parent.Find(leftImagename).Find("Text").GetComponent<Image>().sprite = Resources.Load("newres/Shop/" + shop_left, typeof(Sprite)) as Sprite;
                        transform.parent.transform.parent.Find(leftImagename).Find("Text").GetComponent<Image>().SetNativeSize();
                        transform.parent.transform.parent.Find(leftImagename).Find("Text").GetComponent<ShopItem>().isChoose = false;
                        transform.parent.transform.parent.Find(leftImagename).Find("control").gameObject.SetActive(false);
                    }
                }
            }
        });
    }
}
