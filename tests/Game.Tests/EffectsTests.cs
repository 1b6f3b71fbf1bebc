using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The lights, the effect components, the original test scripts (second scene) and EncryptionManagement.</summary>
    public class EffectsTests
    {
        const string TeachTap = "click UICanvasNew/TeachCanvas/TouchArea\n";

        static List<dynamic> Beams(GameSession game)
        {
            var beams = new List<dynamic>();
            foreach (dynamic r in (IEnumerable)game.Invoke("UnityEngine.Engine", "RootObjects"))
                if (((string)r.name).StartsWith("Light(")) beams.Add(r.GetComponent(game.Type("LightMoveFunction")));
            return beams;
        }

        static float Alpha(GameSession game, dynamic beam)
        {
            return beam.transform.Find("guangshang").GetComponent(game.Type("UnityEngine.SpriteRenderer")).material.color.a;
        }

        [Fact]
        public void LightsLoadThePathsAndATapSendsBeamsThatMoveTurnSplitAndFade()
        {
            var game = new GameSession(seed: 2);
            game.Do("wait 1");
            var paths = (IList)game.Static("RandonLight", "_RandomVectorList");
            Assert.Equal(4, paths.Count);
            Assert.Equal(-5f, (float)((dynamic)paths)[0][0].y);

            dynamic lights = game.Component("LayerGameObject", "RandonLight");
            game.Do("click LifeImage 375 667");   // a tap outside a run
            List<dynamic> beams = Beams(game);
            Assert.Equal(2, beams.Count);
            Assert.Equal(2, (int)lights.LightNumberControl);
            float x = beams[1].transform.position.x;
            object dir = beams[1].curDir;

            game.Do("wait 0.8");
            Assert.NotEqual(x, (float)beams[1].transform.position.x);
            Assert.NotEqual(dir, (object)beams[1].curDir);                       // the turn type turned
            Assert.Equal(4, Beams(game).Count);                                   // the split added two side beams
            Assert.Equal(4, (int)lights.LightNumberControl);
            game.Do("wait 0.5");
            Assert.InRange(Alpha(game, beams[0]), 0.1f, 0.4f);                    // fading (the split beam's fade goes on)
            game.Do("wait 1.5");
            Assert.Empty(Beams(game));
            Assert.Equal(0, (int)lights.LightNumberControl);
        }

        [Fact]
        public void LightsOnThePathsAreCountedAgainstMaxNumber()
        {
            var game = new GameSession();
            dynamic lights = game.Component("LayerGameObject", "RandonLight");
            game.Do("wait 1");
            lights.isMove = true;
            game.Do("wait 0.05");
            Assert.Equal(3, (int)lights.LightNumberControl);
            Assert.Equal(3, Beams(game).Count);
            game.Do("wait 2");
            Assert.Empty(Beams(game));
            Assert.Equal(0, (int)lights.LightNumberControl);
        }

        /// <summary>A session whose data folder (Application.dataPath) is a copy of the program's, set before its first frame.</summary>
        static GameSession WithDataCopy(string data)
        {
            var game = new GameSession();
            game.Type("UnityEngine.Application").GetField("dataPath").SetValue(null, data);
            return game;
        }

        /// <summary>A second shake while one runs: it lasts its own 0.2 s and ends on the first one's rest point.</summary>
        static void SecondShakeEndsWhereTheFirstBegan(GameSession game, dynamic shake, object rest)
        {
            shake.RunOnceShakeAction(0.2f, 5f, 5f);
            game.Do("wait 0.15");
            Assert.True((bool)GameSession.Field(shake, "isShake"));
            game.Do("wait 0.1");
            Assert.False((bool)GameSession.Field(shake, "isShake"));
            Assert.Equal(rest, (object)shake.transform.localPosition);
        }

        [Fact]
        public void TheSaveFlagAppendsTheRecordedPathToTheDataFile()
        {
            // A copy of the data folder, so that sessions of other tests go on reading the program's own point file.
            string data = GameSession.NewSaveDir();
            foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
            {
                string rel = Path.GetRelativePath(AppContext.BaseDirectory, f);
                if (rel != "testData.xml" && !rel.StartsWith("Resources")) continue;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, rel)));
                File.Copy(f, Path.Combine(data, rel));
            }
            string file = Path.Combine(data, "testData.xml");
            // A culture with a decimal comma: the file keeps its points readable.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            Assert.Equal(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            try
            {
                var game = WithDataCopy(data);
                dynamic lights = game.Component("LayerGameObject", "RandonLight");
                game.Do("wait 0.1");
                foreach (float x in new[] { 1.5f, -2f })
                {
                    lights.SavePointGameObject.transform.localPosition = (dynamic)Activator.CreateInstance(game.Type("UnityEngine.Vector3"), x, 3f, 0f);
                    lights.SaveLightPoint = true;
                    game.Do("wait 0.05");
                }
                lights.isSave = true;
                game.Do("wait 0.05");
                Assert.EndsWith("<dict Type=\"string\"><string>1.5,3</string><string>-2,3</string></dict></objects>",
                    File.ReadAllText(file).Replace("\r", "").Replace("\n", "").Replace("  ", ""));

                // The next start loads the saved path after the four given ones.
                game = WithDataCopy(data);
                game.Do("wait 0.1");
                dynamic paths = game.Static("RandonLight", "_RandomVectorList");
                Assert.Equal(5, paths.Count);
                Assert.Equal(-5f, (float)paths[0][0].y);
                Assert.Equal(1.5f, (float)paths[4][0].x);
                Assert.Equal(3f, (float)paths[4][0].y);
                Assert.Equal(-2f, (float)paths[4][1].x);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void TheTutorialsTapsAndEndRunTheClickFramesSquaresAndSpectrumBars()
        {
            var game = new GameSession();
            dynamic square = game.Find("UICanvasNew/TeachCanvas/blockPointer/bigsquare").transform;
            float turned = square.localEulerAngles.z;
            string shown = game.Do("wait 12.55\n" + TeachTap + "wait 0.1\nscreen");
            Assert.NotEqual(turned, (float)square.localEulerAngles.z);                     // BigCDRotation
            int frame = int.Parse(Regex.Match(shown, @"ClickEffect\(Clone\)  \[Click_1_(\d+)\]").Groups[1].Value);
            Assert.InRange(frame, 3, 6);                                                    // a frame every other frame

            // The rest of the six marks, a dark tap and the tap that resumes: the tutorial ends on the start screen.
            game.Do("wait 0.07\n" + TeachTap + string.Concat(Enumerable.Repeat("wait 0.17\n" + TeachTap, 4)) + "wait 0.77\n" + TeachTap);
            // The dark tap shakes the pointer; a second shake meanwhile lasts its own time and ends where the first began.
            dynamic shake = game.Component("UICanvasNew/TeachCanvas/blockPointer", "TeachPlayerShake");
            object rest = GameSession.Field(shake, "beginPoint");
            game.Do("wait 0.1");
            SecondShakeEndsWhereTheFirstBegan(game, shake, rest);
            shown = game.Do(TeachTap + "wait 3\nscreen");
            Assert.DoesNotContain("ClickEffect(Clone)", shown);                            // 30 frames, then gone
            Assert.Contains("DJandPingPu/NoteLeft_1", shown);
            dynamic pingPu = game.Component("DJandPingPu", "PingPuControl");
            Assert.Same(game.Component("MusicManager", "UnityEngine.AudioSource"), pingPu.audio);
            pingPu._NotesImages[0].fillAmount = 0.5f;
            game.Do("wait 0.1");
            Assert.Equal(0f, (float)pingPu._NotesImages[0].fillAmount);                    // the silent clip's spectrum
            Assert.DoesNotContain("Exception", game.Output);
        }

        [Fact]
        public void TheLevelUpShowsItsSpinningBurstAndTheAdRewardsGoldEffect()
        {
            string save = GameSession.NewSaveDir();
            new GameSession(save).Do("wait 12");
            var game = new GameSession(save);
            game.Invoke("UserData", "setPlayerGold", 2000);
            game.Do("wait 12\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/LevelUpButton\nwait 1.5");
            string shown = game.Do("click UICanvasNew/LevelUpCanvas/LevelUpClub\nwait 0.25\nscreen");
            Assert.Contains("LevelUpCanvas/LevelParticle", shown);
            dynamic burst = game.Find("UICanvasNew/LevelUpCanvas/LevelParticle").transform;
            Assert.InRange((float)burst.localScale.x, 0.3f, 0.6f);                        // RotateAndScale shrinking
            Assert.InRange((float)burst.localEulerAngles.z, 60f, 120f);                   // and spinning
            dynamic fade = game.Component("UICanvasNew/LevelUpCanvas/LevelParticle", "AlphaAction");
            fade.RunAlphaAction(0.5f);
            Assert.Contains("LevelParticle  alpha 0.", game.Do("wait 0.25\nscreen"));
            Assert.DoesNotContain("LevelParticle", game.Do("wait 1\nscreen"));

            game.Component("UICanvasNew/LevelUpCanvas", "LevelUpEvent").GetAdAwardCallback();   // as the ad's reward message would
            Assert.Contains("GetGoldCanvas/ShowGoldEffect(Clone)/Number", game.Do("wait 0.5\nscreen"));
            Assert.DoesNotContain("ShowGoldEffect", game.Do("wait 1.5\nscreen"));
        }

        [Fact]
        public void TheRunsPointerShakesThroughPlayerShakeAndTheRunLogsTheEncryptionCheck()
        {
            string save = GameSession.NewSaveDir();
            new GameSession(save).Do("wait 12");
            var game = new GameSession(save);
            string log = game.Do("wait 12\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\nclick UICanvasNew/ChooseCanvas/StartButton\nwait 1.5\nclick UICanvasNew/TaskLayer/PlayButton\nwait 2");

            // EncryptionManagement: PlayerMove.Start encrypts with one key and decrypts with another (the input comes back).
            string secret = Regex.Match(log, @"jiami\+ (\S+)").Groups[1].Value;
            Assert.NotEqual("Suigui23111111", secret);
            Assert.Contains("jiemi+ " + secret, log);
            Assert.Equal("Suigui23111111", game.Invoke("EncryptionManagement", "DecryptDES", secret, "Shgougou"));

            dynamic shake = game.Component("SceneObject/MainCanvas/blockPointer/TrulyPointer", "PlayerShake");
            dynamic pointer = game.Component("SceneObject/MainCanvas/blockPointer", "PlayerMove");
            Assert.Same(pointer, shake.blockPointer);
            Assert.False(pointer.moveBegin);                                                 // still counting down
            shake.RunOnceShakeAction(0.2f, 5f, 5f);
            game.Do("wait 0.1");
            Assert.NotEqual(0f, (float)shake.transform.localPosition.x);
            game.Do("wait 0.2");
            Assert.Equal(0f, (float)shake.transform.localPosition.x);
            Assert.True(pointer.moveBegin);

            // A second shake while one runs lasts its own time and ends where the first began.
            object rest = shake.transform.localPosition;
            shake.RunOnceShakeAction(0.2f, 5f, 5f);
            game.Do("wait 0.1");
            SecondShakeEndsWhereTheFirstBegan(game, shake, rest);
        }

        [Fact]
        public void TheTestSceneRunsTheOriginalTestScripts()
        {
            var game = new GameSession(scene: "TestScene");
            game.Do("wait 0.1\nclick Canvas/ChangeColor\nclick Canvas/testtouch\nwait 1");
            dynamic bg = game.Component("Canvas/bg", "UnityEngine.UI.Image");
            float target = game.Component("Canvas/bg_1", "UnityEngine.UI.Image").color.g;   // ChangeColor's preview of the new hue
            Assert.InRange((float)bg.color.g, Math.Min(0.4f, target) + 0.01f, Math.Max(0.4f, target) - 0.01f);  // Test fading
            game.Do("wait 1.2");
            Assert.Equal(target, (float)bg.color.g, 3);
            Assert.Equal(target / 3, (float)game.Component("Canvas/dark", "UnityEngine.UI.Image").color.g, 2);  // dark: same hue

            Assert.Equal(10, Regex.Matches(game.Do("wait 0.01"), @"index===\d+random===5\d").Count);   // testrandom: ten a frame
            game.Do("wait 3");
            dynamic move = game.Find("Canvas/TestMove").transform;
            Assert.Equal(0f, (float)move.localPosition.x, 1);                                  // TestMove: over 5 s
            Assert.Equal(200f, (float)move.localPosition.y, 1);
            Assert.Equal(1f, (float)game.Component("Canvas/audioTest", "UnityEngine.UI.Image").color.g);  // audioTest: silent spectrum

            // A new hue for a black Image: black has no saturation, so it stays black.
            bg.color = (dynamic)Activator.CreateInstance(game.Type("UnityEngine.Color"), 0f, 0f, 0f);
            game.Do("click Canvas/ChangeColor\nwait 2.2");
            Assert.Equal(Activator.CreateInstance(game.Type("UnityEngine.Color"), 0f, 0f, 0f), (object)bg.color);
            Assert.Contains("music: music/Album_1/Song_1 playing", game.Do("screen"));
            Assert.DoesNotContain("Exception", game.Output);
        }
    }
}
