/*
 * Runs the song-selection screen. It marks which album CD and which songs can be chosen, shows
 * new-song badges, controls preview playback through the MusicManager object, and routes
 * navigation buttons to other layers. Start only caches GameData's GameConfig and the MusicManager
 * and wires listeners. initChooseSceneData then calls initCDBox, initSongItems (which ends in
 * EachSongListNameAndSelectImageRefresh) and initnewSongImage in that order. State is read from
 * UserData and from PlayerPrefs keys shaped isUnlock_<album>0<song> and NEWCDSong_<album>_<song>.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseSongEvent : MonoBehaviour
{
    public GameObject UICanvas;
    public GameObject SceneObject;
    public Button StartButton , BackButton , TaskButton , ShopButton;
    public Button LevelUpButton;
    public GameObject SongNameArray;
    public int curSongIndex = 0;
    public GameObject MusicManager;
    /// <summary>
    /// Items of the current album in hierarchy order; the position in this list is the song index
    /// that selectImageInit and resetSongItemButton work with, so it must be rebuilt before they
    /// run.
    /// </summary>
    public List<SongItem> SongItems = new List<SongItem>();
    public GameObject BigCDImage;
    public NormalGameLogic gamelogic;
    public GameConfig mygameconfig;
    public GameObject LevelUpTip;
    public GameObject CDBoxGameObject;
    public GameObject CDBoxPrefabsGameObject;
    /// <summary>
    /// One CD per album, indexed by album number minus 1.
    /// </summary>
    public GameObject[] _CDs;
    public TestScroll ScrollLayer;
    public SongListTouch songlisttouch;
    /// <summary>
    /// Marker moved to the chosen item's y position; its SelectControl child is shown only when a
    /// song is selected.
    /// </summary>
    public GameObject SelectImage;
    public Button PlayMusicButton,StopMusicButton;

    // Start is called before the first frame update
    void Start()
    {
        mygameconfig = GameObject.Find("GameData").GetComponent<GameConfig>();
        MusicManager = GameObject.Find("MusicManager");
        initButtonEvent();
    }


    /// <summary>
    /// Rebuilds the screen for UserData's current album and, when the club level reaches that
    /// album, starts looping its last chosen song.
    /// </summary>
    public void initChooseSceneData()
    {
        initCDBox();
        initSongItems();
        initnewSongImage();

        int curAlbum = UserData.getCurAlbum();
        int songIndex = UserData.getLastChooseSongIndex(curAlbum);
        // MusicManager is looked up again only if the reference was lost, and a freshly found
        // source is stopped first.
        if (MusicManager == null)
        {
            MusicManager = GameObject.Find("MusicManager");
            MusicManager.GetComponent<AudioSource>().Stop();
        }

        int curAlbumSongIndex = UserData.getCurAlbum();
        int _EachAlbumSongClockIndex = UserData.getEachAlbumSongClockIndex(curAlbumSongIndex);
        int curlevel = UserData.getClubLevel();

        if (songIndex > _EachAlbumSongClockIndex)
        {
            songIndex = _EachAlbumSongClockIndex;
        }

        // An album is open when the club level is at least its number; the remembered song is
        // passed as a for-ID (album*100 + song) to playSongFromIndex, and the Play button is
        // swapped for Stop.
        if (curlevel >= curAlbumSongIndex)
        {
            int curForIndex = UserData.getEachAlbumLastSongForID(curAlbum);
            MusicManager.GetComponent<MusicManager>().playSongFromIndex(curForIndex);
            MusicManager.GetComponent<AudioSource>().loop = true;
            changeThePlayMusicMode(true);
            MusicManager.GetComponent<MusicManager>().isPauseMusic = true;
            BigCDImage.GetComponent<BigCDRotation>().isRotate = true;
        }

        // Gold needed to level up, indexed by club level minus 1, so the club level must be at
        // least 1 here. Example: level 3 with 25000 gold compares against 20000 and shows the tip.
        // Level 6 is the cap and never shows it.
        int[] levelUpGold = new int[] { 2000, 8000, 20000, 40000, 80000 };
        int clubLevel = UserData.getClubLevel();
        if (clubLevel >= 6)
        {
            clubLevel = 6;
            UserData.setClubLevel(6);
        }
        int gold = UserData.getPlayerGold();
        if (clubLevel >= 6)
        {
            LevelUpTip.gameObject.SetActive(false);
        }
        else if (gold < levelUpGold[clubLevel - 1])
        {
            LevelUpTip.gameObject.SetActive(false);
        }
        else
        {
            LevelUpTip.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Hooks every button listener; it is called from Start, and calling it again would add a
    /// second copy of each listener.
    /// </summary>
    public void initButtonEvent()
    {
        PlayMusicButton.onClick.AddListener
                                   (
                                       delegate
                                       {
                                           int album = UserData.getCurAlbum();
                                           int curForIndex = UserData.getEachAlbumLastSongForID(album);
                                           // The for-ID is album*100 + song, so the remainder is
                                           // the song number; e.g. 305 gives 5 and the path
                                           // music/Album_3/Song_5.
                                           int thesong = curForIndex % 100;

                                           string path = "music/Album_" + UserData.getCurAlbum() + "/Song_" + thesong;

                                           AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
                                           // A different clip is swapped in and played; if it is
                                           // already loaded, the existing clip is played again.
                                           // Either way the CD spins and Stop replaces Play.
                                           if (MusicManager.GetComponent<AudioSource>().clip != clip)
                                           {
                                               BigCDImage.GetComponent<BigCDRotation>().isRotate = true;
                                               MusicManager.GetComponent<AudioSource>().clip = clip;
                                               MusicManager.GetComponent<AudioSource>().Play();
                                               changeThePlayMusicMode(true);
                                           }
                                           else
                                           {
                                               BigCDImage.GetComponent<BigCDRotation>().isRotate = true;
                                               MusicManager.GetComponent<AudioSource>().Play();
                                               changeThePlayMusicMode(true);
                                           }
                                           MusicManager.GetComponent<MusicManager>().isPauseMusic = false;

                                       }
                                   );

        StopMusicButton.onClick.AddListener
                                   (
                                       delegate
                                       {
                                           BigCDImage.GetComponent<BigCDRotation>().isRotate = false;
                                           changeThePlayMusicMode(false);
                                           // Pause keeps the clip assigned, so the next Play press
                                           // takes the same-clip branch.
                                           MusicManager.GetComponent<AudioSource>().Pause();
                                           MusicManager.GetComponent<MusicManager>().isPauseMusic = true;
                                       }
                                   );

        StartButton.onClick.AddListener
                                   (
                                       delegate
                                       {

                                           // The club level is compared with the album number; a
                                           // locked album makes Start do nothing.
                                           int curAlbumSongIndex = UserData.getClubLevel();
                                           if (curAlbumSongIndex < UserData.getCurAlbum())
                                           {
                                               return;
                                           }

                                           // Both branches move to the task layer and only the
                                           // recorded last UI differs: JoinNoBossTask when every
                                           // listed song of the album is unlocked, JoinTask
                                           // otherwise.
                                           bool m_ischeck = checkAllBossIsComplete();
                                           if (m_ischeck)
                                           {
                                               UserData.setLastUI("JoinNoBossTask");
                                               UICanvas = GameObject.Find("UICanvasNew");
                                               GameObject camera = GameObject.Find("Main Camera");
                                               camera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._TaskLayer_);
                                               UICanvas.GetComponent<Animator>().SetTrigger("JoinTaskLeave");
                                           }
                                           else
                                           {
                                               UserData.setLastUI("JoinTask");
                                               UICanvas = GameObject.Find("UICanvasNew");
                                               GameObject camera = GameObject.Find("Main Camera");
                                               camera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._TaskLayer_);
                                               UICanvas.GetComponent<Animator>().SetTrigger("JoinTaskLeave");
                                           }

                                       }
                                   );

        BackButton.onClick.AddListener
                                  (
                                      delegate
                                      {
                                          string curUI = "JoinStart";
                                          GameObject camera = GameObject.Find("Main Camera");
                                          // The layer to return to is derived from the fixed
                                          // string JoinStart by InitData.swithTheLastUI, not from
                                          // a stored value.
                                          camera.GetComponent<InitData>().changeTheCurLayerType(InitData.swithTheLastUI(curUI));
                                          UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");
                                      }
                                  );

        ShopButton.onClick.AddListener
                                (
                                    delegate
                                    {
                                        // Shop and LevelUp both store JoinChoose as the last UI,
                                        // so anything that later reads UserData's last UI sees
                                        // this screen as the origin.
                                        UserData.setLastUI("JoinChoose");
                                        UICanvas = GameObject.Find("UICanvasNew");
                                        GameObject camera = GameObject.Find("Main Camera");
                                        camera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._ShopLayer_);
                                        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");
                                    }
                                );

        LevelUpButton.onClick.AddListener
                                (
                                    delegate
                                    {
                                        UserData.setLastUI("JoinChoose");
                                        UICanvas = GameObject.Find("UICanvasNew");
                                        GameObject camera = GameObject.Find("Main Camera");
                                        camera.GetComponent<InitData>().changeTheCurLayerType(LayerEnum._LevelUpLayer_);
                                        UICanvas.GetComponent<Animator>().SetTrigger("JoinLeave");
                                    }
                                );
    }


    /// <summary>
    /// Returns true only when each song listed for the current album has a nonzero isUnlock key.
    /// Albums 1, 2, 3 and 5 list songs 4 and 8, album 4 lists 4 and 7, and album 6 lists 7 only;
    /// e.g. album 2 checks isUnlock_204 and isUnlock_208. The album must be 1 to 6, or the list
    /// index goes out of range and throws.
    /// </summary>
    bool checkAllBossIsComplete()
    {

        List<List<int>> integers = new List<List<int>>();
        for (int i = 0; i < 6; i++)
        {
            integers.Add(new List<int>());
        }

        for (int i = 0; i < 6; i++)
        {
            if (i == 3)
            {
                integers[i].Add(4);
                integers[i].Add(7);
            }
            else if (i == 5)
            {
                integers[i].Add(7);
            }
            else
            {
                integers[i].Add(4);
                integers[i].Add(8);
            }
        }

        bool ischeck = false;
        int album = UserData.getCurAlbum();
        for (int i = 0; i < integers[album - 1].Count; i++)
        {
            string _str = "isUnlock_" + album + "0" + integers[album - 1][i];
            int _c = PlayerPrefs.GetInt(_str, 0);
            if (_c == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Highlights the current album's CD, unselects every other CD, points the song-list touch area
    /// at that album and activates its CDSong_&lt;album&gt; list; other lists are not deactivated
    /// here.
    /// </summary>
    void initCDBox()
    {
        int curAlbumSongIndex = UserData.getCurAlbum();
        int curlevel = UserData.getClubLevel();

        _CDs[curAlbumSongIndex - 1].GetComponent<CDBoxItem>().SelectCD();
        songlisttouch.SetTheSongListFromIndex(curAlbumSongIndex - 1);

        string testid = "CDSong_" + curAlbumSongIndex;
        transform.Find("SongList").Find(testid).gameObject.SetActive(true);

        for (int i = 0; i < _CDs.Length; i++)
        {
            if (i != curAlbumSongIndex - 1)
            {
                _CDs[i].GetComponent<CDBoxItem>().UnSelectCD();
                var id = "CDSong_" + (i + 1);
            }
            
        }
    }

    /// <summary>
    /// For albums 1 up to the club level, an unlocked song shows the new badge when its NEWCDSong
    /// flag is 1 or missing, since the default read is 1. The flag is cleared only by
    /// LeaveTheChooseCallback.
    /// </summary>
    public void initnewSongImage()
    {
        int curlevel = UserData.getClubLevel();
        for (int i = 0; i < curlevel; i++)
        {
            var id2 = i + 1;
            var id = "CDSong_" + id2;
            var list = new List<SongItem>();
            // Items come in hierarchy order, so item j maps to song j+1 in the keys.
            // GetComponentsInChildren skips inactive objects by default, so a list that is
            // inactive at this moment yields no items.
            SongItem[] items = transform.Find("SongList").Find(id).GetComponentsInChildren<SongItem>();
            for (int j = 0; j < items.Length; j++)
            {
                list.Add(items[j]);
            }
            for (int j = 0; j < items.Length; j++)
            {
                string key = "isUnlock_" + (i + 1) + "0" + (j + 1);
                int value = PlayerPrefs.GetInt(key, 0);

                if (value == 1)
                {
                    var key2 = "NEWCDSong_" + id2 + "_" + (j + 1);
                    int value2 = PlayerPrefs.GetInt(key2, 1);
                    if (value2 == 1)
                    {
                        list[j].ShowTheNewSongImage();
                    }
                }

            }
        }
    }


    /// <summary>
    /// Clears the new flag for every album 1 to 6, whatever the club level, for each unlocked song
    /// still flagged; it saves after each write and hides that badge.
    /// </summary>
    public void LeaveTheChooseCallback()
    {
        for (int i = 0; i < 6; i++)
        {
            var id2 = i + 1;
            var id = "CDSong_" + id2;
            var list = new List<SongItem>();
            SongItem[] items = transform.Find("SongList").Find(id).GetComponentsInChildren<SongItem>();
            for (int j = 0; j < items.Length; j++)
            {
                list.Add(items[j]);
            }
            for (int j = 0; j < items.Length; j++)
            {
                string key = "isUnlock_" + (i + 1) + "0" + (j + 1);
                int value = PlayerPrefs.GetInt(key, 0);

                if (value == 1)
                {
                    var key2 = "NEWCDSong_" + id2 + "_" + (j + 1);
                    int value2 = PlayerPrefs.GetInt(key2, 1);
                    if (value2 == 1)
                    {
                        PlayerPrefs.SetInt(key2, 0);
                        PlayerPrefs.Save();
                        list[j].DisapperTheNewSongImage();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets lock state for all six albums. Albums numbered above the club level lock every item. In
    /// open albums song 1 is forced unlocked and saved, and the rest follow their isUnlock key.
    /// Finishes by rebuilding SongItems for the current album.
    /// </summary>
    public void initSongItems()
    {
        List<List<int>> integers = new List<List<int>>();
        for (int i = 0; i < 6; i++)
        {
            integers.Add(new List<int>());
        }

        for (int i = 0; i < 6; i++)
        {
            if (i == 3)
            {
                integers[i].Add(4);
                integers[i].Add(7);
            }
            else if (i == 5)
            {
                integers[i].Add(7);
            }
            else
            {
                integers[i].Add(4);
                integers[i].Add(8);
            }
        }


        for (int i = 0; i < 6; i++)
        {
            int curlevel = UserData.getClubLevel();
            var id = "CDSong_" + (i + 1);
            SongItem[] items = transform.Find("SongList").Find(id).GetComponentsInChildren<SongItem>();
            if (curlevel >= i + 1)
            {
                for (int j = 0; j < items.Length; j++)
                {
                    // index is the item's position in its list, matching the j+1 used in the key.
                    items[j].index = j;
                    string key = "isUnlock_" + (i + 1) + "0" + (j + 1);
                    int value = PlayerPrefs.GetInt(key, 0);
                    // The first song of every open album is written as unlocked, so it can be
                    // chosen even with no saved progress.
                    if (j == 0)
                    {
                        value = 1;
                        PlayerPrefs.SetInt(key, 1);
                        PlayerPrefs.Save();
                    }
                    if (value == 1)
                    {
                        items[j].unLockTheButton();
                    }

                    else
                    {
                        items[j].LockTheButton();

                    }
                }
            }
            else
            {
                for (int j = 0; j < items.Length; j++)
                {
                    items[j].LockTheButton();
                }
            }


        }

        EachSongListNameAndSelectImageRefresh();
    }

    /// <summary>
    /// Works on SongItems as last built. The remembered index is clamped to the album's lock index;
    /// that item is chosen and the marker moved to it, later items are locked and earlier ones
    /// unlocked. Example: lock index 3 and remembered 5 give item 3 chosen and items 4 and up
    /// locked. Returns whether anything was chosen; a locked album locks every item and returns
    /// false.
    /// </summary>
    public bool selectImageInit()
    {
        int curAlbumSongIndex = UserData.getCurAlbum();
        int songIndex = UserData.getLastChooseSongIndex(curAlbumSongIndex);
        int _EachAlbumSongClockIndex = UserData.getEachAlbumSongClockIndex(curAlbumSongIndex);
        bool isshow = false;
        int curlevel = UserData.getClubLevel();
        if (curlevel >= curAlbumSongIndex)
        {
            if (songIndex >= _EachAlbumSongClockIndex)
            {
                songIndex = _EachAlbumSongClockIndex;
            }

            for (int i = 0; i < SongItems.Count; i++)
            {
                SongItems[i].index = i;
                if (songIndex == i && _EachAlbumSongClockIndex >= i)
                {
                    SongItems[i].chooseTheButton();
                    Debug.Log("choose" + i + "    " + songIndex + "123" + _EachAlbumSongClockIndex);
                    SelectImage.transform.localPosition = new Vector3(0, SongItems[i].transform.localPosition.y);
                    isshow = true;
                }
                else if (_EachAlbumSongClockIndex < i)
                {
                    SongItems[i].LockTheButton();
                }
                else
                {
                    SongItems[i].unLockTheButton();
                }

            }
        }
        else
        {
            for (int i = 0; i < SongItems.Count; i++)
            {
                SongItems[i].LockTheButton();
            }
        }
        return isshow;
    }

    /// <summary>
    /// Rebuilds SongItems from the current album's list, then marks each item by its isUnlock key.
    /// The unlocked item whose for-ID equals the album's last chosen for-ID is chosen and gets the
    /// marker; e.g. in album 2, item 0 has for-ID 201.
    /// </summary>
    public void EachSongListNameAndSelectImageRefresh()
    {
        int curForIndex = UserData.getEachAlbumLastSongForID(UserData.getCurAlbum());
        int curAlbum = UserData.getCurAlbum();
        SongItems = new List<SongItem>();
        var id = "CDSong_" + curAlbum;
        SongItem[] items = transform.Find("SongList").Find(id).GetComponentsInChildren<SongItem>();
        for (int i = 0; i < items.Length; i++)
        {
            SongItems.Add(items[i]);
        }

        bool isshow = false;

        int curlevel = UserData.getClubLevel();
        if (curlevel >= curAlbum)
        {
            for (int i = 0; i < SongItems.Count; i++)
            {
                SongItems[i].index = i;
                string key = "isUnlock_" + curAlbum + "0" + (i + 1);
                int value = PlayerPrefs.GetInt(key, 0);
                int id1 = curAlbum * 100 + (i + 1);
                if (value == 1)
                {
                    if (id1 == curForIndex)
                    {
                        SongItems[i].chooseTheButton();
                        Debug.Log("选中了" + id1);
                        SelectImage.transform.localPosition = new Vector3(0, SongItems[i].transform.localPosition.y);
                        isshow = true;
                    }

                    else
                    {
                        SongItems[i].unLockTheButton();
                    }
                }
                else
                {
                    SongItems[i].LockTheButton();

                }

            }
        }
        else
        {
            for (int i = 0; i < SongItems.Count; i++)
            {
                SongItems[i].LockTheButton();
            }
        }

        // The marker's control stays hidden when no unlocked item matched, which includes any
        // album above the club level.
        SelectImage.transform.Find("SelectControl").gameObject.SetActive(isshow);
    }

    /// <summary>
    /// Takes its list as CDSong_&lt;getCurAlbumSongIndex()+1&gt;, so that value is treated as
    /// 0-based here, and always reads the lock index of album 1. The remembered index is chosen
    /// even past that lock index, because that test comes first.
    /// </summary>
    void initSongItemsChoose()
    {
        int curAlbumSongIndex = UserData.getCurAlbumSongIndex();
        var id = "CDSong_" + (curAlbumSongIndex + 1);
        SongItems = new List<SongItem>();
        SongItem[] items = transform.Find("SongList").Find(id).GetComponentsInChildren<SongItem>();
        for (int i = 0; i < items.Length; i++)
        {
            SongItems.Add(items[i]);
        }
        int curAlbum = UserData.getCurAlbum();
        int lastChoose = UserData.getLastChooseSongIndex(curAlbum);
        int curlevel = UserData.getClubLevel();
        int _EachAlbumSongClockIndex = UserData.getEachAlbumSongClockIndex(1);

        for (int i = 0; i < SongItems.Count; i++)
        {
            SongItems[i].index = i;
            if (lastChoose == i)//最近选择的index
            {
                SongItems[i].chooseTheButton();
                SelectImage.transform.localPosition = new Vector3(0, SongItems[i].transform.localPosition.y);
            }
            else if (_EachAlbumSongClockIndex < i)
            {
                SongItems[i].LockTheButton();
            }
            else
            {
                SongItems[i].unLockTheButton();
            }

        }
    }


    /// <summary>
    /// Uses the existing SongItems without rebuilding them. Items past album 1's lock index become
    /// non-interactable and get a half-transparent LeftButton image. Both checks run, so a chosen
    /// item past the lock index is still disabled.
    /// </summary>
    void initSongItems_old()
    {
        int curAlbumSongIndex = UserData.getCurAlbum();
        int songIndex = UserData.getLastChooseSongIndex(curAlbumSongIndex);
        int _EachAlbumSongClockIndex = UserData.getEachAlbumSongClockIndex(1);

        for (int i = 0; i < SongItems.Count; i++)
        {
            SongItems[i].GetComponent<SongItem>().index = i;
            if (songIndex == i)
            {
                SongItems[i].GetComponent<SongItem>().chooseTheButton();
            }
            if (_EachAlbumSongClockIndex < i)
            {
                SongItems[i].GetComponent<Button>().interactable = false;
                SongItems[i].transform.Find("LeftButton").GetComponent<Image>().color = new Color(1, 1, 1, 0.5019608f);
            }
            else
            {
                SongItems[i].GetComponent<Button>().interactable = true;
                SongItems[i].transform.Find("LeftButton").GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            }
        }
    }

    /// <summary>
    /// Closes every item except index, and moves and shows the marker at that one; an out-of-range
    /// index closes all items and leaves the marker where it was.
    /// </summary>
    public void resetSongItemButton(int index)
    {
        for (int i = 0; i < SongItems.Count; i++)
        {
            if (i != index)
            {
                SongItems[i].closeTheButton();
            }
            else
            {
                SelectImage.transform.localPosition = new Vector3(0, SongItems[i].transform.localPosition.y);
                SelectImage.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Exactly one of Play and Stop is visible: isPlay true shows Stop.
    /// </summary>
    public void changeThePlayMusicMode(bool isPlay)
    {
        if (isPlay)
        {
            PlayMusicButton.gameObject.SetActive(false);
            StopMusicButton.gameObject.SetActive(true);
        }
        else
        {
            PlayMusicButton.gameObject.SetActive(true);
            StopMusicButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For an album above the club level only the music stops. For an open album the song list for
    /// i+1 is refreshed, but the song faded to is the last one recorded for UserData's current
    /// album, read before the call, so that stored album decides what plays.
    /// </summary>
    public void changeTheAlbumAndCache(int i) // i = index (0-5)
    {
        // Looping is turned off before any fade; within this class only initChooseSceneData turns
        // it on.
        MusicManager.GetComponent<AudioSource>().loop = false;
        int curlevel = UserData.getClubLevel();

        int curalbum = UserData.getCurAlbum();
        if (curlevel >= i + 1)
        {
            MusicManager.GetComponent<MusicManager>().refreshTheSongList(i + 1);
            int songIndex = UserData.getLastChooseSongIndex(curalbum);
            int curForIndex = UserData.getEachAlbumLastSongForID(curalbum);
            MusicManager.GetComponent<MusicManager>().FadeOutFadeInForMusic(curForIndex);
        }
        else
        {
            MusicManager.GetComponent<AudioSource>().Stop();
            MusicManager.GetComponent<MusicManager>().isPauseMusic = true;
        }
    }

    /// <summary>
    /// Same fade as for an open album in changeTheAlbumAndCache, but without refreshing the song
    /// list or checking the club level.
    /// </summary>
    public void ChangeMusicFromFade()
    {
        int curalbumindex = UserData.getCurAlbum();
        MusicManager.GetComponent<AudioSource>().loop = false;
        int curForIndex = UserData.getEachAlbumLastSongForID(curalbumindex);
        MusicManager.GetComponent<MusicManager>().FadeOutFadeInForMusic(curForIndex);
    }
}
