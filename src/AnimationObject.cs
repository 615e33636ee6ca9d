/*
 * Plays a frame animation cut from one sprite sheet, or shows a text string, and tints it with an
 * optional blink colour. A constructor, SetRectangle or SetRectangleWithLength splits the texture
 * into a row-major list of source rectangles. Update adds elapsed milliseconds to _time and moves
 * _frameIndex forward or backward once _time passes _frameTime. At the end of the list it either
 * wraps, or clamps and pauses. Draw reads the current frame rectangle, the position or rect, and
 * the blink colour that the last Update computed, so Update should run before Draw each frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public class AnimationObject
    {
        /// <summary>
        /// Length of one full blink cycle in milliseconds; the tint goes from BlinkColor1 to
        /// BlinkColor2 in the first half and back again in the second.
        /// </summary>
        private float _blinkTime = 500;
        private bool _blink = false;
        private float _blinkTimer;
        private Color _blinkColor1 = Color.White;
        private Color _blinkColor2;
        private Color _maskColor = Color.White;
        /// <summary>
        /// Tint produced by the last Update; it stays at BlinkColor1 whenever blinking is off, and
        /// every Draw path combines it with _maskColor.
        /// </summary>
        private Color _blinkColor = Color.White;
        private Vector2 _position;
        private float _rotation;
        private Vector2 _origin = new Vector2(0, 0);
        private Vector2 _scale = new Vector2(1, 1);
        private Texture2D _texture;
        private string _text;
        private SpriteFont _font;
        private Rectangle _rect;
        /// <summary>
        /// Source rectangles of the frames in row-major order; only SetRectangle and
        /// SetRectangleWithLength fill it, and both append to what is already there.
        /// </summary>
        private List<Rectangle> _frameRectangle = new List<Rectangle>();
        /// <summary>
        /// Selects which Draw path is used; each constructor sets it to match the data it was given
        /// (texture at a point, texture in a rectangle, or text).
        /// </summary>
        private AnimationDrawOn _DrawOn;
        private bool _isReverse;
        private bool _isLoop;
        private float _frameTime;
        private bool _pause;
        private bool _end;
        /// <summary>
        /// Milliseconds accumulated since the last frame change; it returns to 0 whenever the frame
        /// index moves or Reset runs.
        /// </summary>
        private double _time;
        private int _frameIndex;
        /// <summary>
        /// One past the last usable frame index, set to the rectangle count when frames are built;
        /// forward play stops or wraps on reaching it, and reverse play restarts at it minus one.
        /// </summary>
        private int _endFrameIndex;

        public Color BlinkColor2
        {
            get { return _blinkColor2; }
            set { _blinkColor2 = value; }
        }
        public Color BlinkColor1
        {
            get { return _blinkColor1; }
            set { _blinkColor1 = value; }
        }
        public float BlinkTime
        {
            get { return _blinkTime; }
            set { _blinkTime = value; }
        }
        public bool Blink
        {
            get { return _blink; }
            set
            {
                _blink = value;
                // Restarting the timer makes every toggle begin the cycle at BlinkColor1.
                _blinkTimer = 0;
            }
        }
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
            }
        }
        public bool IsReverse
        {
            get { return _isReverse; }
            set { _isReverse = value; }
        }
        public AnimationDrawOn DrawOn
        {
            get { return _DrawOn; }
            set { _DrawOn = value; }
        }
        //Draw Function用
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }
        public Vector2 Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        public Vector2 Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }
        public Texture2D Texture
        {
            get
            {
                // Only this getter checks for null; Draw and the frame builders read _texture
                // directly.
                if (_texture == null) { throw new Exception("Texture has no content!!"); }
                return _texture;
            }
            set { _texture = value; }
        }
        public Color MaskColor
        {
            get { return _maskColor; }
            set { _maskColor = value; }
        }
        public List<Rectangle> FrameRectangle
        {
            get { return _frameRectangle; }
        }
        public Rectangle Rect
        {
            get { return _rect; }
            set { _rect = value; }
        }
        //Updateで使う用
        public int FrameIndex
        {
            get { return _frameIndex; }
            set { _frameIndex = value; }
        }
        public bool End
        {
            get { return _end; }
            set { _end = value; }
        }
        public bool IsLoop
        {
            get { return _isLoop; }
            set { _isLoop = value; }
        }
        public float FrameTime
        {
            get { return _frameTime; }
            set { _frameTime = value; }
        }
        public double Time
        {
            get { return _time; }
        }
        public int EndFrameIndex
        {
            get { return _endFrameIndex; }
            set { _endFrameIndex = value; }
        }

        /// <summary>
        /// Leaves the frame list empty and sets no texture, so Texture must be set and frames built
        /// before Draw, which indexes _frameRectangle.
        /// </summary>
        public AnimationObject()
        {
            _time = 0;
            _frameIndex = 0;
            _DrawOn = AnimationDrawOn.Position;
        }
        /// <summary>
        /// Text mode: no texture or frames are needed, and Draw uses only the font, text, position,
        /// origin, scale and colours.
        /// </summary>
        public AnimationObject(Vector2 position, float rotation, Vector2 scale, SpriteFont font, string text, bool isLoop, float frametime, Color maskColor)
        {
            _font = font;
            _position = position;
            _rotation = rotation;
            _text = text;
            _isLoop = isLoop;
            _frameTime = frametime;
            _maskColor = maskColor;
            _time = 0;
            _frameIndex = 0;
            _scale = scale;
            _DrawOn = AnimationDrawOn.String;
        }
        /// <summary>
        /// アニメーションオブジェクトをインスタンス化
        /// 座標,回転,テクスチャ,ループするか,フレーム更新間隔(milli second)
        /// </summary>
        public AnimationObject(Vector2 position, float rotation, Texture2D texture, bool isLoop, float frametime, Color maskColor)
        {
            // No frames are built here, so SetRectangle or SetRectangleWithLength must run before
            // Draw can index a frame.
            _position = position;
            _rotation = rotation;
            _texture = texture;
            _isLoop = isLoop;
            _frameTime = frametime;
            _maskColor = maskColor;
            _time = 0;
            _frameIndex = 0;
            _DrawOn = AnimationDrawOn.Position;
        }
        /// <summary>
        /// アニメーションオブジェクトをインスタンス化
        /// 座標,回転,スケール,テクスチャ,ループするか,フレーム更新間隔(milli second),テクスチャの横方向の分割数,テクスチャの縦方向の分割数
        /// </summary>
        public AnimationObject(Vector2 position, float rotation, Vector2 scale, Texture2D texture, bool isLoop, float frametime, Color maskColor, int widthNumberOfTexture, int heightNumberOfTexture, bool middleOrigin)
        {
            _position = position;
            _rotation = rotation;
            _texture = texture;
            _isLoop = isLoop;
            _frameTime = frametime;
            _maskColor = maskColor;
            _time = 0;
            _frameIndex = 0;
            _scale = scale;
            _DrawOn = AnimationDrawOn.Position;
            // Frames must exist before the origin below reads _frameRectangle[0].
            SetRectangle(widthNumberOfTexture, heightNumberOfTexture);
            // Centres the origin on the first frame with integer division; a 64x48 frame gives
            // (32, 24), and a 63-pixel width gives 31.
            if (middleOrigin)
                this._origin = new Vector2(_frameRectangle[0].Width / 2, _frameRectangle[0].Height / 2);     
        }
        /// <summary>
        /// Shows the whole texture as one non-looping frame (a 1x1 grid) with a white mask and a
        /// centred origin.
        /// </summary>
        public AnimationObject(Vector2 position, float rotation, Vector2 scale, Texture2D texture)
            : this(position, rotation, scale, texture, false, 0f, Color.White, 1, 1, true) { }
        /// <summary>
        /// アニメーションオブジェクトをインスタンス化
        /// 長方形,回転,テクスチャ,ループするか,フレーム更新間隔(milli second),テクスチャの横方向の分割数,テクスチャの縦方向の分割数
        /// </summary>
        public AnimationObject(Rectangle rect, float rotation, Texture2D texture, bool isLoop, float frametime, Color maskColor, int widthNumberOfTexture, int heightNumberOfTexture, bool middleOrigin)
        {
            // Rect mode stretches each frame into _rect, so Draw does not use Scale here.
            _rect = rect;
            _rotation = rotation;
            _texture = texture;
            _isLoop = isLoop;
            _frameTime = frametime;
            _pause = false;
            _end = false;
            _maskColor = maskColor;
            _time = 0;
            _frameIndex = 0;
            _DrawOn = AnimationDrawOn.Rect;
            SetRectangle(widthNumberOfTexture, heightNumberOfTexture);
            if (middleOrigin)
                this._origin = new Vector2(_frameRectangle[0].Width / 2, _frameRectangle[0].Height / 2);
        }
        /// <summary>
        /// Only stops _time from accumulating; if _time has already passed _frameTime, the next
        /// Update still advances one frame.
        /// </summary>
        public void Pause() { _pause = true; }
        /// <summary>
        /// Rewinds to the first frame for the play direction, which in reverse is _endFrameIndex -
        /// 1, and leaves the animation paused, so Start must follow for it to play again.
        /// </summary>
        public void Reset()
        {
            if (!_isReverse)
            {
                this._pause = true;
                this._end = false;
                this._frameIndex = 0;
                _time = 0;
            }
            else
            {
                this._pause = true;
                this._end = false;
                this._frameIndex = _endFrameIndex - 1;
                _time = 0;
            }
        }
        /// <summary>
        /// The index is not checked here; an index outside the frame list makes Draw throw.
        /// </summary>
        public void Reset(int frameIndex)
        {
            this._pause = true;
            this._end = false;
            this._frameIndex = frameIndex;
            _time = 0;
        }
        public void Start()
        {
            if (_pause) { _pause = false; }
            // When play had ended, Reset rewinds but also pauses, so the pause is cleared again
            // afterwards.
            if (_end) { this.Reset(); _pause = false; }
        }
        /// <summary>
        /// Builds frames from a fixed cell size. The counts are truncated, so a 200-pixel-wide
        /// sheet with 64-pixel cells gives 3 columns and the last 8 pixels go unused. A zero size
        /// throws DivideByZeroException.
        /// </summary>
        public void SetRectangleWithLength(int unitTextureWidth, int unitTextureHeight)
        {
            int widthNumberOfTexture = _texture.Width / unitTextureWidth;
            int heightNumberOfTexture = _texture.Height / unitTextureHeight;
            // Rows form the outer loop, so indices run left to right along each row and then move
            // down.
            for (int i = 0; i < heightNumberOfTexture; i++)
            {
                for (int j = 0; j < widthNumberOfTexture; j++)
                {
                    _frameRectangle.Add(new Rectangle(unitTextureWidth * j, unitTextureHeight * i, unitTextureWidth, unitTextureHeight));
                }
            }
            _endFrameIndex = _frameRectangle.Count;
        }
        /// <summary>
        /// Builds frames from grid counts instead. The cell size is the texture size divided and
        /// truncated, so a 256x128 sheet split 4x2 gives 64x64 cells, and index 5 is Rectangle(64,
        /// 64, 64, 64).
        /// </summary>
        public void SetRectangle(int widthNumberOfTexture, int heightNumberOfTexture)
        {
            int width = _texture.Width / widthNumberOfTexture;
            int height = _texture.Height / heightNumberOfTexture;
            for (int i = 0; i < heightNumberOfTexture; i++)
            {
                for (int j = 0; j < widthNumberOfTexture; j++)
                {
                    _frameRectangle.Add(new Rectangle(width * j, height * i, width, height));
                }
            }
            // As in SetRectangleWithLength, the new rectangles follow any already present, and the
            // end index becomes the new total.
            _endFrameIndex = _frameRectangle.Count;
        }
        public void Update(GameTime gameTime)
        {
            //点滅
            if (_blink)
            {
                // Traced with a 500 ms cycle: at timer 125 the tint is halfway from BlinkColor1 to
                // BlinkColor2; at 375 it is (375 - 250) * 2 / 500 = 0.5 of the way back. Past 500
                // the timer wraps to 0 and that update keeps the previous tint.
                if (_blinkTimer > _blinkTime)
                    _blinkTimer = 0;
                else if (_blinkTimer > _blinkTime / 2)
                    _blinkColor = Color.Lerp(BlinkColor2, BlinkColor1, ((_blinkTimer - _blinkTime / 2) * 2) / _blinkTime);
                else
                    _blinkColor = Color.Lerp(BlinkColor1, BlinkColor2, (_blinkTimer * 2) / _blinkTime);
                // The timer advances after the colour is chosen, so each tint reflects the time
                // reached by the previous update.
                _blinkTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                // Non-blinking objects are drawn with BlinkColor1 combined with the mask colour.
                _blinkColor = _blinkColor1;
                _blinkTimer = 0;
            }
            //フレーム切り替え処理
            if (_time > _frameTime)
            {
                // A frame changes on the update after _time exceeds _frameTime, and that update
                // adds no time. With _frameTime 100 and 16 ms updates, _time reaches 112 after
                // seven updates and the eighth changes the frame. A _frameTime of 0 changes the
                // frame every second update.
                if (!_isReverse)
                {
                    _frameIndex += 1;
                    if (_frameIndex >= _endFrameIndex)
                    {
                        // A non-looping animation holds its last frame and pauses with End set;
                        // Start or Reset is needed to play it again.
                        if (_isLoop) _frameIndex = 0;
                        else
                        {
                            _frameIndex = _endFrameIndex - 1;
                            _end = true;
                            _pause = true;
                        }
                    }
                    _time = 0;
                }
                else
                {
                    _frameIndex -= 1;
                    // Reverse play treats reaching index 0 as the end. With looping, index 0 is
                    // shown once before it wraps to the last frame.
                    if (_frameIndex <= 0)
                    {
                        if (_isLoop) { if (_frameIndex < 0) _frameIndex = _endFrameIndex - 1; }
                        else
                        {
                            // Non-looping reverse play stops on frame 0 with End set and paused,
                            // mirroring forward play.
                            _frameIndex = 0;
                            _end = true;
                            _pause = true;
                        }
                    }
                    _time = 0;
                }
            }
            else
            {
                // Time grows only while not paused, so a paused animation keeps showing its
                // current frame.
                if (!_pause) _time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            // The frame rectangle is read at _frameIndex, so both texture modes need a non-empty
            // frame list; text mode ignores _rotation and always draws at rotation 0.
            if (_DrawOn == AnimationDrawOn.Position)
                spriteBatch.Draw(_texture, _position, _frameRectangle[_frameIndex],
                    _maskColor.Multiply(_blinkColor), _rotation, _origin, _scale, SpriteEffects.None, 0.0f);
            else if (_DrawOn == AnimationDrawOn.Rect)
                spriteBatch.Draw(_texture, _rect, _frameRectangle[_frameIndex],
                    _maskColor.Multiply(_blinkColor), _rotation, _origin, SpriteEffects.None, 0.0f);
            else if (_DrawOn == AnimationDrawOn.String)
                spriteBatch.DrawString(_font, _text, _position,
                    _maskColor.Multiply(_blinkColor), 0, _origin, _scale, SpriteEffects.None, 0.0f);
        }
        /// <summary>
        /// アニメーションを横方向に反転させて、描画
        /// </summary>
        public void MirrorDraw(spriteBatchInterface spriteBatch)
        {
            // Only the two texture modes are handled, so a text-mode object draws nothing here.
            if (_DrawOn == AnimationDrawOn.Position)
                spriteBatch.Draw(_texture, _position, _frameRectangle[_frameIndex],
                    _maskColor.Multiply(_blinkColor), _rotation, _origin, _scale, SpriteEffects.FlipHorizontally, 0.0f);
            else if (_DrawOn == AnimationDrawOn.Rect)
                spriteBatch.Draw(_texture, _rect, _frameRectangle[_frameIndex],
                    _maskColor.Multiply(_blinkColor), _rotation, _origin, SpriteEffects.FlipHorizontally, 0.0f);
        }
    }
}
