/*
 * Pause card for a germ: it shows the germ's sprite and a bitmap-font description, then waits for
 * the A button on a shared InputObject. Pressing A finishes the screen, unpauses the instruction
 * engine and clears StaticVariables.isPaused.
 */
using FlatRedBall.Instructions;
using FlatRedBall.Input;
using Quarantine;

namespace Quarantine.Screens
{
    public class GermInfo : Screen
    {
        FlatRedBall.Sprite mVisibleRepresentation;
        FlatRedBall.Graphics.BitmapFont bitmapFont;
        FlatRedBall.Graphics.Text germText;

        private InputObject gamePad;

        public GermInfo(string newGermFile, string germInfoText, string contentManagerName, ref InputObject gPad) : base(contentManagerName)
        {
            // The sprite and text are added as soon as the card is constructed, before Initialize
            // runs.
            mVisibleRepresentation = FlatRedBall.SpriteManager.AddSprite(newGermFile, contentManagerName);
            bitmapFont = new FlatRedBall.Graphics.BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBall.FlatRedBallServices.GlobalContentManager);
            germText = FlatRedBall.Graphics.TextManager.AddText(germInfoText, bitmapFont);
            germText.SetPixelPerfectScale(FlatRedBall.SpriteManager.Camera);
           
            // Stores the caller's own InputObject, so this card and the caller query the same pad
            // object and rumble state.
            gamePad = gPad;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.A))
            {
                // All three steps happen on the same frame as the A push, so the engine is running
                // again when the screen ends.
                IsActivityFinished = true;
                FlatRedBall.Instructions.InstructionManager.UnpauseEngine();
                StaticVariables.isPaused = false;
            }

			base.Activity(firstTimeCalled);
        }

        public override void Destroy()
        {
            FlatRedBall.SpriteManager.RemoveSprite(mVisibleRepresentation);
            FlatRedBall.Graphics.TextManager.RemoveText(germText);
            base.Destroy();
        }
    }
}
