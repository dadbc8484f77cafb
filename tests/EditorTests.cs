/*
 * Each test drives the one shared game through GameThread with clicks, held keys and whole frames,
 * then reads the scene's lists and fields to check what the editor did. StartEditor puts the game
 * into editor state and returns the edit scene, so every test begins from that scene. Clicks use
 * screen pixels. Object positions are in physics units, so a test that clicks an object turns its
 * position into pixels with P2M and the camera position. The last two tests write level files to
 * disk and check them or load them back.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using SquidgetSnatcher;

namespace SquidgetSnatcher.Tests
{
    /// <summary>
    /// Drives the level editor as `SquidgetSnatcher editor` starts it. Palette slots sit at x 75,
    /// y 80, 160, 250 and 330; y 420 is the fake-dirt slot and y 500 the bottom slot (destroy on the
    /// home pane, back on the others).
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Returns the scene after the game has been switched into editor state and has run two
        /// frames on it.
        /// </summary>
        static SceneWorld StartEditor()
        {
            // Called with no keys, this releases every key. Input held by an earlier test on the
            // shared game would otherwise carry into this one.
            GameThread.Keys();
            // The state fields are set inside Run, on the game's own thread, between frames.
            GameThread.Run(() =>
            {
                GameEngine.state = GameEngine.GameState.EDITOR;
                GameThread.Game.firstEdit = true;
                GameThread.Game.isPaused = false;
                GameThread.Game.isPauseControl = false;
            });
            // Two frames let the game act on the new state before the scene is read.
            GameThread.Frames(2);
            return GameThread.Scene;
        }

        [Fact]
        public void EditorBuildsEditSceneOnLevelTen()
        {
            SceneWorld scene = StartEditor();
            Assert.Equal(SceneWorld.GameMode.EDIT, scene.gameMode);
            // The editor is expected to leave the current level at 11.
            Assert.Equal(11, GameEngine.CURRENT_LEVEL);
            // The starting edit scene holds exactly one stalagmite, so the placement further down
            // expects two.
            Assert.Single(scene.stalagList);
            Assert.Equal(EditorController.BarPane.HOME, scene.editor.pane);
        }

        [Fact]
        public void PalettePlacesCharactersBlocksAndObjects()
        {
            SceneWorld scene = StartEditor();
            int squidgets = scene.squidgetList.Count;
            GameThread.Click(75, 80);
            Assert.Equal(EditorController.BarPane.CHARS, scene.editor.pane);
            GameThread.Click(75, 160);
            GameThread.Click(500, 300);
            Assert.Equal(squidgets + 1, scene.squidgetList.Count);
            GameThread.Click(75, 80);
            GameThread.Click(400, 200);
            // Precision 1 rounds both values to one decimal place, so any X from 7.95 to just
            // under 8.05 passes.
            Assert.Equal(8f, scene.dude.Position.X, 1);

            GameThread.Click(75, 500);
            GameThread.Click(75, 160);
            Assert.Equal(EditorController.BarPane.BLOCKS, scene.editor.pane);
            GameThread.Click(75, 80);
            // Two held frames of Right, then one released frame, are expected to leave the chosen
            // platform at size 3.
            GameThread.Hold(2, Keys.Right);
            GameThread.Click(600, 200);
            Assert.Equal(3, scene.platformList.Last().size);
            GameThread.Click(75, 160);
            GameThread.Hold(2, Keys.Down);
            GameThread.Click(600, 100);
            Assert.Equal(2, scene.dirtList.Last().rows);
            GameThread.Click(75, 330);
            GameThread.Click(800, 300);
            // One sign already exists, so a single placement makes two.
            Assert.Equal(2, scene.signList.Count);

            GameThread.Click(75, 500);
            GameThread.Click(75, 250);
            Assert.Equal(EditorController.BarPane.OBJECTS, scene.editor.pane);
            GameThread.Click(75, 80);
            GameThread.Click(400, 150);
            // Two clicks after the basket slot leave a single basket.
            GameThread.Click(500, 150);
            Assert.Single(scene.basketList);
            GameThread.Click(75, 250);
            GameThread.Click(400, 250);
            // The two placements after choosing this slot leave one button and two doors.
            GameThread.Click(500, 250);
            Assert.Single(scene.buttonList);
            Assert.Equal(2, scene.doorList.Count);
            GameThread.Click(75, 160);
            GameThread.Click(300, 100);
            Assert.Equal(2, scene.stalagList.Count);
            GameThread.Click(75, 330);
            GameThread.Click(350, 100);
            Assert.Equal(2, scene.heartList.Count);

            GameThread.Click(75, 500);
            GameThread.Click(75, 420);
            GameThread.Click(700, 100);
            Assert.Single(scene.fakeDirtList);

            // Fake dirt picked up, then a platform chosen in its place and put down.
            int platforms = scene.platformList.Count;
            GameThread.Click(75, 420);
            GameThread.Click(75, 160);
            GameThread.Click(75, 80);
            GameThread.Click(600, 300);
            Assert.Equal(platforms + 1, scene.platformList.Count);
            // The fake-dirt count is still one, so the piece that was picked up was dropped
            // without being placed again.
            Assert.Single(scene.fakeDirtList);
        }

        [Fact]
        public void WorldTypePaneChangesTheWorld()
        {
            SceneWorld scene = StartEditor();
            GameThread.Click(75, 330);
            Assert.Equal(EditorController.BarPane.WORLD_TYPES, scene.editor.pane);
            GameThread.Click(75, 250);
            Assert.Equal(SceneWorld.WorldType.CAVE, scene.type);
            Assert.Same(Sprites.caveBlock, scene.block);
        }

        [Fact]
        public void DestroyModeDeletesClickedObject()
        {
            SceneWorld scene = StartEditor();
            HeartObject heart = scene.heartList[0];
            // World to screen: physics position times P2M, minus the camera position. The next
            // step inverts this to move the heart.
            Vector2 onScreen = heart.Position * SceneWorld.P2M - scene.cameraPos;
            Vector2 home = heart.Position;
            GameThread.Click(75, 500);
            Assert.Equal(EditorController.EditState.DESTROY, scene.editor.state);

            // A click on the sidebar leaves destroy mode and spares what lies under it.
            GameThread.Run(() => heart.Position = (scene.cameraPos + new Vector2(75, 80)) / SceneWorld.P2M);
            GameThread.Click(75, 80);
            Assert.Equal(EditorController.EditState.NORMAL, scene.editor.state);
            Assert.Single(scene.heartList);
            // The heart goes back to where it was, so onScreen still points at it.
            GameThread.Run(() => heart.Position = home);
            // The (75, 80) click opened the CHARS pane, where the bottom slot is back. This first
            // click returns to home, and the second enters destroy mode again.
            GameThread.Click(75, 500);
            GameThread.Click(75, 500);

            GameThread.Click((int)onScreen.X, (int)onScreen.Y);
            Assert.Empty(scene.heartList);
        }

        [Fact]
        public void WasdMovesTheCamera()
        {
            SceneWorld scene = StartEditor();
            Vector2 camera = scene.cameraPos;
            GameThread.Hold(10, Keys.D);
            // The ten held frames move the camera 100 pixels, 10 per frame. The released frame
            // adds nothing.
            Assert.Equal(camera.X + 100, scene.cameraPos.X);
            GameThread.Hold(10, Keys.W);
            Assert.Equal(camera.Y - 100, scene.cameraPos.Y);
        }

        [Fact]
        public void PlaytestCreatesAndDeletesThenKReturnsToEditing()
        {
            SceneWorld scene = StartEditor();
            GameThread.Hold(1, Keys.M);
            Assert.Equal(SceneWorld.GameMode.PLAYTEST, scene.gameMode);
            // Thirty frames at 1/60 s each, half a second of playtest, for the dude to settle at Y
            // ≈ 9.2.
            GameThread.Frames(30);
            Assert.Equal(9.2f, scene.dude.Position.Y, 1);

            GameThread.Hold(1, Keys.C);
            Assert.Equal(SceneWorld.EditorMode.CREATE, scene.editorMode);
            // U is expected to make the next placed squidget red.
            GameThread.Hold(1, Keys.U);
            int squidgets = scene.squidgetList.Count;
            GameThread.Click(600, 300);
            Assert.Equal(squidgets + 1, scene.squidgetList.Count);
            SquidgetObject red = scene.squidgetList.Last();
            Assert.Equal(SquidgetObject.SquidgetColor.RED, red.SquidColor);

            GameThread.Hold(1, Keys.X);
            Assert.Equal(SceneWorld.EditorMode.DELETE, scene.editorMode);
            // The squidget's screen point is worked out just before the click, since it may have
            // moved since it was created.
            Vector2 onScreen = red.Position * SceneWorld.P2M - scene.cameraPos;
            GameThread.Click((int)onScreen.X, (int)onScreen.Y);
            Assert.DoesNotContain(red, scene.squidgetList);

            GameThread.Hold(1, Keys.Z);
            Assert.Equal(SceneWorld.EditorMode.NONE, scene.editorMode);
            GameThread.Hold(1, Keys.K);
            Assert.Equal(SceneWorld.GameMode.EDIT, scene.gameMode);
        }

        [Fact]
        public void KeyZeroSavesTheSceneToLevelTenFile()
        {
            string saved = Path.Combine("Content", "Levels", "level10_ICICLE.xml");
            // The file is removed first, so its existence afterwards comes only from this test.
            // File.Delete does nothing when the file is absent.
            File.Delete(saved);
            GameThread.Play(1);
            GameThread.Hold(1, Keys.D0);
            // Pressing 0 while playing level 1 must not write the file.
            Assert.False(File.Exists(saved));
            SceneWorld scene = StartEditor();
            GameThread.Hold(1, Keys.D0);
            Assert.True(File.Exists(saved));
            Assert.Contains("<sign>", File.ReadAllText(saved));
        }

        [Fact]
        public void SavedLevelLoadsBackIntoTheSameObjects()
        {
            // One scene holding every kind of element: levels 2, 4, 5 and 6 loaded together,
            // saved and loaded where the decimal separator is a comma.
            SceneWorld scene = GameThread.Play(2);
            string shipped = GameEngine.LEVELS[2];
            // The caller's culture is kept so the finally block can restore it.
            CultureInfo culture = CultureInfo.CurrentCulture;
            SceneWorld loaded;
            try
            {
                GameThread.Run(() =>
                {
                    // CurrentCulture belongs to a single thread, so it is set on the game thread,
                    // where the loader and saver run.
                    CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                    // These loads add to the scene that already holds level 2, so its lists gather
                    // elements from every loaded level.
                    foreach (int level in new[] { 4, 5, 6, 10 })
                        LevelLoader.LoadLevel(GameEngine.LEVELS[level], scene);
                    LevelSaver.SaveLevel("roundtrip.xml", scene);
                });
                // With de-DE using a comma as decimal separator, a file without commas shows that
                // numbers were written in a culture-independent form.
                Assert.DoesNotContain(",", File.ReadAllText("roundtrip.xml"));
                // Play(2) now loads the saved file. The finally block puts the shipped path back
                // even if a step throws.
                GameEngine.LEVELS[2] = "roundtrip.xml";
                loaded = GameThread.Play(2);
            }
            finally
            {
                GameEngine.LEVELS[2] = shipped;
                GameThread.Run(() => CultureInfo.CurrentCulture = culture);
            }
            // These sequence comparisons hold only if loading keeps the order in which elements
            // were saved.
            Assert.Equal(scene.platformList.Select(p => p.gridPos), loaded.platformList.Select(p => p.gridPos));
            Assert.Equal(scene.waterList.Select(w => w.size), loaded.waterList.Select(w => w.size));
            Assert.Equal(scene.dirtList.Select(d => d.gridPos), loaded.dirtList.Select(d => d.gridPos));
            Assert.Equal(scene.fakeDirtList.Select(d => d.cols), loaded.fakeDirtList.Select(d => d.cols));
            Assert.Equal(scene.squidgetList.Select(s => s.SquidColor), loaded.squidgetList.Select(s => s.SquidColor));
            Assert.Equal(scene.signList.Count, loaded.signList.Count);
            Assert.Equal(scene.basketList.Count, loaded.basketList.Count);
            Assert.Equal(scene.buttonList.Select(b => b.timer), loaded.buttonList.Select(b => b.timer));
            Assert.Equal(scene.doorList.Count, loaded.doorList.Count);
            Assert.Equal(scene.stalagList.Count, loaded.stalagList.Count);
            Assert.Equal(scene.heartList.Count, loaded.heartList.Count);
            // Positions are compared to two decimal places, since they pass through text on the
            // way to the file and back.
            Assert.Equal(scene.signList[0].Position.X, loaded.signList[0].Position.X, 2);
            Assert.Equal(scene.basketList[0].Position.X, loaded.basketList[0].Position.X, 2);
        }
    }
}
