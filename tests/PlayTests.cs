/*
 * Plays shipped levels through GameThread and checks what the player sees. That spans running,
 * jumping and the following camera, catching and throwing each squidget colour, and choosing a
 * kind. It also covers hearts, drowning, stalagmites, baskets, buttons and doors, winning,
 * falling, restarting and the pause menu. Place moves objects inside GameThread.Run. Catch keeps
 * putting a squidget at the net and pressing S until one of the three net counts rises. Squidget
 * finds the first one of a given colour and state. Throws are mouse drags that all start from
 * (700, 400).
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using SquidgetSnatcher;

namespace SquidgetSnatcher.Tests
{
    /// <summary>
    /// Plays the shipped levels through the running game. The camera keeps the dude at x 570 on
    /// screen once he is past x 5.4, so throws are aimed from there.
    /// </summary>
    public class PlayTests
    {
        /// <summary>
        /// Positions are in world units, which SceneWorld.P2M scales to pixels, as the camera check
        /// shows.
        /// </summary>
        static void Place(PhysicsObject o, float x, float y)
        {
            GameThread.Run(() => o.Position = new Vector2(x, y));
        }

        /// <summary>
        /// Puts the squidget in front of the dude's net and catches it with S.
        /// </summary>
        static void Catch(SceneWorld scene, SquidgetObject squidget)
        {
            // A rise in any of the three counts counts as a catch, so the same helper serves every
            // colour.
            int before = scene.NumYellow + scene.NumRed + scene.NumBlue;
            // Up to 60 tries, one per frame. The squidget is put back at offset (1.2, 0.5) from
            // the dude each time, since it can move away between frames.
            for (int i = 0; i < 60 && scene.NumYellow + scene.NumRed + scene.NumBlue == before; i++)
            {
                Place(squidget, scene.dude.Position.X + 1.2f, scene.dude.Position.Y + 0.5f);
                GameThread.Keys(Keys.S);
                GameThread.Frames(1);
            }
            // Holding no keys for 40 frames lets the catch finish before the count is checked; if
            // all 60 tries failed, this assert fails.
            GameThread.Hold(40);
            Assert.Equal(before + 1, scene.NumYellow + scene.NumRed + scene.NumBlue);
        }

        static SquidgetObject Squidget(SceneWorld scene, SquidgetObject.SquidgetColor color, SquidgetObject.SquidgetState state)
        {
            return scene.squidgetList.FirstOrDefault(s => s.SquidColor == color && s.State == state);
        }

        [Fact]
        public void DudeRunsJumpsAndCameraFollows()
        {
            SceneWorld scene = GameThread.Play(1);
            float x = scene.dude.Position.X;
            GameThread.Hold(30, Keys.D);
            Assert.True(scene.dude.Position.X > x + 2);
            // Camera x must equal the dude's x in pixels minus 560 to 580, matching the fixed
            // screen position of x 570.
            Assert.InRange(scene.cameraPos.X, scene.dude.Position.X * SceneWorld.P2M - 580, scene.dude.Position.X * SceneWorld.P2M - 560);
            x = scene.dude.Position.X;
            GameThread.Hold(30, Keys.A);
            Assert.True(scene.dude.Position.X < x - 1);
            float ground = scene.dude.Position.Y;
            // Holding W for 12 frames lifts the dude more than 1.5 units, since y falls as he
            // rises. After 90 more frames he is back at his starting height to one decimal place.
            GameThread.Hold(12, Keys.W);
            Assert.True(scene.dude.Position.Y < ground - 1.5f);
            GameThread.Frames(90);
            Assert.Equal(ground, scene.dude.Position.Y, 1);
        }

        [Fact]
        public void CaughtYellowThrownAtWallSticksThere()
        {
            SceneWorld scene = GameThread.Play(1);
            // y 9.1 is the standing height these tests place the dude at.
            Place(scene.dude, 12f, 9.1f);
            GameThread.Frames(10);
            Catch(scene, scene.squidgetList[0]);
            Assert.Equal(1, scene.NumYellow);
            // A caught squidget leaves squidgetList and appears again in TRANSFORMED state once
            // thrown.
            Assert.Empty(scene.squidgetList);

            GameThread.Drag(700, 400, 400, 370);
            GameThread.Frames(20);
            Assert.Equal(0, scene.NumYellow);
            SquidgetObject stuck = Squidget(scene, SquidgetObject.SquidgetColor.YELLOW, SquidgetObject.SquidgetState.TRANSFORMED);
            Assert.NotNull(stuck);
            float y = stuck.Position.Y;
            GameThread.Frames(60);
            // Stuck means its height holds to one decimal place over 60 frames and stays above y
            // 9.5, so it has not dropped to the floor.
            Assert.Equal(y, stuck.Position.Y, 1);
            Assert.True(stuck.Position.Y < 9.5f);
            Assert.Empty(scene.contactPointList);
        }

        [Fact]
        public void ThrownRedLandsAsPlatform()
        {
            SceneWorld scene = GameThread.Play(2);
            Place(scene.dude, 8f, 9.1f);
            GameThread.Frames(10);
            Catch(scene, Squidget(scene, SquidgetObject.SquidgetColor.RED, SquidgetObject.SquidgetState.NORMAL));
            // D2 makes kind 2 active, so the drag throws red.
            GameThread.Hold(1, Keys.D2);
            Assert.Equal(2, scene.Active);
            GameThread.Drag(700, 400, 500, 450);
            GameThread.Frames(30);
            Assert.NotNull(Squidget(scene, SquidgetObject.SquidgetColor.RED, SquidgetObject.SquidgetState.TRANSFORMED));
        }

        [Fact]
        public void ThrownBlueFloatsOnWater()
        {
            SceneWorld scene = GameThread.Play(2);
            Place(scene.dude, 16f, 9.1f);
            GameThread.Frames(10);
            Catch(scene, Squidget(scene, SquidgetObject.SquidgetColor.BLUE, SquidgetObject.SquidgetState.NORMAL));
            GameThread.Hold(1, Keys.D3);
            GameThread.Drag(700, 400, 500, 450);
            GameThread.Frames(30);
            SquidgetObject raft = Squidget(scene, SquidgetObject.SquidgetColor.BLUE, SquidgetObject.SquidgetState.TRANSFORMED);
            Assert.NotNull(raft);
            // The raft lands in the span x 18 to 22.5, and its unchanged y over 30 more frames
            // shows it floats rather than sinking.
            Assert.InRange(raft.Position.X, 18f, 22.5f);
            float y = raft.Position.Y;
            GameThread.Frames(30);
            Assert.Equal(y, raft.Position.Y);
        }

        [Fact]
        public void KeysAndInventoryBarSelectSquidgetKind()
        {
            SceneWorld scene = GameThread.Play(1);
            GameThread.Hold(1, Keys.D3);
            Assert.Equal(3, scene.Active);
            GameThread.Hold(1, Keys.D1);
            Assert.Equal(1, scene.Active);
            // (60, 300) on the inventory bar selects kind 2.
            GameThread.Click(60, 300);
            Assert.Equal(2, scene.Active);
        }

        [Fact]
        public void HeartHealsAndIsTaken()
        {
            SceneWorld scene = GameThread.Play(1);
            HeartObject heart = scene.heartList[0];
            // Health is lowered first because a heart is not taken at full health, as RuleTests
            // shows.
            GameThread.Run(() => scene.Health = 2);
            Place(scene.dude, heart.Position.X - 2, 9.1f);
            GameThread.Hold(40, Keys.D);
            Assert.Equal(3, scene.Health);
            Assert.True(heart.Dead);
        }

        [Fact]
        public void WaterDrownsAndDefeatRebuildsLevel()
        {
            SceneWorld scene = GameThread.Play(2);
            // x 18.7 lies over water on level 2. The drowned flag comes first, then Fail, and
            // another 100 frames lets the defeat countdown rebuild level 2 with full health.
            Place(scene.dude, 18.7f, 8f);
            GameThread.Frames(40);
            Assert.True(scene.dude.drowned);
            GameThread.Frames(100);
            Assert.True(scene.Fail);
            Assert.Equal(0, scene.Health);
            GameThread.Frames(100);
            Assert.NotSame(scene, GameThread.Scene);
            Assert.Equal(2, GameEngine.CURRENT_LEVEL);
            Assert.Equal(3, GameThread.Scene.Health);
        }

        [Fact]
        public void ThrownYellowTopplesStalagmite()
        {
            SceneWorld scene = GameThread.Play(3);
            StalagmiteObject stalagmite = scene.stalagList[0];
            Place(scene.dude, 20f, 9.1f);
            GameThread.Frames(10);
            Catch(scene, scene.squidgetList[0]);
            GameThread.Drag(700, 400, 400, 400);
            GameThread.Frames(60);
            // An angle over 0.5 radians shows the stalagmite's body has tipped over.
            Assert.True(Math.Abs(stalagmite.Body.GetAngle()) > 0.5f);
        }

        [Fact]
        public void SquidgetInBasketLiftsDoor()
        {
            SceneWorld scene = GameThread.Play(5);
            BasketObject basket = scene.basketList[0];
            float door = basket.door.Position.Y;
            // The squidget is dropped just above the basket rather than thrown; within 60 frames
            // the basket's door must rise more than one unit.
            Place(scene.squidgetList[0], basket.Position.X, basket.Position.Y - 0.8f);
            GameThread.Frames(60);
            Assert.True(basket.door.Position.Y < door - 1);
        }

        [Fact]
        public void ButtonOpensDoorForItsTime()
        {
            SceneWorld scene = GameThread.Play(4);
            DoorObject door = scene.doorList[0];
            float closed = door.Position.Y;
            Place(scene.dude, 14f, 9.1f);
            // Running right while jumping for 20 frames gets the dude onto the button; after 150
            // frames the door stands 3 units above its closed height.
            GameThread.Hold(20, Keys.D, Keys.W);
            GameThread.Frames(150);
            Assert.Equal(ButtonObject.ButtonState.PRESSED, scene.buttonList[0].state);
            Assert.Equal(closed - 3, scene.doorList[0].Position.Y, 1);
            Place(scene.dude, 10f, 9.1f);
            // Moved away from the button, the dude waits 600 frames, which lets the button's time
            // run out so the door drops back to its closed height.
            GameThread.Frames(600);
            Assert.Equal(ButtonObject.ButtonState.NORMAL, scene.buttonList[0].state);
            Assert.Equal(closed, scene.doorList[0].Position.Y, 1);
        }

        [Fact]
        public void TouchingSignWinsSavesAndBuildsNextLevel()
        {
            SceneWorld scene = GameThread.Play(1);
            Place(scene.dude, 37f, 9.1f);
            GameThread.Hold(40, Keys.D);
            Assert.True(scene.Win);
            // 150 frames matches the victory countdown measured in RuleTests; the save file must
            // then hold at least level 2.
            GameThread.Frames(150);
            Assert.Equal(2, GameEngine.CURRENT_LEVEL);
            Assert.NotSame(scene, GameThread.Scene);
            Assert.True(LevelLoader.LoadGame("gamesave.xml") >= 2);
        }

        [Fact]
        public void FallingOffLosesTheLevel()
        {
            SceneWorld scene = GameThread.Play(1);
            // At x -8 the dude is past the left edge and falls, and Fail is set within 100 frames.
            Place(scene.dude, -8f, 9.1f);
            GameThread.Frames(100);
            Assert.True(scene.Fail);
        }

        [Fact]
        public void RReleasedRebuildsAndNickWins()
        {
            SceneWorld scene = GameThread.Play(3);
            GameThread.Hold(30, Keys.D);
            // Holding R for two frames rebuilds the level, and the new dude is back at x 6 after
            // running right.
            GameThread.Hold(2, Keys.R);
            Assert.NotSame(scene, GameThread.Scene);
            Assert.Equal(6f, GameThread.Scene.dude.Position.X, 1);

            GameThread.Hold(2, Keys.N, Keys.I, Keys.C, Keys.K);
            Assert.True(GameThread.Scene.Win);
            GameThread.Frames(150);
            Assert.Equal(4, GameEngine.CURRENT_LEVEL);
        }

        [Fact]
        public void PauseMenuButtons()
        {
            SceneWorld scene = GameThread.Play(1);
            GameThread.Hold(2, Keys.P);
            Assert.True(GameThread.Game.isPaused);
            // While paused, holding D for 20 frames must leave the dude at his start of x 6.
            GameThread.Keys(Keys.D);
            GameThread.Frames(20);
            Assert.Equal(6f, scene.dude.Position.X, 1);
            GameThread.Keys();

            // Pause screen buttons by position: (460, 215) turns music off and (375, 210) on.
            // (500, 280) opens the controls page and (110, 80) returns to pause. (200, 120)
            // resumes, and (600, 350) quits to the main menu and sets resetGame.
            GameThread.Click(460, 215);
            Assert.False(GameEngine.musicOn);
            GameThread.Click(375, 210);
            Assert.True(GameEngine.musicOn);

            GameThread.Click(500, 280);
            Assert.True(GameThread.Game.isPauseControl);
            Assert.False(GameThread.Game.isPaused);
            GameThread.Click(110, 80);
            Assert.True(GameThread.Game.isPaused);

            GameThread.Click(200, 120);
            Assert.False(GameThread.Game.isPaused);

            GameThread.Hold(2, Keys.P);
            GameThread.Click(600, 350);
            Assert.Equal(GameEngine.GameState.MAIN_MENU, GameEngine.state);
            Assert.True(GameEngine.resetGame);
        }
    }
}
