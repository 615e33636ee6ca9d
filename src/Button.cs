/*
 * Draws a touch button in one of three textures and raises its Press event when a touch is
 * released over it. UpdateInput reads each touch in the input state every frame. A press inside
 * the rectangle sets the pressed flag and the draw inflation. A release inside clears both and
 * raises Press, and a release elsewhere clears both without raising it. Draw picks the texture
 * from the enabled and pressed flags and stretches it over the inflated rectangle, so a pressed
 * button is drawn larger while hit testing still uses the original rectangle.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    public class Button
    {
        private Texture2D _buttonTexture;
        private Texture2D _buttonPressTexture;
        private Texture2D _buttonDisableTexture;
        private Rectangle _buttonRectangle;
        private bool _enable;
        private bool _press;
        public event EventHandler Press;
        /// <summary>
        /// Amount added to each side of the rectangle while pressed, so the drawn width grows by
        /// twice X and the height by twice Y.
        /// </summary>
        private Vector2 _pressFlatSize;
        /// <summary>
        /// The inflation currently in force: zero when idle, and equal to _pressFlatSize between a
        /// press and its release.
        /// </summary>
        private Vector2 _flatSize;
        public Vector2 PressFlatSize { get { return _pressFlatSize; } set { _pressFlatSize = value; } }
        public bool Enable { get { return _enable; } set { _enable = value; } }
        public Button(Texture2D buttonT2D, Texture2D buttonPressT2D, Microsoft.Xna.Framework.Graphics.Texture2D buttonDisableT2D, Rectangle position)
        {
            _buttonPressTexture = buttonPressT2D;
            _buttonTexture = buttonT2D;
            _buttonDisableTexture = buttonDisableT2D;
            _buttonRectangle = position;
            _enable = true;
            _press = false;
            // By default each side grows by a tenth of the dimension. A 200 by 80 button drawn
            // pressed covers 240 by 96, shifted 20 left and 8 up.
            _pressFlatSize = new Vector2(position.Width * 0.1f, position.Height * 0.1f);
        }
        public Button(Texture2D buttonT2D, Texture2D buttonPressT2D, Microsoft.Xna.Framework.Graphics.Texture2D buttonDisableT2D, Rectangle position,Vector2 flatsize)
        {
            _buttonPressTexture = buttonPressT2D;
            _buttonTexture = buttonT2D;
            _buttonDisableTexture = buttonDisableT2D;
            _buttonRectangle = position;
            _pressFlatSize = flatsize;
            _enable = true;
            _press = false;
          
        }
        /// <summary>
        /// Returns the base rectangle grown on every side by the current inflation, with any
        /// fraction of the inflation dropped; Draw uses this as its destination.
        /// </summary>
        protected virtual Rectangle GetHitBounds()
        {
            Rectangle r = _buttonRectangle;
            r.Inflate((int)_flatSize.X, (int)_flatSize.Y);
            return r;
        }
        public void UpdateInput(InputState input)
        {
            // While disabled, touches are ignored, so the pressed flag and inflation keep whatever
            // values they held when the button was disabled.
            if (_enable)
            {
                foreach (var t in input.VirtualTouchCollection)
                {
                    if (this.ContainsPos(t.Position))
                    {

                        // A touch location has a single state, so at most one of these two
                        // branches runs for each touch.
                        if (t.State == TouchLocationState.Released)
                        {
                            _flatSize = Vector2.Zero;
                            _press = false;
                            if (Press != null)
                                Press(this, EventArgs.Empty);
                        }
                        if (t.State == TouchLocationState.Pressed)
                        {
                            _flatSize = _pressFlatSize;
                            _press = true;
                        }
                    }
                    else
                    {
                        // A release outside the rectangle cancels the press without raising Press,
                        // so sliding off before lifting abandons the tap.
                        if (t.State == TouchLocationState.Released)
                        {
                            _flatSize = Vector2.Zero;
                            _press = false;
                        }
                    }

                }
            }
        }
        protected bool ContainsPos(Vector2 pos)
        {
            // Touch coordinates are truncated to integers first, and the test uses the uninflated
            // rectangle.
            return _buttonRectangle.Contains((int)pos.X, (int)pos.Y);
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            // The disabled texture takes priority over the pressed flag.
            if (_enable)
            {
                if (_press)
                {
                    spriteBatch.Draw(_buttonPressTexture, this.GetHitBounds(), Color.White);
                }
                else
                {
                    spriteBatch.Draw(_buttonTexture, this.GetHitBounds(), Color.White);
                }
            }
            else
            {
                spriteBatch.Draw(_buttonDisableTexture, this.GetHitBounds(), Color.White);
            }
     
        }
    }
}
