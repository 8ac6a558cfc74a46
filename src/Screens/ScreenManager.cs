/*
 * Runs one screen at a time: when the current screen has finished, it is destroyed and the screen
 * named by its NextScreen is created, initialized and run.
 */
using System;

namespace Quarantine.Screens
{
    public static class ScreenManager
    {
        private static bool firstTimeCalled;

        public static Screen CurrentScreen { get; private set; }

        public static void Start(string screenToStartWith)
        {
            CurrentScreen = CreateScreen(screenToStartWith);
            CurrentScreen.Initialize();
            firstTimeCalled = true;
        }

        public static void Activity()
        {
            if (CurrentScreen.IsActivityFinished)
            {
                string nextScreen = CurrentScreen.NextScreen;
                CurrentScreen.Destroy();
                Start(nextScreen);
            }
            CurrentScreen.Activity(firstTimeCalled);
            firstTimeCalled = false;
        }

        internal static Screen CreateScreen(string typeName)
        {
            return (Screen)Activator.CreateInstance(typeof(Screen).Assembly.GetType(typeName, true));
        }
    }
}
