/*
 * Runs the screen that shows the task map and three HUD buttons. On load it builds the map and
 * buttons, wires their events to handlers that open the gameplay, store, setup or robot screens,
 * and starts looping music. Each frame it copies one mask color, stepped by the first transition
 * effect, into the map and buttons and tints the background with it, so everything fades together.
 * A one-second timer blinks a frame overlay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Zalvavo
{
    /// <summary>
    /// The main screen: the world map with its level list, and the store, setup and robot buttons
    /// in the HUD strip below it. Back leaves the game.
    /// </summary>
    class MainScreen : GameScreen
    {
        /// <summary>
        /// The content manager shared through ScreenManager; this screen unloads and disposes it
        /// when RemoveScreen unloads it.
        /// </summary>
        ContentManager _content;
        MainScreenMap _map;
        CommonButton _storeButton;
        CommonButton _setupButton;
        CommonButton _collagingRobotButton;
        /// <summary>
        /// Tint for every drawn element; starts black and is replaced by UpdateScreenTransitionOn
        /// and UpdateScreenTransitionOff.
        /// </summary>
        Color _maskColor = Color.Black;
        /// <summary>
        /// Milliseconds into the current one-second blink cycle, kept from 0 to 999.
        /// </summary>
        int _blinkTimer;

        public MainScreen()
        {
            // Set before AddScreen runs, because AddScreen copies EnabledGestures to the touch
            // panel; RemoveScreen later restores them from whichever screen is then on top.
            EnabledGestures = GestureType.FreeDrag | GestureType.Pinch;
        }

        public override void LoadContent()
        {
            _content = ScreenManager.Content;
            // Art is loaded only when the shared manager is new (Content sets IsUnloaded when it
            // makes one), so a kept manager skips reloading.
            if (ScreenManager.IsUnloaded)
            {
                Art.MainScreenLoad(_content);
                ScreenManager.IsUnloaded = false;
            }
            Initialization();
        }

        public override void UnloadContent()
        {
            // Because the shared manager is disposed here, RemoveScreen drops its reference for
            // non-popup screens, and the next Content access builds a fresh one.
            _content.Unload();
            _content.Dispose();
        }

        public void Initialization()
        {
            // _player is ready here because AddScreen hands the player over before it calls
            // LoadContent.
            _map = new MainScreenMap(_player);
            _map.TransMaskColor = _maskColor;
            _map.Initialize();
            _map.TaskSelectedHandler += EnterTask;

            // The buttons sit in the HUD strip that the map leaves to them.
            _storeButton = new CommonButton("Store", Art.StoreButton, Art.ClickButtonSound);
            // The three buttons share y 410 and sit 120 pixels apart.
            _storeButton.Position = new Vector2(220, 410);
            _storeButton.EventHandler += EnterStore;
            _setupButton = new CommonButton("Setup", Art.SetupButton, Art.ClickButtonSound);
            _setupButton.Position = new Vector2(340, 410);
            _setupButton.EventHandler += EnterSetup;
            _collagingRobotButton = new CommonButton("CollagingRobot", Art.CollagingRobotButton, Art.ClickButtonSound);
            _collagingRobotButton.Position = new Vector2(460, 410);
            _collagingRobotButton.EventHandler += EnterCollagingRobot;

            // The screen fades in from black and fades out to nothing.
            TransitionOn.AddTranstionEffect(new DropDownTransition(Vector2.Zero, 0f, 500f));
            // The transition updates read effect 0 of each list, so these must be the first
            // effects added; AddScreen starts TransitionOn only after LoadContent has added them.
            TransitionOff.AddTranstionEffect(new DropDownTransition(Vector2.Zero, 0f, 300f));

            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(Art.MainBGM);
        }

        /// <summary>
        /// A level starts only when the selected robot can be built.
        /// </summary>
        public void EnterTask(int globalTaskIndex)
        {
            TaskManager.SelectedTaskIndex = globalTaskIndex;
            _player.SelectTaskIndex = globalTaskIndex;
            // If the selected robot is not enabled, the task index stays recorded but no screen
            // opens.
            if (_player.Robots[_player.SelectRobotIndex].IsEnable())
                LoadingScreen.Load(ScreenManager, false, null, false, new GameplayScreen());
        }

        public void EnterStore(string name)
        {
            LoadingScreen.Load(ScreenManager, false, null, false, new CompositeScreen());
        }

        public void EnterSetup(string name)
        {
            // Added on top without a loading screen, so this screen stays in the stack below it
            // and gets no input from ScreenManager while covered.
            ScreenManager.AddScreen(new SetupScreen(), ControllingPlayer);
        }

        public void EnterCollagingRobot(string name)
        {
            LoadingScreen.Load(ScreenManager, false, null, false, new RobotStateScreen());
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Back exits at once; the return keeps the buttons and map from handling the same
            // input.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex))
            {
                ScreenManager.Game.Exit();
                return;
            }
            _storeButton.HandleInput(input);
            _setupButton.HandleInput(input);
            _collagingRobotButton.HandleInput(input);
            _map.HandleInput(input);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Passing the mask color on keeps the map and buttons fading with the background.
            _map.TransMaskColor = _maskColor;
            _storeButton.Color = _setupButton.Color = _collagingRobotButton.Color = _maskColor;
            _map.Update(gameTime);
            // Wraps at 1000: for example, 900 + 150 = 1050 gives 50, which Draw treats as the
            // visible half.
            _blinkTimer = (_blinkTimer + gameTime.ElapsedGameTime.Milliseconds) % 1000;
        }

        protected override void UpdateScreenTransitionOn()
        {
            _maskColor = TransitionOn.TranstionEffects[0].TranOnWhiteColor(_maskColor);
        }

        protected override void UpdateScreenTransitionOff()
        {
            _maskColor = TransitionOff.TranstionEffects[0].TranOffColor(_maskColor);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;

            spriteBatch.Begin();
            // Only this layer is stretched to 800 by 480; the others draw at their own size from
            // the top-left.
            spriteBatch.Draw(Art.ComputerScreenBackground, new Rectangle(0, 0, 800, 480), _maskColor);
            spriteBatch.Draw(Art.GridBackground, Vector2.Zero, _maskColor);
            spriteBatch.Draw(Art.FrameScreenBackground, Vector2.Zero, _maskColor);
            // The overlay shows for the first 500 ms of each second.
            if (_blinkTimer < 500)
                spriteBatch.Draw(Art.BlinkFrameScreenBackground, Vector2.Zero, _maskColor);
            // The batch ends here because the map draws itself with the device and batch; the
            // buttons then get their own batch so they lie above the map.
            spriteBatch.End();

            _map.Draw(ScreenManager.GraphicsDevice, spriteBatch);

            spriteBatch.Begin();
            _storeButton.Draw(spriteBatch);
            _setupButton.Draw(spriteBatch);
            _collagingRobotButton.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
