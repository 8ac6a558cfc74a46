/*
 * Plays the levels: runs the GameBoard and shows its level, lives, time, percent filled and loose
 * quarantine germs. Start, or losing the pad, pauses under the pause screen; running out of lives
 * or time pauses under the lose screen, and a finished wall that brings the board to 75 percent
 * with no quarantine germ loose pauses under the win screen. The flags those screens set restart,
 * move on or leave for the main menu. The first level with quarantine germs opens with their card.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using Microsoft.Xna.Framework;
using Quarantine.Entities;

namespace Quarantine.Screens
{
    public class GameScreen : Screen
    {
        /// <summary>
        /// Compared with &gt;=, so exactly 75 percent filled is enough.
        /// </summary>
        private const int PERCENT_TO_WIN = 75;

        private GameBoard gameBoard;
        private InputObject gamePad;
        private BitmapFont bitmapFont;
        private Text[] texts;
        /// <summary>
        /// Set once the germ card is shown; nothing in this class resets it, so a restart or a
        /// later level with quarantine germs opens without the card.
        /// </summary>
        private bool germInfoShown;

        public GameScreen()
            : base("GameScreen")
        {
        }

        public override void Initialize()
        {
            Camera camera = SpriteManager.Camera;
            camera.Orthogonal = true;
            // Width and height equal the client size, so one world unit is one pixel and the text
            // positions below are pixel offsets from the centre.
            camera.OrthogonalWidth = FlatRedBallServices.ClientWidth;
            camera.OrthogonalHeight = FlatRedBallServices.ClientHeight;

            gamePad = new InputObject();
            bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            // The board must exist before the text lines are built, since TextLines reads its
            // lives, fill and germ count.
            CreateBoard();

            string[] lines = TextLines(gameBoard.GetTimeLeft());
            texts = new Text[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                texts[i] = TextManager.AddText(lines[i], bitmapFont);
                // Columns 250 apart from -600: -600, -350, -100, 150 and 400, all 320 above the
                // centre.
                texts[i].Position = new Vector3(-600 + 250 * i, 320, 0);
                texts[i].SetColor(.7f, 1, .078f);
            }

            base.Initialize();
        }

        private string[] TextLines(int timeLeft)
        {
            return new string[]
            {
                "Level " + StaticVariables.levelNumber,
                "Lives " + gameBoard.GetLivesLeft(),
                "Time " + timeLeft,
                "Filled " + gameBoard.GetPercentFilled() + "%",
                "Quarantine " + gameBoard.qGermsInPlay
            };
        }

        private void CreateBoard()
        {
            gameBoard = new GameBoard(ContentManagerName, SpriteManager.Camera);
            gameBoard.Initialize();
            if (gameBoard.qGermsInPlay > 0 && !germInfoShown)
            {
                germInfoShown = true;
                // The card is a popup, so the new board waits paused under it before its first
                // update.
                Pause(new GermInfo("Content/germ_01_red", "This germ needs to be seperated\nfrom all of the other germs.", ContentManagerName, ref gamePad));
            }
        }

        private void Pause(Screen popup)
        {
            // Pauses the engine; isPaused also stops this screen's board and checks until it is
            // false again, while base.Activity keeps running the popup.
            InstructionManager.PauseEngine();
            StaticVariables.isPaused = true;
            LoadPopup(popup);
        }

        public override void Activity(bool firstTimeCalled)
        {
            if (StaticVariables.returnToMainMenu)
            {
                // Checked before the restart flags, so leaving for the main menu wins when both
                // are set in one frame.
                IsActivityFinished = true;
                NextScreen = "Quarantine.Screens.Menus.MainMenuScreen";
            }
            else if (StaticVariables.restartGame || StaticVariables.moveToNextLevel)
            {
                // StatusScreen has already set the level to play.
                StaticVariables.restartGame = false;
                StaticVariables.moveToNextLevel = false;
                // Destroyed before CreateBoard replaces the field, the only reference this screen
                // holds to it.
                gameBoard.Destroy();
                CreateBoard();
            }

            // The IsActivityFinished test skips the board on the frame the main menu was chosen.
            if (!StaticVariables.isPaused && !IsActivityFinished)
            {
                gameBoard.Activity();
                gamePad.CheckConnectedControl();

                int livesLeft = gameBoard.GetLivesLeft();
                int timeLeft = gameBoard.GetTimeLeft();
                string[] lines = TextLines(timeLeft);
                for (int i = 0; i < lines.Length; i++)
                {
                    texts[i].DisplayText = lines[i];
                }

                // Losing is checked first: if the last life goes on the frame a wall completes the
                // board, the lose screen shows.
                if (livesLeft <= 0 || timeLeft <= 0)
                {
                    Pause(new StatusScreen(ContentManagerName, StatusType.Lose, ref gamePad, livesLeft, timeLeft));
                }
                else if (gameBoard.DoneBuilding && gameBoard.GetPercentFilled() >= PERCENT_TO_WIN && gameBoard.qGermsInPlay == 0)
                {
                    // Winning needs all three: 80 percent filled with one quarantine germ loose
                    // keeps play going.
                    Pause(new StatusScreen(ContentManagerName, StatusType.Win, ref gamePad, livesLeft, timeLeft));
                }
                else if (gamePad.IsKeyPressed(Xbox360GamePad.Button.Start) || !StaticVariables.controlConnected)
                {
                    // A lost pad pauses as Start does, so play stops when the controller is lost.
                    Pause(new StatusScreen(ContentManagerName, StatusType.Pause, ref gamePad));
                }
            }

            // Runs the popups, paused or not; without it the pause, status and germ screens would
            // never finish.
            base.Activity(firstTimeCalled);
        }

        public override void Destroy()
        {
            gameBoard.Destroy();
            foreach (Text text in texts)
            {
                TextManager.RemoveText(text);
            }

            base.Destroy();
        }
    }
}
