/*
 * The game: a 1280x720 window that starts the engine and the screens on the studio splash, and each
 * frame updates the engine and then the screens.
 */
using FlatRedBall;
using Microsoft.Xna.Framework;
using Quarantine.Screens;

namespace Quarantine
{
    public class Game1 : Game
    {
        private GraphicsDeviceManager graphics;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
        }

        protected override void Initialize()
        {
            FlatRedBallServices.InitializeFlatRedBall(this, graphics);
            ScreenManager.Start("Quarantine.Screens.SplashScreens.CE_SplashScreen");
            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            FlatRedBallServices.Update(gameTime);
            ScreenManager.Activity();
            base.Update(gameTime);
        }
    }
}
