using UnityEngine;

/// <summary>
/// Holds the layer the UICanvasNew "JoinLeave" animation enters next (read by
/// AnimationCallbackEvent.eachTypeChangeUIFromLayerType). Sits on "Main Camera".
/// </summary>
public class InitData : MonoBehaviour
{
    public static LayerEnum curLayerEnum = LayerEnum._StartLayer_;

    public void changeTheCurLayerType(LayerEnum type)
    {
        curLayerEnum = type;
    }

    /// <summary>
    /// Maps the names UserData.setLastUI stores back to their layers; anything else, as the
    /// "JoinStart" default of getLastUI, gives the start layer.
    /// </summary>
    public static LayerEnum swithTheLastUI(string lastUI)
    {
        switch (lastUI)
        {
            case "JoinChoose":
                return LayerEnum._ChooseLayer;
            case "JoinLevelUp":
                return LayerEnum._LevelUpLayer_;
            case "JoinTask":
            case "JoinNoBossTask":
                return LayerEnum._TaskLayer_;
            default:
                return LayerEnum._StartLayer_;
        }
    }
}
