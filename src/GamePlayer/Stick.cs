/*
 * Implements an on-screen virtual joystick: a knob texture drawn over a fixed frame centred at
 * _frameposition, moved by touch. HandleInput starts a drag when a touch lands within 50 units of
 * the frame centre and lets the knob follow the finger; once dragging, touches farther out are
 * clamped onto the 50-unit circle. While dragging, MoveHandler receives the knob's offset from the
 * frame centre each frame. After the touch ends, it gets one more call with a zero offset. Update
 * snaps the knob back whenever no drag is active, and Draw renders the frame first and then the
 * knob over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;

namespace Zalvavo.GamePlayer
{
    public class Stick
    {
        public delegate void StickInputMoveHandler(Vector2 vector);
        public event StickInputMoveHandler MoveHandler;
        Texture2D _texture;
        Texture2D _frame;
        Vector2 _frameposition = new Vector2(100,400);
        Vector2 _position = new Vector2(100, 400);
        float _offset;
        /// <summary>
        /// True while a touch is driving the knob; it gates the clamped-drag branch and the
        /// per-frame MoveHandler call.
        /// </summary>
        bool _hitting;
        /// <summary>
        /// Set when a drag ends, so that exactly one extra MoveHandler call goes out on the next
        /// event check and is then cleared.
        /// </summary>
        bool _recover;
        float _acc;
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public Stick()
        {
            _texture = Art.StickTexture;
            _frame = Art.StickFrame;
            _hitting = false;
            _recover = false;
            _offset = 30;
        }
        public void HandleInput(InputState input)
        {
            TouchCollection touches = input.VirtualTouchCollection;
            // With no touches at all, any active drag ends and the knob returns to the frame
            // centre before the event check below, so the recovery call reports a zero offset.
            if (touches.Count == 0)
            {
                if (_hitting)
                {
                    _recover = true;                    
                }
                _hitting = false;
                _position = _frameposition;
            }
            for (int i = 0; i < touches.Count; i++)
            {
                Vector2 p = touches[i].Position;
                float distance = Vector2.Distance(p, _frameposition);
                Vector2 dis = new Vector2();
                #region Player move;
                // Only touches that move while a drag is already active are clamped. A fresh touch
                // outside the circle never starts a drag. Example: frame at (100,400) and finger
                // at (200,400) gives distance 100, direction (1,0), a knob at (150,400) and an
                // event offset of (50,0).
                if (distance > 50 && _hitting)
                {
                    if (touches[i].State == TouchLocationState.Moved)
                    {
                        Vector2 newpoint = default(Vector2);//新的方向向量                        
                        if ((p - _frameposition).Length() < 0.001f)
                        {
                            newpoint = Vector2.Zero;
                        }
                        else
                        {
                            newpoint = Vector2.Normalize(p - _frameposition);
                        }
                        newpoint = Vector2.Normalize(p - _frameposition);
                        newpoint = newpoint * 50;//设定长度为50从Vector2.zero
                        _position = newpoint + _frameposition;
                        // Stops at the first qualifying touch, so a second finger cannot override
                        // the one already steering.
                        break;
                    }
                }
                #endregion Player Move;
                // A press or move inside the circle starts or continues the drag, and the knob
                // sits exactly under the finger.
                if (distance <= 50)
                {
                    if (touches[i].State == TouchLocationState.Moved || touches[i].State == TouchLocationState.Pressed)
                    {
                        dis = p - _frameposition;
                        _position = p;
                        _hitting = true;
                        break;
                    }
                }
            }
            if (MoveHandler != null)
            {
                // The handler fires on every frame during a drag and once more on the frame the
                // drag ends.
                if (_hitting || _recover)
                {
                    MoveHandler(_position - _frameposition);
                    if (_recover)
                    {
                        _recover = false;
                    }
                }
            }
        }
        public void Update()
        {
            // Re-centres the knob on any frame without an active drag. This keeps it aligned with
            // the frame even if Position was set from outside.
            if (!_hitting)
            {
                _position = _frameposition;
                _hitting = false;
            }
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            // Both sprites are drawn around their texture centres at scale 1.4, so _frameposition
            // and _position are centre points, not top-left corners.
            spriteBatch.Draw(_frame, _frameposition, null,Color.White, 0, new Vector2(_frame.Width / 2, _frame.Height / 2), 1.4f, SpriteEffects.None, 0);
            spriteBatch.Draw(_texture, _position, null,Color.White, 0, new Vector2(_texture.Width / 2, _texture.Height / 2), 1.4f, SpriteEffects.None, 0);

        }
    }
}
