/*
 * Shows a static credits page. The constructor loads a bitmap font from the global content manager
 * and adds nine texts through TextManager: three role headings, four names, a website note and a
 * thanks line. It sets their scale, spacing, colour and position in one column at X -300, running
 * from Y 200 down to -200. The headings, website note and thanks line share one colour, and the
 * names use another. Activity waits for the B button, sets StaticVariables.haveControl and marks
 * the screen finished. Destroy removes every text it added before the base cleanup.
 */
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Instructions;
using FlatRedBall.Graphics.Model;
using Microsoft.Xna.Framework;
using FlatRedBall.AI.Pathfinding;
using FlatRedBall.Gui;
using Microsoft.Xna.Framework.Audio;
using FlatRedBall.Input;

namespace Quarantine.Screens
{
    public class CreditsScreen : Screen
    {
        /// <summary>
        /// Polled in Activity for the B button that leaves the screen.
        /// </summary>
        InputObject gamePad;
        private Text John;
        private Text Mike;
        private Text Renrerix;
        private Text Matt;

        private Text Director;
        private Text GamePlay;
        private Text Art;

        private Text FRB;
        private Text Website;

        private BitmapFont bitmapFont;

        public CreditsScreen(string contentManagerName)
            : base(contentManagerName)
        {
            // Uses the global content manager rather than the one passed to this screen.
            bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0",
            "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);

            gamePad = new InputObject();

            Director = TextManager.AddText("Creative Director", bitmapFont);
            GamePlay = TextManager.AddText("Game Play and Programming", bitmapFont);
            Art = TextManager.AddText("Art", bitmapFont);

            John = TextManager.AddText("Sam Porter", bitmapFont);
            Mike = TextManager.AddText("Dana Whitfield", bitmapFont);
            Renrerix = TextManager.AddText("Ravi Kessler", bitmapFont);
            Matt = TextManager.AddText("Chris Odell", bitmapFont);
            Website = TextManager.AddText("Visit us at www.PelvaRenStudios.example and \nwww.facebook.com/pelvarenstudios for \nnews and updates about our games!", bitmapFont);
            FRB = TextManager.AddText("A special thanks goes to the FlatRedBall community:\nAlpha, BetaUser, gammaDev, DeltaWorks and epsilondev", bitmapFont);

            // Headings use scale 20 with spacing 24. The names and the thanks line below use scale
            // 16 with spacing 20 or 18, so each role stands out over its names.
            Director.Scale = 20.0f;
            Director.Spacing = 24.0f;

            GamePlay.Scale = 20.0f;
            GamePlay.Spacing = 24.0f;

            Art.Scale = 20.0f;
            Art.Spacing = 24.0f;

            Website.Scale = 20.0f;
            Website.Spacing = 24.0f;
            // Sets the gap between the lines that \n splits the website text into.
            Website.NewLineDistance = 24.0f;

            Director.SetColor(0.93f, 0.22f, 0.0f);
            GamePlay.SetColor(0.93f, 0.22f, 0.0f);
            Art.SetColor(0.93f, 0.22f, 0.0f);
            Website.SetColor(0.93f, 0.22f, 0.0f);
            
            John.SetColor(0.7f, 1.0f, 0.078f);
            Mike.SetColor(0.7f, 1.0f, 0.078f);
            Renrerix.SetColor(0.7f, 1.0f, 0.078f);
            Matt.SetColor(0.7f, 1.0f, 0.078f);
            FRB.SetColor(0.93f, 0.22f, 0.0f);

            John.Spacing = 20.0f;
            Mike.Spacing = 20.0f;
            Renrerix.Spacing = 20.0f;
            Matt.Spacing = 20.0f;
            FRB.Spacing = 18.0f;
            FRB.NewLineDistance = 20.0f;

            John.Scale = 16.0f;
            Mike.Scale = 16.0f;
            Renrerix.Scale = 16.0f;
            Matt.Scale = 16.0f;
            FRB.Scale = 16.0f;

            // Positions stack downwards: each heading sits 30 units above its first name, such as
            // a heading at Y 100 with its name at Y 70, and the two gameplay names are 25 apart.
            Website.Position = new Vector3(-300.0f, 200.0f, 0.0f);

            Director.Position = new Vector3(-300.0f, 100.0f, 0.0f);
            John.Position = new Vector3(-300.0f, 70.0f, 0.0f);
            GamePlay.Position = new Vector3(-300.0f, 30.0f, 0.0f);
            Mike.Position = new Vector3(-300.0f, 0.0f, 0.0f);
            Renrerix.Position = new Vector3(-300.0f, -25.0f, 0.0f);
            Art.Position = new Vector3(-300.0f, -65.0f, 0.0f);
            Matt.Position = new Vector3(-300.0f, -95.0f, 0.0f);

            FRB.Position = new Vector3(-300.0f, -200.0f, 0.0f);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.B))
            {
                // The flag is set before IsActivityFinished, so it is already true once the screen
                // reports that it is done.
                StaticVariables.haveControl = true;
                this.IsActivityFinished = true;
            }
            base.Activity(firstTimeCalled);
        }

        public override void Destroy()
        {
            // Each text added in the constructor is removed here. A text added there without a
            // matching removal would stay on screen after the credits close.
            TextManager.RemoveText(John);
            TextManager.RemoveText(Mike);
            TextManager.RemoveText(Matt);
            TextManager.RemoveText(Renrerix);

            TextManager.RemoveText(Director);
            TextManager.RemoveText(GamePlay);
            TextManager.RemoveText(Art);

            TextManager.RemoveText(FRB);
            TextManager.RemoveText(Website);
            base.Destroy();
        }
    }
}
