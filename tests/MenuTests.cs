using System.IO;
using Xunit;
using SquidgetSnatcher;

namespace SquidgetSnatcher.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOpensMainMenuAndCreatesSave()
        {
            GameThread.Frames(1);
            Assert.Equal(GameEngine.GameState.MAIN_MENU, GameEngine.state);
            Assert.True(File.Exists("gamesave.xml"));
            Assert.Equal(GameEngine.SAVED_LEVEL, LevelLoader.LoadGame("gamesave.xml"));
        }

        [Fact]
        public void ControlsScreenOpensAndBackReturns()
        {
            GameThread.Click(700, 400);
            Assert.Equal(GameEngine.GameState.CONTROLS, GameEngine.state);
            GameThread.Click(50, 10);
            Assert.Equal(GameEngine.GameState.MAIN_MENU, GameEngine.state);
        }
    }
}
