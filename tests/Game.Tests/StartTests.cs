/*
 * Drives a game session through typed commands ("wait", "click", "screen") and checks the printed
 * screen text, plus values read through Invoke, Static and Component. Two sessions share one save
 * directory. The first shows the tutorial touch area and clears the first-join flag, so the second
 * lands on the start layer. The test then walks the choose, option, shop and level-up screens and
 * back, opens the task layer, and starts a run.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: the scene, the frame loop, the typed commands and the data files, walked screen by screen.</summary>
    public class StartTests
    {
        [Fact]
        public void FreshSaveWalksFromSplashToARun()
        {
            string save = GameSession.NewSaveDir();
            var first = new GameSession(save);
            string shown = first.Do("wait 12\nscreen");
            Assert.Contains("UICanvasNew/TeachCanvas/TouchArea", shown);
            // The call passes 1 as the fallback, so reading 0 shows the first session stored the
            // flag.
            Assert.Equal(0, first.Invoke("UnityEngine.PlayerPrefs", "GetInt", "isFirstJoinGame", 1));

            // Reusing the same save lets this session see the flag, which is why the tutorial is
            // skipped.
            var game = new GameSession(save);
            shown = game.Do("wait 12\nscreen");
            Assert.Contains("UICanvasNew/StartLayer/StartButton", shown);
            Assert.DoesNotContain("TeachCanvas/TouchArea", shown);
            Assert.Contains("music: music/MainSong playing", shown);

            shown = game.Do("click UICanvasNew/StartLayer/StartButton\nwait 1.5\nscreen");
            Assert.Contains("CDSong_1/Song_1", shown);
            // A fresh save is expected on album 1 with last song 101, matching the Song_1 entry.
            Assert.Equal(1, game.Invoke("UserData", "getCurAlbum"));
            Assert.Equal(101, game.Invoke("UserData", "getEachAlbumLastSongForID", 1));
            Assert.True(game.Component("UICanvasNew/ChooseCanvas/SongList/CDSong_1/Song_1", "UnityEngine.UI.Button").interactable);

            Assert.Contains("StartLayer/StartButton", game.Do("click UICanvasNew/ChooseCanvas/BackButton\nwait 1.5\nscreen"));
            Assert.Contains("OptionLayer/Back", game.Do("click UICanvasNew/StartLayer/OptionButton\nwait 1.5\nscreen"));
            Assert.Contains("StartLayer/StartButton", game.Do("click UICanvasNew/OptionLayer/Back\nwait 1.5\nscreen"));
            Assert.Contains("ShopLayer/BackButton", game.Do("click UICanvasNew/StartLayer/StartButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/ShopButton\nwait 2\nscreen"));
            Assert.Contains("ChooseCanvas/StartButton", game.Do("click UICanvasNew/ShopLayer/BackButton\nwait 2\nscreen"));
            Assert.Contains("LevelUpCanvas/BackButton", game.Do("click UICanvasNew/ChooseCanvas/LevelUpButton\nwait 1.5\nscreen"));
            Assert.Contains("ChooseCanvas/StartButton", game.Do("click UICanvasNew/LevelUpCanvas/BackButton\nwait 1.5\nscreen"));

            shown = game.Do("click UICanvasNew/ChooseCanvas/StartButton\nwait 1.5\nscreen");
            Assert.Contains("TaskLayer/leftImage1/Text_1", shown);
            Assert.Equal(3, ((System.Collections.IList)game.Static("MissionManager", "_CurMissionDatas")).Count);

            // Both screen dumps land in one string, so "GoStart" may show in either.
            string countdown = game.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 1.6\nscreen\nwait 3\nscreen");
            Assert.Contains("GoStart", countdown);
            dynamic pointer = game.Component("SceneObject/MainCanvas/blockPointer", "PlayerMove");
            Assert.True(pointer.moveBegin);
            // Reading x, waiting 0.2 seconds and reading again shows the pointer moves along x
            // while y stays at 270.
            float x = pointer.transform.localPosition.x;
            game.Do("wait 0.2");
            Assert.NotEqual(x, (float)pointer.transform.localPosition.x);
            Assert.Equal(270f, (float)pointer.transform.localPosition.y);
            Assert.Equal("Song_1", game.Component("MusicManager", "UnityEngine.AudioSource").clip.name);
        }
    }
}
