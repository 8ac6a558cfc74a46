/*
 * Builds the title menu: an orthogonal camera sized to the client window, a splash background, and
 * six MenuEntry items whose order gives the indices that Activity switches on. Each frame Activity
 * resets the entry positions. While this screen holds control, an A or Start press acts on
 * selectedEntry: it opens a popup, goes to the marketplace or sign-in in trial mode, or exits.
 * Control is tracked both in the local haveControl and in the shared StaticVariables.haveControl.
 * Opening a popup clears both, and the menu takes control back once something sets the shared flag
 * true again. When StaticVariables.startGame is set, the screen finishes and moves on to
 * LoadingScreen.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Model;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;
using FlatRedBall.Audio;


namespace Quarantine.Screens.Menus
{
	internal class MainMenuScreen : MenuScreen
	{
        #region Fields
        private Sprite background;

		private Camera camera;
        private MenuEntry startGame;
        private MenuEntry highScores;
        private MenuEntry purchase;
        private MenuEntry otherTitles;
        private MenuEntry instructions;
        private MenuEntry credits;
        private MenuEntry exit;
        /// <summary>
        /// Copy of selectedEntry taken when the button is pressed.
        /// </summary>
        private int menuSelection;
		private string contentManagerName;

		private BitmapFont bitmapFont;

        // whether this menu currently has control
        bool haveControl;

        MessageBoxPopUp msgBox;

		#endregion

		#region Initialize / Ctor / Destroy Methods

		public MainMenuScreen() : base("MainMenuScreen")
		{
			contentManagerName = "MainMenuScreen";

			// Set the camera to Orthogonal so that the 3d sprites and menu's have same alignment as 2d
			camera = SpriteManager.Camera;
			camera.Orthogonal = true;
			camera.OrthogonalWidth = FlatRedBallServices.ClientWidth;
			camera.OrthogonalHeight = FlatRedBallServices.ClientHeight;
			FlatRedBallServices.IsWindowsCursorVisible = false;

			// load background
            background = SpriteManager.AddSprite("Content/quarantine-splash-screen", ContentManagerName);
			// FlatRedBall scales are half-extents, so half the texture size divided by pixels per
			// unit at the sprite's depth draws the splash at its own pixel size.
			background.ScaleX = .5f * background.Texture.Width / camera.PixelsPerUnitAt(background.Z);
			background.ScaleY = .5f * background.Texture.Height / camera.PixelsPerUnitAt(background.Z);
			FlatRedBallServices.IsWindowsCursorVisible = false;
            bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);

			// create menu entries
            startGame = new MenuEntry("Start Game", contentManagerName, bitmapFont);
            instructions = new MenuEntry("How To Play", contentManagerName, bitmapFont);
            // Created in both modes; in the full game Activity relabels it "Other Titles".
            purchase = new MenuEntry("Purchase", contentManagerName, bitmapFont);
            highScores = new MenuEntry("High Scores", contentManagerName, bitmapFont);
            credits = new MenuEntry("Credits", contentManagerName, bitmapFont);
            exit = new MenuEntry("Exit", contentManagerName, bitmapFont);
            
            

			// set menu entry properties			
			startGame.Position = new Vector3(-150, 100, 0);
            instructions.Position = new Vector3(-150, 60, 0);                        

            // Both branches set the same positions and add the entries in the same order. That
            // order fixes selectedEntry 0 to 5 as start, how to play, high scores, credits,
            // purchase and exit, which the switch in Activity relies on.
            if(Guide.IsTrialMode)
            {
                highScores.Position = new Vector3(-150, 20, 0);
                credits.Position = new Vector3(-150, -20, 0);
                purchase.Position = new Vector3(-150, -60, 0);
			    exit.Position = new Vector3(-150, -100, 0);

                MenuEntries.Add(startGame);
                MenuEntries.Add(instructions);                
                MenuEntries.Add(highScores);
                MenuEntries.Add(credits);
                MenuEntries.Add(purchase);
                MenuEntries.Add(exit);
            }
            else
            {
                highScores.Position = new Vector3(-150, 20, 0);
                credits.Position = new Vector3(-150, -20, 0);
                purchase.Position = new Vector3(-150, -60, 0);
                exit.Position = new Vector3(-150, -100, 0);

                MenuEntries.Add(startGame);                                
                MenuEntries.Add(instructions);
                MenuEntries.Add(highScores);
                MenuEntries.Add(credits);
                MenuEntries.Add(purchase);
                MenuEntries.Add(exit);
            }
	
			// Runs at the end of the constructor, after every entry is in MenuEntries.
			Initialize();
		}

		public override void Initialize()
		{
            StaticVariables.ResetVariables();
            // The local flag is copied from the shared one only after ResetVariables has run.
            haveControl = StaticVariables.haveControl;

			base.Initialize();           
		}
		#endregion

		#region Activity

		public override void Activity(bool firstTimeCalled)
		{
            startGame.Position = new Vector3(-150, 100, 0);
            instructions.Position = new Vector3(-150, 60, 0);

            if (Guide.IsTrialMode)
            {
                highScores.Position = new Vector3(-150, 20, 0);
                credits.Position = new Vector3(-150, -20, 0);
                purchase.Position = new Vector3(-150, -60, 0);
                exit.Position = new Vector3(-150, -100, 0);
            }
            else
            {
                // In the full game the purchase entry keeps its constructor position and only
                // changes caption.
                purchase.Caption = "Other Titles";
                highScores.Position = new Vector3(-150, 20, 0);
                credits.Position = new Vector3(-150, -20, 0);
                exit.Position = new Vector3(-150, -100, 0);
            }
            // added in check to see if have control of this state
            if (haveControl)
            {
                // Input is read only while this screen holds control, so presses do nothing while
                // a popup owns it.
                if (gamePad.IsKeyPressed(Xbox360GamePad.Button.A) || gamePad.IsKeyPressed(Xbox360GamePad.Button.Start))
                {
                    menuSelection = selectedEntry;

                    PlaySelectionSound();

                    switch (menuSelection)
                    {
                        case 0:
                            ReleaseControl(0.5f);
                            // Both flags are cleared, so the regain check below stays off until
                            // another screen sets the shared flag true.
                            haveControl = false;
                            StaticVariables.haveControl = false;

                            LoadPopup(new DifficultyPopUp("DifficultyPopUp"));

                            break;
                        case 1:
                            ReleaseControl(0);
                            // The background is dimmed behind the popup and goes back to full
                            // alpha when control returns.
                            background.Alpha = 0.2f;
                            haveControl = false;
                            StaticVariables.haveControl = false;

                            LoadPopup("Quarantine.Screens.Instructions", false);                            

                            break;
                        case 2:
                            ReleaseControl(0);
                            haveControl = false;
                            StaticVariables.haveControl = false;
                            LoadPopup("Quarantine.Screens.HighScoresScreen", false);
                            break;
                        case 3:
                            ReleaseControl(0);
                            background.Alpha = 0.2f;
                            haveControl = false;
                            StaticVariables.haveControl = false;

                            LoadPopup(new CreditsScreen("CreditsScreen"));
                            break;
                        case 4:
                            // In trial mode, the marketplace opens if the player can buy, and the
                            // sign-in guide opens otherwise. Control is not released, and errors
                            // from the Guide are dropped.
                            if (Guide.IsTrialMode)
                            {
                                if (gamePad.CanBuyGame(StaticVariables.pIndex))
                                {
                                    try
                                    {
                                        Guide.ShowMarketplace(StaticVariables.pIndex);
                                    }
                                    catch
                                    {
                                        // NO MARKETPLACE
                                    }
                                }
                                else
                                {                                    
                                    try
                                    {
                                        // Shows one sign-in pane for online profiles only.
                                        Guide.ShowSignIn(1, true);
                                    }
                                    catch
                                    {
                                        // NO SIGN IN
                                    }
                                }
                            }
                            else
                            {
                                // other titles
                                ReleaseControl(0);
                                haveControl = false;
                                background.Alpha = 0.1f;
                                StaticVariables.haveControl = false;
                                LoadPopup("Quarantine.Screens.OtherTitles", false);
                            }
                            break;
                        case 5:
                            FlatRedBallServices.Game.Exit();
                            break;
                    }
                }
            }
            // added in check to see if have control of this state
            if (StaticVariables.haveControl && !haveControl)
            {
                RegainControl(1.0f);
                background.Alpha = 1.0f;

                // regain control
                haveControl = StaticVariables.haveControl;
            }            

            // Set elsewhere through the shared state; ending the activity here makes the screen
            // manager move to NextScreen.
            if (StaticVariables.startGame)
            {
                IsActivityFinished = true;
                NextScreen = "Quarantine.Screens.LoadingScreen";
            }

			// Called after this screen's own handling on every frame.
			base.Activity(firstTimeCalled);
		}

		#endregion

		#region Destroy

		public override void Destroy()
		{

            // The background sprite was added by this screen, so it is removed here before the
            // base class cleans up the menu.
            SpriteManager.RemoveSprite(background);	
			base.Destroy();
		}

		#endregion
	}
}
