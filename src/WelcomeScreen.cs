/*
 * Shows the title screen and loads the game's shared assets in stages, one stage per Update, while
 * a loading animation blinks. LoadUpdate advances a counter through restoring the saved player
 * state and loading each screen's art group. Once the counter passes the last stage, the loading
 * flag clears, the welcome animation replaces the loading one, and any touch leads on to the next
 * screen through LoadingScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    class WelcomeScreen : GameScreen
    {
        Texture2D _background;
        Texture2D _Logo;
        /// <summary>
        /// The loading and welcome blink animations share one position; Draw shows only the one
        /// that matches _isLoading.
        /// </summary>
        AnimationObject _blinkWelcome = new AnimationObject();
        AnimationObject _blinkLoad = new AnimationObject();
        AnimationObject _LogoFont = new AnimationObject();


        ContentManager content;

        /// <summary>
        /// True until LoadUpdate has run all its stages; while it holds, touches are ignored.
        /// </summary>
        bool _isLoading = true;
        int _loadCount = 0;

        public WelcomeScreen()
        {
            EnabledGestures = GestureType.Tap;
        }
        public override void LoadContent()
        {
            if (content == null)
            {
                content = ScreenManager.Content;
            }
            // This screen's own art must be in place before Initialization reads it from Art.
            Art.WelcomeScreenLoad(content);
            Initialization();
        }
        public override void UnloadContent()
        {
            // Unloads and disposes the content manager kept in `content`, releasing everything
            // loaded through it.
            content.Unload();
            content.Dispose();
        }
        public void Initialization()
        {

            _background = Art.WelcomeBackground;

            _blinkWelcome.Texture = Art.BlinkWelcome;
            _blinkWelcome.FrameTime = 60;
            _blinkWelcome.SetRectangle(1, 7);
            _blinkWelcome.Position = new Vector2(287, 379);
            _blinkWelcome.IsLoop = true;
            _blinkWelcome.Scale = new Vector2(1.2f, 1.2f);

            _blinkLoad.Texture = Art.BlinkLoad;
            _blinkLoad.FrameTime = 60;
            _blinkLoad.SetRectangle(1, 7);
            _blinkLoad.Position = new Vector2(287, 379);
            _blinkLoad.IsLoop = true;
            _blinkLoad.Scale = new Vector2(1.2f, 1.2f);

            _Logo = Art.Logo;
            _LogoFont.Texture = Art.LogoFont;
            _LogoFont.FrameTime = 34;
            _LogoFont.IsLoop = true;
            _LogoFont.SetRectangle(2, 2);
            _LogoFont.Position = new Vector2(155, 23);

        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex index;
            // On this screen, Back quits the game instead of just closing the screen.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out index))
            {
                ScreenManager.Game.Exit();
            }

            // A touch does anything only after loading ends; the player's IsEverPlay flag chooses
            // which screen is loaded next.
            if (!_isLoading && input.VirtualTouchCollection.Count > 0)
            {
                if (ScreenManager.Player.IsEverPlay)
                {
                    LoadingScreen.Load(ScreenManager, false, null, false, new PrecursorStory());
                }
                else
                {
                    LoadingScreen.Load(ScreenManager, false, null, false, new MainScreen());
                }
            }
        }

        /// <summary>
        /// Each call runs at most one stage, chosen by _loadCount, and then advances the counter.
        /// Counts 0 and 1 do nothing. Count 2 restores saved state or initializes a new player if
        /// that fails. Counts 3 to 7 load the art groups. At 8 loading ends, so it finishes on the
        /// ninth call.
        /// </summary>
        public void LoadUpdate()
        {
            if (_loadCount >= 2)
            {
                if (_loadCount == 2)
                {
                    if (!ScreenManager.DeserializeState())
                    { ScreenManager.Player.Initialize(); }
                }
                else if (_loadCount == 3)
                {
                    Art.MainScreenLoad(content);
                }
                else if (_loadCount == 4)
                {
                    Art.RobotStateLoad(content);
                }
                else if (_loadCount == 5)
                {
                    Art.CompositeScreenLoad(content);
                }
                else if (_loadCount == 6)
                {
                    // From this stage on, assets are loaded through the game's content manager
                    // rather than the screen's `content`.
                    Art.SetupScreenLoad(ScreenManager.Game.Content);
                    Art.MassageScreenLoad(ScreenManager.Game.Content);
                    Art.ButtonLoad(ScreenManager.Game.Content);
                    Art.LoadingScreenLoad(ScreenManager.Game.Content);
                }

                else if (_loadCount == 7)
                {
                    Art.PrecursorStoryLoad(ScreenManager.Game.Content);
                }


                else if (_loadCount > 7)
                {
                    _isLoading = false;
                }
            }
            _loadCount++;
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            _blinkWelcome.Update(gameTime);
            _LogoFont.Update(gameTime);
            // Loading advances only while the flag is set, so once it clears, LoadUpdate is never
            // called again.
            if (_isLoading)
            {
                LoadUpdate();
                _blinkLoad.Update(gameTime);
            }
            else
            {
                _blinkWelcome.Update(gameTime);
            }
        }
        public override void Draw(GameTime gameTime)
        {


            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Color color = Color.White;


            spriteBatch.Begin();
            spriteBatch.Draw(_background, new Vector2(0, 0), color);

            if (_isLoading)
            {
                _blinkLoad.Draw(spriteBatch);
            }
            else
            {
                _blinkWelcome.Draw(spriteBatch);
            }
            // The animated logo is drawn first and the static logo goes on top at the same
            // position.
            _LogoFont.Draw(spriteBatch);
            spriteBatch.Draw(_Logo, new Vector2(155, 23), color);
            spriteBatch.End();
        }

    }
}
