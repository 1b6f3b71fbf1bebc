/*
 * Static readers for achievement counters saved in PlayerPrefs, each returning a default when its
 * key is absent.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    void Start()
    {
       
    }

    //0
    public static int getTheCompleteGame()
    {
       return PlayerPrefs.GetInt("CompleteGame", 0);

    }
    //1
    public static int getTheMaxCombo()
    {
        return PlayerPrefs.GetInt("MaxCombo", 0);
    }
    //2
    public static int getTheMaxScore()
    {
        return PlayerPrefs.GetInt("MaxScore", 0);
    }

    //3
    public static int getTheAcculateGold()
    {
        // The fallback is computed on every call, before PlayerPrefs is read, by parsing the
        // EncryptDES output for "0" with int.Parse.
        string testacculate= EncryptionManagement.EncryptDES("0", "CHANGEME");

        return PlayerPrefs.GetInt("getTheAcculateGold", int.Parse(testacculate));
    }
}
