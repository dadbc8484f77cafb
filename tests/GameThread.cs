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

        public static void Keys(params Keys[] keys)
        {
            Run(() => setKeys.Invoke(null, new object[] { new List<Keys>(keys) }));
        }

        /// <summary>
        /// The game reads the real pointer, so this moves it over the window and presses or
        /// releases its left button through the X server (xdotool).
        /// </summary>
        public static void Mouse(int x, int y, bool pressed)
        {
            Run(() => Microsoft.Xna.Framework.Input.Mouse.SetPosition(x, y));
            using (System.Diagnostics.Process xdotool = System.Diagnostics.Process.Start("xdotool", pressed ? "mousedown 1" : "mouseup 1"))
            {
                xdotool.WaitForExit();
            }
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
    }
}
