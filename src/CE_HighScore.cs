/*
 * Keeps a table of high scores in static state and stores it as HighScores.xml inside the gameName
 * storage container on an XNA storage device. LoadBestTimes, SaveBestTimes and SaveNewScores all
 * follow the same pattern. If a connected device is already known, each runs its callback directly
 * with a null result. Otherwise each shows the Guide device selector and lets the callback take
 * the chosen device. The callbacks share the static device and highScores fields, read or write
 * the list with XmlSerializer, and fall back to InitializeScores when no file exists yet.
 * SaveBestTimes reads the file, puts the current StaticVariables score in the first slot it beats,
 * and rewrites the whole list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using System.IO;

namespace Quarantine
{
    public sealed class CE_HighScore
    {
        /// <summary>
        /// Name of the storage container opened on the device for every read and write.
        /// </summary>
        const string gameName = "Quarantine";
        /// <summary>
        /// Number of default entries InitializeScores creates; a list read from the file is not
        /// held to this size.
        /// </summary>
        const int numScores = 10;

        /// <summary>
        /// Set by SelectDevice and read by CheckIfExists; inside the callbacks a parameter with the
        /// same name hides this field.
        /// </summary>
        public static IAsyncResult result = default(IAsyncResult);
        /// <summary>
        /// Shared by every load and save path; it stays null until a selector returns a device.
        /// </summary>
        public static StorageDevice device = default(StorageDevice);

        /// <summary>
        /// Replaced as a whole on each read; the defaults and the insertion below both keep it
        /// highest score first.
        /// </summary>
        public static List<HighScoreData> highScores = new List<HighScoreData>();

        /// <summary>
        /// XmlSerializer reads and writes these public fields as the elements of each entry.
        /// </summary>
        [Serializable]
        public struct HighScoreData
        {
            public string PlayerName;
            public int LevelNumber;
            public int Score;
            public int Difficulty;
        }

        /// <summary>
        /// Use this to select a new storage device
        /// </summary>
        public static void SelectDevice()
        {
            // End is called straight after Begin with no callback, so the device is chosen within
            // this one call.
            result = Guide.BeginShowStorageDeviceSelector(StaticVariables.pIndex, null, null);
            device = Guide.EndShowStorageDeviceSelector(result);
        }

        /// <summary>
        /// Load Best results
        /// </summary>
        public static void LoadBestTimes()
        {
            if (device != null && device.IsConnected)
            {
                // A null argument tells the callback there is no selector to end, so it uses the
                // stored device.
                LoadBestTimesCallback(null);
            }
            else
            {
                try
                {
                    // The load then happens later, in the callback; if the selector can't be
                    // shown, the error is dropped and highScores stays as it was.
                    Guide.BeginShowStorageDeviceSelector(LoadBestTimesCallback, null);
                }
                catch (Exception)
                {
                }
            }
        }

        static void LoadBestTimesCallback(IAsyncResult result)
        {
            try
            {
                if ((result != null) && (result.IsCompleted))
                {
                    device = Guide.EndShowStorageDeviceSelector(result);
                }

                if (device != null && device.IsConnected)
                {
                    using (StorageContainer saveContainer = device.OpenContainer(gameName))
                    {
                        string filePath = Path.Combine(saveContainer.Path, "HighScores.xml");

                        if (File.Exists(filePath))
                        {
                            using (FileStream stream = File.Open(filePath, FileMode.Open))
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreData>));

                                // The list becomes exactly what the file holds; a malformed file
                                // throws and ends up in the catch below.
                                highScores = (List<HighScoreData>)serializer.Deserialize(stream);

                                saveContainer.Dispose();
                            }
                        }
                        else
                        {
                            saveContainer.Dispose();
                            // With no file yet, default scores are built and written out through
                            // SaveNewScores.
                            InitializeScores();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Only after a device was just chosen, or once it has gone, can a second try go otherwise.
                if (result != null || !device.IsConnected)
                    LoadBestTimes();
            }
        }

        /// <summary>
        /// Save best Results
        /// </summary>
        public static void SaveBestTimes()
        {
            if (device != null && device.IsConnected)
            {
                SaveBestTimesCallback(null);
            }
            else
            {
                try
                {
                    Guide.BeginShowStorageDeviceSelector(SaveBestTimesCallback, null);
                }
                catch (Exception)
                {
                }
            }
        }

        static void SaveBestTimesCallback(IAsyncResult result)
        {
            try
            {
                // Makes sure HighScores.xml exists, writing the defaults if needed, so the
                // OpenRead below finds a file.
                CheckIfExists();
                // Insertion index; it is only used when a new high score is found.
                int i = 0;

                if ((result != null) && (result.IsCompleted))
                {
                    device = Guide.EndShowStorageDeviceSelector(result);
                }
                if (device != null && device.IsConnected)
                {
                    using (StorageContainer saveContainer = device.OpenContainer(gameName))
                    {
                        string filePath = Path.Combine(saveContainer.Path, "HighScores.xml");

                        using (FileStream stream = File.OpenRead(filePath))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreData>));

                            highScores = (List<HighScoreData>)serializer.Deserialize(stream);

                            bool isNewHigh = false;
                            // Finds the first entry the player strictly beats; a tie does not
                            // count. With the defaults 20000, 18000, 16000… and a score of 17000,
                            // j stops at 2.
                            for (int j = 0; j < highScores.Count; j++)
                            {
                                if (StaticVariables.pScore > highScores[j].Score)
                                {
                                    i = j;
                                    isNewHigh = true;
                                    break;
                                }
                            }

                            if (isNewHigh)
                            {
                                // Shifts entries from the end down to i+1 one place lower, which
                                // drops the last entry and keeps the count. With ten entries and i
                                // = 2, slots 9 to 3 take the values from 8 to 2.
                                for (int j = highScores.Count - 1; j > i; j--)
                                {
                                    highScores[j] = highScores[j - 1];
                                }

                                HighScoreData newHigh = new HighScoreData();

                                
                                    newHigh.Score = StaticVariables.pScore;
                                    // Uses the gamertag of the signed-in gamer at pIndex, and
                                    // "Guest" when nobody is signed in there.
                                    if (Gamer.SignedInGamers[StaticVariables.pIndex] != null)
                                    {
                                        newHigh.PlayerName = Gamer.SignedInGamers[StaticVariables.pIndex].Gamertag;
                                    }
                                    else
                                    {
                                        newHigh.PlayerName = "Guest";
                                    }
                                    newHigh.LevelNumber = StaticVariables.levelNumber - 1;
                                    newHigh.Difficulty = StaticVariables.Difficulty;

                                highScores[i] = newHigh;
                            }
                        }

                        // File.Create truncates the file, so the whole list is written again even
                        // when no new high score was inserted.
                        using (FileStream stream = File.Create(filePath))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreData>));

                            serializer.Serialize(stream, highScores);
                        }

                        saveContainer.Dispose();
                    }
                }
                else
                {
                    // With no device, SaveBestTimes runs again, which shows the selector with this
                    // callback.
                    SaveBestTimes();
                }
            }
            catch (Exception)
            {
                // Only after a device was just chosen, or once it has gone, can a second try go otherwise.
                if (result != null || !device.IsConnected)
                    SaveBestTimes();
            }
        }

        /// <summary>
        /// Build initialise scores the first time.
        /// </summary>
        private static void InitializeScores()
        {
            highScores.Clear();
            // Counts down, so the list is in descending order: i = 10 gives level 10 and 20000,
            // and i = 1 gives level 1 and 2000.
            for (int i = numScores; i > 0; i--)
            {
                HighScoreData newDataItem = new HighScoreData();
                newDataItem.PlayerName = "player 1";
                newDataItem.LevelNumber = i;
                newDataItem.Score = (i * 2000);
                newDataItem.Difficulty = 3;

                highScores.Add(newDataItem);
            }

            // The defaults are written at once, so later reads find a file.
            SaveNewScores();
        }

        public static List<HighScoreData> GetHighScores()
        {
            // When the selector has to be shown, the load finishes in its callback, so the list
            // returned here can still be the earlier one.
            LoadBestTimes();

            return highScores;
        }

        private static void SaveNewScores()
        {
            if (device != null && device.IsConnected)
            {
                SaveNewScoresCallback(null);
            }
            else
            {
                try
                {
                    Guide.BeginShowStorageDeviceSelector(SaveNewScoresCallback, null);
                }
                catch (Exception)
                {
                }
            }
        }

        private static void SaveNewScoresCallback(IAsyncResult result)
        {
            try
            {
                if ((result != null) && (result.IsCompleted))
                {
                    device = Guide.EndShowStorageDeviceSelector(result);
                }
                // Without a connected device nothing is written and nothing is retried.
                if (device != null && device.IsConnected)
                {
                    using (StorageContainer saveContainer = device.OpenContainer(gameName))
                    {
                        string filePath = Path.Combine(saveContainer.Path, "HighScores.xml");

                        using (FileStream stream = File.Create(filePath))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreData>));

                            serializer.Serialize(stream, highScores);
                        }

                        saveContainer.Dispose();
                    }
                }
            }
            catch (Exception)
            {
                // Only after a device was just chosen, or once it has gone, can a second try go otherwise.
                if (result != null || !device.IsConnected)
                    SaveNewScores();
            }
        }

        private static void CheckIfExists()
        {
            // Takes no parameter, so it relies on the static result left by SelectDevice.
            if ((result != null) && (result.IsCompleted))
            {
                device = Guide.EndShowStorageDeviceSelector(result);
            }

            if (device != null && device.IsConnected)
            {
                using (StorageContainer saveContainer = device.OpenContainer(gameName))
                {
                    string filePath = Path.Combine(saveContainer.Path, "HighScores.xml");

                    if (!File.Exists(filePath))
                    {
                        saveContainer.Dispose();
                        InitializeScores();
                    }
                }
            }
        }
    }
}
