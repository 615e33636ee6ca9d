using Microsoft.Xna.Framework;

namespace Zalvavo
{
    /// <summary>
    /// The game: an 800x480 landscape screen run at the phone's 30 frames a second, with the
    /// screens kept by the ScreenManager. On a desktop InputState makes the finger from the mouse.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 480;
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
            Content.RootDirectory = "Content";
            TargetElapsedTime = Constant.TargetElapsedGameTime;
            IsMouseVisible = true;

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            screenManager.AddScreen(new WelcomeScreen(), null);
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
