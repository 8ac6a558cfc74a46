/*
 * Checks the high-score table: its starting rows, how a lost game takes a rank, that the table
 * survives a simulated restart, and that a bad file or path is left alone while play goes on.
 * Every test body goes through Run onto the game thread. NewMachine gives each test empty storage,
 * and ProgramStartsAgain drops what is held in memory. LoseWithScore ends a game at a chosen
 * score, and ShowHighScores returns the printed rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarantine.Entities;
using Quarantine.Screens;
using Xunit;
using static Quarantine.Tests.Harness;
using Button = FlatRedBall.Input.Xbox360GamePad.Button;

namespace Quarantine.Tests
{
    public class HighScoreTests
    {
        /// <summary>A new machine: empty storage, and nothing loaded yet.</summary>
        private static void NewMachine()
        {
            // A fresh GUID subfolder under the shared root means no table written by an earlier
            // test can be found.
            System.Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", Path.Combine(StorageRoot, System.Guid.NewGuid().ToString()));
            ProgramStartsAgain();
        }

        /// <summary>
        /// Clearing the static device and list makes the next use of the table read storage again,
        /// the way a new program run would, so later asserts show what was saved rather than what
        /// was cached.
        /// </summary>
        private static void ProgramStartsAgain()
        {
            CE_HighScore.device = null;
            CE_HighScore.highScores = new List<CE_HighScore.HighScoreData>();
        }

        private static string ShowHighScores()
        {
            // Entry 2 of the main menu is High Scores; what the screen prints while it opens
            // becomes the returned text.
            Assert.IsType<HighScoresScreen>(Choose(2));
            return Output();
        }

        private static void LoseWithScore(int score)
        {
            StartAt("Quarantine.Screens.GameScreen", 1, 4);
            StaticVariables.pScore = score;
            // Zero lives are set through reflection, so the single frame that follows ends the
            // game at the score set just above.
            Set(Get<GameBoard>(Current, "gameBoard"), "livesLeft", 0);
            Frames(1);
        }

        [Fact]
        public void ANewMachineShowsTheStartingTableAndBReturns()
        {
            Run(() =>
            {
                NewMachine();
                string shown = ShowHighScores();
                Assert.Contains("text added: 1. player 1   Level 10   Outbreak   20000", shown);
                Assert.Contains("text added: 10. player 1   Level 1   Outbreak   2000", shown);
                Press(Button.B);
                Assert.Empty(Popups(Current));
                Assert.True(StaticVariables.haveControl);
                Assert.Contains("text removed: 10. player 1   Level 1   Outbreak   2000", Output());
            });
        }

        [Fact]
        public void ALostGameTakesItsRankAndTheTableOutlivesTheProgram()
        {
            Run(() =>
            {
                NewMachine();
                LoseWithScore(7000);
                Assert.Equal(10, CE_HighScore.highScores.Count);
                // The starting table runs from 20000 down to 2000 in steps of 2000. 7000 fits
                // between 8000 and 6000, 2000 falls off the bottom, and the count stays at 10.
                Assert.Equal(new[] { 20000, 18000, 16000, 14000, 12000, 10000, 8000, 7000, 6000, 4000 },
                    CE_HighScore.highScores.Select(s => s.Score));

                ProgramStartsAgain();
                Assert.Contains("text added: 8. Guest   Level 3   Standard   7000", ShowHighScores());

                // 1000 is below the lowest kept score of 4000, so this loss must change nothing,
                // even after a restart.
                LoseWithScore(1000);
                ProgramStartsAgain();
                string shown = ShowHighScores();
                Assert.Contains("text added: 8. Guest   Level 3   Standard   7000", shown);
                Assert.Contains("text added: 10. player 1   Level 2   Outbreak   4000", shown);
                // The leading space and trailing newline keep this from matching the 10000 row.
                Assert.DoesNotContain(" 1000\n", shown);
            });
        }

        [Fact]
        public void AnUnreadableOrUnwritableTableIsLeftAsItIsAndTheGameGoesOn()
        {
            Run(() =>
            {
                NewMachine();
                string file = Path.Combine(System.Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT"), "Quarantine", "HighScores.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // Junk at the table's path must neither stop the game nor be overwritten.
                File.WriteAllText(file, "not a table");
                LoseWithScore(7000);
                Assert.Equal(StatusType.Lose, Assert.IsType<StatusScreen>(Popups(Current).Single()).StatusType);
                Assert.DoesNotContain("text added: 1. ", ShowHighScores());
                Assert.Equal("not a table", File.ReadAllText(file));

                File.Delete(file);
                // A directory with the file's name can be neither read nor written as a file, yet
                // the starting table is still shown.
                Directory.CreateDirectory(file);
                Assert.Contains("text added: 10. player 1   Level 1   Outbreak   2000", ShowHighScores());
            });
        }
    }
}
