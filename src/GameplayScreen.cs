using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Zalvavo
{
    /// <summary>
    /// Runs the selected level: reads its data one section a frame, builds the Task with the
    /// selected robot, and adds the win or lose popup once the level ends.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        ContentManager content;
        Task _task;
        bool _isEnd;

        public GameplayScreen()
        {
            // The camera is dragged with FreeDrag and let go with DragComplete.
            EnabledGestures = GestureType.FreeDrag | GestureType.DragComplete;
        }

        public override void LoadContent()
        {
            content = ScreenManager.Content;
            if (ScreenManager.IsUnloaded)
            {
                Art.GameLoad(content);
                Art.GameSetupScreenLoad(content);
                Art.WinScreen(content);
                Art.LoseScreen(content);
                ScreenManager.IsUnloaded = false;
            }
            MediaPlayer.Play(Art.Gaming);
        }

        public override void UnloadContent()
        {
            if (_task != null)
                _task.Dispose();
            content.Unload();
            content.Dispose();
        }

        public override void HandleInput(InputState input)
        {
            if (_task != null)
                _task.HandleInput(input);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (_task == null)
            {
                if (TaskManager.LoadTaskData())
                {
                    _task = new Task();
                    _task.SetRobot(_player.Robots[_player.SelectRobotIndex]);
                    _task.Concretization();
                    _task.Initialization();
                }
                return;
            }
            // The popups reset the robot as this screen starts to leave, so the task stops here.
            if (IsExiting)
                return;
            _task.Update(gameTime);
            if (_isEnd)
                return;
            if (_task.GetGameState() == GameState.Win)
            {
                _isEnd = true;
                ScreenManager.AddScreen(new WinScreen(_task.GetWinData(), _task.Robot), ControllingPlayer);
            }
            else if (_task.GetGameState() == GameState.Lose)
            {
                _isEnd = true;
                ScreenManager.AddScreen(new LoseScreen(), ControllingPlayer);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (_task != null && !IsExiting)
                _task.Draw(gameTime, ScreenManager.spriteBatchInterface, ScreenManager.GraphicsDevice);
        }
    }
}
