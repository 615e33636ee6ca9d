/*
 * Draws a horizontal bar whose filled part is a mask rectangle sized to _percent of the frame
 * width, and animates _percent over successive Update calls. Callers set a value with
 * ImmediateSetPercent, AnimateAddPercent or AnimateResetPercent. They then call Update each tick,
 * which steps _percent by a fixed amount and recomputes the mask and light rectangles. Draw then
 * renders the layers with one shared tint, which turns red at 0.9 or more when blinking is
 * enabled.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public class ProgressBar
    {
        #region Field

        private Texture2D _frameTexture;
        private Texture2D _innerTexture;
        private Texture2D _maskTexture;
        private Texture2D _lightTexture;

        private Rectangle _frameRectangle;
        private Rectangle _innerRectangle;
        private Rectangle _maskRectangle;
        private Rectangle _lightRectangle;

        private float _percent;
        private float _animateAddPercent;
        /// <summary>
        /// -1 marks that no animated reset is running; Update tests for this exact value.
        /// </summary>
        private float _animateSetPercent=-1;
        /// <summary>
        /// Fixed amount added to or removed from _percent per Update call, so animations advance
        /// per tick, not per elapsed time.
        /// </summary>
        private float _animateTickCost = 0.046f;
        private float _animateOriginPercent=-1;
        private bool _isBlinkOverHeat=true;
        private bool _blinkOverHeat;
        private Vector4 _maskVec4 = new Vector4(255);
        private float _offsetLength;

        #endregion

        #region Property
        public float Percent { get { return _percent; } set { _percent = value; } }
        public Vector4 MaskVec4 { get { return _maskVec4; } set { _maskVec4 = value; } }
        #endregion

        #region Constructor

        public ProgressBar(Texture2D frameTexture, Texture2D innerTexture, Texture2D maskTexture, Texture2D lightTexture, Rectangle frameRectangle)
        {
            _frameTexture = frameTexture;
            _innerTexture = innerTexture;
            _maskTexture = maskTexture;
            _lightTexture = lightTexture;

            _frameRectangle = frameRectangle;
            // Inner, mask and light start as copies of the frame rectangle; Update later changes
            // only the mask width and the mask and light X.
            _innerRectangle = _frameRectangle;
            _maskRectangle = _frameRectangle;
            _lightRectangle = _frameRectangle;
            _lightRectangle.Width = 5;
            _lightRectangle.Height = 20;
            _percent = 0;
        }

        /// <summary>
        /// Without a light texture, Update leaves the mask X at the frame X, so the fill grows from
        /// the left edge; frame and light layers are skipped in Draw.
        /// </summary>
        public ProgressBar(Texture2D innerTexture, Texture2D maskTexture, Rectangle frameRectangle)
        {
            _innerTexture = innerTexture;
            _maskTexture = maskTexture;

            _frameRectangle = frameRectangle;
            _innerRectangle = _frameRectangle;
            _maskRectangle = _frameRectangle;
            _percent = 0;
        }

        public ProgressBar(Texture2D frameTexture, Texture2D innerTexture, Texture2D maskTexture, Rectangle frameRectangle, bool isBlinkOverHeat,float offsetlengh)
        {
            _frameTexture = frameTexture;
            _maskTexture = maskTexture;
            _innerTexture = innerTexture;

            _innerRectangle = frameRectangle;
            _frameRectangle = frameRectangle;
            _maskRectangle = _frameRectangle;

            _isBlinkOverHeat = isBlinkOverHeat;
            _percent = 0;
            // Draw shifts the mask right by (1 - _percent) times this length; the other
            // constructors leave it at 0.
            _offsetLength = offsetlengh ;
        }

        #endregion

        #region Method

        public void ImmediateSetPercent(float percent)
        {
            _percent = percent;
        }

        /// <summary>
        /// Restarts from empty; Update then adds one step while _percent is at or below the target,
        /// so it can pass the target by up to one step: target 0.1 gives 0, 0.046, 0.092, 0.138.
        /// </summary>
        public void AnimateResetPercent(float percent)
        {
            _percent = 0;
            _animateSetPercent = percent;
        }

        public void AnimateAddPercent(float percent)
        {
            // Clamps the sum to 1: from 0.8, adding 0.5 becomes 0.2. Negative amounts are kept as
            // given and animate downward.
            if (_percent + percent >= 1)
            {
                percent = 1 - _percent;
            }
            _animateAddPercent = percent;
            _animateOriginPercent = _percent;
            // Cancels any animated reset so its branch in Update stops raising the bar.
            _animateSetPercent = -1;
        }

        /// <summary>
        /// update进度条
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Steps toward origin plus delta and snaps onto it: from 0.5 with delta 0.3 the
            // seventh tick is clamped to 0.8.
            if (_animateAddPercent > 0)
            {
                _percent += _animateTickCost;
                if (_percent >= _animateAddPercent + _animateOriginPercent)
                {
                    _percent = _animateAddPercent + _animateOriginPercent;
                    _animateAddPercent = 0;
                }
            }
            else if (_animateAddPercent < 0)
            {
                _percent -= _animateTickCost;
                if (_percent <= _animateAddPercent + _animateOriginPercent)
                {
                    _percent = _animateAddPercent + _animateOriginPercent;
                    _animateAddPercent = 0;
                }
            }

            if (_animateSetPercent != -1 && _percent <= _animateSetPercent)
            {
                _percent += _animateTickCost;
            }
            else
            {
                _animateSetPercent = -1;
            }

            //根据已有的值来更新进度条
            _maskRectangle.Width = (int)((_percent * _frameRectangle.Width));

            if (_lightTexture != null)
            {
                // With a light texture the mask is right-aligned: frame X 100, width 200 and
                // _percent 0.25 give a mask from 250 to 300 and the light at 245.
                _lightRectangle.X = _maskRectangle.X = (int)((1-_percent)*_frameRectangle.Width) + _frameRectangle.X;
                _lightRectangle.X -= 5;
            }

            if (_isBlinkOverHeat)
            {
                if (_percent >= 0.9f)
                {
                    _blinkOverHeat = true;
                }
                else
                {
                    _blinkOverHeat = false;
                }
            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            Color tmpColor = Color.White;
            Rectangle tmpMaskRect = _maskRectangle;
            // A copy, so the offset applies only to drawing and does not build up in
            // _maskRectangle.
            tmpMaskRect.X += (int)((1-_percent)*_offsetLength);
            if (_blinkOverHeat && _isBlinkOverHeat)
            {
                tmpColor = Color.Red;
            }
            // Layers go back to front: inner, light, mask, then frame on top; the mask texture is
            // drawn unconditionally.
            if (_innerTexture != null)
            {
                spriteBatch.Draw(_innerTexture, _innerRectangle, tmpColor.Multiply(_maskVec4));
            }
            if (_lightTexture != null)
            {
                spriteBatch.Draw(_lightTexture, _lightRectangle, tmpColor.Multiply(_maskVec4));
            }
            spriteBatch.Draw(_maskTexture, tmpMaskRect, tmpColor.Multiply(_maskVec4));
            if (_frameTexture != null)
            {
                spriteBatch.Draw(_frameTexture, _frameRectangle, tmpColor.Multiply(_maskVec4));
            }
        }

        #endregion

    }
}
