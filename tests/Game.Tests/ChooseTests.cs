/*
 * Drives whole starts of the game through GameSession scripts (waits, taps on object paths or on
 * screen points, drags and screen dumps), and checks the choose screen's album choice, song
 * locking and previews, the new-song badge, the spinning CD and the level-up tip. Each test first
 * makes a save directory through Save. Choose then opens a fresh session on that directory and
 * taps through to the choose screen. State passes from one session to the next only through that
 * directory, so the restart test can check that a chosen song is kept. Assertions read both the
 * text of screen dumps and live component fields, through dynamic lookups.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The choose screen: album, song, "new" badges, preview and level-up tip, from the game's start.</summary>
    public class ChooseTests
    {
        /// <summary>
        /// Prefix shared by every choose-screen path in these tests.
        /// </summary>
        const string C = "UICanvasNew/ChooseCanvas/";

        /// <summary>A save past the first launch (the tutorial).</summary>
        static string Save()
        {
            // The first session only runs once and is dropped. Later sessions open the same
            // directory, so whatever it stored there is what they start from.
            string save = GameSession.NewSaveDir();
            new GameSession(save).Do("wait 12");
            return save;
        }

        /// <summary>A start of the game on that save, on the choose screen.</summary>
        static GameSession Choose(string save)
        {
            var game = new GameSession(save);
            // Taps through the start layer and waits for the choose screen, so every test begins
            // there.
            game.Do("wait 12\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5");
            return game;
        }

        /// <summary>
        /// Looked up anew on each call, so each assertion reads the AudioSource's current state.
        /// </summary>
        static dynamic Music(GameSession game) { return game.Component("MusicManager", "UnityEngine.AudioSource"); }

        [Fact]
        public void TappingACdSelectsItsAlbumAndAnAlbumAboveTheClubIsLockedAndSilent()
        {
            var game = Choose(Save());
            // Taps CDScroll at a screen point instead of an object path. Which album that hits
            // therefore depends on the scroll's layout, and the assertions then expect album 2.
            string shown = game.Do("click " + C + "CDScroll 380.25 667\nwait 1\nclick " + C + "StartButton\nwait 1.5\nscreen");
            Assert.Equal(2, game.Invoke("UserData", "getCurAlbum"));
            Assert.Contains("CD_2/square", shown);
            Assert.DoesNotContain("CD_1/square", shown);
            Assert.Contains("CDSong_2/Song_1", shown);
            Assert.DoesNotContain("CDSong_1/", shown);
            Assert.False(game.Component(C + "SongList/CDSong_2/Song_1", "UnityEngine.UI.Button").interactable);
            Assert.False(Music(game).isPlaying);
            // Pressing StartButton with that locked album chosen leaves the choose screen up: no
            // TaskLayer appears in the dump.
            Assert.DoesNotContain("TaskLayer", shown);

            // Tapping at x 115.5 chooses an open album. Its preview starts song 101, and 0.25 s
            // later the volume must already be between 0.1 and 0.9.
            game.Do("click " + C + "CDScroll 115.5 667\nwait 0.25");
            Assert.True(Music(game).isPlaying);
            Assert.InRange((float)Music(game).volume, 0.1f, 0.9f);
            Assert.Equal(101, game.Component("MusicManager", "MusicManager").curSongID);

            // A leftward drag from x 600 to x 100 scrolls the CDs. After it, the tap at x 409.75
            // lands on album 4.
            game.Do("drag " + C + "CDScroll 600 667 100 667\nwait 1");
            Assert.Equal(1, game.Invoke("UserData", "getCurAlbum"));
            Assert.Contains("CDSong_4/Song_1", game.Do("click " + C + "CDScroll 409.75 667\nwait 1\nscreen"));
            Assert.Equal(4, game.Invoke("UserData", "getCurAlbum"));
        }

        [Fact]
        public void AnAlbumAboveTheClubStaysSilentAfterThePreviewWasPlayed()
        {
            var game = Choose(Save());
            // Stopping and then replaying the preview first checks that an earlier preview does
            // not carry over onto the locked album.
            game.Do("click " + C + "StopMusicButton\nclick " + C + "PlayMusicButton\nclick " + C + "CDScroll 380.25 667\nwait 1");
            Assert.False(Music(game).isPlaying);
        }

        [Fact]
        public void AChosenSongIsPreviewedPlayedInTheRunAndKeptAfterARestart()
        {
            string save = Save();
            var game = Choose(save);
            // Song 104 unlocked as the game does it: a boss run won (the end MusicManager gives it when the boss song is over).
            game.Do("click " + C + "StartButton\nwait 1.5\nclick UICanvasNew/TaskLayer/BossButton\nwait 6");
            game.Component("SceneObject/MainCanvas/blockPointer", "PlayerMove").JoinTheBossGameOver(true);
            game.Do("wait 2\nclick SceneObject/GameOverCanvas/CompleteBossButton\nwait 1.5");

            // Song_5 is tapped first and is still locked. Do reports the ignored tap in its
            // output, and the next tap picks Song_4.
            string shown = game.Do("click " + C + "SongList/CDSong_1/Song_5\nclick " + C + "SongList/CDSong_1/Song_4\nwait 1");
            Assert.Contains("Song_5 does nothing: not interactable", shown);
            Assert.Equal(104, game.Invoke("UserData", "getEachAlbumLastSongForID", 1));
            // The selection marker must sit at the same height as the chosen row.
            Assert.Equal((float)game.Find(C + "SongList/CDSong_1/Song_4").transform.localPosition.y, (float)game.Find(C + "SelectImage").transform.localPosition.y);
            Assert.Equal(104, game.Component("MusicManager", "MusicManager").curSongID);
            // Closing the other rows leaves a locked one locked.
            Assert.Contains("Song_5 does nothing: not interactable", game.Do("click " + C + "SongList/CDSong_1/Song_5"));
            Assert.Equal(104, game.Invoke("UserData", "getEachAlbumLastSongForID", 1));

            // A fresh session on the same save must restore song 104. The run started from it must
            // then play Song_4's clip.
            game = Choose(save);
            Assert.Equal(104, game.Component("MusicManager", "MusicManager").curSongID);
            game.Do("click " + C + "StartButton\nwait 1.5\nclick UICanvasNew/TaskLayer/PlayButton\nwait 5");
            Assert.True(game.Component("SceneObject/MainCanvas/blockPointer", "PlayerMove").moveBegin);
            Assert.True(Music(game).isPlaying);
            Assert.Equal("Song_4", Music(game).clip.name);
        }

        [Fact]
        public void ANewSongBadgeShowsUntilTheScreenIsLeft()
        {
            var game = Choose(Save());
            Assert.Contains("CDSong_1/Song_1/NewSongImage", game.Do("screen"));
            // The badge is on the first visit. Leaving and coming back must clear it.
            Assert.DoesNotContain("NewSongImage", game.Do("click " + C + "BackButton\nwait 1.5\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\nscreen"));
        }

        [Fact]
        public void PlayAndStopSwapAndSpinTheBigCd()
        {
            var game = Choose(Save());
            // The transform is held across steps, so each later read of its z angle is live.
            dynamic cd = game.Find(C + "BigCDImage").transform;
            game.Do("click " + C + "StopMusicButton\nwait 0.5");
            string shown = game.Do("screen");
            float z = cd.localEulerAngles.z;
            Assert.False(Music(game).isPlaying);
            Assert.Contains(C + "PlayMusicButton", shown);
            Assert.DoesNotContain("StopMusicButton", shown);
            game.Do("wait 0.5");
            // A stopped CD must not turn: z is the same after a further 0.5 s.
            Assert.Equal(z, (float)cd.localEulerAngles.z);

            game.Do("click " + C + "PlayMusicButton\nwait 0.5");
            shown = game.Do("screen");
            Assert.True(Music(game).isPlaying);
            Assert.Equal("Song_1", Music(game).clip.name);
            Assert.Contains(C + "StopMusicButton", shown);
            Assert.DoesNotContain("PlayMusicButton", shown);
            Assert.NotEqual(z, (float)cd.localEulerAngles.z);
        }

        [Fact]
        public void TheLevelUpTipShowsWhenGoldReachesTheNextLevelsPrice()
        {
            var game = Choose(Save());
            Assert.DoesNotContain("LevelUpTip", game.Do("screen"));
            // The gold is set directly, and the tip is checked only after leaving and re-entering
            // the choose screen.
            game.Invoke("UserData", "setPlayerGold", 2000);
            Assert.Contains("LevelUpButton/LevelUpTip", game.Do("click " + C + "BackButton\nwait 1.5\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\nscreen"));
        }
    }
}
