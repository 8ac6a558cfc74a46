/*
 * Shows one of three instruction page textures on a single full-screen sprite and lets the gamepad
 * page through them. Initialize loads the pages into an array. Each Activity frame first applies
 * the current page, then the shoulder buttons move the index within 0 to 2, so a page change
 * appears on the next frame. B ends the screen and sets two shared StaticVariables flags.
 */
namespace Quarantine.Screens
{
    using FlatRedBall;
    using Microsoft.Xna.Framework.Graphics;
    using FlatRedBall.Input;

    public class Instructions : Screen
    {
        FlatRedBall.Camera camera;
        FlatRedBall.Sprite mBackground;

        Texture2D controller;
        Texture2D germs;
        Texture2D howToPlay;

        InputObject gamePad;

        /// <summary>
        /// Index into screens, kept between 0 and 2 by the shoulder-button checks so that Activity
        /// never reads outside the array.
        /// </summary>
        int screenToShow;
        Texture2D[] screens;
        
        public Instructions()
            : base("Instructions")
        {
            
        }

        public override void Initialize()
        {
            camera = SpriteManager.Camera;

            controller = FlatRedBallServices.Load<Texture2D>("Content/Instructions/Controller_bg", ContentManagerName);
            germs = FlatRedBallServices.Load<Texture2D>("Content/Instructions/germ_how_to_play", ContentManagerName);
            howToPlay = FlatRedBallServices.Load<Texture2D>("Content/Instructions/instructions_how_to_play", ContentManagerName);

            screens = new Texture2D[3];

            screens[0] = controller;
            screens[1] = germs;
            screens[2] = howToPlay;

            mBackground = SpriteManager.AddSprite(controller);
            mBackground.ScaleX = 400; mBackground.ScaleY = 300;
            // A PixelSize above zero sizes the sprite from its texture's pixel dimensions, so each
            // page keeps its own proportions when the texture is swapped.
            mBackground.PixelSize = .5f;

            gamePad = new InputObject();

            base.Initialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            mBackground.Texture = screens[screenToShow];

            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.RightShoulder) && screenToShow < 2)
            {
                screenToShow++;
            }

            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.LeftShoulder) && screenToShow > 0)
            {
                screenToShow--;
            }

            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.B))
            {
                IsActivityFinished = true;
                StaticVariables.haveControl = true;
                StaticVariables.pauseScreenControl = true;
            }

            base.Activity(firstTimeCalled);
        }

        public override void Destroy()
        {
            SpriteManager.RemoveSprite(mBackground);
            
            base.Destroy();
        }
    }
}
