/*
 * Base of every screen and popup. A screen keeps the sprites of the scenes it loads and its
 * popups; its Activity runs the popups, and a popup that has finished is destroyed and dropped.
 * The screen manager moves on to NextScreen once IsActivityFinished is set.
 */
using System;
using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;

namespace Quarantine.Screens
{
    public class Screen
    {
        protected List<Sprite> mSprites = new List<Sprite>();
        private List<Screen> mPopups = new List<Screen>();
        private List<bool> mPopupsStarted = new List<bool>();
        private string mContentManagerName;

        public Screen(string contentManagerName)
        {
            mContentManagerName = contentManagerName;
        }

        public string ContentManagerName
        {
            get { return mContentManagerName; }
        }

        public bool IsActivityFinished { get; set; }

        /// <summary>Full type name of the screen that follows this one.</summary>
        public string NextScreen { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void Activity(bool firstTimeCalled)
        {
            for (int i = 0; i < mPopups.Count; i++)
            {
                Screen popup = mPopups[i];
                popup.Activity(!mPopupsStarted[i]);
                mPopupsStarted[i] = true;
                if (popup.IsActivityFinished)
                {
                    popup.Destroy();
                    mPopups.RemoveAt(i);
                    mPopupsStarted.RemoveAt(i);
                    i--;
                }
            }
        }

        public virtual void Destroy()
        {
            foreach (Sprite sprite in mSprites)
                SpriteManager.RemoveSprite(sprite);
            mSprites.Clear();
            foreach (Screen popup in mPopups)
                popup.Destroy();
            mPopups.Clear();
            mPopupsStarted.Clear();
        }

        /// <summary>A scene loads as one sprite whose texture is the image of the same name.</summary>
        public void LoadScene(string sceneName, Layer layer)
        {
            mSprites.Add(SpriteManager.AddSprite(sceneName, ContentManagerName, layer));
        }

        /// <summary>Creates the screen named by its full type name, initializes it and runs it as a popup.</summary>
        public Screen LoadPopup(string popupToLoad, bool useNewLayer)
        {
            Screen popup = ScreenManager.CreateScreen(popupToLoad);
            popup.Initialize();
            return LoadPopup(popup);
        }

        /// <summary>Runs a screen that its constructor has already set up as a popup.</summary>
        public Screen LoadPopup(Screen popup)
        {
            mPopups.Add(popup);
            mPopupsStarted.Add(false);
            return popup;
        }
    }
}
