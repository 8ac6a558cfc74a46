/*
 * Shows one of three status screens (pause, level won, or game lost) over a paused game and turns
 * gamepad presses into shared flags in StaticVariables that the rest of the game reads. The type
 * is fixed at construction, and Initialize builds the background and the score texts for that
 * type. On a win, Initialize adds a bonus for lives and time left to the running score. Activity
 * runs every frame: it polls the gamepad and, on a choice, unpauses the engine and sets flags such
 * as restartGame, moveToNextLevel or returnToMainMenu. It hands quitting to a confirmation popup
 * until that popup is answered.
 */
using System;
using FlatRedBall;
using Microsoft.Xna.Framework;
using FlatRedBall.Input;
using FlatRedBall.Screens;
using Quarantine.Entities;
using Quarantine.Screens.Menus;

namespace Quarantine.Screens
{
    /// <summary>
    /// Assumes the engine was paused before this screen was pushed; every exit path calls
    /// InstructionManager.UnpauseEngine and clears StaticVariables.isPaused.
    /// </summary>
    public class StatusScreen : Screen
    {
        #region Fields

        Sprite mBackground;
        /// <summary>
        /// Chooses the background, which texts exist and which buttons do what; it is set only in
        /// the constructors.
        /// </summary>
        StatusType mType;
        Camera camera;
        /// <summary>
        /// True only after winning the last level, so Start, A and Back go to the main menu instead
        /// of the next level.
        /// </summary>
        bool gameOver;
        FlatRedBall.Graphics.Text livesText;
        FlatRedBall.Graphics.Text timetext;
        FlatRedBall.Graphics.Text levelScoreText;
        FlatRedBall.Graphics.Text totalScoreText;
        /// <summary>
        /// livesLeft and timeLeft must be set before Initialize runs, because the win bonus is
        /// computed from them there.
        /// </summary>
        int livesLeft;
        int timeLeft;
        int levelScore;
        int totalScore;
        FlatRedBall.Graphics.BitmapFont bitmapFont;

        InputObject gamePad;

        string contentManagerName;
        

        /// <summary>
        /// Exists only while a quit confirmation is open; Activity calls Destroy on it when B or A
        /// answers it.
        /// </summary>
        MessageBoxPopUp msgBox;

        /// <summary>
        /// False while the quit confirmation is open; Activity then routes input to the popup
        /// instead of the screen's own buttons.
        /// </summary>
        bool haveControl;
        #endregion

        #region Properties

        public StatusType StatusType
        {
            get { return mType; }
        }

        #endregion

        #region Constructors

        public StatusScreen()
            : base("StatusContent")
        {
            

        }

