/*
 * The difficulty choice that the main menu's Start Game opens: Standard, Biohazard and Outbreak
 * (GameBoard's difficulties 1, 2 and 3). A or Start on an enabled entry starts the game at level 1;
 * B hands control back to the main menu. In trial mode only Standard is enabled.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Quarantine.Screens.Menus
{
    public class DifficultyPopUp : MenuScreen
    {
        public DifficultyPopUp(string contentManagerName)
            : base(contentManagerName)
        {
            BitmapFont bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            string[] captions = { "Standard", "Biohazard", "Outbreak" };
            for (int i = 0; i < captions.Length; i++)
            {
                MenuEntry entry = new MenuEntry(captions[i], contentManagerName, bitmapFont);
                entry.Position = new Vector3(100, 100 - 40 * i, 0);
                entry.IsEnabled = i == 0 || !Guide.IsTrialMode;
                MenuEntries.Add(entry);
            }
        }

        public override void Activity(bool firstTimeCalled)
        {
            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.A) || gamePad.IsKeyPressed(Xbox360GamePad.Button.Start))
            {
                if (MenuEntries[selectedEntry].IsEnabled)
                {
                    PlaySelectionSound();
                    StaticVariables.Difficulty = selectedEntry + 1;
                    StaticVariables.levelNumber = 1;
                    StaticVariables.startGame = true;
                    IsActivityFinished = true;
                }
            }

            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.B))
            {
                StaticVariables.haveControl = true;
                IsActivityFinished = true;
            }

            base.Activity(firstTimeCalled);
        }
    }
}
