/*
 * Drives the game through GameSession scripts of newline-separated commands (wait, click, screen)
 * and checks what follows a start: the splash or press-start screen, the tutorial that a first
 * launch reaches, and the start screen's buttons and options. A first launch clears the
 * isFirstJoinGame preference in its save directory, and a second GameSession built on that SaveDir
 * then opens at the start screen, so sessions are created in that order. Assertions read the text
 * that `screen` returns, live objects through Find and Component, and preferences through Invoke.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>Launch (splash and press-start screen), tutorial, start screen and options, through the game's start.</summary>
    public class LaunchTests
    {
        /// <summary>
        /// Ends in a newline so it can be put ahead of further commands in one script.
        /// </summary>
        const string Tap = "click UICanvasNew/TeachCanvas/TouchArea\n";

        /// <summary>A launch after the first one (whose splash cleared isFirstJoinGame), past its splash.</summary>
        static GameSession LaterLaunch()
        {
            // Ten seconds carries the first session past its splash, where isFirstJoinGame is
            // cleared in the shared save; without it the second session would open the tutorial.
            var first = new GameSession();
            first.Do("wait 10");
            var game = new GameSession(first.SaveDir);
            // The second session needs its own splash time before its start screen can be clicked.
            game.Do("wait 10");
            return game;
        }

        /// <summary>What the display shows after the commands (without their echo).</summary>
        static string Screen(GameSession game, string commands) { game.Do(commands); return game.Do("screen"); }

        /// <summary>
        /// activeInHierarchy rather than activeSelf, so an object counts as hidden when any parent
        /// is off, as the whole TeachCanvas is after the tutorial.
        /// </summary>
        static bool Active(GameSession game, string path) { return game.Find(path).activeInHierarchy; }

        [Fact]
        public void SplashFadesThenTutorialOnFirstLaunchStartScreenLater()
        {
            var game = new GameSession();
            // At 8.5 s the banner-ad call has been made and the logo is halfway through its fade;
            // two seconds later the loading canvas is gone and the tutorial has no back button,
            // unlike the tutorial opened from the start screen's TeachButton.
            string shown = game.Do("wait 8.5\nscreen");
            Assert.Contains("(Android) com.unity3d.player.UnityPlayer.currentActivity.CallJavaToShowBannerAd()", shown);
            Assert.Contains("LoadingCanvas/Logo  alpha 0.50", shown);
            shown = game.Do("wait 2\nscreen");
            Assert.DoesNotContain("LoadingCanvas", shown);
            Assert.Contains("TeachCanvas/TouchArea", shown);
            Assert.DoesNotContain("TeachCanvas/BackButton", shown);
            // The default 1 passed to GetInt means a 0 can only come from the value the launch
            // stored.
            Assert.Equal(0, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "isFirstJoinGame", 1));

            // The same save directory makes this the second launch.
            var later = new GameSession(game.SaveDir);
            shown = later.Do("wait 10\nscreen");
            Assert.Contains("StartLayer/StartButton", shown);
            Assert.DoesNotContain("TeachCanvas", shown);
            Assert.Contains("DJandPingPu/DJ", shown);   // the splash's end shows the DJ
            Assert.Equal("MainSong", later.Component("MusicManager", "UnityEngine.AudioSource").clip.name);
        }

        [Fact]
        public void PressStartScreenOpensTutorialOnFirstLaunchStartScreenLater()
        {
            var game = new GameSession(null, "PressStart");
            game.Do("wait 0.5");
            // Half a second in, a scale strictly between 0.81 and 0.99 shows the start box is
            // mid-tween rather than at either end.
            float scale = game.Find("UICanvasNew/LoadingLayer/StartBox_2").transform.localScale.x;
            Assert.InRange(scale, 0.81f, 0.99f);   // pulsing
            string shown = Screen(game, "click UICanvasNew/LoadingLayer/StartButton\nwait 6");
            Assert.Contains("TeachCanvas/TouchArea", shown);
            Assert.DoesNotContain("LoadingLayer", shown);
            Assert.Equal(0, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "isFirstJoinGame", 1));

            var later = new GameSession(game.SaveDir, "PressStart");
            // On the later launch two seconds after the press reach the start screen, against six
            // for the first launch's way into the tutorial.
            shown = Screen(later, "wait 0.5\nclick UICanvasNew/LoadingLayer/StartButton\nwait 2");
            Assert.Contains("StartLayer/StartButton", shown);
            Assert.DoesNotContain("LoadingLayer", shown);
            Assert.DoesNotContain("TeachCanvas", shown);
        }

        [Fact]
        public void TutorialGoalsByTapsDarkTapIsHarmlessThenStartScreen()
        {
            var game = new GameSession();
            // At 9.7 s the tutorial is up; six taps 0.15 s apart on light complete the first goal,
            // hiding Mission_1 while Mission_2 and Mission_3 stay shown.
            game.Do("wait 9.7\n" + string.Concat(System.Linq.Enumerable.Repeat(Tap + "wait 0.15\n", 6)));   // six taps on light
            Assert.False(Active(game, "UICanvasNew/TeachCanvas/reachArray/Mission_1"));
            Assert.True(Active(game, "UICanvasNew/TeachCanvas/reachArray/Mission_2"));
            Assert.True(Active(game, "UICanvasNew/TeachCanvas/reachArray/Mission_3"));

            string shown = game.Do("wait 0.8\n" + Tap + "screen");   // on the dark end of the bar
            // The dark tap shows Mission_1 again and makes the pointer blink, yet the touch area
            // stays on screen, so the tutorial goes on instead of ending.
            Assert.True(Active(game, "UICanvasNew/TeachCanvas/reachArray/Mission_1"));
            Assert.True((bool)game.Component("UICanvasNew/TeachCanvas/blockPointer", "TeachPlayerShake").isBlink);
            Assert.Contains("TeachCanvas/TouchArea", shown);

            shown = game.Do(Tap + "wait 2.5\nscreen");   // goes on: all three goals, then home
            Assert.Contains("StartLayer/StartButton", shown);
            Assert.False(Active(game, "UICanvasNew/TeachCanvas"));
        }

        [Fact]
        public void StartScreenButtons()
        {
            var game = LaterLaunch();
            // Opened from the start screen, the tutorial gets a back button and its pointer line
            // shows in `screen`; back returns to the start screen after a second.
            string shown = Screen(game, "click UICanvasNew/StartLayer/TeachButton\nwait 1");
            Assert.Contains("TeachCanvas/BackButton", shown);
            Assert.Contains("tutorial: pointer", shown);
            Assert.Contains("StartLayer/StartButton", game.Do("click UICanvasNew/TeachCanvas/BackButton\nwait 1\nscreen"));

            // Each button's effect is checked through the log line its call prints, which Do
            // returns.
            Assert.Contains("(Application) OpenURL itms-apps://", game.Do("click UICanvasNew/StartLayer/ZanButton"));
            // The native stand-in prints straight to stdout (not captured here); a failed call would throw.
            Assert.Contains("(ScreenCapture) screenshot asked for: Screenshot.png", game.Do("click UICanvasNew/StartLayer/RankButton"));
            shown = game.Do("click UICanvasNew/StartLayer/ShareButton");
            Assert.Contains("(ScreenCapture) screenshot asked for: Screenshot.png", shown);   // its own, not only the rank button's
            // The platform list and text are compared as printed, followed by the callback's
            // success line.
            Assert.Contains("(Share) to QQ,QZONE,SINA,WEIXIN,WEIXIN_CIRCLE,TWITTER,FACEBOOK: text \"DjFybe\"", shown);
            Assert.Contains("share success", shown);
            // Start is pressed last because it leaves the start screen for the album choice.
            Assert.Contains("ChooseCanvas/StartButton", game.Do("click UICanvasNew/StartLayer/StartButton\nwait 1\nscreen"));
        }

        [Fact]
        public void OptionsOpenAndBackReturnsToStartScreen()
        {
            var game = LaterLaunch();
            Assert.Contains("OptionLayer/Evaluate", game.Do("click UICanvasNew/StartLayer/OptionButton\nwait 1\nscreen"));
            // Sound is toggled before Back, so Back is checked with a setting changed.
            string shown = Screen(game, "click UICanvasNew/OptionLayer/sound\nclick UICanvasNew/OptionLayer/Back\nwait 1");
            Assert.Contains("StartLayer/StartButton", shown);
            Assert.DoesNotContain("OptionLayer", shown);
        }
    }
}
