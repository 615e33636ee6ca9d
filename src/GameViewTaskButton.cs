/*
 * A touch button whose texture holds two equal frames stacked vertically: the top half is shown
 * when idle and the bottom half once selected. HandleInput tests each virtual touch against either
 * the scaled frame rectangle at Position or an ExtraHitRegion set from outside. On a press over an
 * unselected button it plays the sound, raises EventHandler with the name and latches IsSelected.
 * Draw shows the matching frame, then a result string or an award texture beside it, then the name
 * centred on the frame. IsSelected is never cleared in this class, so the caller must reset it
 * before the button can fire again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
namespace Zalvavo
{
    public class GameViewTaskButton
    {
        #region ==========Property==========

        private string _name;

        private Vector2 _origin = Vector2.Zero;

        private Rectangle _hitRegion;

        /// <summary>
        /// Set by the ExtraHitRegion setter and never cleared here, so once any region is assigned,
        /// the scaled frame rectangle is no longer used for hit testing.
        /// </summary>
        private bool _isExtraHitRegion;

        /// <summary>
        /// Width of one frame, which is the full texture width.
        /// </summary>
        private int _frameWidth;

        /// <summary>
        /// Height of one frame: half the texture for the two-frame layout, or a third after
        /// OpenButtonEnable.
        /// </summary>
        private int _frameHeight;

        private Texture2D _texture;

        private Texture2D _award;


        private Color _color = Color.White;

        private float _rotation;

        private Vector2 _position;

        private Vector2 _scale = new Vector2(1, 1);

        private bool _isSelected;

        private bool _enable = true;

        public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        /// <summary>
        /// Empty unless the second constructor supplies text. Draw compares it with "" to choose
        /// between showing the text and showing the award image.
        /// </summary>
        string _result="";

        public Vector2 Origin
        {
            get { return _origin; }
        }

        public int FrameWidth
        {
            get { return _frameWidth; }
        }

        public int FrameHeight
        {
            get { return _frameHeight; }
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

        public Texture2D Texture
        {
            get
            {
                // Reading Texture before one is assigned throws instead of returning null.
                if (_texture == null)
                    throw new Exception("Texture has no content!!");
                return _texture;
            }
            set
            {
                _texture = value;
            }
        }

        public Rectangle ExtraHitRegion
        {
            get { return _hitRegion; }
            // Assigning any rectangle, even an empty one, switches hit testing to this screen
            // rectangle from then on.
            set
            {
                _hitRegion = value;
                _isExtraHitRegion = true;
            }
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

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        #endregion

        #region ==========Event==========

        public delegate void ButtonEvent(string name);

        public event ButtonEvent EventHandler;

        SoundEffect _sound;

        #endregion

        #region ==========Constructor==========

        /// <summary>
        /// Award variant: _result stays empty, so Draw shows the award texture when it is not null.
        /// The texture must be non-null because its size is read here.
        /// </summary>
        public GameViewTaskButton(string name, Texture2D texture,Texture2D award, SoundEffect sound)
        {
            _name = name;
            _isSelected = false;
            _texture = texture;
            _frameWidth = _texture.Width;
            _frameHeight = _texture.Height / 2;
            _sound = sound;
            _award = award;
        }

        /// <summary>
        /// Result variant: _award stays null, so Draw shows the result string whenever it is not
        /// empty.
        /// </summary>
        public GameViewTaskButton(string name,string result, Texture2D texture, SoundEffect sound)
        {
            _name = name;
            _isSelected = false;
            _texture = texture;
            _frameWidth = _texture.Width;
            _frameHeight = _texture.Height / 2;
            _sound = sound;
            _result = result;
        }

        #endregion

        #region ==========Method==========

        public void SetTexture(Texture2D texture)
        {
            _texture = texture;
            _frameWidth = _texture.Width;
            _frameHeight = _texture.Height/2;
        }

        /// <summary>
        /// Re-slices the current texture into three stacked frames. For example, a 90-pixel-high
        /// texture gives 30-pixel frames, and Draw still uses only the rows starting at 0 and at
        /// _frameHeight.
        /// </summary>
        public void OpenButtonEnable()
        {
            _frameWidth = _texture.Width;
            _frameHeight = _texture.Height / 3;
        }

        private bool IsInHitBounds(Point point)
        {
            if (!_isExtraHitRegion)
            {

                // The default area is the frame scaled at Position, without Origin or Rotation.
                // For example, a 100×80 texture at scale (1.5, 1) placed at (10, 20) gives the
                // rectangle (10, 20, 150, 40).
                float x = _frameWidth * _scale.X;
                float y = _frameHeight * _scale.Y;
                Rectangle hitRegion = new Rectangle((int)_position.X, (int)_position.Y, (int)x, (int)y);
                return hitRegion.Contains(point);
            }
            else
            {
                return _hitRegion.Contains(point);
            }
        }

        public void HandleInput(InputState input)
        {
            if (!_enable)
                return;
            TouchCollection _touchCol = input.VirtualTouchCollection;

            for (int i = 0; i < _touchCol.Count; ++i)
            {
                Point _point = new Point((int)_touchCol[i].Position.X, (int)_touchCol[i].Position.Y);
                TouchLocation _preLocation;
                // If there is no previous location, _preLocation keeps its default, so only the
                // current state decides.
                _touchCol[i].TryGetPreviousLocation(out _preLocation);
                if (IsInHitBounds(_point))
                {
                    // This triggers on the frame a finger goes down, or on the next frame while
                    // the previous state is still Pressed. A finger that slides in while already
                    // moving does not trigger.
                    if (_preLocation.State == TouchLocationState.Pressed || _touchCol[i].State == TouchLocationState.Pressed)
                    {
                        // The latch stops repeated firing while the finger is held and on any
                        // later presses.
                        if (!_isSelected)
                        {
                            if (EventHandler != null)
                            {
                                // The sound only plays when a handler is subscribed, but the
                                // button is latched either way.
                                _sound.Play();
                                EventHandler(_name);
                            }
                            _isSelected = true;
                        }
                    }
                }

            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            if (Enable)
            {
                // Selected buttons use the lower frame starting at y = _frameHeight; idle buttons
                // use the top frame.
                if (_isSelected)
                    spriteBatch.Draw(_texture, _position, new Rectangle(0, _frameHeight, _frameWidth, _frameHeight), _color, _rotation, _origin, _scale, SpriteEffects.None, 0f);
                else
                    spriteBatch.Draw(_texture, _position, new Rectangle(0, 0, _frameWidth, _frameHeight), _color, _rotation, _origin, _scale, SpriteEffects.None, 0f);
                if (_result!="")
                {
                    // Half the measured string size is used as the origin, so the text is centred
                    // on a point 20 pixels right of Position and half a frame down.
                    spriteBatch.DrawString(Art.GameFont, _result, _position + new Vector2(20,_frameHeight/2), Color.White, 0,
                             Art.GameFont.MeasureString(_result) / 2f, 1.0f, SpriteEffects.None, 0f);
                }
                else
                {
                    if(null != _award)
                    {
                        // Drawn at the same anchor point as the result text, at scale 1 and
                        // untinted.
                        spriteBatch.Draw(_award, _position + new Vector2(20,_frameHeight/2) , null, Color.White, 0f, Art.Award.Central(),new Vector2(1f), SpriteEffects.None, 0f);
                    }
                }
                // The name is centred on the middle of the unscaled frame, using half its measured
                // size as the origin.
                spriteBatch.DrawString(Art.GameFont, _name, _position + new Vector2(_frameWidth / 2, _frameHeight / 2), Color.White, 0,
                            Art.GameFont.MeasureString(_name) / 2f, 1.0f, SpriteEffects.None, 0f);
            }
        }

        #endregion
    }
}
