using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The task screen: shows the three current missions and starts a run, normal or boss.
/// </summary>
public class TaskEvent : MonoBehaviour
{
    public Text[] MissionTexts; // the three mission slots MissionManager.initAllData fills
    public GameObject BossButton;

    // Boss songs of every album, as ChooseSongEvent.checkAllBossIsComplete counts them.
    private int[] BossSongIDs = new int[] { 104, 108, 204, 208, 304, 308, 404, 407, 504, 508, 607 };

    public void initText()
    {
        MissionManager.initAllData(MissionTexts);
        // "JoinTask" is stored when some boss song of the album is still locked.
        BossButton.SetActive(UserData.getLastUI() == "JoinTask");
    }

    public void PlayGame()
    {
        startTheGame(ClickGameType._NormalEndLess_, UserData.getEachAlbumLastSongForID(UserData.getCurAlbum()));
    }

    /// <summary>
    /// Plays the album's first boss song that is still locked.
    /// </summary>
    public void PlayBoss()
    {
        int album = UserData.getCurAlbum();
        for (int i = 0; i < BossSongIDs.Length; i++)
        {
            if (BossSongIDs[i] / 100 == album && PlayerPrefs.GetInt("isUnlock_" + BossSongIDs[i], 0) == 0)
            {
                startTheGame(ClickGameType._Boss_, BossSongIDs[i]);
                return;
            }
        }
    }

    void startTheGame(ClickGameType type, int songId)
    {
        GameConfig gameconfig = GameObject.Find("GameData").GetComponent<GameConfig>();
        gameconfig.CurGameRandomType = new GameRandomType();
        gameconfig.CurGameRandomType.Type = type;
        gameconfig.CurGameRandomType.SongId = songId;

        GameObject camera = GameObject.Find("Main Camera");
        camera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._GameLayer_);
        GameObject.Find("UICanvasNew").GetComponent<Animator>().SetTrigger("JoinLeave");
    }
}
