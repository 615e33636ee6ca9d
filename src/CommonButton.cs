/*
 * Draws a touch button from a vertical strip of frames and raises a click event carrying its name.
 * HandleInput runs each frame on the virtual touch collection and moves the button through two
 * flags: _isPress is set when a touch goes down inside the bounds, and _anyPointInHereFlag is true
 * while that touch stays inside. A click, which is a sound followed by the event, fires when the
 * pressing touch is released inside, or when all touches are gone while both flags are still set.
 * Draw reads the same flags, together with Enable, to pick the normal, pressed or disabled frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;

namespace Zalvavo
{
    public class CommonButton
    {
        public delegate void ButtonEvent(string name);
        /// <summary>
        /// Add and remove swap the delegate with Interlocked.CompareExchange in a loop, so a
        /// concurrent subscription is not lost without taking a lock. The new delegate is stored
        /// only if the field still holds the value that was read. Otherwise the loop retries with
        /// the newer value.
        /// </summary>
        public event ButtonEvent EventHandler
        {
            add
            {
                ButtonEvent preHandler, wasHandler;
                wasHandler = _eventHandler;
                do
                {
                    preHandler = wasHandler;
                    ButtonEvent newHandler = (ButtonEvent)Delegate.Combine(preHandler, value);
                    wasHandler = System.Threading.Interlocked.CompareExchange(ref _eventHandler, newHandler, preHandler);
                } while (wasHandler != preHandler);
            }
            remove
            {
                ButtonEvent preHandler, wasHandler;
                wasHandler = _eventHandler;
                do
                {
                    preHandler = wasHandler;
                    ButtonEvent newHandler = (ButtonEvent)Delegate.Remove(preHandler, value);
                    wasHandler = System.Threading.Interlocked.CompareExchange(ref _eventHandler, newHandler, preHandler);
                } while (wasHandler != preHandler);
            }
        }

        private string _name;
        private Rectangle _hitRegion;
        private bool _isExtraHitRegion;
        private bool _isShowText;
        private int _frameWidth;
        private int _frameHeight;
        private Texture2D _texture;
        private float _rotation;
        private Vector2 _position;
        private bool _isPress;
        /// <summary>
        /// Backs the event. HandleInput invokes it directly, and the click sound plays only when it
        /// is non-null.
        /// </summary>
        private ButtonEvent _eventHandler;
        private SoundEffect _sound;
        private Vector2 _scale = new Vector2(1f, 1f);
        /// <summary>
        /// True while the touch that pressed the button is still inside its bounds. Together with
        /// _isPress it selects the pressed frame in Draw and lets the click fire when all touches
        /// lift.
        /// </summary>
        private bool _anyPointInHereFlag = true;

        private bool _enable = true;
        public float FontScale
        {
            get { return _fontScale; }
            set { _fontScale = value; }
        }
        public Color FontColor
        {
            get { return _fontColor; }
            set { _fontColor = value; }
        }
        public Vector2 Origin
        {
            get { return _origin; }
        }
        private Vector2 _origin = Vector2.Zero;
        public int FrameWidth
        {
            get { return _frameWidth; }
        }
        public int FrameHeight
        {
            get { return _frameHeight; }
        }
        private float _fontScale = 1f;
        private Color _color = Color.White;
        private Color _fontColor = Color.Black;
        public bool IsShowText
        {
            get { return _isShowText; }
            set { _isShowText = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Vector2 Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        /// <summary>
        /// The getter throws rather than returning null, but the constructor, SetTexture and
        /// OpenButtonEnable read _texture directly.
        /// </summary>
        public Texture2D Texture
        {
            get
            {
                if (_texture == null)
                {
                    throw new Exception("Texture has no content!!");
                }
                return _texture;
            }
            set { _texture = value; }
        }

        /// <summary>
        /// Setting this switches hit testing from the scaled frame rectangle to this rectangle for
        /// the rest of the button's life, since nothing here clears _isExtraHitRegion.
        /// </summary>
        public Rectangle ExtraHitRegion
        {
            get { return _hitRegion; }
            set { _hitRegion = value; _isExtraHitRegion = true; }
        }
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public bool AnyPointInHereFlag
        {
            get { return _anyPointInHereFlag; }
            set { _anyPointInHereFlag = value; }
        }
        public bool IsPress
        {
            get { return _isPress; }
            set { _isPress = value; }
        }

        public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }
        
        /// <summary>
        /// By default the texture is split into two equal rows, normal on top and pressed below, so
        /// a 120x80 texture gives 120x40 frames. The texture's size is read here, so it must not be
        /// null.
        /// </summary>
        public CommonButton(string name,Texture2D texture,SoundEffect sound)
        {
            _name = name;
            _isPress = false;
            _texture = texture;
            _frameWidth = _texture.Width;
            _frameHeight = _texture.Height / 2;
            _sound = sound;
        }
        /// <summary>
        /// Returns to the two-row split. Call OpenButtonEnable again afterwards if the new texture
        /// also has a disabled row.
        /// </summary>
        public void SetTexture(Texture2D texture)
        {
            _texture = texture;
            _frameWidth = _texture.Width;
            _frameHeight = _texture.Height / 2;
        }
        /// <summary>
        /// Re-splits the current texture into three rows so the disabled frame that Draw takes from
        /// row 2 is its own image. For example, a texture 90 pixels high gives 30-pixel frames
        /// starting at y 0, 30 and 60.
        /// </summary>
        public void OpenButtonEnable()
        {
            _frameWidth = _texture.Width;
            _frameHeight = _texture.Height / 3;
        }

        /// <summary>
        /// Without an extra region, the hit box starts at Position and is the frame size times
        /// Scale, ignoring Origin and Rotation. A 100x40 frame at scale 1.5 gives a 150x60 box,
        /// with fractions truncated.
        /// </summary>
        private bool IsInHitBounds(Point point)
        {
            if (!_isExtraHitRegion)
            {
                float width = _frameWidth*_scale.X;
                float height = _frameHeight*_scale.Y;
                var region = new Rectangle((int)_position.X,
                                    (int)_position.Y,
                                    (int)width,
                                    (int)height);
                return region.Contains(point);
            }
            return _hitRegion.Contains(point);
        }

        /// <summary>
        /// Only the first touch found inside the bounds is acted on. Touches outside clear
        /// _anyPointInHereFlag and the loop moves on to the next one.
        /// </summary>
        public void HandleInput(InputState input)
        {
            if (!_enable)
            {
                return;
            }

            var touches = input.VirtualTouchCollection;
            for (int i = 0; i < touches.Count; i++)
            {
                Point point = new Point((int)touches[i].Position.X, (int)touches[i].Position.Y);
                TouchLocation previousTouchLocation;
                // When there is no previous location, the out value keeps the default
                // TouchLocation, whose state is Invalid, so only the current state decides.
                touches[i].TryGetPreviousLocation(out previousTouchLocation);
                if (IsInHitBounds(point))
                {
                    // A press in this frame or the previous one arms the button. A Moved touch
                    // matches neither branch, so dragging inside keeps it armed.
                    if (previousTouchLocation.State == TouchLocationState.Pressed || touches[i].State == TouchLocationState.Pressed)
                    {
                        _isPress = true;
                    }
                    else if (previousTouchLocation.State == TouchLocationState.Released || touches[i].State == TouchLocationState.Released)
                    {
                        // A release fires only if this button was armed, so a touch that started
                        // elsewhere and lifts here does not click.
                        if (_isPress)
                        {
                            if (_eventHandler != null)
                            {
                                _sound.Play();
                                _eventHandler(_name);
                            }
                            _isPress = false;
                        }
                    }
                    // When the button is not armed, the loop ends and the flag is left unchanged.
                    // When it is armed, the touch is recorded as inside.
                    if (!_isPress)
                    {
                        break;
                    }
                    _anyPointInHereFlag = true;
                    break;
                }
                // Reached only for touches outside the bounds, so a finger that slides off stops
                // the pressed frame and blocks the click below.
                _anyPointInHereFlag = false;
            }
            // With no touches left, a press that ended while still inside fires the click,
            // covering a release that was never seen inside the loop. Both flags are then cleared
            // so the next press starts fresh.
            if (touches.Count == 0)
            {
                if (_isPress && _anyPointInHereFlag)
                {
                    if (_eventHandler != null)
                    {
                        _sound.Play();
                        _eventHandler(_name);
                    }
                }
                _isPress = false;
                _anyPointInHereFlag = false;
            }
        }

        /// <summary>
        /// Source row 0 is normal, row 1 is pressed with the touch still inside, and row 2 is used
        /// when disabled.
        /// </summary>
        public void Draw(spriteBatchInterface spriteBatch)
        {
            if (!_enable)
            {
                spriteBatch.Draw(_texture, _position, new Rectangle(0, _frameHeight * 2, _frameWidth, _frameHeight), _color, _rotation, _origin, _scale, SpriteEffects.None, 0f);
            }
            else if (_anyPointInHereFlag && _isPress)
            {
                spriteBatch.Draw(_texture, _position, new Rectangle(0, _frameHeight, _frameWidth, _frameHeight), _color, _rotation, _origin, _scale, SpriteEffects.None, 0f);
            }
            else
            {
                spriteBatch.Draw(_texture, _position, new Rectangle(0, 0, _frameWidth, _frameHeight), _color, _rotation, _origin, _scale, SpriteEffects.None, 0f);
            }
            if (_isShowText)
            {
                // The label is centred on the unscaled frame, half the frame size from Position,
                // with the text's own centre as its origin. The button's Scale and Origin are not
                // applied to it.
                spriteBatch.DrawString(Art.GameFont, _name, _position + new Vector2(_frameWidth / 2, _frameHeight / 2)
                    , _fontColor, 0, Art.GameFont.MeasureString(_name) / 2, _fontScale, SpriteEffects.None, 0f);
            }
        }
    }
}
