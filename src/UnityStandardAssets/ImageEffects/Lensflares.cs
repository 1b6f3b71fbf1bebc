/*
 * Declares two enums; the trailing commas add no extra members.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum LensflareStyle34 {Ghosting, Anamorphic, Combined, }
    public enum TweakMode34 { Basic, Complex,  }
}
