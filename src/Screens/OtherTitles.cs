/*
 * Shows a box-art sprite, a multi-line description and a pulsing availability line until the B
 * button is pressed. Initialize loads a bitmap font and creates the sprite and both texts;
 * Activity steps the availability text along Z every 0.05 seconds while shifting its colour,
 * reversing direction at fixed Z bounds. Pressing B sets a shared control flag and finishes the
 * screen, and Destroy removes the sprite and both texts.
 */
using Microsoft.Xna.Framework.Graphics;
using Quarantine.Entities;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Screens;
using FlatRedBall.Input;

namespace Quarantine.Screens
{
    public class OtherTitles : Screen
    {
        #region Fields

        Sprite boxArt;
        Text description;
        Text available;

        InputObject gamePad;

        BitmapFont bitmapFont;

        double timer;
        double textTimer;
        bool grow = true;

        #endregion

        #region Initialize
        public OtherTitles()
            : base("OtherTitles")
        {

        }

        public override void Initialize()
        {
            // The font comes from the global content manager, while the sprite below uses this
            // screen's ContentManagerName.
            bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            gamePad = new InputObject();

            boxArt = SpriteManager.AddSprite("Content/cyberlanderboxart", ContentManagerName);
            boxArt.ScaleX = 141f;
            // 676 / 4 = 169; with scale as half-extent the box art spans 282 by 338 units.
            boxArt.ScaleY = (676f / 4);
            boxArt.Position = new Microsoft.Xna.Framework.Vector3(-375f, 75f, 0f);


            description = TextManager.AddText("Test your skills as a space module pilot as you \nnavigate the treacherous terrain of alien \nlandscapes. Two modes allow you to hone your skills \nin basic play before showing off your abilities in \nadvanced mode. Coordination, finesse and nerves of \nsteel are required to get top score. \nDo you have what it takes?", bitmapFont);
            description.Scale = 20f;
            description.NewLineDistance = 32f;
            description.Spacing = 20f;
            description.HorizontalAlignment = HorizontalAlignment.Left;
            description.Position = new Microsoft.Xna.Framework.Vector3(-200f, 125f, 0f);

            available = TextManager.AddText("Available on Xbox Live Indie Games!", bitmapFont);
            available.Position = new Microsoft.Xna.Framework.Vector3(-200, -200, 0f);
            // Sized to one unit per pixel for the current camera, unlike the description's fixed
            // Scale of 20.
            available.SetPixelPerfectScale(SpriteManager.Camera);
            available.SetColor(0.7f, 1f, 0.078f);

            timer = TimeManager.CurrentTime + 2;
            textTimer = TimeManager.CurrentTime + .05f;

            base.Initialize();
        }

        #endregion

        #region Activity
        public override void Activity(bool firstTimeCalled)
        {
            if (TimeManager.CurrentTime >= textTimer)
            {
                textTimer = TimeManager.CurrentTime + .05f;

                // Every 0.05 s the text steps one unit in Z and shifts colour by a fixed delta.
                // Starting at Z 0 it climbs 11 steps to 11, then each later run covers 12 steps
                // between 11 and -1, so after the first descent the colour changes of opposite
                // runs cancel out.
                if (grow == true)
                {
                    if (available.Z <= 10)
                    {
                        available.Z += 1f;
                        available.SetColor(available.Red + 0.02f, available.Green - 0.078f, available.Blue - 0.0078f);
                    }
                    else
                        grow = false;
                }
                else
                {
                    if (available.Z >= 0)
                    {
                        available.Z -= 1f;
                        available.SetColor(available.Red - 0.02f, available.Green + 0.078f, available.Blue + 0.0078f);
                    }
                    else
                        grow = true;
                }
            }

            // The shared haveControl flag is set before the screen is marked finished;
            // base.Activity still runs this frame.
            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.B))
            {
                StaticVariables.haveControl = true;
                IsActivityFinished = true;
            }


            base.Activity(firstTimeCalled);
        }

        #endregion

        #region Destroy

        public override void Destroy()
        {
            SpriteManager.RemoveSprite(boxArt);
            TextManager.RemoveText(description);
            TextManager.RemoveText(available);

            base.Destroy();
        }
        #endregion
    }
}
