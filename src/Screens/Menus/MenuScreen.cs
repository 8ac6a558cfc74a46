/*
 * Base class for gamepad menus: subclasses fill MenuEntries, and each Activity frame restyles
 * every entry, moves the selection from D-pad or left-stick input with wrap-around, and highlights
 * the selected entry. A selected entry that is disabled is drawn grey, and a "not available in
 * trial mode" notice is placed beside it. ReleaseControl drops the input object so navigation
 * stops while the entries fade, and RegainControl creates a new one. Destroy and CleanUp tear down
 * the entries.
 */
namespace Quarantine.Screens.Menus
{
    using FlatRedBall.Math;
    using Quarantine.Screens;
    using Microsoft.Xna.Framework;
    using FlatRedBall.Graphics;
    using FlatRedBall.IO;
    using FlatRedBall;
    using FlatRedBall.Input;
    using Microsoft.Xna.Framework.Audio;

    public class MenuScreen : Screen
    {
        #region Fields

        private string menuTitle;
        private string contentManagerName;

        protected InputObject gamePad;
        /// <summary>
        /// Index of the highlighted entry, which subclasses read to act on the choice; navigation
        /// keeps it within 0 to Count - 1.
        /// </summary>
        protected int selectedEntry;

        /// <summary>
        /// Created once in the constructor with alpha 0, and made visible only while a disabled
        /// entry is selected.
        /// </summary>
        private FlatRedBall.Graphics.Text notEnabledText;
        private string message;
        private double fadingTime;

        /// <summary>
        /// Earliest times at which the left stick may move the selection up or down again; each
        /// accepted move pushes its own value .25 seconds ahead.
        /// </summary>
        double thumbStickUpTime;
        double thumbStickDownTime;

        BitmapFont bitmapFont;
        
        #endregion

        #region Properties

        protected PositionedObjectList<MenuEntry> MenuEntries
        {
            get { return mMenuEntries; }
            set { mMenuEntries = value; }
        }

        #endregion

        #region Variables

        PositionedObjectList<MenuEntry> mMenuEntries = new PositionedObjectList<MenuEntry>();

        Vector3 originalColor = new Vector3(.7f, 1, .078f);
        Vector3 highlightColor = new Vector3(.93f, .22f, 0);
        Vector3 greyedOutColor = new Vector3(.1f, .1f, .1f);
        #endregion

        #region Sound Effects
        SoundEffect menuChangeSound;
        SoundEffect menuSelectSound;

        SoundEffectInstance menuChangeInstance;
        SoundEffectInstance menuSelectInstance;
        #endregion

        #region Methods

