// Runs the game itself on one thread of its own (the graphics device belongs to the thread that
// made it) and steps it frame by frame with a fixed clock; tests run their bodies on that thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Quarantine;
using Quarantine.Screens;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quarantine.Tests
{
    public class TestGame : Game1
    {
        private TimeSpan total;

        public void Step()
        {
            TimeSpan frame = TimeSpan.FromSeconds(1 / 60.0);
            total += frame;
            Update(new GameTime(total, frame));
        }
    }

    public static class Harness
    {
        public const string MainMenu = "Quarantine.Screens.Menus.MainMenuScreen";
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static readonly StringWriter output = new StringWriter();
        public static readonly string StorageRoot = Path.Combine(Path.GetTempPath(), "quarantine-tests-" + Guid.NewGuid());
        public static TestGame Game;

        static Harness()
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", StorageRoot);
            Console.SetOut(output);
            var thread = new Thread(() =>
            {
                Game = new TestGame();
                Game.RunOneFrame();
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Runs a test's body on the game's thread and hands back what it threw.</summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { failure = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Leaves whatever screen is running and starts the named one afresh, at the difficulty
        /// and level that the difficulty popup would set.
        /// </summary>
        public static void StartAt(string screen, int difficulty = 0, int level = 0)
        {
            ScreenManager.CurrentScreen.Destroy();
            StaticVariables.ResetVariables();
            StaticVariables.Difficulty = difficulty;
            StaticVariables.levelNumber = level;
            StaticVariables.playerIndex = 0;
            FlatRedBall.Instructions.InstructionManager.UnpauseEngine();
            Pad.SetTestState(Vector2.Zero);
            ScreenManager.Start(screen);
            Frames(1);
        }

        public static Xbox360GamePad Pad
        {
            get { return InputManager.Xbox360GamePads[0]; }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.Step();
        }

        public static void Seconds(double seconds)
        {
            Frames((int)Math.Ceiling(seconds * 60));
        }

        /// <summary>Moves the main menu's highlight down to the entry and pushes A on it.</summary>
        public static Screen Choose(int entry)
        {
            StartAt(MainMenu);
            for (int i = 0; i < entry; i++)
                Press(Xbox360GamePad.Button.DPadDown);
            Output();
            Press(Xbox360GamePad.Button.A);
            return Popups(Current).SingleOrDefault();
        }

        /// <summary>Pushes a button on pad one for a frame and lets it go.</summary>
        public static void Press(Xbox360GamePad.Button button, Xbox360GamePad pad = null)
        {
            pad = pad ?? Pad;
            pad.SetTestState(Vector2.Zero, button);
            Frames(1);
            pad.SetTestState(Vector2.Zero);
            Frames(1);
        }

        /// <summary>What the program printed since the last call.</summary>
        public static string Output()
        {
            string text = output.ToString();
            output.GetStringBuilder().Clear();
            return text;
        }

        public static Screen Current
        {
            get { return ScreenManager.CurrentScreen; }
        }

        public static List<Screen> Popups(Screen screen)
        {
            return Get<List<Screen>>(screen, "mPopups");
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }

        // The named field, private or not, of the target's type or of the nearest base type that has it.
        private static FieldInfo Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>Pays for the game, as only a test may, for the length of the body.</summary>
        public static void Paid(Action body)
        {
            FieldInfo trial = typeof(Guide).GetField("isTrialMode", BindingFlags.Static | BindingFlags.NonPublic);
            trial.SetValue(null, false);
            try { body(); }
            finally { trial.SetValue(null, true); }
        }
    }
}
