/*
 * Title screen that shows the splash art and a "Press Start to Begin" prompt until some pad pushes
 * Start. Initialize sets an orthographic camera at one unit per client pixel, then builds the
 * background, an InputObject and the text. Activity polls DetectPlayerIndex, which records the
 * player's pad in StaticVariables before the screen moves on to the main menu.
 */
using FlatRedBall.Input;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Instructions;
using FlatRedBall.Graphics.Model;
using Microsoft.Xna.Framework;
using Quarantine.Entities.Core;
using Quarantine.Entities;


namespace Quarantine.Screens
{
    public class StartScreen : Screen
    {
        private const int MAX_CONTROLS = 4;

        private Sprite background;
        private Camera camera;
        private Text text;
        private Layer textLayer;

        private InputObject gamePad;

        public StartScreen()
            :base("StartScreen")
        {
        }

        public override void Initialize()
        {
            camera = SpriteManager.Camera;
            
            // With the orthogonal width and height set to the client size in pixels, one world
            // unit equals one screen pixel.
            camera.Orthogonal = true;
            camera.OrthogonalWidth = FlatRedBallServices.ClientWidth;
            camera.OrthogonalHeight = FlatRedBallServices.ClientHeight;

            FlatRedBallServices.IsWindowsCursorVisible = false;

            background = SpriteManager.AddSprite("Content/quarantine-splash-screen",
                ContentManagerName);
            // Sprite scale is half the drawn size, so half the texture size in units draws the
            // texture at its own pixel size; a 1280-pixel-wide texture at one pixel per unit gets
            // ScaleX 640.
            background.ScaleX = 0.5f * background.Texture.Width / camera.PixelsPerUnitAt(background.Z);
            background.ScaleY = 0.5f * background.Texture.Height / camera.PixelsPerUnitAt(background.Z); 
            // Built before any player is chosen, so it binds to the pad at whatever
            // StaticVariables.playerIndex held at that moment.
            gamePad = new InputObject();


            BitmapFont bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            text = TextManager.AddText("Press Start to Begin");
            text.Font = bitmapFont;
            text.ColorOperation = ColorOperation.Add;
            text.Red = 1;
            text.Spacing = 16;
            text.Scale = 16;
            // Places the text 500 units right of the left edge and 300 units below the top, which
            // is 500 and 300 pixels with the camera set above.
            text.Position = new Vector3(camera.AbsoluteLeftXEdgeAt(text.Z) +  500, camera.AbsoluteTopYEdgeAt(text.Z) - 300, 0);

            base.Initialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            text.SetPixelPerfectScale(camera);
            
            // Only a Start push on one of the four pads ends the screen; the keyboard is not
            // checked here.
            if (gamePad.DetectPlayerIndex())
            {
                IsActivityFinished = true;
                NextScreen = "Quarantine.Screens.Menus.MainMenuScreen";
            }

            base.Activity(firstTimeCalled);
        }

        public override void Destroy()
        {
            // Removes both objects added in Initialize before the base screen's own cleanup.
            TextManager.RemoveText(text);
            SpriteManager.RemoveSprite(background);

            base.Destroy();
        }
    }
}
