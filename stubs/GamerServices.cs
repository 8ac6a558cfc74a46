// Stand-in for XNA's LIVE services (Microsoft.Xna.Framework.GamerServices), which MonoGame does not have.
// No gamer is ever signed in, the game is always in trial mode, the sign-in and marketplace panes only
// print what was asked for, and the storage device selector completes at once with a device whose
// containers are real folders (see Storage.cs).
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode { }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public GamerPresence Presence { get; } = new GamerPresence();
    }

    /// <summary>No gamer signs in here, so every slot is empty.</summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class Guide
    {
        // The game is unpaid: nothing in the program changes this.
        private static bool isTrialMode = true;

        public static bool IsTrialMode
        {
            get { return isTrialMode; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("guide: sign-in asked for (" + paneCount + " pane, online only: " + onlineOnly + ")");
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("guide: marketplace asked for player " + player);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            var result = new DeviceSelectorResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowStorageDeviceSelector(callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((DeviceSelectorResult)result).Device;
        }

        private class DeviceSelectorResult : IAsyncResult
        {
            public DeviceSelectorResult(object state)
            {
                AsyncState = state;
            }

            public StorageDevice Device { get; } = new StorageDevice();
            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
