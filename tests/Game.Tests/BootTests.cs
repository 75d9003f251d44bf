/*
 * Boots the game in a fresh World, adds gold, hires a soldier and adds floors, then quits. A
 * second World is booted on the first one's Prefs to check that the save loads: 1234 gold reads
 * 1.23K, four more floors give B5, and the intro stays hidden.
 */
using EngineHost;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootReachesTheGameAndASecondRunLoadsTheSave()
        {
            var w = new World().Boot();
            Assert.Equal("B1", w.Label("HUD/Floor"));
            Assert.Equal("0", w.Label("HUD/Gold"));
            Assert.True(w.GM.introObj.activeSelf);
            GameData.AddGold(1234);
            w.GM.UIRefresh();
            // A hired soldier and floors to rebuild: their doors must start before the first contacts.
            w.GM.soldierLevList[0] = 1;
            for (int n = 1; n < 5; n++) w.GM.SendMessage("floorMaker", n);
            w.Quit();

            var again = new World(w.Prefs).Boot();
            Assert.Equal("1.23K", again.Label("HUD/Gold"));
            Assert.Equal("B5", again.Label("HUD/Floor"));
            Assert.False(again.GM.introObj.activeSelf);
            Assert.True(again.Errors.Length == 0, string.Join("\n", again.Errors));
        }
    }
}
