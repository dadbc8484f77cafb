using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SquidgetSnatcher;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SquidgetSnatcher.Tests
{
    /// <summary>
    /// Runs the one GameEngine, as Program starts it, on a thread of its own (its window and GL
    /// context belong to that thread). Frame runs one Update and one Draw with a 1/60 s step;
    /// Keys and Mouse set the input that the game reads on the following frames.
    /// </summary>
    public static class GameThread
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly MethodInfo update = typeof(Game).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo draw = typeof(Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        static TimeSpan total;

        public static GameEngine Game { get; private set; }

        static Thread thread;

        static void Start()
        {
            thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
            Run(() =>
            {
                File.Delete("gamesave.xml");
                Game = GameEngine.Instance;
                Game.RunOneFrame();
            });
        }

        public static void Run(Action action)
        {
            lock (work)
            {
                if (thread == null)
                    Start();
            }
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void Frames(int count)
        {
            Run(() =>
            {
                for (int i = 0; i < count; i++)
                {
                    TimeSpan step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
                    total += step;
                    GameTime time = new GameTime(total, step);
                    update.Invoke(Game, new object[] { time });
                    draw.Invoke(Game, new object[] { time });
                }
            });
        }

        /// <summary>
        /// The scene that the game is playing or editing.
        /// </summary>
        public static SceneWorld Scene
        {
            get { return (SceneWorld)typeof(GameEngine).GetField("scene", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game); }
        }

        /// <summary>
        /// Builds a level as the game does when one is chosen on the load map, with no input held.
        /// </summary>
        public static SceneWorld Play(int level)
        {
            Keys();
            Run(() =>
            {
                GameEngine.CURRENT_LEVEL = level;
                GameEngine.state = GameEngine.GameState.NEW_GAME;
                GameEngine.musicOn = true;
                Game.isPaused = false;
                Game.isPauseControl = false;
                GameEngine.resetGame = false;
                GameEngine.justWon = false;
                foreach (string countdown in new[] { "winCountdown", "deathCountdown" })
                    typeof(GameEngine).GetField(countdown, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, 0);
                Game.LevelSelect();
            });
            Frames(30);
            return Scene;
        }

        public static void Keys(params Keys[] keys)
        {
            Run(() => setKeys.Invoke(null, new object[] { new List<Keys>(keys) }));
        }

        /// <summary>
        /// The game reads the real pointer, so this moves it over the window, lets one frame draw
        /// it there (the game hit-tests the position of the last Draw), then presses or releases
        /// the left button through the X server (xdotool).
        /// </summary>
        public static void Mouse(int x, int y, bool pressed)
        {
            Run(() => Microsoft.Xna.Framework.Input.Mouse.SetPosition(x, y));
            Frames(1);
            using (System.Diagnostics.Process xdotool = System.Diagnostics.Process.Start("xdotool", pressed ? "mousedown 1" : "mouseup 1"))
            {
                xdotool.WaitForExit();
            }
            // SDL reads the button state again only after the pointer has been warped.
            Run(() => Microsoft.Xna.Framework.Input.Mouse.SetPosition(x, y));
        }

        /// <summary>
        /// A click as the game takes it: pressed over one frame, acted on at the release.
        /// </summary>
        public static void Click(int x, int y)
        {
            Mouse(x, y, true);
            Frames(1);
            Mouse(x, y, false);
            Frames(1);
        }

        /// <summary>
        /// Holds the keys for a number of frames, then lets them go for one.
        /// </summary>
        public static void Hold(int frames, params Keys[] keys)
        {
            Keys(keys);
            Frames(frames);
            Keys();
            Frames(1);
        }

        /// <summary>
        /// A mouse drag from one point to another and a release, as the dude's throw is aimed.
        /// </summary>
        public static void Drag(int x1, int y1, int x2, int y2)
        {
            Mouse(x1, y1, true);
            Frames(3);
            Mouse(x2, y2, true);
            Frames(5);
            Mouse(x2, y2, false);
            Frames(30);
        }
    }
}
