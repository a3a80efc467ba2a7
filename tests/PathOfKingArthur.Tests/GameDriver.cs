using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PathOfKingArthur;
using Stubs;
using Xunit;

namespace PathOfKingArthur.Tests
{
    /// <summary>
    /// Runs Game1 as Program.Main joins it (with the controller stand-in) and plays a script: each
    /// step runs in the game's own update loop, after the game's own update, and yields the number
    /// of frames to wait. A failed assertion ends the run and is thrown from Play.
    /// </summary>
    public sealed class GameDriver : GameComponent
    {
        public readonly Game1 Game1;
        readonly HashSet<Keys> held = new HashSet<Keys>();
        IEnumerator<int> steps;
        int wait, frames;
        Exception failure;
        const int MaxFrames = 60 * 120;

        GameDriver(Game1 game) : base(game) { Game1 = game; }

        /// <summary>
        /// MonoGame runs one game per process, so each test's game runs in a child test run of this
        /// assembly, filtered to that test; the parent reports the child's result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Play(Func<GameDriver, IEnumerable<int>> script)
        {
            MethodBase test = new StackFrame(1).GetMethod();
            string name = test.DeclaringType.FullName + "." + test.Name;
            if (Environment.GetEnvironmentVariable("GAMEDRIVER_TEST") == name)
            {
                Run(script);
                return;
            }
            ProcessStartInfo child = new ProcessStartInfo("dotnet", "test \"" + typeof(GameDriver).Assembly.Location + "\" --filter \"FullyQualifiedName=" + name + "\"");
            child.Environment["GAMEDRIVER_TEST"] = name;
            child.RedirectStandardOutput = true;
            using (Process process = Process.Start(child))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0 && output.Contains("Passed:     1"), output);
            }
        }

        static void Run(Func<GameDriver, IEnumerable<int>> script)
        {
            using (Game1 game = new Game1())
            {
                // One update per frame, so the pad state SDL reports between frames is seen by
                // exactly one update (a fixed time step may run several updates on one state).
                game.IsFixedTimeStep = false;
                GameDriver driver = new GameDriver(game);
                KeyboardGamePad.ReadKeys = () => new KeyboardState(driver.held.ToArray());
                game.Components.Add(new KeyboardGamePad(game));
                game.Components.Add(driver);
                driver.steps = script(driver).GetEnumerator();
                game.Run();
                if (driver.failure != null)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(driver.failure).Throw();
                if (driver.frames >= MaxFrames) throw new TimeoutException("script did not finish");
            }
        }

        /// <summary>Game time so far, in seconds.</summary>
        public double Seconds { get; private set; }

        public override void Update(GameTime gameTime)
        {
            Seconds += gameTime.ElapsedGameTime.TotalSeconds;
            if (++frames >= MaxFrames) { Game.Exit(); return; }
            if (wait-- > 0) return;
            try
            {
                if (steps.MoveNext()) wait = steps.Current;
                else Game.Exit();
            }
            catch (Exception e)
            {
                failure = e;
                Game.Exit();
            }
        }

        /// <summary>Holds a key for a few frames and releases it: yield the result.</summary>
        public IEnumerable<int> Press(Keys key, int holdFrames = 3)
        {
            held.Add(key);
            yield return holdFrames - 1;
            held.Remove(key);
            yield return 3;
        }

        public void Hold(Keys key) { held.Add(key); }
        public void Release(Keys key) { held.Remove(key); }

        /// <summary>Waits, frame by frame, until the condition holds.</summary>
        public IEnumerable<int> Until(Func<bool> condition, int maxFrames = 60 * 20)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i > maxFrames) throw new TimeoutException("condition never held");
                yield return 0;
            }
        }

        /// <summary>Waits for this much game time.</summary>
        public IEnumerable<int> Wait(double seconds)
        {
            double end = Seconds + seconds;
            return Until(() => Seconds >= end);
        }

        public string Menu { get { return Get<object>("menuState").ToString(); } }

        public T Get<T>(string name) { return (T)Field(Game1.GetType(), name).GetValue(Game1); }
        public void Set(string name, object value) { Field(Game1.GetType(), name).SetValue(Game1, value); }
        public object Call(string name, params object[] args)
        {
            return Game1.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Game1, args);
        }

        static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }

        /// <summary>Through the intro; Start claims control and the start menu takes input.</summary>
        public IEnumerable<int> ToStartMenu()
        {
            foreach (int f in Until(() => Get<bool>("hellTest"))) yield return f;
            foreach (int f in Press(Keys.P)) yield return f;
            foreach (int f in Until(() => !Get<Menu>("startMenu").ControllerOneCheck)) yield return f;
            yield return 10;
        }

        /// <summary>From the start screen to the first map of a campaign (0 Young Arthur, 1 King Uther).</summary>
        public IEnumerable<int> NewGame(int item)
        {
            foreach (int f in ToStartMenu()) yield return f;
            foreach (int f in Choose(item)) yield return f;
            yield return 2;
            foreach (int f in Choose(0)) yield return f;
            while (Menu == "StoryMenu")
                foreach (int f in Press(Keys.Space, 1)) yield return f;
        }

        public MainCharacter Hero { get { return Get<List<MainCharacter>>("players")[0]; } }

        /// <summary>Loads the campaign cell x, y as a level change does, keeping the hero's money.</summary>
        public IEnumerable<int> LoadCell(int x, int y)
        {
            Set("currentMapX", x);
            Set("currentMapY", y);
            Set("savedMoney", Hero.money);
            Set("loading", true);
            yield return 2;
        }

        /// <summary>Ends the level's battle at once: no queued or pending enemies, every enemy dead.</summary>
        public void EndBattle()
        {
            Get<List<string>>("queuedEnemies").Clear();
            Get<List<TiledLib.Event>>("events").Clear();
            foreach (TiledLib.GameObject enemy in Get<List<TiledLib.GameObject>>("enemies")) enemy.hitPoints = 0;
        }

        /// <summary>
        /// Puts the current menu's cursor on index and taps A for one frame: a longer press also
        /// reaches the next screen, whose fresh pad state takes it as a new press.
        /// </summary>
        public IEnumerable<int> Choose(int index)
        {
            CurrentMenu().SelectedItem = index;
            return Press(Keys.Space, 1);
        }

        /// <summary>The menu the game is in: each menu state has a field of the same name, lower-cased first.</summary>
        Menu CurrentMenu()
        {
            return Get<Menu>(char.ToLowerInvariant(Menu[0]) + Menu.Substring(1));
        }
    }
}
