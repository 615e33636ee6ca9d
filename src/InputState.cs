using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    /// <summary>
    /// Input of one frame: touches, gestures, the Back button and the shake. On a desktop the
    /// Escape key counts as Back and the S key stands for a shake of the phone.
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// A touch that moves further than this from where it started is a drag, not a tap.
        /// </summary>
        const float DragDistance = 10f;

        TouchCollection _virtualTouchCollection;
        List<GestureSample> _gestures = new List<GestureSample>();
        GamePadState _currentGamePadState, _lastGamePadState;
        KeyboardState _currentKeyboardState, _lastKeyboardState;
        InputTouch _inputTouch;
        Vector2 _firstTouchVec2 = new Vector2(-1, -1);
        Vector2 _dragVec2;
        bool _isDrag;

        public TouchCollection VirtualTouchCollection
        {
            get { return _virtualTouchCollection; }
        }

        public List<GestureSample> Gestures
        {
            get { return _gestures; }
        }

        public InputTouch InputTouch
        {
            get { return _inputTouch; }
        }

        /// <summary>
        /// Where the current touch began; X is -1 while nothing touches.
        /// </summary>
        public Vector2 FirstTouchVec2
        {
            get { return _firstTouchVec2; }
        }

        public Vector2 DragVec2
        {
            get { return _dragVec2; }
        }

        public bool ShakeZ
        {
            get { return _currentKeyboardState.IsKeyDown(Keys.S) && _lastKeyboardState.IsKeyUp(Keys.S); }
        }

        public void Update()
        {
            _lastGamePadState = _currentGamePadState;
            _currentGamePadState = GamePad.GetState(PlayerIndex.One);
            _lastKeyboardState = _currentKeyboardState;
            _currentKeyboardState = Keyboard.GetState();

            _virtualTouchCollection = TouchPanel.GetState();
            _gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
                _gestures.Add(TouchPanel.ReadGesture());

            _inputTouch = InputTouch.None;
            if (_virtualTouchCollection.Count == 0)
            {
                _firstTouchVec2 = new Vector2(-1, -1);
                _isDrag = false;
                return;
            }
            TouchLocation touch = _virtualTouchCollection[0];
            if (touch.State == TouchLocationState.Pressed || _firstTouchVec2.X == -1)
            {
                _firstTouchVec2 = touch.Position;
                _isDrag = false;
            }
            _dragVec2 = touch.Position;
            if (Vector2.Distance(_dragVec2, _firstTouchVec2) > DragDistance)
                _isDrag = true;
            if (touch.State == TouchLocationState.Released)
                _inputTouch = _isDrag ? InputTouch.DragComplete : InputTouch.Tap;
            else if (_isDrag)
                _inputTouch = InputTouch.Drag;
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            if (button == Buttons.Back && _currentKeyboardState.IsKeyDown(Keys.Escape) && _lastKeyboardState.IsKeyUp(Keys.Escape))
                return true;
            return _currentGamePadState.IsButtonDown(button) && _lastGamePadState.IsButtonUp(button);
        }
    }
}
