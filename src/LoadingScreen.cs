using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    /// <summary>
    /// Moves between screens: every current screen is told to exit, and once they are all gone
    /// the new screens are added. A slow load shows the loading background and turning gears.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        bool _loadingIsSlow;
        bool _otherScreensAreGone;
        GameScreen[] _screensToLoad;
        float _rotation;

        private LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            _loadingIsSlow = loadingIsSlow;
            _screensToLoad = screensToLoad;
        }

        /// <summary>
        /// Callers may repeat the call every frame; while a load is under way no second one starts.
        /// The fourth argument is always false at the call sites and is not used.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer, bool option, params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
            {
                if (screen is LoadingScreen)
                    return;
            }
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();
            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, screensToLoad), controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            _rotation += (float)gameTime.ElapsedGameTime.TotalSeconds * 2f;
            if (_otherScreensAreGone)
            {
                ScreenManager.RemoveScreen(this, false);
                foreach (GameScreen screen in _screensToLoad)
                {
                    if (screen != null)
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                }
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        /// <summary>
        /// The old screens count as gone only once this screen has been drawn alone, so a slow load
        /// shows its picture before the new screens load.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1)
                _otherScreensAreGone = true;
            if (!_loadingIsSlow)
                return;
            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;
            Texture2D[] gears = { Art.Loading_Gear1, Art.Loading_Gear2, Art.Loading_Gear3, Art.Loading_Gear4, Art.Loading_Gear5,
                                  Art.Loading_Gear6, Art.Loading_Gear7, Art.Loading_Gear8, Art.Loading_Gear9 };
            spriteBatch.Begin();
            spriteBatch.Draw(Art.Loading_Background, new Rectangle(0, 0, 800, 480), Color.White);
            // Neighbouring gears turn opposite ways.
            for (int i = 0; i < gears.Length; i++)
                spriteBatch.Draw(gears[i], new Vector2(400 + (i - 4) * 80, 400), null, Color.White, (i % 2 == 0 ? 1 : -1) * _rotation,
                                 gears[i].Central(), 1f, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }
}
