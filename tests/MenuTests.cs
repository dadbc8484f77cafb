/*
 * Drives the menu screens of the running game through GameThread and checks the GameEngine state
 * reached after each click or key. It covers the main menu, the intro, the level map, the controls
 * and squidget screens, the credits after the last level, and the save file written at start. Most
 * tests begin with ToMainMenu, which clears held keys and resets state and level, so each starts
 * from the same menu. Two tests instead launch the built executable as a separate process and
 * drive its window with xdotool. They pass only if that process exits within ten seconds.
 */
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Xunit;
using SquidgetSnatcher;

namespace SquidgetSnatcher.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Clears held keys, sets the menu state and level one inside GameThread.Run, then lets one
        /// frame pass so the menu is current before the test clicks on it.
        /// </summary>
        static void ToMainMenu()
        {
            GameThread.Keys();
            GameThread.Run(() =>
            {
                GameEngine.state = GameEngine.GameState.MAIN_MENU;
                // Level one matters to the Play button: at this level it opens the intro, while at
                // level 3 it goes straight to NEW_GAME.
                GameEngine.CURRENT_LEVEL = 1;
            });
            GameThread.Frames(1);
        }

        [Fact]
        public void StartOpensMainMenuAndCreatesSave()
        {
            GameThread.Frames(1);
            Assert.True(File.Exists("gamesave.xml"));
            // The level read back from the file on disk must match the engine's in-memory
            // SAVED_LEVEL.
            Assert.Equal(GameEngine.SAVED_LEVEL, LevelLoader.LoadGame("gamesave.xml"));
            ToMainMenu();
            Assert.Equal(GameEngine.GameState.MAIN_MENU, GameEngine.state);
        }

        [Fact]
        public void PlayAtLevelOneRunsIntroThatSSkips()
        {
            ToMainMenu();
            // (700, 250) is where these tests click Play on the main menu.
            GameThread.Click(700, 250);
            Assert.Equal(GameEngine.GameState.INTRO, GameEngine.state);
            GameThread.Frames(10);
            Assert.Equal(1, GameThread.Game.introScreen);
            // After ten frames the intro is still on its first screen; holding S for one frame
            // skips the rest and starts level one in PLAY mode with the dude built.
            GameThread.Hold(1, Keys.S);
            Assert.Equal(GameEngine.GameState.NEW_GAME, GameEngine.state);
            Assert.Equal(SceneWorld.GameMode.PLAY, GameThread.Scene.gameMode);
            Assert.NotNull(GameThread.Scene.dude);
        }

        [Fact]
        public void TimedIntroEndsOnTheClicksOfItsLastScreens()
        {
            ToMainMenu();
            GameThread.Click(700, 250);
            // By 2700 frames the timed screens have reached 18. A click at (500, 300) leaves
            // screen 18 in place and only (870, 510) moves on to 19. On 19 the same (500, 300)
            // click starts level one.
            GameThread.Frames(2700);
            Assert.Equal(18, GameThread.Game.introScreen);
            GameThread.Click(500, 300);
            Assert.Equal(18, GameThread.Game.introScreen);
            GameThread.Click(870, 510);
            Assert.Equal(19, GameThread.Game.introScreen);
            GameThread.Click(500, 300);
            Assert.Equal(GameEngine.GameState.NEW_GAME, GameEngine.state);
            Assert.Equal(1, GameEngine.CURRENT_LEVEL);
        }

        [Fact]
        public void PlayAtLaterLevelGoesStraightToIt()
        {
            ToMainMenu();
            // With the current level set above one, the Play click skips the intro and starts that
            // level.
            GameThread.Run(() => GameEngine.CURRENT_LEVEL = 3);
            GameThread.Click(700, 250);
            GameThread.Frames(1);
            Assert.Equal(GameEngine.GameState.NEW_GAME, GameEngine.state);
            Assert.Equal(3, GameEngine.CURRENT_LEVEL);
        }

        [Fact]
        public void LoadMapPlaysTheClickedLevelAndBackReturns()
        {
            ToMainMenu();
            // (750, 320) opens the level map, which puts the engine in LOAD state.
            GameThread.Click(750, 320);
            Assert.Equal(GameEngine.GameState.LOAD, GameEngine.state);
            // Hovering without a click over the first icon for two frames highlights it, while the
            // icon one past the saved level stays blank.
            GameThread.Mouse(80, 480, false);
            GameThread.Frames(2);
            Assert.Same(Sprites.load_highlighted, GameThread.Game.GetLoadButton(1));
            Assert.Same(Sprites.load_blank, GameThread.Game.GetLoadButton(GameEngine.SAVED_LEVEL + 1));
            // (50, 10) is the back button on these sub-screens, the same click the Theory below
            // uses.
            GameThread.Click(50, 10);
            Assert.Equal(GameEngine.GameState.MAIN_MENU, GameEngine.state);

            GameThread.Click(750, 320);
            // (150, 450) picks level 2 on the map.
            GameThread.Click(150, 450);
            Assert.Equal(GameEngine.GameState.NEW_GAME, GameEngine.state);
            Assert.Equal(2, GameEngine.CURRENT_LEVEL);

            // Icon 17 is the one drawn and highlighted at x 770-820, y 120-160.
            ToMainMenu();
            GameThread.Click(750, 320);
            GameThread.Click(795, 140);
            Assert.Equal(17, GameEngine.CURRENT_LEVEL);
        }

        [Fact]
        public void LevelFilesListInOrderAndEveryLevelBuilds()
        {
            GameThread.Frames(1);
            Assert.Equal(20, GameEngine.LEVELS.Length);
            Assert.EndsWith("level10_ICICLE.xml", GameEngine.LEVELS[10]);
            for (int level = 1; level < GameEngine.LEVELS.Length; level++)
            {
                SceneWorld scene = GameThread.Play(level);
                Assert.NotNull(scene.dude);
                Assert.False(scene.Fail);
            }
            Assert.Equal(SceneWorld.WorldType.LAVA, GameThread.Scene.type);
        }

        /// <summary>
        /// Each row gives a main-menu button position and the screen it should open; both screens
        /// return to the menu with the same back click.
        /// </summary>
        [Theory]
        [InlineData(700, 400, GameEngine.GameState.CONTROLS)]
        [InlineData(200, 530, GameEngine.GameState.MEETSQUIDGETS)]
        public void ControlsAndMeetTheSquidgetsOpenAndBackReturns(int x, int y, GameEngine.GameState screen)
        {
            ToMainMenu();
            GameThread.Click(x, y);
            Assert.Equal(screen, GameEngine.state);
            GameThread.Click(50, 10);
            Assert.Equal(GameEngine.GameState.MAIN_MENU, GameEngine.state);
        }

        [Fact]
        public void WinningTheLastLevelRunsCreditsThenBackToLevelOne()
        {
            // Holding N, I, C, K together for two frames wins the level at once. On the last level
            // that leads to CREDITS with the current level reset to 1.
            GameThread.Play(19);
            GameThread.Hold(2, Keys.N, Keys.I, Keys.C, Keys.K);
            Assert.Equal(GameEngine.GameState.CREDITS, GameEngine.state);
            Assert.Equal(1, GameEngine.CURRENT_LEVEL);
            // 950 frames takes the credits to their eighth screen, where a click at (500, 300)
            // returns to the menu. Play then opens the intro again because the level is back at
            // one.
            GameThread.Frames(950);
            Assert.Equal(8, GameThread.Game.endScreen);
            GameThread.Click(500, 300);
            Assert.Equal(GameEngine.GameState.MAIN_MENU, GameEngine.state);
            GameThread.Click(700, 250);
            Assert.Equal(GameEngine.GameState.INTRO, GameEngine.state);
        }

        /// <summary>
        /// Starts the built game in a process of its own, as the README does, and returns it once
        /// its window is up.
        /// </summary>
        static Process StartGame(string args, out string window)
        {
            // With UseShellExecute off the file runs directly, so game.Id is the game's own
            // process id, which xdotool then searches for.
            Process game = Process.Start(new ProcessStartInfo("./SquidgetSnatcher", args) { UseShellExecute = false });
            // With --sync, xdotool search waits until a visible window of that pid exists, so the
            // first line it prints is the window id.
            Process search = Process.Start(new ProcessStartInfo("xdotool", "search --sync --onlyvisible --pid " + game.Id) { RedirectStandardOutput = true });
            window = search.StandardOutput.ReadLine();
            search.WaitForExit();
            // The two-second sleep keeps input from being sent before the game has its menu up.
            System.Threading.Thread.Sleep(2000);
            return game;
        }

        /// <summary>
        /// Runs one xdotool command to completion, then pauses 300 ms so consecutive inputs are
        /// spaced apart in time.
        /// </summary>
        static void XDo(string args)
        {
            Process.Start("xdotool", args).WaitForExit();
            System.Threading.Thread.Sleep(300);
        }

        [Fact]
        public void ExitClosesTheGame()
        {
            string window;
            using (Process game = StartGame("", out window))
            {
                // (750, 500) is where this test clicks Exit on the main menu; press and release
                // are sent as separate commands.
                XDo("mousemove --window " + window + " 750 500");
                XDo("mousedown 1");
                XDo("mouseup 1");
                // WaitForExit returns false if the game is still running after ten seconds,
                // failing the test.
                Assert.True(game.WaitForExit(10000));
            }
        }

        [Fact]
        public void EditorArgumentOpensEditorAndPauseQuitCloses()
        {
            string window;
            using (Process game = StartGame("editor", out window))
            {
                // With the editor argument the game opens its editor; p pauses it and (760, 420)
                // is the quit button on that pause screen.
                XDo("mousemove --window " + window + " 500 300");
                XDo("keydown p");
                XDo("keyup p");
                XDo("mousemove --window " + window + " 760 420");
                XDo("mousedown 1");
                XDo("mouseup 1");
                Assert.True(game.WaitForExit(10000));
            }
        }
    }
}
