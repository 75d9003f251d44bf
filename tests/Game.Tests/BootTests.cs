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
            w.Quit();

            var again = new World(w.Prefs).Boot();
            Assert.Equal("1.23K", again.Label("HUD/Gold"));
            Assert.False(again.GM.introObj.activeSelf);
            Assert.Empty(again.Errors);
        }
    }
}
