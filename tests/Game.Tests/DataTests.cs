using System.Collections.Generic;
using System.Globalization;
using Xunit;

namespace Game.Tests
{
    /// <summary>The data rules the game's tables rest on (LoadCSV, GameConfig) and the shipped tables they read.</summary>
    public class DataTests
    {
        [Fact]
        public void CsvReaderDropsNoiseAndDoublesEachField()
        {
            // Worked example: the BOM, the "#" line and the blank line go, leaving two rows, and
            // 7,"30,40" becomes 7, 7, 30,40, 30,40, so index 2 holds the quoted field whole.
            var rows = (List<List<string>>)new GameSession().Invoke("LoadCSV", "readcsv", "\uFEFFLine,Level\r\n# note\r\n\r\n7,\"30,40\"\r\n");
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { "Line", "Line", "Level", "Level" }, rows[0]);
            Assert.Equal("30,40", rows[1][2]);
        }

        [Fact]
        public void LevelTableReadsDecimalPointsUnderADecimalCommaCulture()
        {
            var game = new GameSession();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE, culture-aware float parsing takes "2.5" as 25, so 2.5f below shows that
            // the table read ignores the current culture. The finally restores the culture for the
            // tests that follow.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                object grid = game.Invoke("LoadCSV", "getDirectory", game.Invoke("LoadCSV", "readcsv", "Level,ShallowSpeed\n9,2.5\n"));
                game.Invoke("LoadCSV", "QueueMissionReadAndSave", grid);
            }
            finally { CultureInfo.CurrentCulture = culture; }
            var levels = (System.Collections.IList)game.Static("GameConfig", "_LevelDatas");
            // The row read last is appended at the end of the level list.
            Assert.Equal(9, GameSession.Field(levels[levels.Count - 1], "curLevel"));
            Assert.Equal(2.5f, GameSession.Field(levels[levels.Count - 1], "ShallowSpeed"));
        }

        [Fact]
        public void ShippedTablesLoadAtStart()
        {
            var game = new GameSession();
            game.Do("wait 0.1");
            Assert.Equal(40, ((System.Collections.IList)game.Static("GameConfig", "_BaseEndlessDatas")).Count);
            Assert.Equal(5, ((System.Collections.IList)game.Static("GameConfig", "_EndlessLevels")).Count);
            Assert.Equal(11, ((System.Collections.IList)game.Static("GameConfig", "_BossSongIDAndEachLevels")).Count);
            Assert.NotNull(game.Invoke("GameConfig", "getTheSongLevelDataFromSongID", 102));
            Assert.Equal(10f, game.Invoke("GameConfig", "getBossStartSpeed", 204));
        }
    }
}
