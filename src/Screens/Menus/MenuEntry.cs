/*
 * A menu caption that derives from Text but draws through a second Text, which it creates and
 * attaches to itself so that moving the entry moves the caption. Selecting or resetting an entry
 * sets the inner text's scale and spacing to the same value and takes its colour from a Vector3
 * read as red, green and blue. The FadeEntry overloads change its alpha, and Destroy removes only
 * that inner text.
 */
using FlatRedBall.Graphics;

namespace Quarantine.Screens.Menus
{
    public class MenuEntry : Text
    {
        string mCaption;
        string contentManagerName;

        Text mText;
        BitmapFont bitmapFont;

        float ourScale;

        //If the menu entry is enabled (button is active)
        private bool isEnabled = true;

        public float OurScale
        {
            get
            {
                return ourScale;
            }

            set
            {
                ourScale = value;
            }
        }

        /// <summary>
        /// Only stores the flag; the entry's look does not change with it.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                isEnabled = value;
            }
        }

        /// <summary>
        /// Write-only: it changes the displayed text, while mCaption keeps the caption given to the
        /// constructor.
        /// </summary>
        public string Caption
        {
            set
            {
                mText.DisplayText = value;
            }
        }

        public MenuEntry(string Caption, string ContentManagerName, BitmapFont BitmapFont)
        {
            mCaption = Caption;
            contentManagerName = ContentManagerName;
            bitmapFont = BitmapFont;

            mText = TextManager.AddText(mCaption);
            mText.Font = bitmapFont;
            mText.Spacing = 32;
            mText.Scale = 16;

            // Passing true keeps the text's current offset as its relative position, so it follows
            // the entry when the entry moves.
            mText.AttachTo(this, true);
        }

        /// <summary>
        /// SetSelectedEntry and ResetSelectedEntry do the same thing; the caller picks the
        /// highlight through the scale and colour it passes.
        /// </summary>
        public void SetSelectedEntry(float scale, Microsoft.Xna.Framework.Vector3 color)
        {
            mText.Scale = scale;
            mText.Spacing = scale;
            mText.SetColor(color.X, color.Y, color.Z);
        }

        public void ResetSelectedEntry(float scale, Microsoft.Xna.Framework.Vector3 color)
        {
            mText.Scale = scale;
            mText.Spacing = scale;
            mText.SetColor(color.X, color.Y, color.Z);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void Destroy()
        {
            TextManager.RemoveText(mText);
        }

        public void FadeEntry(float FadeTime, float alpha)
        {
        }

        public void FadeEntry(float alpha)
        {
            mText.Alpha = alpha;
        }

        /// <summary>
        /// Dims the caption to a quarter of full opacity.
        /// </summary>
        public void FadeEntry()
        {
            mText.Alpha = 0.25f;
        }
    }
}
