/*
 * Shows a number as the sprite named path plus the number, e.g. Golden_7, loaded through
 * UISpriteAltas.LoadLevelUpSprite and sized to its native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomFontTextureNumber : MonoBehaviour
{
    public Image ownImage;
    public string path = "Golden_";
    // Start is called before the first frame update
    void Start()
    {
        ownImage = GetComponent<Image>();
    }
    public void changeTexture(int number)
    {
        string nsname = path + number;
        // Fetched again so changeTexture works even when called before Start.
        ownImage = GetComponent<Image>();
        ownImage.sprite = UISpriteAltas.LoadLevelUpSprite(path + number);
        ownImage.SetNativeSize();
    }

}