        public MenuScreen(string MenuTitle)
            : base(MenuTitle)
        {
            this.menuTitle = MenuTitle;
            // Sounds go into a content manager named after the menu title, while the font uses the
            // global content manager.
            this.contentManagerName = MenuTitle;

            gamePad = new InputObject();
            bitmapFont = new BitmapFont("Content/Fonts/Menu_Font_0", "Content/Fonts/Menu_Font.fnt", FlatRedBallServices.GlobalContentManager);
            message = "Not available\nin\ntrial mode";
            notEnabledText = TextManager.AddText(message, bitmapFont);
            notEnabledText.Alpha = 0;
            notEnabledText.Scale = 32;


            menuChangeSound = FlatRedBallServices.Load<SoundEffect>("Content/Audio/Menu 10", contentManagerName);
            menuChangeInstance = menuChangeSound.CreateInstance();
            menuChangeInstance.Volume = .2f;

            menuSelectSound = FlatRedBallServices.Load<SoundEffect>("Content/Audio/Menu 02", contentManagerName);
            menuSelectInstance = menuSelectSound.CreateInstance();
            menuSelectInstance.Volume = .5f;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            // With no entries nothing runs, because selectedEntry is used as an index into the
            // list below.
            if (MenuEntries.Count != 0)
            {
                // Every entry is reset to size 16 each frame before the selected one is enlarged,
                // so the previous selection loses its highlight as soon as the index moves.
                for (int index = 0; index < MenuEntries.Count; index++ )
                {
                    if (MenuEntries[index].IsEnabled)
                    {
                        MenuEntries[index].ResetSelectedEntry(16, originalColor);
                    }
                    else
                    {
                        MenuEntries[index].ResetSelectedEntry(16, greyedOutColor);
                    }
                    MenuEntries[index].SetPixelPerfectScale(SpriteManager.Camera);
                }


                // A null gamePad, set by ReleaseControl, skips all navigation while the highlight
                // code below still runs.
                if (gamePad != null)
                {
                    // D-pad presses move one step per press and wrap around: with four entries,
                    // down from index 3 goes to 0 and up from 0 goes to 3.
                    if (gamePad.IsKeyPressed(Xbox360GamePad.Button.DPadDown))
                    {
                        menuChangeInstance.Play();
                        if (selectedEntry < MenuEntries.Count - 1)
                        {
                            selectedEntry++;
                        }
                        else
                        {
                            selectedEntry = 0;
                        }
                    }

            if (gamePad.IsKeyPressed(Xbox360GamePad.Button.DPadUp))
                    {
                        menuChangeInstance.Play();
                        if (selectedEntry > 0)
                        {
                            selectedEntry--;
                        }
                        else
                        {
                            selectedEntry = MenuEntries.Count - 1;
                        }
                    }


                    // The stick is read as a held direction, so the time gate limits it to one
                    // step per quarter second while held. D-pad and stick moves can both apply in
                    // the same frame.
                    if (TimeManager.CurrentTime > thumbStickUpTime && gamePad.IsThumbStickUp(Xbox360GamePad.DirectionalControlDevice.LeftStick))
                    {
                        menuChangeInstance.Play();
                        thumbStickUpTime = TimeManager.CurrentTime + .25f;
                        if (selectedEntry > 0)
                        {
                            selectedEntry--;
                        }
                        else
                        {
                            selectedEntry = MenuEntries.Count - 1;
                        }
                    }

                    if (TimeManager.CurrentTime > thumbStickDownTime && gamePad.IsThumbStickDown(Xbox360GamePad.DirectionalControlDevice.LeftStick))
                    {
                        menuChangeInstance.Play();
                        thumbStickDownTime = TimeManager.CurrentTime + .25f;
                        if (selectedEntry < MenuEntries.Count - 1)
                        {
                            selectedEntry++;
                        }
                        else
                        {
                            selectedEntry = 0;
                        }
                    }
                }

                // The selected entry is redrawn at size 28, in highlightColor when enabled and in
                // greyedOutColor when not.
                if (MenuEntries[selectedEntry].IsEnabled)
                {
                    MenuEntries[selectedEntry].SetSelectedEntry(28, highlightColor);
                    notEnabledText.Alpha = 0;
                }
                else
                {
                    MenuEntries[selectedEntry].SetSelectedEntry(28, greyedOutColor);
                    // The notice sits 25 units below and 225 units to the right of the entry, and
                    // its scale and spacing are reapplied each frame before pixel-perfect scaling.
                    notEnabledText.Y = MenuEntries[selectedEntry].Y - 25;
                    notEnabledText.X = MenuEntries[selectedEntry].X + 225;
                    notEnabledText.Alpha = 1;
                    notEnabledText.Scale = 32;
                    notEnabledText.Spacing =32;
                    notEnabledText.SetPixelPerfectScale(SpriteManager.Camera);
                }



                base.Activity(firstTimeCalled);
            }

        }

        public override void Destroy()
        {
            // Iterating from the end keeps the remaining indices valid even if each Destroy takes
            // its entry out of this list.
            for (int i = MenuEntries.Count - 1; i >= 0; i--)
            {
                MenuEntries[i].Destroy();
            }

            TextManager.RemoveText(notEnabledText);
            base.Destroy();
        }

        protected void FadeScreen(float FadeTime, float alpha)
        {
            for (int index = 0; index < MenuEntries.Count; index++)
            {
                MenuEntries[index].FadeEntry(FadeTime, alpha);
            }
        }
        protected void FadeScreen(float alpha)
        {
            for (int index = 0; index < MenuEntries.Count; index++)
            {
                MenuEntries[index].FadeEntry(alpha);
            }
        }

        /// <summary>
        /// Destroys the entries the same way Destroy does, but leaves the notice text and the base
        /// screen in place.
        /// </summary>
        public void CleanUp()
        {
            for (int i = MenuEntries.Count - 1; i >= 0; i--)
            {
                MenuEntries[i].Destroy();
            }
        }

        /// <summary>
        /// Fades every entry and then drops input, so Activity stops navigating until RegainControl
        /// runs.
        /// </summary>
        public void ReleaseControl(float time, float alpha)
        {
            foreach (MenuEntry entry in MenuEntries)
            {
                entry.FadeEntry(time,alpha);
            }
            gamePad = null;
        }

        public void ReleaseControl(float alpha)
        {
            foreach (MenuEntry entry in MenuEntries)
            {
                entry.FadeEntry(alpha);
            }
            gamePad = null;
        }

        /// <summary>
        /// Creating a fresh InputObject re-enables navigation on the next Activity frame.
        /// </summary>
        public void RegainControl(float alpha)
        {
            foreach (MenuEntry entry in MenuEntries)
            {
                entry.FadeEntry(alpha);
            }
            gamePad = new InputObject();
        }

        protected void PlaySelectionSound()
        {
            menuSelectInstance.Play();
        }
        #endregion
    }
}
