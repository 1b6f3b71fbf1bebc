using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The task screen and the run: started from the task screen, played by taps timed with `screen`.</summary>
    public class RunTests
    {
        const string Tap = "click SceneObject/TouchArea\n";
        const string Revive = "SceneObject/RebornCanvas/Continue";

        /// <summary>A second launch (the first one shows the tutorial) on the task screen; clubLevel through UserData.setClubLevel.</summary>
        static GameSession AtTask(int seed = 1, int clubLevel = 1, int album = 1)
        {
            string save = GameSession.NewSaveDir();
            var first = new GameSession(save);
            first.Do("wait 12");
            first.Invoke("UserData", "setClubLevel", clubLevel);
            var game = new GameSession(save, seed: seed);
            game.Do("wait 12\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/CDScroll "
                + (115.5 + 264.75 * (album - 1)).ToString(CultureInfo.InvariantCulture) + " 667\nwait 1.5\nclick UICanvasNew/ChooseCanvas/StartButton\nwait 1.5");
            return game;
        }

        /// <summary>What `screen` shows (straight from GameStart.Screen, so the session's log stays short).</summary>
        static string Screen(GameSession game) { return (string)game.Invoke("GameStart", "Screen"); }
        static dynamic Config(GameSession game) { return game.Component("GameData", "GameConfig"); }
        static dynamic Row(GameSession game, int i) { return game.Component("SceneObject/MainCanvas/Block (" + i + ")", "BaseColorBlock"); }
        static dynamic Music(GameSession game) { return game.Component("MusicManager", "UnityEngine.AudioSource"); }
        static IList Missions(GameSession game) { return (IList)game.Static("MissionManager", "_CurMissionDatas"); }

        /// <summary>The pointer's x and row 1's blocks (kind, centre, width) as `screen` shows them.</summary>
        static (float x, List<(string kind, float c, float w)> row1) Read(string screen)
        {
            float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
            var row = Regex.Match(screen, @"row 1 y=\S+:(.*)").Groups[1].Value;
            return (F(Regex.Match(screen, @"run: pointer at \(([-\d.]+),").Groups[1].Value),
                Regex.Matches(row, @"([\w+]+)\[([-\d]+) w(\d+)\]").Select(b => (b.Groups[1].Value, F(b.Groups[2].Value), F(b.Groups[3].Value))).ToList());
        }

        /// <summary>
        /// Plays as a player would: looks at `screen` every 3 frames and taps when the pointer is on light, clear of dark (by
        /// half the pointer, and a frame more: a tap lands a frame later) and 40 px from its own marks. A pickup of kind
        /// `pickup` is tapped on its centre; others are left alone where their light leaves room. On line number
        /// `sparseLine` (0 = the first played) each light section gets one double tap (the second lands on the first's mark).
        /// Stops after `seconds`, on the revive screen or when `stop` says so; gives (marks, combo) at each line's end.
        /// </summary>
        static List<(int marks, int combo)> Play(GameSession game, float seconds, string pickup = null, Func<string, bool> stop = null, int sparseLine = -1)
        {
            var lines = new List<(int, int)>();
            string screen = Screen(game);
            var (lastX, lastRow) = Read(screen);
            for (float t = 0; t < seconds && !screen.Contains(Revive) && !(stop != null && stop(screen)); t += 0.05f)
            {
                var (x, row1) = Read(screen);
                if (x > lastX + 100) { lines.Add((lastRow.Count(b => b.kind == "mark"), (int)Config(game).GameCombo)); lastRow = row1; }
                lastX = x; lastRow = row1;
                bool Clear(float p) => p < 362 && p > -362 && row1.All(b => b.kind != "dark" ? b.kind != "mark" || Math.Abs(b.c - p) >= 40
                    : p < b.c - b.w / 2 - 13 || p > b.c + b.w / 2 + 13);
                var picks = row1.Where(b => b.kind.Contains('+')).ToList();
                bool Wanted((string kind, float c, float w) b) => pickup != null && b.kind.EndsWith(pickup);
                bool onWanted = picks.Any(b => Wanted(b) && Math.Abs(x - 5 - b.c) < 20) && row1.All(b => b.kind != "mark" || Math.Abs(b.c - x + 5) >= 26);
                bool avoid = picks.Any(b => Wanted(b) ? x - 5 > b.c - 20 && x - 5 < b.c + 55 : b.w > 150 && Math.Abs(x - 5 - b.c) < 45);
                string tap = onWanted || (Clear(x) && Clear(x - 9) && !avoid) ? Tap : "";
                if (lines.Count == sparseLine)
                    tap = Clear(x) && Clear(x - 9) && !row1.Any(l => l.kind.StartsWith("light") && Math.Abs(l.c - x) < l.w / 2
                        && row1.Any(m => m.kind == "mark" && Math.Abs(m.c - l.c) < l.w / 2)) ? Tap + Tap : "";
                game.Do(tap + "wait 0.05");
                screen = Screen(game);
            }
            return lines;
        }

        /// <summary>Whether row 4's line was made from the level: its perfect count is its light width times the level's combo ratio, per pointer.</summary>
        static bool FromLevel(GameSession game, int level)
        {
            dynamic row = Row(game, 4);
            float light = 0;
            foreach (dynamic b in row.ShallowColorBlocks) light += b.transform.sizeDelta.x * b.transform.localScale.x;
            float ratio = ((dynamic)((IList)game.Static("GameConfig", "_EndlessLevels"))[level - 1]).ComboRadio;
            return row.perfectnumber == (int)Math.Floor(light * ratio / 25);
        }

        static int Level(GameSession game, string table, int songId, int line)
        {
            var levels = (IList)game.Static("GameConfig", table);
            foreach (dynamic s in levels) if (s.ID == songId) return s.LineLevel[(line - 1) % s.LineLevel.Count];
            throw new ArgumentException("no song " + songId);
        }

        // ---- one test a job, through the game's start ----

        [Fact]
        public void TaskScreenShowsMissionsAndItsBossButtonStartsTheFirstLockedBossSong()
        {
            var game = AtTask(clubLevel: 2, album: 2);
            string shown = game.Do("screen");
            for (int i = 0; i < 3; i++)
                Assert.Contains("leftImage" + (i + 1) + "/Text_" + (i + 1) + "  \"" + GameSession.Field(Missions(game)[i], "MissionIntro"), shown);
            Assert.Contains("TaskLayer/BossButton", shown);

            game.Do("click UICanvasNew/TaskLayer/BossButton\nwait 4.9");
            dynamic config = Config(game), pointer = game.Component("SceneObject/MainCanvas/blockPointer", "PlayerMove");
            Assert.Equal("_Boss_", config.CurGameRandomType.Type.ToString());
            Assert.Equal(204, config.CurGameRandomType.SongId);
            Assert.True(Music(game).isPlaying);
            Assert.Equal("Song_4", Music(game).clip.name);
            Assert.Equal(10f, game.Invoke("GameConfig", "getBossStartSpeed", 204));
            Assert.Equal(game.Invoke("GameConfig", "getTheShallowSpeed", 10), pointer.shallowspeed);
            Assert.True(pointer.moveBegin);
        }

        [Fact]
        public void ARunPlayedWellGoesOnLineAfterLineAndSongAfterSong()
        {
            var game = AtTask();
            string shown = game.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 4.6\nscreen");
            string Rows(string s, int from) => string.Join("\n", Regex.Matches(s, @"row (\d) y=\S+:(.*)").Where(m => int.Parse(m.Groups[1].Value) >= from).Select(m => m.Groups[2].Value));
            Play(game, 3, stop: s => Rows(s, 1).StartsWith(Rows(shown, 2)));
            Assert.StartsWith(Rows(shown, 2), Rows(game.Do("screen"), 1));   // the rows moved up, a new line below

            var lines = Play(game, 32);
            shown = game.Do("screen");
            Assert.DoesNotContain(Revive, shown);
            Assert.True(lines.Count >= 11);
            Assert.True(lines.Zip(lines.Skip(1), (a, b) => b.combo >= a.combo + b.marks).All(rise => rise));
            int combo = Config(game).GameCombo;
            Assert.Contains("ShakeCanvas/ge  [perfect_number_" + combo % 10 + "]", shown);
            Assert.Equal(0.32f / (1 + Math.Max(0, Math.Min(8, combo / 30 - 1)) * 0.3f), (float)game.Component("DJandPingPu/DJ", "DJDance").duration, 4);
            dynamic music = Music(game);   // the song (30 s) ended and the next unlocked one plays
            Assert.True(music.isPlaying && music.clip.name == "Song_1" && music.time < 10);
        }

        [Fact]
        public void GoldPickupMakesThreeGoldLinesThatRaiseTheRunsGold()
        {
            var game = AtTask(2);
            game.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 4.6");
            Play(game, 60, "_GoldClick_", s => s.Contains("row 2 y=2: light[0 w750]"));
            string shown = game.Do("screen");
            Assert.Matches(@"row 2 y=2: light\[0 w750\]\nrow 3 y=-266: light\[0 w750\]\nrow 4 y=-534: light\[0 w750\]", shown);
            Assert.DoesNotContain("_GoldClick_", shown);
            Assert.Equal(0, GameSession.Field(Config(game), "goldnumber"));

            Play(game, 10, stop: s => !s.Contains("w750"));
            int gold = (int)GameSession.Field(Config(game), "goldnumber");
            Assert.True(gold > 0);
            Assert.Equal(gold, game.Component("UICanvas/TextImage", "ShowTextFromTexture").number);
            shown = game.Do("screen");
            Assert.Contains("UICanvas/TextImage/GoldenDigit(Clone)  [Golden_" + gold % 10 + "]", shown);
            Assert.DoesNotContain("w750", shown);
        }

        [Fact]
        public void MusicPickupPlaysTheNewSongRoundAndItsEndCompletesTheMission()
        {
            var game = AtTask();
            game.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 4.6");
            dynamic config = Config(game), logic = game.Component("SceneObject/MainCanvas", "NormalGameLogic");
            Play(game, 60, "_MusicClick_", s => config.CurGameRandomType.Type.ToString() == "_NewSongRandom_");
            Assert.Equal(102, config.CurGameRandomType.SongId);
            Assert.Equal("102", GameSession.Field(Missions(game)[1], "CompleteNumber"));
            Assert.Equal("Song_2", Music(game).clip.name);
            Assert.DoesNotContain("_MusicClick_", game.Do("screen"));

            for (int songLine = 1; songLine <= 10; songLine++)
            {
                Play(game, 5, stop: s => logic.NewSongCurIndex > songLine);
                Assert.Equal("_music_", Row(game, 4).OwnLineType.ToString());
                Assert.True(FromLevel(game, Level(game, "_EachSOngIdAndEachLevels", 102, songLine)));
            }
            Assert.False((bool)GameSession.Field(Missions(game)[1], "isComplete"));
            Play(game, 12, stop: s => (bool)GameSession.Field(Missions(game)[1], "isComplete"));
            Assert.True((bool)GameSession.Field(Missions(game)[1], "isComplete"));
            Assert.Equal("_NormalEndLess_", config.CurGameRandomType.Type.ToString());
            Assert.Equal("Song_1", Music(game).clip.name);
        }

        [Fact]
        public void AFadeInStartedWhileNothingPlaysKeepsTheChosenSong()
        {
            string save = GameSession.NewSaveDir();
            var first = new GameSession(save);
            first.Do("wait 12");
            first.Invoke("UnityEngine.PlayerPrefs", "SetInt", "isUnlock_102", 1);   // a second song, so a random pick would differ
            first.Invoke("UnityEngine.PlayerPrefs", "Save");
            var game = new GameSession(save);
            game.Do("wait 12\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/StopMusicButton\nclick UICanvasNew/ChooseCanvas/PlayMusicButton");
            Music(game).Stop();   // music not paused and the track over
            game.Component("MusicManager", "MusicManager").FadeOutFadeInForMusic(101);
            game.Do("wait 0.25");
            dynamic music = Music(game);
            Assert.Equal("Song_1", music.clip.name);
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(101, game.Component("MusicManager", "MusicManager").curSongID);
        }

        // ---- the rules the run rests on ----

        [Fact]
        public void ATapOnDarkOrAnUntouchedLightSectionFailsTheRun()
        {
            var game = AtTask();
            string shown = game.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 4.8\nscreen");
            Assert.Contains("run: pointer at (3", shown);   // on the opening dark block [225, 375]
            Assert.DoesNotContain(Revive, shown);
            Assert.Contains(Revive, game.Do(Tap + "screen"));
            Assert.False(game.Component("SceneObject/MainCanvas/blockPointer", "PlayerMove").moveBegin);

            game = AtTask();
            game.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 4.6");
            float lightEnd = Read(game.Do("screen")).row1.Where(b => b.kind == "light").OrderBy(b => b.c).Select(b => b.c - b.w / 2).Last();
            shown = game.Do("wait 3\nscreen");
            Assert.Contains(Revive, shown);
            Assert.True(Math.Abs(Read(shown).x - lightEnd) < 10);
        }

        [Fact]
        public void ComboCountsTapsAndPerfectLinesAddTheirRunOfPerfects()
        {
            var game = AtTask();
            string shown = game.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 4.6\nscreen");
            int perfect = Row(game, 1).perfectnumber;
            Assert.Contains("ComboPerfectText/PerfectDigit(Clone)  [perfect_number_" + perfect + "]", shown);
            var lines = Play(game, 12, sparseLine: 2);
            Assert.True(lines.Count >= 4);
            int[] bonus = { 1, 2, 0, 1 };   // a line with a perfect counter but no perfect starts the run of perfects again
            int combo = 0;
            for (int i = 0; i < 4; i++)
            {
                combo += (i == 2 ? 0 : lines[i].marks) + bonus[i];   // line 2: each double tap adds 1 and takes 1 back
                Assert.Equal(combo, lines[i].combo);
            }

            // A combo of 1000 or more, then a break and a small combo, or a reset: the thousands digit goes too.
            dynamic config = Config(game);
            config.addCombo(1000);
            Assert.Matches(@"ShakeCanvas/qian  \[(perfect_)?number_1\]", Screen(game));
            config.resetCombo();
            config.addCombo(2);
            shown = Screen(game);
            Assert.Matches(@"ShakeCanvas/ge  \[(perfect_)?number_2\]", shown);
            Assert.DoesNotContain("ShakeCanvas/qian", shown);
            config.addCombo(1000);
            config.resetAllData();
            Assert.DoesNotContain("ShakeCanvas/qian", Screen(game));

            // Two perfects on a row within the rating text's 0.3 s: each text goes when its own tween ends.
            dynamic row = Row(game, 1);
            row.createPerfectGameObject();
            game.Do("wait 0.1");
            row.createPerfectGameObject();
            game.Do("wait 0.5");
            Assert.Null((object)row.transform.Find("Perfect(Clone)"));
        }

        [Fact]
        public void LinesComeFromTheLevelTableOfTheirRun()
        {
            foreach (string button in new[] { "PlayButton", "BossButton" })
            {
                var game = AtTask();
                game.Do("click UICanvasNew/TaskLayer/" + button + "\nwait 1.6");
                dynamic logic = game.Component("SceneObject/MainCanvas", "NormalGameLogic");
                var none = Enum.ToObject(game.Type("SpecialClickType"), 0);
                for (int line = 5; line <= 24; line++)
                {
                    ((object)logic).GetType().GetMethod("ChangeTheDeepColorBlockForGoldColorBlockForNewSong").Invoke(logic, new object[] { none, false });
                    Assert.Equal(line + 1, logic.curLineIndex);
                    int level = button == "PlayButton" ? ((dynamic)((IList)game.Static("GameConfig", "_BaseEndlessDatas"))[line - 1]).Level
                        : Level(game, "_BossSongIDAndEachLevels", 104, line);
                    Assert.True(FromLevel(game, level), button + " line " + line);
                }
            }
        }
    }
}
