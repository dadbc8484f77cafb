/*
 * Checks single rules directly rather than by playing through them. A GameContactFilter is built
 * around the scene's dude and a death list, and ShouldCollide is asked about pairs of objects made
 * on the spot. Other tests set health or net counts inside GameThread.Run, then count frames to
 * measure the defeat and victory countdowns. FramesUntilRebuilt detects a rebuild by
 * GameThread.Scene becoming a different object and gives up after 1000 frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using SquidgetSnatcher;

namespace SquidgetSnatcher.Tests
{
    /// <summary>
    /// The rules that play rests on: the contact filter's cases, catching limits, health and its
    /// cooldowns, and the victory and defeat countdowns.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Passes each body's shape list. Several asserts swap the pair to show that the filter
        /// gives the same answer from either side.
        /// </summary>
        static bool Collide(GameContactFilter filter, PhysicsObject a, PhysicsObject b)
        {
            return filter.ShouldCollide(a.Body.GetShapeList(), b.Body.GetShapeList());
        }

        static SquidgetObject NewSquidget(SceneWorld scene, SquidgetObject.SquidgetState state, Vector2 pixels)
        {
            // Every test squidget is yellow and gets a ground sensor of its own from the scene;
            // its position is given in pixels.
            return new SquidgetObject(scene.World, state, SquidgetObject.SquidgetColor.YELLOW, pixels, 1, 2, true, scene.getUniqueGroundSensor(), scene);
        }

        [Fact]
        public void ContactFilterCases()
        {
            SceneWorld scene = GameThread.Play(1);
            // Everything runs in one GameThread.Run call, so no frame passes between setting a
            // position or velocity and asking the filter.
            GameThread.Run(() =>
            {
                List<PhysicsObject> death = new List<PhysicsObject>();
                GameContactFilter filter = new GameContactFilter(scene.dude, scene, death);
                DudeObject dude = scene.dude;
                SquidgetObject normal = NewSquidget(scene, SquidgetObject.SquidgetState.NORMAL, new Vector2(500, 300));
                SquidgetObject other = NewSquidget(scene, SquidgetObject.SquidgetState.NORMAL, new Vector2(560, 300));
                SquidgetObject thrown = NewSquidget(scene, SquidgetObject.SquidgetState.THROWN, new Vector2(620, 300));

                // squidgets pass through each other unless one is not NORMAL
                Assert.False(Collide(filter, normal, other));
                Assert.True(Collide(filter, normal, thrown));
                // the dude meets NORMAL squidgets but not thrown ones, from either side
                Assert.True(Collide(filter, dude, normal));
                Assert.False(Collide(filter, thrown, dude));

                // platforms: passed through while rising or from below, landed on from above
                PlatformObject platform = new PlatformObject(scene.World, new Vector2(2, 12), 2, scene);
                // 1.5 units above the platform, the dude passes through while moving up (negative
                // y) and lands while falling; at 0.5 above he passes through again.
                dude.Position = new Vector2(3, platform.Position.Y - 1.5f);
                dude.Body.SetLinearVelocity(new Box2DX.Common.Vec2(0, -5));
                Assert.False(Collide(filter, dude, platform));
                dude.Body.SetLinearVelocity(new Box2DX.Common.Vec2(0, 5));
                Assert.True(Collide(filter, dude, platform));
                dude.Position = new Vector2(3, platform.Position.Y - 0.5f);
                Assert.False(Collide(filter, dude, platform));

                // doors block only within one unit of their centre
                DoorObject door = new DoorObject(scene, scene.World, (ButtonObject)null, new Vector2(300, 200));
                // 0.9 units from the door's centre collides, 1.5 does not.
                dude.Position = new Vector2(door.Position.X - 0.9f, door.Position.Y);
                Assert.True(Collide(filter, door, dude));
                dude.Position = new Vector2(door.Position.X - 1.5f, door.Position.Y);
                Assert.False(Collide(filter, door, dude));

                // a drowned object meets nothing
                normal.drowned = true;
                Assert.False(Collide(filter, dude, normal));
            });
        }

        [Fact]
        public void HeartIsTakenOnlyBelowFullHealthAndOffCooldown()
        {
            SceneWorld scene = GameThread.Play(1);
            GameThread.Run(() =>
            {
                List<PhysicsObject> death = new List<PhysicsObject>();
                GameContactFilter filter = new GameContactFilter(scene.dude, scene, death);
                HeartObject first = new HeartObject(scene, scene.World, new Vector2(500, 300));
                HeartObject second = new HeartObject(scene, scene.World, new Vector2(600, 300));

                // At full health of 3, the heart is neither taken nor collided with.
                Assert.False(Collide(filter, scene.dude, first));
                Assert.False(first.Dead);
                Assert.Equal(3, scene.Health);

                scene.Health = 1;
                // At health 1 the heart is taken and health rises by one. The gain cooldown starts
                // at its full value, and the heart goes into the death list. The filter returns
                // false either way.
                Assert.False(Collide(filter, first, scene.dude));
                Assert.True(first.Dead);
                Assert.Equal(2, scene.Health);
                Assert.Equal(SceneWorld.HEALTH_GAIN_COOLDOWN, scene.healthGainCooldown);

                // While the cooldown runs, a second heart is not taken even though health is still
                // below 3.
                Collide(filter, scene.dude, second);
                Assert.False(second.Dead);
                Assert.Equal(new PhysicsObject[] { first }, death);
            });
            // After exactly HEALTH_GAIN_COOLDOWN frames the cooldown has counted down to zero.
            GameThread.Frames(SceneWorld.HEALTH_GAIN_COOLDOWN);
            Assert.Equal(0, scene.healthGainCooldown);
        }

        [Fact]
        public void FullNetHurtsInsteadOfCatching()
        {
            SceneWorld scene = GameThread.Play(1);
            SquidgetObject squidget = scene.squidgetList[0];
            // Three yellow squidgets already in the net make it full.
            GameThread.Run(() => scene.NumYellow = 3);
            // Thirty frames of S with the squidget at the net: it is not caught and stays in the
            // list, and health drops only once because ApplyHealthCooldown is on after the first
            // hit.
            for (int i = 0; i < 30; i++)
            {
                GameThread.Run(() => squidget.Position = scene.dude.Position + new Vector2(1.2f, 0.5f));
                GameThread.Keys(Keys.S);
                GameThread.Frames(1);
            }
            GameThread.Keys();
            Assert.Equal(3, scene.NumYellow);
            Assert.Contains(squidget, scene.squidgetList);
            Assert.Equal(2, scene.Health);
            Assert.True(scene.dude.ApplyHealthCooldown);
        }

        [Fact]
        public void TouchingSquidgetHurtsOncePerCooldown()
        {
            SceneWorld scene = GameThread.Play(3);
            SquidgetObject squidget = scene.squidgetList[0];
            // Placed just left of the squidget and running into it for 60 frames, the dude is hurt
            // once, from 3 to 2.
            GameThread.Run(() => scene.dude.Position = squidget.Position + new Vector2(-1.5f, -0.6f));
            GameThread.Hold(60, Keys.D);
            Assert.Equal(2, scene.Health);
            Assert.True(scene.dude.ApplyHealthCooldown);
        }

        static int FramesUntilRebuilt()
        {
            SceneWorld scene = GameThread.Scene;
            int frames = 0;
            while (GameThread.Scene == scene && frames < 1000)
            {
                GameThread.Frames(1);
                frames++;
            }
            return frames;
        }

        [Fact]
        public void DefeatScreenLastsItsCountdownThenSameLevel()
        {
            SceneWorld scene = GameThread.Play(2);
            GameThread.Run(() => scene.Health = 0);
            // Health 0 means defeat; the rebuild comes on frame 101 and builds the same level 2
            // again.
            Assert.Equal(101, FramesUntilRebuilt());
            Assert.True(scene.Fail);
            Assert.Equal(2, GameEngine.CURRENT_LEVEL);
        }

        [Fact]
        public void VictoryScreenLastsItsCountdownThenNextLevel()
        {
            SceneWorld scene = GameThread.Play(2);
            // One frame of N, I, C, K wins, and 150 frames later level 3 is built.
            GameThread.Keys(Keys.N, Keys.I, Keys.C, Keys.K);
            GameThread.Frames(1);
            GameThread.Keys();
            Assert.True(scene.Win);
            Assert.Equal(150, FramesUntilRebuilt());
            Assert.Equal(3, GameEngine.CURRENT_LEVEL);
        }
    }
}
