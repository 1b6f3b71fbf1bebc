using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Pause, revive, game over and the boss finish, played from the start through typed commands.</summary>
    public class GameOverTests
    {
        const string Pointer = "SceneObject/MainCanvas/blockPointer";

        /// <summary>A second launch (start screen) taken to a run through the task screen's button; returns after Go.</summary>
        static GameSession Run(string button = "PlayButton")
        {
            string save = GameSession.NewSaveDir();
            new GameSession(save).Do("wait 12");                                 // the first launch (tutorial)
            var game = new GameSession(save);
            game.Do("wait 12\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/StartButton\nwait 1.5\n"
                + "click UICanvasNew/TaskLayer/" + button + "\nwait 4.8");
            return game;
        }

        /// <summary>Plays as a player would: each frame reads the screen and taps the run's tap area when the
        /// pointer (one frame on, when the tap is judged) is on light, clear of dark, with no mark near it.
        /// Stops when the revive prompt or game over shows; returns the last screen.</summary>
        static string Play(GameSession game, float seconds)
        {
            string shown = "";
            float last = float.NaN;
            // One step per 1/60 s frame, so Play(game, 80) runs up to 4800 steps.
            for (int f = 0; f < seconds * 60; f++)
            {
                game.Invoke("GameStart", "Command", "wait 0.0167");
                shown = (string)game.Invoke("GameStart", "Screen");            // what `screen` prints
                // Stops at the revive prompt or at game over, so the caller gets that screen.
                if (shown.Contains("RebornCanvas/Continue") || shown.Contains("GameOverCanvas/BackButton")) break;
                Match p = Regex.Match(shown, @"run: pointer at \((-?[\d.]+),");
                Match row = Regex.Match(shown, @"row 1 y=270:(.*)");
                // The regex takes digits and '.', hence the invariant culture for the parse.
                float x = float.Parse(p.Groups[1].Value, CultureInfo.InvariantCulture);
                // The pointer moves toward smaller x, and step is the last frame's travel. Step is
                // 8 when last is NaN (first frame, or after a tap), because any comparison with
                // NaN is false. Example: last 300 and x 292 give step 8 and nx 284, the x expected
                // next frame.
                float step = last > x ? last - x : 8, nx = x - step;
                last = x;
                // Each block reads as kind[centre wWidth]. A "+kind" suffix is skipped, so only
                // the first kind counts.
                var blocks = Regex.Matches(row.Groups[1].Value, @"(\w+)(?:\+\w+)?\[(-?\d+) w(\d+)\]")
                    .Select(m => (kind: m.Groups[1].Value, c: float.Parse(m.Groups[2].Value), w: float.Parse(m.Groups[3].Value))).ToList();
                // Worked example: light[200 w100] spans 150 to 250, so with step 8 a tap fires for
                // nx from 172 to 236, and only when no mark centre lies within 45 of nx.
                if (blocks.Any(b => b.kind == "light" && b.c - b.w / 2 + 14 + step <= nx && nx <= b.c + b.w / 2 - 14)
                    && !blocks.Any(b => b.kind == "mark" && System.Math.Abs(b.c - nx) < 45))
                {
                    game.Invoke("GameStart", "Command", "click SceneObject/TouchArea");
                    // After a tap, the next frame falls back to step 8.
                    last = float.NaN;
                }
            }
            return shown;
        }

        [Fact]
        public void PauseStopsTheRunAndContinueRestartAndHomepageWork()
        {
            var game = Run();
            dynamic pointer = game.Component(Pointer, "PlayerMove");
            dynamic music = game.Component("MusicManager", "UnityEngine.AudioSource");
            string shown = game.Do("click SceneObject/pauseButton\nscreen");
            Assert.Contains("PauseCanvas/Continue", shown);
            float x = pointer.transform.localPosition.x;
            // Two seconds of pause must leave the pointer where it was and the music stopped.
            game.Do("wait 2");
            Assert.Equal(x, (float)pointer.transform.localPosition.x);
            Assert.False(music.isPlaying);

            // Continue first shows the 3 of the countdown, and 4.2 s later the run is moving
            // again.
            Assert.Contains("daojishi  [number_3]", game.Do("click SceneObject/PauseCanvas/Continue\nscreen"));
            game.Do("wait 4.2");
            Assert.True(music.isPlaying);
            Assert.NotEqual(x, (float)pointer.transform.localPosition.x);

            shown = game.Do("click SceneObject/pauseButton\nclick SceneObject/PauseCanvas/ReStart\nscreen");
            Assert.Contains("daojishi  [number_3]", shown);
            // ReStart also shows the countdown and returns the pointer to its start x.
            Assert.Equal(362.5f, (float)pointer.transform.localPosition.x);
            Assert.Contains("GoStart", game.Do("wait 4.2"));

            shown = game.Do("click SceneObject/pauseButton\nclick SceneObject/PauseCanvas/Homepage\nwait 1.5\nscreen");
            Assert.Contains("TableScreenPauseToReturnStart", shown);
            Assert.Contains("ChooseCanvas/StartButton", shown);
        }

        [Fact]
        public void FirstFailureOffersReviveAndTheSecondEndsTheRun()
        {
            var game = Run();
            // Eight seconds without a tap ends in a failure, and the first one offers revive.
            string shown = game.Do("wait 8\nscreen");
            Assert.Contains("RebornCanvas/Continue", shown);
            Assert.DoesNotContain("GameOverCanvas/BackButton", shown);
            // The row 2 text before Continue must show as row 1 after it.
            string line = Regex.Match(shown, "row 2 y=2:(.*)").Groups[1].Value;

            shown = game.Do("click SceneObject/RebornCanvas/Continue\nscreen");
            Assert.Contains("daojishi  [number_3]", shown);
            Assert.Contains("row 1 y=270:" + line, shown);
            // The revive is recorded as used, and the next failure must go to game over.
            Assert.Equal(true, game.Invoke("UserData", "getUseAdReBorn"));

            shown = game.Do("wait 12\nscreen");
            Assert.Contains("GameOverCanvas/BackButton", shown);
            Assert.Contains("currentActivity.Reborn()", shown);
        }

        [Fact]
        public void GameOverPaysTheRoundAndItsButtonsWork()
        {
            var game = Run();
            var missions = (System.Collections.IList)game.Static("MissionManager", "_CurMissionDatas");
            missions[0] = ((System.Collections.IList)((System.Collections.IList)game.Static("MissionManager", "_MissionDatas"))[3])[0];   // slot 0: 30 combo
            Play(game, 80);
            // Ten more seconds, then Back on the revive prompt, to reach game over without
            // reviving.
            string shown = game.Do("wait 10\nclick SceneObject/RebornCanvas/Back\nscreen");
            int combo = (int)game.Invoke("UserData", "getMaxCombo", 1);
            // At least 50, enough for the 50-combo mission checked below.
            Assert.True(combo >= 50);
            Assert.Contains("LishiMaxConboText/Rank_1  \"" + combo + "\"\n" + "SceneObject/GameOverCanvas/LishiMaxConboText/Rank_1/new", shown);
            Assert.Contains("NewRecordCanvas/NewRecord", shown);
            Assert.Contains("ComboMissionReach", shown);                      // combo mission (50 combo, 80 gold) paid, slot emptied
            Assert.Equal("_NONE_", GameSession.Field(missions[2], "_MissionType").ToString());
            Assert.Equal("_NONE_", GameSession.Field(missions[0], "_MissionType").ToString());   // slot 0's mission paid too
            Assert.Equal(-1, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "LastMissionKey_1", 0));
            Assert.Equal(2, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "MissionID_4_key", 0));
            Assert.Contains("completeSongName  [SongName_1_2_2]", shown);     // the new song 102, heard to its end, unlocked
            Assert.Equal(1, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "isUnlock_102", 0));
            Assert.Equal(1, game.Invoke("UserData", "getEachAlbumSongClockIndex", 1));
            int gold = (int)game.Invoke("UserData", "getPlayerGold");
            Assert.Contains("GoldText  \"" + gold + "\"", shown);             // a first round: the saved gold is the round's
            Assert.True(gold >= 180);

            // The button only asks the native side, so gold stays the same until the reward
            // message arrives.
            Assert.Contains("currentActivity.GameOverAward()", game.Do("click SceneObject/GameOverCanvas/ADdoubleGold"));
            Assert.Equal(gold, game.Invoke("UserData", "getPlayerGold"));
            game.Component("SceneObject/GameOverCanvas", "GameOverEvent").GameOverADward();    // the native side's reward message
            // The reward is one of 200, 500 or 1000, and the button is off afterwards.
            Assert.Contains((int)game.Invoke("UserData", "getPlayerGold") - gold, new[] { 200, 500, 1000 });
            Assert.Contains("does nothing: not interactable", game.Do("click SceneObject/GameOverCanvas/ADdoubleGold"));

            Assert.Contains("(Share)", game.Do("click SceneObject/GameOverCanvas/ShareButton"));
            // Again starts a new run with the countdown.
            Assert.Contains("daojishi  [number_3]", game.Do("click SceneObject/GameOverCanvas/AgainButton\nscreen"));
            shown = game.Do("wait 12\nclick SceneObject/RebornCanvas/Back\nclick SceneObject/GameOverCanvas/BackButton\nwait 1.5\nscreen");
            Assert.Contains("ChooseCanvas/StartButton", shown);
        }

        [Fact]
        public void ABossRunThatLastsItsSongCompletesTheBoss()
        {
            var game = Run("BossButton");                                       // album 1's first boss, 104
            string shown = game.Do("wait 8\nscreen");                          // a failure: no revive
            Assert.Contains("GameOverCanvas/AgainButton", shown);
            Assert.DoesNotContain("RebornCanvas/Continue", shown);
            Assert.DoesNotContain("CompleteBossButton", shown);

            // Again, then 4.2 s of countdown before playing.
            game.Do("click SceneObject/GameOverCanvas/AgainButton\nwait 4.2");
            shown = Play(game, 40);
            Assert.Contains("GameOverCanvas/CompleteBossButton", shown);
            Assert.DoesNotContain("AgainButton", shown);
            Assert.Equal(1, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "isUnlock_104", 0));
            Assert.Equal(500 + 80, game.Invoke("UserData", "getPlayerGold"));  // boss gold + the 50-combo mission
            shown = game.Do("click SceneObject/GameOverCanvas/CompleteBossButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/StartButton\nwait 1.5\nscreen");
            Assert.Contains("TaskLayer/BossButton", shown);

            game.Do("click UICanvasNew/TaskLayer/BossButton\nwait 4.8");      // the second boss, 108
            Assert.Contains("CompleteBossButton", Play(game, 40));
            // 1180 is the 580 from the first boss plus 600 for the second, so no mission adds gold
            // this time.
            Assert.Equal(500 + 80 + 600, game.Invoke("UserData", "getPlayerGold"));
            shown = game.Do("click SceneObject/GameOverCanvas/CompleteBossButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/StartButton\nwait 1.5\nscreen");
            // With both bosses done, the task screen offers PlayButton and no BossButton.
            Assert.Contains("TaskLayer/PlayButton", shown);
            Assert.DoesNotContain("TaskLayer/BossButton", shown);
        }

        [Fact]
        public void ANewComboTakesItsRankAndMovesTheBeatenOnesDown()
        {
            var game = Run();
            // Ranks seeded with 2 and 1. A 3-second run must beat both, so each moves down one
            // place.
            game.Invoke("UserData", "setMaxCombo", 1, 2);
            game.Invoke("UserData", "setMaxCombo", 2, 1);
            Play(game, 3);
            string shown = game.Do("wait 10\nclick SceneObject/RebornCanvas/Back\nscreen");
            int combo = (int)game.Component("GameData", "GameConfig").MaxCombo;
            Assert.True(combo > 2);
            Assert.Contains("Rank_1  \"" + combo + "\"\nSceneObject/GameOverCanvas/LishiMaxConboText/Rank_1/new\n"
                + "SceneObject/GameOverCanvas/LishiMaxConboText/Rank_2  \"2\"\nSceneObject/GameOverCanvas/LishiMaxConboText/Rank_3  \"1\"", shown);
        }

        [Fact]
        public void TheLevelUpTipShowsOnceTheGoldReachesThePrice()
        {
            var game = Run();
            game.Invoke("UserData", "setPlayerGold", 2000);                    // club level 1 → 2 costs 2000
            string shown = game.Do("wait 8\nclick SceneObject/RebornCanvas/Back\nscreen");
            Assert.Contains("GameOverCanvas/LevelUpText", shown);
            Assert.Contains("LevelUpCanvas/LevelUpClub", game.Do("click SceneObject/GameOverCanvas/LevelUp\nwait 1.5\nscreen"));
        }
    }
}
