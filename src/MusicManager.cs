/*
 * Keeps one persistent music object that plays songs loaded from Resources under
 * "music/Album_N/Song_M", and shows floating tips on screen. Song IDs pack album and track as
 * album*100+track, so 203 means album 2, track 3. Start registers the singleton and builds the
 * list of unlocked songs for the current album, and the play methods then pick clips from that
 * list by ID. FadeOutFadeInForMusic only sets flags. Update then ramps ownSource's volume frame by
 * frame and, once a track has stopped, either ends the boss round or starts another random song.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour
{
    public bool isPlayeMusic;
    public int curMusicIndex = 0;//播放的音乐编号
    public AudioSource ownSource;
    /// <summary>
    /// Shared clip filled by initNewSongCache and played by changeTheNewSong.
    /// </summary>
    public static AudioClip NewSongClip;
    public AudioClip MainSong;
    public GameConfig gameConfig;

    /// <summary>
    /// Unlocked songs of the album last passed to refreshTheSongList, in ascending track order;
    /// each refresh replaces the whole list.
    /// </summary>
    public List<SongIDAndAudioClip> _SongSources = new List<SongIDAndAudioClip>();
    public static MusicManager Instance;

    /// <summary>
    /// Seconds for each half of a fade; at 0.5, fading out and then in takes about one second.
    /// </summary>
    private float durationFade = 0.5f;
    public int curSongID;
    private bool isFadeOut;
    private bool isFadeIn;
    /// <summary>
    /// Stays true until the first fade-in frame, which starts the target track exactly once.
    /// </summary>
    private bool isFirstFadeIn;
    private int fadeInMusicIndex;
    private float FadeCurTime;

    public GameObject reachPrefabs;
    public GameObject MissionTipPrefabs;
    public GameObject UnlockTipPrefabs;
    public GameObject NormalGameObject;

    /// <summary>
    /// Starts true, so a finished track does not advance to another song until something clears
    /// this.
    /// </summary>
    public bool isPauseMusic = true;
    // Use this for initialization
    void Start()
    {
        // Needs a scene object named "GameData" carrying GameConfig; otherwise Find returns null
        // and this line throws.
        gameConfig = GameObject.Find("GameData").GetComponent<GameConfig>();
        DontDestroyOnLoad(gameObject);
        // Instance is only assigned here in Start, not earlier.
        Instance = this;

        int album = UserData.getCurAlbum();
        refreshTheSongList(album);

    }

    public static void initNewSongCache(int ID)
    {
        // The song comes from CompleteNumber of the mission at index 1, so the list needs at least
        // two entries holding numeric text; "305" loads Album_3/Song_5.
        int NewID = int.Parse(MissionManager._CurMissionDatas[1].CompleteNumber);
        int SongIndex = NewID % 100;
        int album = NewID / 100;
        int curAlbum = UserData.getCurAlbum();
        string path = "music/Album_" + album + "/Song_" + SongIndex;
        NewSongClip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        
    }

    public void refreshTheSongList(int album)
    {
        _SongSources = new List<SongIDAndAudioClip>();
        int songCount = GameConfig.getSongNumberFromAlbum(album);
        for (int i = 0; i < songCount; ++i)
        {
            // The key joins the album, a literal "0" and the track: album 2, track 3 gives
            // "isUnlock_203", while track 12 gives "isUnlock_2012".
            string key = "isUnlock_" + album + "0" + (i + 1);
            int isUnlockSong = PlayerPrefs.GetInt(key, 0);
            int isUnlockNew = UserData.getClubLevel();
            // Once the club level reaches the album number, that album's first track is unlocked
            // and the unlock is saved.
            if (isUnlockNew >= album && i == 0 && isUnlockSong == 0)
            {
                isUnlockSong = 1;
                PlayerPrefs.SetInt(key, 1);
                PlayerPrefs.Save();
            }
            if (isUnlockSong == 1)
            {
                // For tracks 1 to 9, this ID matches the digits in the unlock key.
                int id = album * 100 + i + 1;
                string path = "music/Album_" + album + "/Song_" + (i + 1);
                SongIDAndAudioClip data = new SongIDAndAudioClip();
                data.ID = id;
                // Resources.Load returns null for a missing path, and the entry is still added
                // with that null clip.
                data.ownSource = Resources.Load(path, typeof(AudioClip)) as AudioClip;
                _SongSources.Add(data);
            }
        }
    }
    public void changeTheNewSong(int index)
    {
        // curSongID takes the argument as given; it is not derived from NewSongClip.
        curSongID = index;
        GetComponent<AudioSource>().clip = NewSongClip;
        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().loop = false;

    }
    public void playSongFromUnClockSongList(int id)
    {
        // If no entry has this ID, nothing plays and curSongID is left unchanged.
        for(int i = 0; i < _SongSources.Count; ++i)
        {
            int currentID = _SongSources[i].ID;
            if(currentID == id)
            {
                curSongID = id;
                GetComponent<AudioSource>().clip = _SongSources[i].ownSource;
                GetComponent<AudioSource>().Play();
                GetComponent<AudioSource>().loop = false;
            }
        }
    }
    public void PlayMainSong()
    {
        GetComponent<AudioSource>().clip = MainSong;
        GetComponent<AudioSource>().Play();
        // Only the main song loops; the others play once, which lets Update detect that they have
        // ended.
        GetComponent<AudioSource>().loop = true;
    }
    public void playSongFromIndex(int id)
    {
        // Asking for 101 before any list exists builds album 1's list on demand.
        if (id == 101 && _SongSources.Count == 0)
        {
            refreshTheSongList(1);
        }
        for (int i = 0; i < _SongSources.Count; ++i)
        {
            int currentID = _SongSources[i].ID;
            if (currentID == id)
            {
                curSongID = id;
                GetComponent<AudioSource>().clip = _SongSources[i].ownSource;
                GetComponent<AudioSource>().Play();
                GetComponent<AudioSource>().loop = false;
            }
        }
    }
    public void playBossSong(int id)
    {
        int album = UserData.getCurAlbum();
        // Only the track part of the ID is used, and the album comes from saved data, so 305 with
        // current album 1 loads Album_1/Song_5.
        int track = id % 100;
        string path = "music/Album_" + album + "/Song_" + track;
        GetComponent<AudioSource>().clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().loop = false;
    }

    public void FadeOutFadeInForMusic(int musicindex)
    {
        // A playing source fades out first; otherwise the fade-in starts directly. Both paths
        // reset the timer and arm the one-time start of the target track.
        if (ownSource.isPlaying)
        {
            isFadeOut = true;
            FadeCurTime = 0;
            fadeInMusicIndex = musicindex;
            isFirstFadeIn = true;
        }
        else
        {
            isFadeIn = true;
            FadeCurTime = 0;
            fadeInMusicIndex = musicindex;
            isFirstFadeIn = true;
        }
    }
    private int randomSongID()
    {
        // Rerolls until the ID differs from curSongID, then returns a list index, not an ID.
        // Callers index the list with the result, so it needs at least one song.
        if(_SongSources.Count > 1)
        {
            int ret = UnityEngine.Random.Range(0, _SongSources.Count);
            while(_SongSources[ret].ID == curSongID)
            {
                ret = UnityEngine.Random.Range(0, _SongSources.Count);
            }
            return ret;
        }
        else
        {
            return 0;
        }
    }
    public void TurnNextSong()
    {
        int nextIndex = randomSongID();
        curSongID = _SongSources[nextIndex].ID;
        GetComponent<AudioSource>().clip = _SongSources[nextIndex].ownSource;
        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().loop = false;


        // Leaving new-song random mode switches to normal endless play. It also marks each
        // NormalMusic mission with an ID above 1000 complete and shows a tip for each one.
        if (gameConfig.CurGameRandomType.Type == ClickGameType._NewSongRandom_)
        {
            gameConfig.CurGameRandomType.Type = ClickGameType._NormalEndLess_;
            for (int i = 0; i < MissionManager._CurMissionDatas.Count; ++i)
            {
                if (MissionManager._CurMissionDatas[i]._MissionType == MissionType._NormalMusic_)
                {
                    if (MissionManager._CurMissionDatas[i].ID > 1000)
                    {
                        MissionData tempData = MissionManager._CurMissionDatas[i];
                        tempData.isComplete = true;
                        MissionManager._CurMissionDatas[i] = tempData;
                        createCompleteTheTip(MissionManager._CurMissionDatas[i]);
                    }
                }
            }
        }
    }
    public void createTheReachMissionAndSong(MissionData data)
    {
        GameObject clickImage = Instantiate(reachPrefabs, Vector3.zero, Quaternion.identity);
        clickImage.transform.SetParent(this.transform);
        // The position is relative to this object, which is set as the parent.
        clickImage.transform.localPosition = new Vector3(-213, 263, 0);
        clickImage.transform.localScale = new Vector3(1, 1, 1);
        Sequence createSqe = DOTween.Sequence();
        createSqe.Append(clickImage.GetComponent<Image>().DOFade(0.0f, 2.0f).SetEase(Ease.Linear));
        // The fade and the 200-unit rise both start at time 0 and last 2 seconds. The sequence's
        // OnComplete destroys the tip once both have finished.
        createSqe.Insert(0, clickImage.transform.DOBlendableLocalMoveBy(new Vector3(0, 200, 0), 2.0f).SetEase(Ease.Linear)).OnComplete(() =>
        {
            Destroy(clickImage.gameObject);
        });
    }
    //完成了任务
    public void createCompleteTheTip(MissionData data)
    {
        GameObject clickImage = Instantiate(UnlockTipPrefabs, Vector3.zero, Quaternion.identity);
        clickImage.transform.SetParent(NormalGameObject.transform);
        clickImage.transform.localPosition = new Vector3(-50, 387, 0);
        clickImage.transform.localScale = new Vector3(1, 1, 1);
        Sequence createSqe = DOTween.Sequence();
        // Fading the CanvasGroup fades the whole tip, including its SongName child.
        createSqe.Append(clickImage.GetComponent<CanvasGroup>().DOFade(0.0f, 2.0f).SetEase(Ease.Linear));
        createSqe.Insert(0, clickImage.transform.DOBlendableLocalMoveBy(new Vector3(0, 200, 0), 2.0f).SetEase(Ease.Linear)).OnComplete(() =>
        {
            Destroy(clickImage.gameObject);
        });
        // CompleteNumber "203" gives the sprite "SongName_2_3_2". The tip needs a child named
        // "SongName" with an Image.
        int id = int.Parse(data.CompleteNumber);
        int album = id / 100;
        int track = id % 100;
        string spritetName = "SongName_" + album + "_" + track + "_2";
        clickImage.transform.Find("SongName").GetComponent<Image>().sprite = UISpriteAltas.LoadSongNameSprite(spritetName);
        clickImage.transform.Find("SongName").GetComponent<Image>().SetNativeSize();
    }
    // Update is called once per frame
    void Update()
    {
        // Without ownSource, fades and automatic song advance both stop.
        if(ownSource == null)
        {
            return;
        }
        if (ownSource.isPlaying)
        {
            if (isFadeOut)
            {
                FadeCurTime += Time.deltaTime;
                // The fade-out is linear: at 0.25 s, volume is (0.5-0.25)/0.5 = 0.5. When it ends,
                // the fade-in block below runs in the same frame with the timer reset.
                if (FadeCurTime >= durationFade)
                {
                    ownSource.volume = 0;
                    FadeCurTime = 0;
                    isFadeOut = false;
                    isFadeIn = true;
                }
                else
                {
                    ownSource.volume = (durationFade - FadeCurTime) / durationFade;
                }
            }
            if (isFadeIn)
            {
                if (isFirstFadeIn)
                {
                    // The play methods set loop to false, so it is forced back to true here and
                    // the faded-in track repeats.
                    playSongFromIndex(fadeInMusicIndex);
                    ownSource.loop = true;
                    isFirstFadeIn = false;
                }
                FadeCurTime += Time.deltaTime;
                if (FadeCurTime >= durationFade)
                {
                    isFadeIn = false;
                    ownSource.volume = 1;
                }
                else
                {
                    ownSource.volume = FadeCurTime / durationFade;
                }
            }
        }
        else
        {
            // With the source stopped, the fade-in starts from volume 0. The return keeps this
            // frame from also advancing to another song.
            if (isFadeIn)
            {
                if (isFirstFadeIn)
                {
                    playSongFromIndex(fadeInMusicIndex);
                    ownSource.loop = true;
                    isFirstFadeIn = false;
                    ownSource.volume = 0;
                }
                FadeCurTime += Time.deltaTime;
                if (FadeCurTime >= durationFade)
                {
                    isFadeIn = false;
                    ownSource.volume = 1;
                }
                else
                {
                    ownSource.volume = FadeCurTime / durationFade;
                }
                return;
            }
            if(isPauseMusic)
            {
                return;
            }
            // Reached only once the track has stopped, no fade-in is running and music is not
            // paused: a boss round ends when its song ends, any other mode moves on to another song.
            if(gameConfig.CurGameRandomType.Type == ClickGameType._Boss_)
            {
                // Needs a scene object named "blockPointer" carrying PlayerMove.
                GameObject.Find("blockPointer").GetComponent<PlayerMove>().JoinTheBossGameOver(true);
            }
            else
            {
                TurnNextSong();
            }
        }
    }
}
