/*
 * An on-screen touch button bound to one Directs value. HandleInput scans the virtual touches. A
 * pressed or moved touch inside an enlarged hit box raises EventHandler with that direction and
 * sets the press flags. Draw picks one of two frames stacked in the texture. SetTexture must run
 * before input or drawing, since it sets the frame size that both the hit box and the source
 * rectangles use.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Zalvavo;

namespace Zalvavo.GamePlayer
{
    public class ControlButton
    {
        private int _frameWidth;
        private int _frameHeight;
        private Texture2D _texture;
        private Vector2 _position =Vector2.Zero;
        private Directs _direct;
        private bool _isPress;
        /// <summary>
        /// Cleared only when there are no touches at all, unlike _isPress, which any outside touch
        /// clears.
        /// </summary>
        private bool _isPush;
        public event Event EventHandler;
        public bool IsPush
        {
            get { return _isPush; }
            set { _isPush = value; }
        }
        public bool IsPress
        {
            get { return _isPress; }
            set { _isPress = value; }
        }
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public delegate void Event(Directs direct);
        public ControlButton(Directs direct)
        {
            _direct = direct;
        }
        public void Initialize()
        {

        }
        private bool IsInHitBounds(Point point)
        {
            float width = _frameWidth * 1.6f;
            float height = _frameHeight * 1.6f;
            // The hit box is 1.6 times the frame size and centred on _position. For example, a
            // 64x64 frame gives a 102x102 box starting 51 px left of and above the centre.
            Rectangle hitBounds = new Rectangle((int)(_position.X - width / 2f), (int)(_position.Y - height / 2f), (int)width, (int)height);
            return hitBounds.Contains(point);
        }
        public void HandleInput(InputState input)
        {
            TouchCollection touches = input.VirtualTouchCollection;
            for (int i = 0; i < touches.Count; i++)
            {
                Point position = new Point((int)touches[i].Position.X, (int)touches[i].Position.Y);
                if (IsInHitBounds(position))
                {
                    // The loop stops at the first qualifying touch, so later outside touches
                    // cannot clear _isPress. A touch inside but in another state changes nothing.
                    if (touches[i].State == TouchLocationState.Pressed || touches[i].State == TouchLocationState.Moved)
                    {
                        if (EventHandler != null)
                            EventHandler.Invoke(_direct);
                        _isPress = true;
                        _isPush = true;
                        break;
                    }
                }
                else
                {
                    _isPress = false;
                    continue;
                }
            }
            if (touches.Count == 0)
            {
                _isPress = false;
                _isPush = false;
            }


        }
        public void SetTexture(Texture2D texture)
        {
            _texture = texture;
            _frameWidth = _texture.Width;
            // The texture holds two frames stacked vertically: unpressed on top, pressed below.
            _frameHeight = _texture.Height / 2;

        }
        public void Update(GameTime gameTime)
        {
           
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            // The origin is the frame centre, matching the centred hit box, and the frame is drawn
            // at 1.2x scale.
            if (_isPress)
                spriteBatch.Draw(_texture, _position, new Rectangle(0, _frameHeight, _frameWidth, _frameHeight), Color.White, 0, new Vector2(_frameWidth / 2, _frameHeight / 2), new Vector2(1.2f, 1.2f), SpriteEffects.None, 0);
            else
                spriteBatch.Draw(_texture, _position, new Rectangle(0, 0, _frameWidth, _frameHeight), Color.White, 0, new Vector2(_frameWidth / 2, _frameHeight / 2), new Vector2(1.2f, 1.2f), SpriteEffects.None, 0);
        }
    }
}
