/*
 * The table of best scores that CE_HighScore keeps on the storage device, in rank order, each with
 * the player's name, level, difficulty and score. B hands control back to the main menu.
 */
using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;

namespace Quarantine.Screens
{
    public class HighScoresScreen : Screen
    {
        /// <summary>
        /// Indexed by the stored difficulty, 1 to 3, so index 0 is empty; Difficulty 2 shows
        /// Biohazard.
        /// </summary>
        private static readonly string[] difficulties = { "", "Standard", "Biohazard", "Outbreak" };

        /// <summary>
        /// Every Text this screen adds, the title first, so Destroy can remove them all.
        /// </summary>
        private List<Text> texts = new List<Text>();
        private InputObject gamePad;

        public HighScoresScreen()
            : base("HighScoresScreen")
        {
        }

        public override void Initialize()
        {
            BitmapFont bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            gamePad = new InputObject();

            Text title = TextManager.AddText("High Scores", bitmapFont);
            title.Position = new Vector3(-300, 250, 0);
            title.Scale = 20;
            title.Spacing = 24;
            title.SetColor(.93f, .22f, 0);
            texts.Add(title);

            // Shown in list order; the rank printed is the position plus one.
            List<CE_HighScore.HighScoreData> highScores = CE_HighScore.GetHighScores();
            for (int i = 0; i < highScores.Count; i++)
            {
                CE_HighScore.HighScoreData entry = highScores[i];
                Text line = TextManager.AddText((i + 1) + ". " + entry.PlayerName + "   Level " + entry.LevelNumber + "   "
                    + difficulties[entry.Difficulty] + "   " + entry.Score, bitmapFont);
                // Rows step 40 down from 200, so the third entry sits at 120; nothing caps the
                // count, so a long list keeps going down the screen.
                line.Position = new Vector3(-300, 200 - 40 * i, 0);
                line.Scale = 16;
                line.Spacing = 20;
                line.SetColor(.7f, 1, .078f);
                texts.Add(line);
            }

            base.Initialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.B))
            {
                // Handed back before finishing, so the main menu takes input again; no NextScreen
                // is set, since when run as a popup its owner's Activity destroys and drops it in
                // the same pass.
                StaticVariables.haveControl = true;
                IsActivityFinished = true;
            }

            base.Activity(firstTimeCalled);
        }

        public override void Destroy()
        {
            foreach (Text text in texts)
            {
                TextManager.RemoveText(text);
            }

            base.Destroy();
        }
    }
}
