/*
 * Shows three germ sprites, each with one line of description, and an animated "Loading" caption,
 * then waits for the player to start. Initialize builds and places everything and starts two
 * clocks. The first, timer, is set two seconds out and gates the start prompt and the A button.
 * The second, textTimer, drives the caption's pulse in .05-second ticks. Once A is pressed after
 * that delay, Activity names GameScreen as the next screen and finishes, and Destroy removes every
 * sprite and text it added.
 */
namespace Quarantine.Screens
{
    using FlatRedBall;
    using FlatRedBall.Input;
    using Quarantine.Screens.Menus;
    using FlatRedBall.Graphics;
    using FlatRedBall.Graphics.Particle;
    using FlatRedBall.Math.Collision;

    public class LoadingScreen : Screen
    {
        #region Variables

        /// <summary>
        /// Absolute TimeManager time after which the prompt appears and A is accepted.
        /// </summary>
        double timer;
        double textTimer;
        /// <summary>
        /// Direction of the caption pulse: true while Z increases, false while it decreases.
        /// </summary>
        bool grow = true;

        FlatRedBall.Sprite rGerm;
        FlatRedBall.Sprite qGerm;
        FlatRedBall.Sprite sGerm;

        FlatRedBall.Graphics.Text rGermText;
        FlatRedBall.Graphics.Text qGermText;
        FlatRedBall.Graphics.Text sGermText;

        FlatRedBall.Graphics.Text loadingText;

        FlatRedBall.Graphics.BitmapFont bitmapFont;
        InputObject gamePad;
        #endregion

        #region Methods

        public LoadingScreen()
            : base("LoadingScreen")
        {
        }

        public override void Initialize()
        {
            bitmapFont = new FlatRedBall.Graphics.BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);

            rGerm = SpriteManager.AddSprite("Content/germ-03", ContentManagerName);
            qGerm = SpriteManager.AddSprite("Content/germ_01_red", ContentManagerName);
            sGerm = SpriteManager.AddSprite("Content/germ_02", ContentManagerName);

            rGerm.ScaleX = rGerm.Texture.Width / 3; rGerm.ScaleY = rGerm.Texture.Height / 3;
            qGerm.ScaleX = qGerm.Texture.Width / 2; qGerm.ScaleY = qGerm.Texture.Height / 2;
            sGerm.ScaleX = sGerm.Texture.Width / 2; sGerm.ScaleY = sGerm.Texture.Height / 2;

            rGermText = TextManager.AddText("This germ just bounces around and\ntries to get in your way", bitmapFont);
            qGermText = TextManager.AddText("This germ needs to be seperated\nfrom all of the other germs.", bitmapFont);
            sGermText = TextManager.AddText("This germ will duplicate if it\nhits your building DNA strand.", bitmapFont);
            loadingText = TextManager.AddText("Loading", bitmapFont);

            // Germs sit in a column at x -300, 100 units apart, and each description sits at x
            // -200 on the same row as its germ.
            rGerm.Position = new Microsoft.Xna.Framework.Vector3(-300, 200, 0);
            sGerm.Position = new Microsoft.Xna.Framework.Vector3(-300, 100, 0);
            qGerm.Position = new Microsoft.Xna.Framework.Vector3(-300, 0, 0);

            rGermText.Position = new Microsoft.Xna.Framework.Vector3(-200, 200, 0);
            sGermText.Position = new Microsoft.Xna.Framework.Vector3(-200, 100, 0);
            qGermText.Position = new Microsoft.Xna.Framework.Vector3(-200, 0, 0);
            
            loadingText.Position = new Microsoft.Xna.Framework.Vector3(0, -100, 0);
            loadingText.Scale = 32;
            loadingText.Spacing = 32;
            loadingText.HorizontalAlignment = FlatRedBall.Graphics.HorizontalAlignment.Center;
            loadingText.SetPixelPerfectScale(SpriteManager.Camera);
            rGermText.SetPixelPerfectScale(SpriteManager.Camera);
            sGermText.SetPixelPerfectScale(SpriteManager.Camera);
            qGermText.SetPixelPerfectScale(SpriteManager.Camera);

            // Starting caption color; the pulse below shifts it from here in small steps.
            loadingText.SetColor(.7f, 1, .078f);
            timer = TimeManager.CurrentTime + 2;
            textTimer = TimeManager.CurrentTime + .05f;

            gamePad = new InputObject();
            base.Initialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            // Each .05-second tick moves the caption one unit along Z and shifts its color, and
            // the two branches use opposite color steps. Starting at Z 0, the caption rises to 11,
            // flips on the next tick, falls to -1 and flips back. From then on a full swing takes
            // 26 ticks, about 1.3 seconds.
            if (TimeManager.CurrentTime >= textTimer)
            {
                textTimer = TimeManager.CurrentTime + .05f;
                if (grow)
                {
                    if (loadingText.Z <= 10)
                    {
                        loadingText.Z += 1;
                        loadingText.SetColor(loadingText.Red + .02f, loadingText.Green - .078f, loadingText.Blue - .0078f);
                    }
                    else
                    {
                        grow = false;
                    }
                }
                else
                {
                    if (loadingText.Z >= 0)
                    {
                        loadingText.Z -= 1;
                        loadingText.SetColor(loadingText.Red - .02f, loadingText.Green + .078f, loadingText.Blue + .0078f);
                    }
                    else
                    {
                        grow = true;
                    }
                }
            }

            // This check and the A check use the same two-second timer, so the prompt and the
            // input unlock together.
            if (TimeManager.CurrentTime > timer)
            {
                loadingText.DisplayText = "Press 'A' to Start";
            }

            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.A) && TimeManager.CurrentTime >= timer)
            {
                // The next screen is named by its full type name as a string.
                NextScreen = "Quarantine.Screens.GameScreen";
                IsActivityFinished = true;
            }
            base.Activity(firstTimeCalled);
        }

        public override void Destroy()
        {
            // Every text and sprite that Initialize added to the managers is removed here before
            // the base screen is destroyed.
            TextManager.RemoveText(rGermText);
            TextManager.RemoveText(qGermText);
            TextManager.RemoveText(sGermText);
            TextManager.RemoveText(loadingText);

            SpriteManager.RemoveSprite(rGerm);
            SpriteManager.RemoveSprite(qGerm);
            SpriteManager.RemoveSprite(sGerm);
            
            base.Destroy();
        }
        #endregion
    }
}
