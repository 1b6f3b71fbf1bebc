/*
 * Plays the game past the tutorial and checks lasting progress: club level-ups paid in gold, the
 * shop and store purchases, the achievement list, the three mission slots with their eight-hour
 * wait, and the saved data a restart reads back. Started gives a second launch on a save
 * directory, since the first goes to the tutorial, and the Choose and Album2 scripts carry it to
 * the album choice and album 2. Gold arrives through store messages sent by StorePays via
 * reflection or through the level-up canvas's ad reward callback. PlayRun plays a real run by
 * reading `screen` and tapping on light. State is read back through UserData, PlayerPrefs and
 * MissionManager's static lists.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Level-up, shop, achievements, mission timers and the saved game, from the program's start.</summary>
    public class ProgressTests
    {
        /// <summary>
        /// Twelve seconds covers the splash, then Start, then 1.5 s for the album screen to appear.
        /// </summary>
        const string Choose = "wait 12\nclick UICanvasNew/StartLayer/StartButton\nwait 1.5\n";
        /// <summary>
        /// x 380.25 is 115.5 + 264.75, one album step past the first, so the scroll lands on album
        /// 2.
        /// </summary>
        const string Album2 = "click UICanvasNew/ChooseCanvas/CDScroll 380.25 667\nwait 1\n";

        /// <summary>A later launch (the first one goes to the tutorial).</summary>
        static GameSession Started(string save = null)
        {
            // A fresh directory when none is given keeps each test's progress apart.
            save = save ?? GameSession.NewSaveDir();
            // This first session only clears the first-launch flag in the save and is then
            // dropped.
            new GameSession(save).Do("wait 12");
            // The returned session is still at its beginning, so callers wait again (Choose starts
            // with wait 12).
            return new GameSession(save);
        }

        static int Gold(GameSession g) { return (int)g.Invoke("UserData", "getPlayerGold"); }

        /// <summary>The store's message for a paid product, as the native side would send it.</summary>
        static void StorePays(GameSession g, string product)
        {
            // ProvideContent is non-public, so it is found by reflection on the component's
            // runtime type and called with the product id.
            object shop = g.Component("UICanvasNew/ShopLayer", "ShopLayer");
            shop.GetType().GetMethod("ProvideContent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shop, new object[] { product });
        }

        /// <summary>From the task screen: a run tapping on light until the best combo reaches `combo`, then no taps until the
        /// revive screen, where the player gives up (game over: missions paid, gold banked, combo ranks saved).</summary>
        static void PlayRun(GameSession g, int combo)
        {
            // 4.7 s after Play the pointer is moving; the loop then polls every 0.05 s, at most
            // 1500 times (75 s of game time), until MaxCombo reaches the goal.
            g.Do("click UICanvasNew/TaskLayer/PlayButton\nwait 4.7");
            dynamic config = g.Component("GameData", "GameConfig");
            float last = float.NaN;
            for (int i = 0; i < 1500 && config.MaxCombo < combo; i++)
            {
                string s = g.Do("wait 0.05\nscreen");
                // Frames whose `screen` shows no pointer line are skipped.
                Match p = Regex.Match(s, @"run: pointer at \(([-\d.]+),");
                if (!p.Success) continue;
                float x = float.Parse(p.Groups[1].Value, CultureInfo.InvariantCulture);
                bool light = true;
                // A spot counts as light when it is farther from every dark block's centre on row
                // 1 than half that block's width plus 25.
                foreach (Match d in Regex.Matches(Regex.Match(s, @"row 1 y=\S+:(.*)").Groups[1].Value, @"dark\[([-\d.]+) w([\d.]+)\]"))
                    light &= Math.Abs(x - float.Parse(d.Groups[1].Value, CultureInfo.InvariantCulture)) > float.Parse(d.Groups[2].Value, CultureInfo.InvariantCulture) / 2 + 25;
                // The pointer moves toward smaller x along a line, so an x above the last tap
                // means a new line has begun and the spacing rule restarts.
                if (x > last) last = float.NaN;   // a new line
                // Taps stay more than 45 px apart along a line: after a tap at x=100 the next
                // waits until x is below 55.
                if (light && (float.IsNaN(last) || last - x > 45)) { g.Do("click SceneObject/TouchArea"); last = x; }
            }
            // Failing here means the 1500 polls ran out before the combo was reached.
            Assert.True(config.MaxCombo >= combo);
            // With no more taps the run fails; 8 s reaches the revive screen and 2 s after Back
            // lets the game-over screen appear.
            g.Do("wait 8\nclick SceneObject/RebornCanvas/Back\nwait 2");
        }

        [Fact]
        public void LevelUpPaysThePriceAndOpensTheNextAlbum()
        {
            var game = Started();
            game.Do(Choose + Album2);
            // Album 2's first song stays locked while the club is at level 1.
            Assert.False(game.Component("UICanvasNew/ChooseCanvas/SongList/CDSong_2/Song_1", "UnityEngine.UI.Button").interactable);
            string shown = game.Do("click UICanvasNew/ChooseCanvas/LevelUpButton\nwait 1.5\nclick UICanvasNew/LevelUpCanvas/LevelUpClub\nscreen");
            Assert.Contains("LevelUpClub  alpha 0.70", shown);   // 0 gold: dimmed, and the tap changes nothing
            Assert.Contains("curLevelText  [needgold_1]", shown);
            Assert.Equal(1, game.Invoke("UserData", "getClubLevel"));

            dynamic levelUp = game.Component("UICanvasNew/LevelUpCanvas", "LevelUpEvent");
            // Five calls and level 2's 2000 price leave the 500 gold asserted below, so each call
            // adds 500.
            for (int i = 0; i < 5; i++) levelUp.GetAdAwardCallback();   // the ad's reward, as the native side's message would
            // GoalBg asks for the offline-gold ad; the log shows nothing was added, so the gold
            // comes from the callbacks alone.
            Assert.Contains("OfflineGold(): no ad shown, no reward", game.Do("click UICanvasNew/LevelUpCanvas/GoalBg"));
            game.Do("click UICanvasNew/LevelUpCanvas/LevelUpClub");
            Assert.Equal(2, game.Invoke("UserData", "getClubLevel"));
            Assert.Equal(500, Gold(game));
            Assert.True(game.Find("UICanvasNew/LevelUpCanvas/LevelParticle").activeSelf);
            Assert.Equal(1, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "MissionID_2_key", 0));   // the club mission counted
            // After 1.1 s the gold text shows Golden_5 for 500 and the level particle has turned
            // off.
            Assert.Contains("curGoldText/MenuNumber(Clone)  [Golden_5]", game.Do("wait 1.1\nscreen"));
            Assert.False(game.Find("UICanvasNew/LevelUpCanvas/LevelParticle").activeSelf);

            // GoShop opens the shop over the level-up screen, and the shop's back returns to that
            // screen, not to the album choice.
            Assert.Contains("ShopLayer/BackButton", game.Do("click UICanvasNew/LevelUpCanvas/GoShop\nwait 2\nscreen"));
            Assert.Contains("LevelUpCanvas/LevelUpClub", game.Do("click UICanvasNew/ShopLayer/BackButton\nwait 2\nscreen"));
            game.Do("click UICanvasNew/LevelUpCanvas/BackButton\nwait 1.5");
            // Back on the album choice, the level-up has unlocked album 2's first song.
            Assert.True(game.Component("UICanvasNew/ChooseCanvas/SongList/CDSong_2/Song_1", "UnityEngine.UI.Button").interactable);
            Assert.Contains("TaskLayer/PlayButton", game.Do("click UICanvasNew/ChooseCanvas/StartButton\nwait 1.5\nscreen"));
        }

        [Fact]
        public void ClubLevelStopsAtSixAndTheButtonLocks()
        {
            var game = Started();
            // Three djfybe_68 purchases fund the five prices below, 150000 in all, leaving 0, so
            // each gives 50000.
            for (int i = 0; i < 3; i++) StorePays(game, "djfybe_68");
            game.Do(Choose + "click UICanvasNew/ChooseCanvas/LevelUpButton\nwait 1.5");
            for (int i = 0; i < 5; i++) game.Do("click UICanvasNew/LevelUpCanvas/LevelUpClub");   // 2000+8000+20000+40000+80000
            Assert.Equal(6, game.Invoke("UserData", "getClubLevel"));
            Assert.Equal(0, Gold(game));
            // At level six the button is not interactable, so the click is logged as ignored.
            Assert.Contains("LevelUpClub does nothing: not interactable", game.Do("click UICanvasNew/LevelUpCanvas/LevelUpClub"));
        }

        [Fact]
        public void ShopSelectsThenBuysUnpaidAndGoesBack()
        {
            var game = Started();
            game.Do(Choose + "click UICanvasNew/ChooseCanvas/ShopButton\nwait 2.5");
            const string item = "UICanvasNew/ShopLayer/Content/leftImage";
            // 20.5 after 2.5 s is the third item's slid-in x; 1089 after leaving is its slid-out
            // x.
            Assert.Equal(20.5f, (float)game.Find(item + "3").transform.localPosition.x);   // slid in
            // The second click moves the selection, leaving item 2's control shown and item 1's
            // hidden.
            string shown = game.Do("click " + item + "1/Text\nclick " + item + "2/Text\nscreen");
            Assert.Contains("leftImage1/Text  [shop_1_1]", shown);
            Assert.Contains("leftImage2/Text  [shop_2_2]", shown);
            Assert.False(game.Find(item + "1/control").activeSelf);
            Assert.True(game.Find(item + "2/control").activeSelf);
            // Clicking the selected item again buys it; the store answers unpaid, so gold stays 0.
            Assert.Contains("[Buy]Gold_30", game.Do("click " + item + "2/Text"));   // to the store, which answers unpaid
            Assert.Equal(0, Gold(game));

            StorePays(game, "djfybe_12");
            StorePays(game, "djfybe_30");
            StorePays(game, "djfybe_68");
            // With 50000 from djfybe_68, the other two products give 28000 together.
            Assert.Equal(78000, Gold(game));
            Assert.Contains("ChooseCanvas/StartButton", game.Do("click UICanvasNew/ShopLayer/BackButton\nwait 2.5\nscreen"));
            Assert.Equal(1089f, (float)game.Find(item + "3").transform.localPosition.x);   // slid out
        }

        [Fact]
        public void AchievementsListFromTheTableAndCloseToTheStartScreen()
        {
            var game = Started();
            // Started's session is still at its beginning, hence its own wait 12.
            game.Do("wait 12\nclick UICanvasNew/StartLayer/AchievementButton\nwait 0.5");
            // The list fills when its init object is clicked, each row showing a name from the
            // achievement table.
            string shown = game.Do("click UICanvas/AchievementLayer/init\nscreen");
            Assert.Contains("Content_1/Text  \"ComleteGame10\"", shown);
            Assert.Contains("Content_2/Text  \"MaxCombo50\"", shown);
            Assert.Contains("Content_5/Text  \"AccumulateGold5000\"", shown);
            Assert.Contains("Content_2   MaxCombo50", game.Do("click UICanvas/AchievementLayer/Content_2"));
            shown = game.Do("click UICanvas/AchievementLayer/BackBox\nwait 1.5\nscreen");
            Assert.False(game.Find("UICanvas/AchievementLayer").activeSelf);
            Assert.Contains("StartLayer/StartButton", shown);
            // After closing, the block layer's image stops taking raycasts, so taps reach the
            // start screen again.
            Assert.False(game.Component("UICanvas/BlockLayer", "UnityEngine.UI.Image").raycastTarget);
        }

        [Fact]
        public void PaidComboMissionWaitsEightHoursForANewOne()
        {
            var game = Started();
            // Through the album choice to the task screen, where slot 3 holds a combo mission.
            game.Do(Choose + "click UICanvasNew/ChooseCanvas/StartButton\nwait 1.5");
            Assert.Equal(4002, ((dynamic)game.Static("MissionManager", "_CurMissionDatas"))[2].ID);   // combo 50
            PlayRun(game, 50);
            // LastMissionKey_3 is -1 while slot 3 waits, and holds a row again once a new mission
            // is drawn (asserted below).
            Assert.Equal(-1, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "LastMissionKey_3", 0));
            const string text = "UICanvasNew/TaskLayer/leftImage3/Text_3";
            string shown = game.Do("click SceneObject/GameOverCanvas/BackButton\nwait 2\nclick UICanvasNew/ChooseCanvas/StartButton\nwait 2.5\nscreen");
            // Right after payment the slot counts down the whole eight hours.
            Assert.Contains(text + "  \"8  Hour\t0  Min\t\"", shown);

            // Moving the saved begin time back shortens the wait: 30 minutes shows 7 h 30 min, and
            // 3 h 20 s still shows 5 h 0 min, so the 20 extra seconds don't take a minute off.
            game.Invoke("UserData", "setBeginMissionTime", DateTime.Now.AddMinutes(-30).ToString());
            // wait 1.1 lets the shown countdown refresh after the change.
            Assert.Contains(text + "  \"7  Hour\t30  Min\t\"", game.Do("wait 1.1\nscreen"));
            game.Invoke("UserData", "setBeginMissionTime", DateTime.Now.AddHours(-3).AddSeconds(-20).ToString());
            Assert.Contains(text + "  \"5  Hour\t0  Min\t\"", game.Do("wait 1.1\nscreen"));
            game.Invoke("UserData", "setBeginMissionTime", DateTime.Now.AddHours(-8).ToString());
            Assert.Contains(text + "  \"单局连击达到", game.Do("wait 1.1\nscreen"));   // a new combo mission
            // getIsMissionBegin back at 0 shows the wait is over.
            Assert.Equal(0, game.Invoke("UserData", "getIsMissionBegin"));
            Assert.NotEqual(-1, game.Invoke("UnityEngine.PlayerPrefs", "GetInt", "LastMissionKey_3", -1));

            DateTime now = DateTime.Now;   // the ad award's 5-minute wait counts the whole gap too
            // A gap of 1 h 2 min passes the 5-minute check while 4 minutes does not.
            Assert.True((bool)game.Invoke("GameTimeManager", "TimeCompleteFrom5Min", now, now.AddHours(-1).AddMinutes(-2)));
            Assert.False((bool)game.Invoke("GameTimeManager", "TimeCompleteFrom5Min", now, now.AddMinutes(-4)));
        }

        [Fact]
        public void MissionsComeBackAndRefillFromEachSlotsTable()
        {
            var game = Started();
            game.Do("wait 1");
            var missions = (System.Collections.IList)game.Static("MissionManager", "_CurMissionDatas");
            var tables = (System.Collections.IList)game.Static("MissionManager", "_MissionDatas");
            // MissionData's ID is read through GameSession.Field since the list items are typed
            // only as object.
            Func<int, int> id = i => (int)GameSession.Field(missions[i], "ID");
            // Blank MissionData objects empty all three slots so the restore has to refill each
            // one.
            for (int i = 0; i < 3; i++) missions[i] = Activator.CreateInstance(game.Type("MissionData"));
            game.Invoke("MissionManager", "checkTheMissionLastToContinue");   // the saved keys are row indices: 0, 0, 1
            // Slot 1's row 0 is 2001, slot 2's row 0 is 1001 and slot 3's row 1 is 4002.
            Assert.Equal(new[] { 2001, 1001, 4002 }, new[] { id(0), id(1), id(2) });

            missions[0] = Activator.CreateInstance(game.Type("MissionData"));
            game.Invoke("MissionManager", "NewRandomMission");                 // the emptied club slot gets the club's mission
            Assert.Equal(2001, id(0));

            // The goal table has one row: a draw whose last key was that row keeps it.
            object kept = null;
            // The draw runs on a background thread and the join waits 5 s, so a draw that does not
            // return fails the assertion instead of blocking the test run.
            var draw = new System.Threading.Thread(() => kept = game.Invoke("MissionManager", "randomKey", tables[2], 0)) { IsBackground = true };
            draw.Start();
            Assert.True(draw.Join(5000));
            // 0 is the only row index that table has.
            Assert.Equal(0, kept);
        }

        [Fact]
        public void SavedGameIsTheSameAfterARestart()
        {
            // Its own save directory, so the restart below reads only this test's progress.
            string save = GameSession.NewSaveDir();
            var game = Started(save);
            dynamic levelUp = game.Component("UICanvasNew/LevelUpCanvas", "LevelUpEvent");
            // Four rewards of 500 pay level 2's 2000 exactly, so later gold comes only from the
            // run.
            for (int i = 0; i < 4; i++) levelUp.GetAdAwardCallback();
            // Levels up, picks album 2's first song and goes to the task screen before the run.
            game.Do(Choose + "click UICanvasNew/ChooseCanvas/LevelUpButton\nwait 1.5\nclick UICanvasNew/LevelUpCanvas/LevelUpClub\n" +
                "click UICanvasNew/LevelUpCanvas/BackButton\nwait 1.5\n" + Album2 + "click UICanvasNew/ChooseCanvas/SongList/CDSong_2/Song_1\n" +
                "click UICanvasNew/ChooseCanvas/StartButton\nwait 1.5");
            PlayRun(game, 50);
            // Saved values joined in a fixed order; the default 9 makes a missing mission key show
            // as 9.
            Func<GameSession, string> saved = g => string.Join(" ", Gold(g), g.Invoke("UserData", "getClubLevel"), g.Invoke("UserData", "getCurAlbum"),
                g.Invoke("UserData", "getEachAlbumLastSongForID", 2), g.Invoke("UnityEngine.PlayerPrefs", "GetInt", "isUnlock_101", 0),
                g.Invoke("UnityEngine.PlayerPrefs", "GetInt", "LastMissionKey_1", 9), g.Invoke("UnityEngine.PlayerPrefs", "GetInt", "LastMissionKey_2", 9),
                g.Invoke("UnityEngine.PlayerPrefs", "GetInt", "LastMissionKey_3", 9), g.Invoke("UserData", "getIsMissionBegin"),
                g.Invoke("UserData", "getMaxCombo", 1), g.Invoke("UserData", "getMaxCombo", 3));
            string before = saved(game);
            // Gold is skipped as it depends on the run; the rest reads club level 2, album 2, last
            // song 201, song 101 unlocked, mission keys 1, 0 and -1, and a mission wait begun.
            Assert.StartsWith("2 2 201 1 1 0 -1 1 ", before.Substring(before.IndexOf(' ') + 1));

            // A new session on the same directory is a restart; it must read the same values
            // before any command runs.
            var again = new GameSession(save);
            string shown;
            Assert.Equal(before, saved(again));
            shown = again.Do(Choose + "screen");
            Assert.Contains("Grid/CD_2  [CD_2]", shown);   // album 2 chosen, its list shown
            Assert.Contains("CDSong_2/Song_1", shown);
            shown = again.Do("click UICanvasNew/ChooseCanvas/StartButton\nwait 2.5\nscreen");
            // The task screen's slot texts come back as well, slot 3 still counting down.
            Assert.Contains("Text_1  \"夜店升到3级\\n解锁\"", shown);
            Assert.Contains("Text_3  \"8  Hour", shown);
        }
    }
}
