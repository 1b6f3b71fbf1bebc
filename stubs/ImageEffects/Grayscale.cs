// Stand-in for the camera image effect Grayscale (a renderer effect): it keeps the strength that
// the tutorial sets; nothing is drawn here.
namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : UnityEngine.MonoBehaviour
    {
        public float statution;
    }
}
