/*
 * Update, called once a frame, moves the gamepad, keyboard and mouse states from current to last,
 * reads the touch panel and drains its gestures. When no real touch is down, the left mouse button
 * is turned into one touch. UpdateInputTouch then classes that touch as Tap, Drag or DragComplete,
 * and MouseAsGestures turns the class into gesture samples. Wheel turns become pinch samples every
 * frame. All press tests compare this frame with the last, so Update must run exactly once a frame
 * before anything reads the state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    /// <summary>
    /// Input of one frame: touches, gestures, the Back button and the shake. On a desktop the left
    /// mouse button is the finger, the Escape key counts as Back and the S key stands for a shake
    /// of the phone.
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// A touch that moves further than this from where it started is a drag, not a tap.
        /// </summary>
        const float DragDistance = 10f;

        /// <summary>
        /// Real touches of the frame, replaced by the one mouse touch when no finger is down.
        /// </summary>
        TouchCollection _virtualTouchCollection;
        List<GestureSample> _gestures = new List<GestureSample>();
        GamePadState _currentGamePadState, _lastGamePadState;
        KeyboardState _currentKeyboardState, _lastKeyboardState;
        MouseState _currentMouseState, _lastMouseState;
        /// <summary>
        /// State the mouse touch had last frame, passed on as its previous state.
        /// </summary>
        TouchLocationState _lastMouseTouchState;
        /// <summary>
        /// Drag kind chosen when a mouse drag begins; None between drags.
        /// </summary>
        GestureType _mouseDrag;
        InputTouch _inputTouch;
        /// <summary>
        /// X of -1 means no touch; UpdateInputTouch sets it back whenever the touch list is empty.
        /// </summary>
        Vector2 _firstTouchVec2 = new Vector2(-1, -1);
        Vector2 _dragVec2;
        /// <summary>
        /// Set once the touch has moved past DragDistance; cleared on a new press or when no touch
        /// remains.
        /// </summary>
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
            // True only on the frame S goes down, so holding the key counts as one shake.
            get { return _currentKeyboardState.IsKeyDown(Keys.S) && _lastKeyboardState.IsKeyUp(Keys.S); }
        }

        public void Update()
        {
            // Last states are saved before new ones are read, so each edge test sees one frame of
            // change.
            _lastGamePadState = _currentGamePadState;
            _currentGamePadState = GamePad.GetState(PlayerIndex.One);
            _lastKeyboardState = _currentKeyboardState;
            _currentKeyboardState = Keyboard.GetState();
            _lastMouseState = _currentMouseState;
            _currentMouseState = Mouse.GetState();

            _virtualTouchCollection = TouchPanel.GetState();
            _gestures.Clear();
            // Gestures are read until none remain, so each one lands in a single frame's list.
            while (TouchPanel.IsGestureAvailable)
                _gestures.Add(TouchPanel.ReadGesture());

            // The mouse counts only when no real touch is down; otherwise MouseAsTouch is skipped
            // and no mouse gestures are made.
            bool isMouse = _virtualTouchCollection.Count == 0 && MouseAsTouch();
            // Runs on whichever touch list is now in place, real or from the mouse, so both get
            // taps and drags.
            UpdateInputTouch();
            if (isMouse)
                MouseAsGestures();
            // The wheel is read every frame, even while a real touch is down.
            MouseWheelAsPinch();
        }

        /// <summary>
        /// A turn of the wheel is a pinch of two fingers about the pointer: up spreads them, down
        /// closes them, by a tenth of their distance a notch.
        /// </summary>
        void MouseWheelAsPinch()
        {
            // 120 is one notch; integer division drops part notches, e.g. a change of 240 gives 2
            // and 100 gives 0.
            int notches = (_currentMouseState.ScrollWheelValue - _lastMouseState.ScrollWheelValue) / 120;
            if (notches == 0)
                return;
            Vector2 pointer = new Vector2(_currentMouseState.X, _currentMouseState.Y);
            Vector2 half = new Vector2(50, 0);
            // Each notch moves each finger by a tenth of the 50-pixel half distance, clamped at
            // nine tenths; e.g. 3 notches spread each finger 15 pixels outward, and -12 notches
            // move them 45 pixels inward.
            Vector2 spread = half * MathHelper.Clamp(notches * 0.1f, -0.9f, 0.9f);
            // The fingers sit 50 pixels left and right of the pointer and get opposite deltas.
            AddGesture(GestureType.Pinch, pointer - half, -spread, pointer + half, spread);
        }

        /// <summary>
        /// Press, hold and release of the left button become one touch.
        /// </summary>
        bool MouseAsTouch()
        {
            bool isDown = _currentMouseState.LeftButton == ButtonState.Pressed;
            bool wasDown = _lastMouseState.LeftButton == ButtonState.Pressed;
            // Up now and up last frame means there is no touch this frame.
            if (!isDown && !wasDown)
                return false;
            // Down after up is Pressed, down after down is Moved, and up after down is Released,
            // which lasts one frame.
            TouchLocationState state = !wasDown ? TouchLocationState.Pressed : isDown ? TouchLocationState.Moved : TouchLocationState.Released;
            Vector2 position = new Vector2(_currentMouseState.X, _currentMouseState.Y);
            // A fresh press has no earlier spot, so its previous position is its own.
            Vector2 lastPosition = wasDown ? new Vector2(_lastMouseState.X, _lastMouseState.Y) : position;
            // Id 1 never changes, so every mouse touch reads as the same finger; a press has
            // Invalid as its previous state.
            TouchLocation touch = new TouchLocation(1, state, position, wasDown ? _lastMouseTouchState : TouchLocationState.Invalid, lastPosition);
            _lastMouseTouchState = state;
            _virtualTouchCollection = new TouchCollection(new TouchLocation[] { touch });
            return true;
        }

        void UpdateInputTouch()
        {
            // Reset each frame, so a tap or drag end is reported on one frame only.
            _inputTouch = InputTouch.None;
            if (_virtualTouchCollection.Count == 0)
            {
                _firstTouchVec2 = new Vector2(-1, -1);
                _isDrag = false;
                return;
            }
            TouchLocation touch = _virtualTouchCollection[0];
            // A new press, or a touch first seen while already moving, sets the start point to
            // where the touch is now.
            if (touch.State == TouchLocationState.Pressed || _firstTouchVec2.X == -1)
            {
                _firstTouchVec2 = touch.Position;
                _isDrag = false;
            }
            _dragVec2 = touch.Position;
            // Past 10 pixels the touch stays a drag even if it comes back; e.g. moving 12 pixels
            // away and returning still ends as DragComplete.
            if (Vector2.Distance(_dragVec2, _firstTouchVec2) > DragDistance)
                _isDrag = true;
            // On release a short touch is a Tap and a long one a DragComplete; a held touch that
            // has not gone far gives None.
            if (touch.State == TouchLocationState.Released)
                _inputTouch = _isDrag ? InputTouch.DragComplete : InputTouch.Tap;
            else if (_isDrag)
                _inputTouch = InputTouch.Drag;
        }

        /// <summary>
        /// The gestures the touch panel makes of a finger: Tap, a drag that keeps the kind it
        /// started with (horizontal, vertical or free), and DragComplete; only enabled kinds count.
        /// </summary>
        void MouseAsGestures()
        {
            TouchLocation touch = _virtualTouchCollection[0];
            TouchLocation lastTouch;
            touch.TryGetPreviousLocation(out lastTouch);
            // A press has no motion; later frames use the move since last frame.
            Vector2 delta = touch.State == TouchLocationState.Pressed ? Vector2.Zero : touch.Position - lastTouch.Position;
            // Total move since the touch began, which decides the drag kind.
            Vector2 move = touch.Position - _firstTouchVec2;
            GestureType enabled = TouchPanel.EnabledGestures;
            if (_inputTouch == InputTouch.Tap)
                AddGesture(GestureType.Tap, touch.Position, Vector2.Zero);
            else if (_inputTouch == InputTouch.DragComplete)
            {
                AddGesture(GestureType.DragComplete, Vector2.Zero, Vector2.Zero);
                // Clearing the kind lets the next drag choose again.
                _mouseDrag = GestureType.None;
            }
            else if (_inputTouch == InputTouch.Drag)
            {
                if (_mouseDrag == GestureType.None)
                {
                    // Horizontal needs to be enabled and the move mostly sideways, and ties go
                    // vertical; e.g. a move of (12, 5) with both enabled is horizontal. Any other
                    // case becomes FreeDrag, which AddGesture drops if it is not enabled.
                    if ((enabled & GestureType.HorizontalDrag) != 0 && Math.Abs(move.X) > Math.Abs(move.Y))
                        _mouseDrag = GestureType.HorizontalDrag;
                    else if ((enabled & GestureType.VerticalDrag) != 0 && Math.Abs(move.Y) >= Math.Abs(move.X))
                        _mouseDrag = GestureType.VerticalDrag;
                    else
                        _mouseDrag = GestureType.FreeDrag;
                }
                // The chosen kind zeroes the other axis, so a horizontal drag reports no vertical
                // motion.
                if (_mouseDrag == GestureType.HorizontalDrag)
                    delta.Y = 0;
                else if (_mouseDrag == GestureType.VerticalDrag)
                    delta.X = 0;
                // A frame with no motion along the kept axis adds no sample.
                if (delta != Vector2.Zero)
                    AddGesture(_mouseDrag, touch.Position, delta);
            }
        }

        void AddGesture(GestureType gestureType, Vector2 position, Vector2 delta, Vector2 position2 = default(Vector2), Vector2 delta2 = default(Vector2))
        {
            // Kinds that are not enabled are dropped here, so callers may add any kind; every
            // sample has a zero timestamp.
            if ((TouchPanel.EnabledGestures & gestureType) != 0)
                _gestures.Add(new GestureSample(gestureType, TimeSpan.Zero, position, position2, delta, delta2));
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Player One is reported when no player is given; the keyboard test ignores the
            // player.
            playerIndex = controllingPlayer ?? PlayerIndex.One;
            // Escape counts as Back only on the frame it goes down.
            if (button == Buttons.Back && _currentKeyboardState.IsKeyDown(Keys.Escape) && _lastKeyboardState.IsKeyUp(Keys.Escape))
                return true;
            return _currentGamePadState.IsButtonDown(button) && _lastGamePadState.IsButtonUp(button);
        }
    }
}
