/*
 * Stores an ad zone id and a reward amount; OnGUI draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnityAdsRewardedButton : MonoBehaviour
{
    public string zoneId;
    public int rewardQty = 250;

    void OnGUI () {
        
    }
}
