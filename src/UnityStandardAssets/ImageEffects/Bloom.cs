/*
 * Declares two enums whose default values are Auto and Screen.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum HDRBloomMode { Auto, On, Off }

    public enum BloomScreenBlendMode { Screen, Add }
}
