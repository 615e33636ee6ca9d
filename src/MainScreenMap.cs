/*
 * A scrollable world map of numbered task buttons with a GameView overlay. Initialize builds the
 * camera, target and GameView, then one CommonButton per task group up to the player's current
 * group, and centres the camera on the selected group. HandleInput gives all input to the GameView
 * while it is viewing. Otherwise it moves each button's hit region into screen space, passes input
 * to the buttons, and applies free drags to pan and pinches to zoom. A button press calls
 * EnterGameView. Update then reports the overall task index through TaskSelectedHandler once
 * GameView sets IsEnter. Draw renders the map and buttons through the camera transform, then the
 * GameView.
 */
using Zalvavo.GamePlayer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvavo
{
    public class MainScreenMap
    {
        #region ==========Field==========

        Player _player;

        GameView _gameView;

        //遊戲世界
        Camera _camera;

        Target _target;

        Color _transMaskColor;
        public Color TransMaskColor
        {
            get { return _transMaskColor; }
            // The tint is forwarded to the GameView here; Draw applies it to the map and buttons
            // each frame.
            set
            {
                _transMaskColor = value;
                _gameView.MaskColor = value;
            }
        }

        public Target Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public Camera Camera
        {
            get { return _camera; }
            set { _camera = value; }
        }

        //目標列表
        List<Vector2> _targetPos = new List<Vector2>();

        //任務列表
        List<CommonButton> _taskPatterns = new List<CommonButton>();

        //遊戲世界滑動範圍
        Rectangle MainScreenMapHitBounds = new Rectangle(10, 10, 780, 450);

        /// <summary>
        /// Gestures inside this screen rectangle are ignored for panning and zooming, even when
        /// they are inside the map bounds.
        /// </summary>
        Rectangle HudScreenHitBounds = new Rectangle(250, 380, 250, 100);

        Rectangle MoneyScreenHitBounds = new Rectangle(250, 100, 200, 100);


        #endregion

        #region ==========Event==========

        public delegate void TaskSelectHandler(int index);
        /// <summary>
        /// Invoked from Update with the overall task index from TaskManager.GetNowTotalTaskIndex.
        /// </summary>
        public TaskSelectHandler TaskSelectedHandler;

        #endregion

        #region ==========Constructor==========

        public MainScreenMap(Player player)
        {
            _player = player;
            _gameView = new GameView(player);
        }

        #endregion

        #region ==========Method==========

        //Initialize
        public void Initialize()
        {
            _camera = new Camera();
            _target = new Target();
            _target.Initialize();

            _camera.Zoom = 1f;

            _gameView.Position = new Vector2(141f, 75f);
            _gameView.Initialization();

            InitialTaskPattern();

            // The target sits at the centre of the selected group's pattern. The camera is placed
            // 400 left and 240 up from it, then clamped.
            _target.Position = TaskManager.TaskPatternPos(_selectedIndex) + Art.TaskPattern.Central();
            _camera.Position = _target.Position - new Vector2(400, 240);
            AdjustCameraPosition();
        }

        /// <summary>
        /// Index of a task group. It is set from the player's progress in InitialTaskPattern, then
        /// by EnterGameView, and combined with GameView.SelectedIndex in Update.
        /// </summary>
        int _selectedIndex;

        //Initialize TaskPattern
        private void InitialTaskPattern()
        {
            int index = _player.SelectTaskIndex;

            // One-based overall number of the first task in group i; it grows by each group's task
            // count.
            int bufferTaskNumber = 1;
            for (int i = 0; i < TaskManager.TaskNumberList.Count; ++i)
            {
                CommonButton taskButton = new CommonButton((i + 1).ToString(), Art.TaskPattern, Art.ClickButtonSound);
                taskButton.IsShowText = true;
                taskButton.Position = TaskManager.TaskPatternPos(i);
                taskButton.EventHandler += new CommonButton.ButtonEvent(EnterGameView);
                _taskPatterns.Add(taskButton);
                // Picks a group whose range, counting one past its end, contains the player's
                // index. Later matches overwrite earlier ones. Example: counts {5, 5} and index 7:
                // for i=0, 7-5-1=1 does not match; the buffer becomes 6; for i=1, 7-5-6=-4
                // matches, giving 1. An index of 0 never matches and leaves 0.
                if (index >= bufferTaskNumber && (index - TaskManager.TaskNumberList[i] - bufferTaskNumber) <= 0)
                {
                    _selectedIndex = i;
                }

                // Stops after adding the button for the first group whose player level count does
                // not exceed its task count, so later groups get no button. Example: 5 levels
                // against 5 tasks in group 0 leaves only button "1".
                if (_player.LevelNumberList[i] <= TaskManager.TaskNumberList[i])
                    return;
                bufferTaskNumber += TaskManager.TaskNumberList[i];
            }
        }

        //HandleInput
        public void HandleInput(InputState input)
        {
            // While the GameView is open it takes all input and the map gets none.
            if (_gameView.IsViewing)
            {
                _gameView.HandleInput(input);
                return;
            }

            //Button輸入
            foreach (CommonButton taskPatten in _taskPatterns)
            {
                int x = (int)((float)taskPatten.FrameWidth * taskPatten.Scale.X);
                int y = (int)((float)taskPatten.FrameHeight * taskPatten.Scale.Y);
                // Buttons sit in world coordinates, so the hit region is moved into screen space
                // by subtracting the camera position every frame before the button tests touches.
                taskPatten.ExtraHitRegion = new Rectangle((int)(taskPatten.Position.X - _camera.Position.X), (int)(taskPatten.Position.Y - _camera.Position.Y), x, y);
                taskPatten.HandleInput(input);
            }

            //手勢判定
            foreach (GestureSample g in input.Gestures)
            {
                Point position = new Point((int)g.Position.X, (int)g.Position.Y);
                // Only gestures inside (10, 10, 780, 450) and outside the HUD rectangle move the
                // map.
                if (MainScreenMapHitBounds.Contains(position) && !HudScreenHitBounds.Contains(position))
                {
                    //拖曳判定
                    if (g.GestureType == GestureType.FreeDrag)
                    {
                        // The drag is divided by zoom so the world follows the finger: at zoom
                        // 1.5, a 30-pixel drag moves the camera 20 world units.
                        Vector2 delta = g.Delta / _camera.Zoom;
                        _camera.Position -= delta;
                        AdjustCameraPosition();
                    }
                    //縮放判定
                    else if (g.GestureType == GestureType.Pinch)
                    {
                        // The previous finger positions are rebuilt from the deltas, and the zoom
                        // factor is the ratio of the current to the previous finger distance.
                        // Example: 100 apart now, 80 before, gives 1.25; zoom 1.2 × 1.25 = 1.5,
                        // the clamp maximum.
                        Vector2 pre = g.Position - g.Delta;
                        Vector2 pre2 = (g.Position2 - g.Delta2);
                        float curDist = Vector2.Distance(g.Position, g.Position2);
                        float prevDist = Vector2.Distance(pre, pre2);
                        float scale = curDist / prevDist;
                        _camera.Zoom = MathHelper.Clamp(_camera.Zoom * scale, 1.0f, 1.5f);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the camera inside a 1050×500 world, allowing 20 px beyond the left and top and 25
        /// px beyond the right and bottom, using the viewport size. Example: viewport width 800 and
        /// X=300 gives 1100 ≥ 1075, so X becomes 1050-800+25=275. Pinch zoom does not call this.
        /// </summary>
        private void AdjustCameraPosition()
        {
            int viewWidth; int viewHeight;
            int width; int height;
            viewWidth = (_camera.ViewPort).Width;
            viewHeight = (_camera.ViewPort).Height;
            width = 1050;
            height = 500;
            if (_camera.Position.X > 0 - 20)
            {
                if (_camera.Position.X + viewWidth < width + 25)
                {
                    _camera.Position = _camera.Position;
                }
                else
                {
                    _camera.Position = new Vector2(width - viewWidth + 25, _camera.Position.Y);
                }
            }
            else
                _camera.Position = new Vector2(0 - 20, _camera.Position.Y);

            if (_camera.Position.Y > 0 - 20)
            {
                if (_camera.Position.Y + viewHeight < height + 25)
                    _camera.Position = _camera.Position;
                else
                    _camera.Position = new Vector2(_camera.Position.X, height - viewHeight + 25);
            }
            else
                _camera.Position = new Vector2(_camera.Position.X, 0 - 20);
        }

        //Enter the specific taskPatternItem
        public void EnterGameView(string name)
        {
            int index = _player.SelectTaskIndex;

            for (int i = 0; i < TaskManager.TaskNumberList.Count; ++i)
            {
                // Buttons are named "1", "2", … from i+1 in InitialTaskPattern; names that match
                // no group are ignored.
                if ((i + 1).ToString() == name)
                {
                    _gameView.View(i);
                    _selectedIndex = i;
                    return;
                }
            }
        }

        //AdjustCameraPosition
        public void ScreenMapCameraAddPos(Vector2 vec)
        {
            // Uses the same zoom scaling as a drag, but the result is not clamped here.
            vec = vec / _camera.Zoom;
            _camera.Position -= vec;
        }

        //Update
        public void Update(GameTime gameTime)
        {
            // The GameView is updated every frame, whether it is viewing or not.
            _gameView.Update(gameTime);
            if (_gameView.IsViewing)
            {
                if (_gameView.IsEnter)
                {
                    if (TaskSelectedHandler != null)
                        TaskSelectedHandler(TaskManager.GetNowTotalTaskIndex(_selectedIndex, _gameView.SelectedIndex));
                    _gameView.IsEnter = false;
                }
            }

            _target.Update(gameTime);
        }

        //Draw
        public void Draw(GraphicsDevice graphicsDevice, spriteBatchInterface spriteBatch)
        {
            //Map
            spriteBatch.Begin(SpriteSortMode: SpriteSortMode.Deferred, BlendState: null, SamplerState: null,
                                             DepthStencilState: null, RasterizerState: null, Effect: null,
                                             transformMatrix: _camera.GetViewMatrix(graphicsDevice, Vector2.One));
            // Map textures are placed side by side every 1000 world pixels, all tinted by the mask
            // colour.
            for (int i = 0; i < Art.Map.Count; ++i)
                spriteBatch.Draw(Art.Map[i], new Vector2(1000 * i, 0), _transMaskColor);

            //Task
            for (int i = 0; i < _taskPatterns.Count; i++)
            {
                // Each button's colour, font colour and font scale are overwritten every frame, so
                // values set elsewhere do not last.
                _taskPatterns[i].Color = _transMaskColor;
                _taskPatterns[i].FontColor = _transMaskColor;
                _taskPatterns[i].FontScale = 2f;
                _taskPatterns[i].Draw(spriteBatch);
            }
            // The batch ends before the GameView draws, so the GameView is drawn without the
            // camera transform.
            spriteBatch.End();

            //GameView
            _gameView.Draw(spriteBatch);
        }
        #endregion
    }
}