        /// <summary>
        /// Leaves livesLeft and timeLeft at zero, so a win shown through this overload earns no
        /// bonus.
        /// </summary>
        public StatusScreen(string ContentManagerName, StatusType sType, ref InputObject gPad)
            : base("StatusContent")
        {
            mType = sType;
            gamePad = gPad;

            contentManagerName = ContentManagerName;
            bitmapFont = new FlatRedBall.Graphics.BitmapFont(@"Content/Fonts/Menu_Font_0", @"Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            Initialize();
        }
        /// <summary>
        /// Loads the font before calling Initialize, because Initialize assigns bitmapFont to every
        /// text it creates.
        /// </summary>
        public StatusScreen(string ContentManagerName, StatusType sType, ref InputObject gPad,int lives, int time)
            : base("StatusContent")
        {
            mType = sType;
            gamePad = gPad;
            contentManagerName = ContentManagerName;
            bitmapFont = new FlatRedBall.Graphics.BitmapFont(@"Content/Fonts/Menu_Font_0", @"Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager); 
            livesLeft = lives;
            timeLeft = time;
            Initialize();
        }


        #endregion

        #region Methods
        public override void Initialize()
        {
            camera = SpriteManager.Camera;
            // A win adds levelScore to StaticVariables.pScore here, so constructing a second win
            // screen for the same level would add the bonus twice.
            switch (StatusType)
            {
                case StatusType.Lose:
                    mBackground = SpriteManager.AddSprite(@"Content\lose-screen", contentManagerName);
                    totalScoreText = FlatRedBall.Graphics.TextManager.AddText("Total Score = " + StaticVariables.pScore);
                    totalScoreText.Position = new Vector3(-175, 50, 0);
                    totalScoreText.Font = bitmapFont;

                    // Saves best results as soon as the loss is shown, before the player presses
                    // anything.
                    CE_HighScore.SaveBestTimes();
                    break;
                case StatusType.Pause:
                        mBackground = SpriteManager.AddSprite(@"Content\pause-screen", contentManagerName);
                    break;
                case StatusType.Win:
                    // A win on level 25 or higher shows the game-won image and ends the run.
                    if (StaticVariables.levelNumber < 25)
                    {
                        mBackground = SpriteManager.AddSprite(@"Content\win-screen", contentManagerName);
                    }
                    else
                    {
                        CE_HighScore.SaveBestTimes();
                        mBackground = SpriteManager.AddSprite(@"Content\game-won", contentManagerName);
                        gameOver = true;
                    }
                    // For example, at Difficulty 2 the multiplier is 20; with 3 lives and 45
                    // seconds left that gives 60 + 900 = 960 points.
                    int bonusMultiplyer = 10 * StaticVariables.Difficulty;
                    int livesScore = livesLeft * bonusMultiplyer;
                    int timeScore = timeLeft * bonusMultiplyer;
                    levelScore = livesScore + timeScore;
                    StaticVariables.pScore += levelScore;
                    totalScore = StaticVariables.pScore;
                    livesText = FlatRedBall.Graphics.TextManager.AddText("Lives Left = " + livesLeft + " x " + bonusMultiplyer.ToString());
                    livesText.Position = new Vector3(-175, 125, 0);
                    livesText.Font = bitmapFont;
                    timetext = FlatRedBall.Graphics.TextManager.AddText("Time Left = " + timeLeft + " x " + bonusMultiplyer.ToString());
                    timetext.Position = new Vector3(-175, 75, 0);
                    timetext.Font = bitmapFont;
                    levelScoreText = FlatRedBall.Graphics.TextManager.AddText("This Level = " + levelScore);
                    levelScoreText.Position = new Vector3(-175, 25, 0);
                    levelScoreText.Font = bitmapFont;
                    totalScoreText = FlatRedBall.Graphics.TextManager.AddText("Total Score = " + totalScore);
                    totalScoreText.Position = new Vector3(-175, -25, 0);
                    totalScoreText.Font = bitmapFont;


                    livesText.SetColor( .6f,  .6f,  .6f);
                    timetext.SetColor(  .6f,  .6f,  .6f);
                    levelScoreText.SetColor(  .6f,  .6f,  .6f);
                    totalScoreText.SetColor( .6f,  .6f,  .6f);
                    break;
            }
            
            haveControl = true;
            // Scale is half the sprite's size in world units, so half the texture size divided by
            // pixels per unit draws the texture pixel for pixel; an 800-pixel-wide texture at 1
            // pixel per unit gets ScaleX 400.
            mBackground.ScaleX = .5f * mBackground.Texture.Width / camera.PixelsPerUnitAt(mBackground.Z);
            mBackground.ScaleY = .5f * mBackground.Texture.Height / camera.PixelsPerUnitAt(mBackground.Z);
            mSprites.Add(mBackground);
            base.Initialize();
        }

        /// <summary>
        /// Input is handled only while StaticVariables.pauseScreenControl is true; otherwise only
        /// the returnToMainMenu check at the end runs.
        /// </summary>
        public override void Activity(bool firstTimeCalled)
        {

            // Reapplies pixel-perfect scale and full opacity to the win texts on every frame while
            // no popup is open.
            if (mType == StatusType.Win && haveControl)
            {
                livesText.SetPixelPerfectScale(camera);
                timetext.SetPixelPerfectScale(camera);
                levelScoreText.SetPixelPerfectScale(camera);
                totalScoreText.SetPixelPerfectScale(camera);
                livesText.Alpha = 1.0f;
                timetext.Alpha = 1.0f;
                levelScoreText.Alpha = 1.0f;
                totalScoreText.Alpha = 1.0f;
            }
            if (mType == StatusType.Lose)
            {
                totalScoreText.SetPixelPerfectScale(camera);
            }
            if (StaticVariables.pauseScreenControl)
            {
               

                if (haveControl)
                {
                    // Start finishes the screen, unpauses, and then acts by type. On Pause it only
                    // resumes, on Lose it restarts, and on Win it advances to the next level or
                    // returns to the menu.
                    if (gamePad.IsKeyPressed(Xbox360GamePad.Button.Start))
                    {
                        IsActivityFinished = true;
                        FlatRedBall.Instructions.InstructionManager.UnpauseEngine();
                        StaticVariables.isPaused = false;

                        switch (this.StatusType)
                        {
                            case StatusType.Lose:
                                StaticVariables.restartGame = true;
                                StaticVariables.pScore = 0;
                                // Each of difficulties 1 to 3 sends the restart back to level 1;
                                // any other value leaves levelNumber as it is.
                                switch (StaticVariables.Difficulty)
                                {
                                    case 1:
                                        StaticVariables.levelNumber = 1;
                                        break;
                                    case 2:
                                        StaticVariables.levelNumber = 1;
                                        break;
                                    case 3:
                                        StaticVariables.levelNumber = 1;
                                        break;

                                }
                                Destroy();
                                break;
                            // levelNumber is advanced here rather than by the level, so
                            // moveToNextLevel must be read after this increment.
                            case StatusType.Win:
                                if (!gameOver)
                                {
                                    StaticVariables.moveToNextLevel = true;
                                    StaticVariables.levelNumber += 1;
                                    Destroy();
                                }
                                else
                                {
                                    StaticVariables.returnToMainMenu = true;
                                    Destroy();
                                }
                                break;
                        }
                    }
                    // A does exactly what Start does, so either button can confirm.
                    if (gamePad.IsKeyPressed(Xbox360GamePad.Button.A))
                    {
                        IsActivityFinished = true;
                        FlatRedBall.Instructions.InstructionManager.UnpauseEngine();
                        StaticVariables.isPaused = false;

                        switch (this.StatusType)
                        {
                            case StatusType.Lose:
                                StaticVariables.restartGame = true;
                                StaticVariables.pScore = 0;
                                switch (StaticVariables.Difficulty)
                                {
                                    case 1:
                                        StaticVariables.levelNumber = 1;
                                        break;
                                    case 2:
                                        StaticVariables.levelNumber = 1;
                                        break;
                                    case 3:
                                        StaticVariables.levelNumber = 1;
                                        break;

                                }
                                Destroy();
                                break;
                            case StatusType.Win:
                                if (!gameOver)
                                {
                                    StaticVariables.moveToNextLevel = true;
                                    StaticVariables.levelNumber += 1;
                                    Destroy();
                                }
                                else
                                {
                                    StaticVariables.returnToMainMenu = true;
                                    Destroy();
                                }
                                break;
                        }
                    }


                    // Turning off pauseScreenControl stops all input on this screen while the
                    // instructions popup is up, until something sets the flag true again.
                    if (StatusType == StatusType.Pause && gamePad.IsKeyPressed(Xbox360GamePad.Button.X ))
                    {
                        StaticVariables.pauseScreenControl = false;
                        LoadPopup("Quarantine.Screens.Instructions", true);
                    }
                       
                    

                    // Back asks for confirmation where progress would be lost, that is on Pause
                    // and on a Win that is not the end of the game. After a loss or the final win
                    // it goes straight to the menu.
                    if (gamePad.IsKeyPressed(Xbox360GamePad.Button.Back))
                    {
                        string msg;
                        switch (mType)
                        {
                            case StatusType.Pause:
                                msg = "Are you sure you want to quit?\nAll Progress will be lost.";
                                msgBox = new MessageBoxPopUp("MessageBox", msg);
                                haveControl = false;
                                break;
                            case StatusType.Win:
                                if (gameOver)
                                {
                                    StaticVariables.returnToMainMenu = true;
                                }
                                else
                                {
                                    msg = "Are you sure you want to quit?\nAll Progress will be lost.";
                                    msgBox = new MessageBoxPopUp("MessageBox", msg);
                                    haveControl = false;
                                }
                                break;
                            case StatusType.Lose:
                                StaticVariables.returnToMainMenu = true;
                                break;
                        }
                    }
                }
                else
                {
                    // Runs only while the confirmation is open. B closes it and hands input back
                    // to the screen.
                    if (gamePad.IsKeyPressed(Xbox360GamePad.Button.B))
                    {
                        msgBox.Destroy();
                        haveControl = true;

                    }
                    // A confirms the quit; the returnToMainMenu check below then finishes the
                    // screen in the same frame.
                    if (gamePad.IsKeyPressed(Xbox360GamePad.Button.A))
                    {
                        

                        msgBox.Destroy();
                        StaticVariables.returnToMainMenu = true;
                    }
                }
            }
             // Catches every quit path, including a returnToMainMenu set elsewhere, and makes sure
             // the engine is unpaused before leaving.
             if (StaticVariables.returnToMainMenu)
             {
                 IsActivityFinished = true;
                 FlatRedBall.Instructions.InstructionManager.UnpauseEngine();
                 StaticVariables.isPaused = false;
             }
            base.Activity(firstTimeCalled);
        }

        /// <summary>
        /// Removes the background and every text field. On a Pause screen none of the texts were
        /// created, and on a Lose screen only totalScoreText was.
        /// </summary>
        public override void Destroy()
        {
            SpriteManager.RemoveSprite(mBackground);
            FlatRedBall.Graphics.TextManager.RemoveText(livesText);
            FlatRedBall.Graphics.TextManager.RemoveText(timetext);
            FlatRedBall.Graphics.TextManager.RemoveText(levelScoreText);
            FlatRedBall.Graphics.TextManager.RemoveText(totalScoreText);
            base.Destroy();
        }

        #endregion



    }
}
