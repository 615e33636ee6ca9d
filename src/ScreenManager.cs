using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Newtonsoft.Json;
using Zalvavo.GamePlayer;

namespace Zalvavo
{
    /// <summary>
    /// Keeps the stack of screens, updates the top ones and draws them all from the bottom up.
    /// Only the topmost screen that is on or coming on takes input.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        const string SaveFileName = "Player.json";

        List<GameScreen> _screens = new List<GameScreen>();
        List<GameScreen> _screensToUpdate = new List<GameScreen>();
        InputState _input = new InputState();
        spriteBatchInterface _spriteBatch;
        SpriteFont _font;
        Texture2D _blankTexture;
        ContentManager _content;
        Player _player = new Player();
        bool _isInitialized;
        bool _isUnloaded = true;

        public spriteBatchInterface spriteBatchInterface
        {
            get { return _spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return _font; }
        }

        public Player Player
        {
            get { return _player; }
        }

        /// <summary>
        /// True while the screens' content manager holds none of their art; the screen that loads
        /// it clears the flag.
        /// </summary>
        public bool IsUnloaded
        {
            get { return _isUnloaded; }
            set { _isUnloaded = value; }
        }

        /// <summary>
        /// The content manager the screens share. A screen unloads and disposes it when it is
        /// removed, so a fresh one is made on the next request.
        /// </summary>
        public ContentManager Content
        {
            get
            {
                if (_content == null)
                {
                    _content = new ContentManager(Game.Services, "Content");
                    _isUnloaded = true;
                }
                return _content;
            }
        }

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _isInitialized = true;
        }

        protected override void LoadContent()
        {
            _spriteBatch = new spriteBatchInterface(GraphicsDevice);
            _font = Game.Content.Load<SpriteFont>("Font");
            Art.GameFont = _font;
            Art.RegularFont = _font;
            _blankTexture = Game.Content.Load<Texture2D>("blank");
            foreach (GameScreen screen in _screens)
                screen.LoadContent();
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in _screens)
                screen.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            _input.Update();

            _screensToUpdate.Clear();
            _screensToUpdate.AddRange(_screens);

            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            while (_screensToUpdate.Count > 0)
            {
                GameScreen screen = _screensToUpdate[_screensToUpdate.Count - 1];
                _screensToUpdate.RemoveAt(_screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(_input);
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in _screens)
                screen.Draw(gameTime);
        }

        /// <summary>
        /// The player is handed over before LoadContent, which some screens need.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;
            screen.SetPlayerInformation(_player);
            if (_isInitialized)
                screen.LoadContent();
            screen.TransitionOn.Start();
            _screens.Add(screen);
            TouchPanel.EnabledGestures = screen.EnabledGestures;
        }

        /// <summary>
        /// Removing a screen that is not a popup lets go of the shared content, which it has
        /// unloaded and disposed.
        /// </summary>
        public void RemoveScreen(GameScreen screen, bool keepContent)
        {
            if (_isInitialized && !keepContent)
            {
                screen.UnloadContent();
                if (!screen.IsPopup)
                    _content = null;
            }
            _screens.Remove(screen);
            _screensToUpdate.Remove(screen);
            if (_screens.Count > 0)
                TouchPanel.EnabledGestures = _screens[_screens.Count - 1].EnabledGestures;
        }

        public GameScreen[] GetScreens()
        {
            return _screens.ToArray();
        }

        public void FadeBackBufferToBlack(float alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;
            _spriteBatch.Begin();
            _spriteBatch.Draw(_blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.Black * alpha);
            _spriteBatch.End();
        }

        public void SerializeState()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(storage.CreateFile(SaveFileName)))
            {
                writer.Write(JsonConvert.SerializeObject(_player.SerializeState()));
            }
        }

        /// <summary>
        /// False when there is no save or it cannot be read; the player is then a fresh one.
        /// </summary>
        public bool DeserializeState()
        {
            try
            {
                using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!storage.FileExists(SaveFileName))
                        return false;
                    using (StreamReader reader = new StreamReader(storage.OpenFile(SaveFileName, FileMode.Open)))
                    {
                        _player.DeserializeState(JsonConvert.DeserializeObject<PlayerAllInformation>(reader.ReadToEnd()));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                _player = new Player();
                return false;
            }
        }
    }
}
