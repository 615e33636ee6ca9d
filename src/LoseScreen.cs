/*
 * LoadContent places two buttons side by side just above the bottom of the frame, which is centred
 * on the 800x480 screen. It hooks Reset to ResetGame and NextTask to EnterMainScreen. Each handler
 * asks LoadingScreen to replace every screen, so repeated taps start no second load while one is
 * running. HandleInput stops one button from taking input while the other is held. Draw covers the
 * whole screen with the background, then draws the frame, logo and buttons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    /// <summary>
    /// Popup over a lost level: the lose frame and logo, with Reset to play again and Next to go
    /// back to the main screen. Its art is loaded by GameplayScreen.
    /// </summary>
    class LoseScreen : GameScreen
    {
        CommonButton _resetButton;
        CommonButton _nextTaskButton;

        public LoseScreen()
        {
            IsPopup = true;
            EnabledGestures = GestureType.Tap;
        }

        public override void LoadContent()
        {
            // Bottom middle of the frame, e.g. a 300-pixel frame gives (400, 390); Height / 2 is
            // integer division.
            Vector2 bottom = new Vector2(400, 240 + Art.LoseFrame.Height / 2);
            _resetButton = new CommonButton("Reset", Art.LoseResetButton, Art.ClickButtonSound);
            // Reset's right edge lies 10 pixels left of centre and NextTask starts 10 pixels
            // right, both 20 pixels above the bottom.
            _resetButton.Position = bottom + new Vector2(-_resetButton.FrameWidth - 10, -_resetButton.FrameHeight - 20);
            _resetButton.EventHandler += ResetGame;
            _nextTaskButton = new CommonButton("NextTask", Art.LoseNextTaskButton, Art.ClickButtonSound);
            _nextTaskButton.Position = bottom + new Vector2(10, -_nextTaskButton.FrameHeight - 20);
            _nextTaskButton.EventHandler += EnterMainScreen;
        }

        public void EnterMainScreen(string name)
        {
            LoadingScreen.Load(ScreenManager, true, null, false, new MainScreen());
        }

        public void ResetGame(string name)
        {
            // The selected robot is reset before the level reloads, and the new GameplayScreen
            // builds its task from that robot.
            _player.Robots[_player.SelectRobotIndex].Reset();
            LoadingScreen.Load(ScreenManager, true, null, false, new GameplayScreen());
        }

        public override void HandleInput(InputState input)
        {
            // While one button is held the other gets no input, so one press cannot trigger both.
            if (!_resetButton.IsPress)
                _nextTaskButton.HandleInput(input);
            if (!_nextTaskButton.IsPress)
                _resetButton.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;
            Vector2 center = new Vector2(400, 240);
            spriteBatch.Begin();
            spriteBatch.Draw(Art.LoseBackground, new Rectangle(0, 0, 800, 480), Color.White);
            spriteBatch.Draw(Art.LoseFrame, center, null, Color.White, 0, Art.LoseFrame.Central(), 1, SpriteEffects.None, 0);
            // The logo sits a quarter of the frame height above the centre.
            spriteBatch.Draw(Art.LoseLogo, center - new Vector2(0, Art.LoseFrame.Height / 4), null, Color.White, 0, Art.LoseLogo.Central(), 1, SpriteEffects.None, 0);
            _resetButton.Draw(spriteBatch);
            _nextTaskButton.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
