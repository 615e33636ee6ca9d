/*
 * Runs a tap button whose texture holds two frames stacked vertically, normal on top and
 * highlighted below. A tap inside the button calls PressHandler at once and starts a flash
 * sequence. Update then flips the frame every _frametime milliseconds until _flashTime reaches
 * zero, and raises EventHandler with the button name. With triggerOnce the button then stays
 * latched; otherwise it rearms for the next tap. HandleInput must see the gesture before Update
 * for the sequence to start.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    /// <summary>
    /// 闪烁按钮类
    /// </summary>
    public class SparkButton
    {
        /// <summary>
        /// 用于将ButtonEvent传递给上层UI
        /// </summary>
        public event SparkButtonEvent EventHandler;

        public delegate void SparkButtonEvent(String name);

        /// <summary>
        /// Called synchronously from HandleInput on every tap inside the bounds, including taps
        /// after the button has latched.
        /// </summary>
        public SparkButtonPress PressHandler;

        public delegate void SparkButtonPress(String name);

        /// <summary>
        /// 双击按钮的名称
        /// </summary>
        public string Name { get => _name; set => _name = value; }

        /// <summary>
        /// 图片缩放
        /// </summary>
        public Vector2 Scale { get => _scale; set => _scale = value; }

        /// <summary>
        /// 按钮的图片对象
        /// </summary>
        public Texture2D Texture
        {
            // Throws when no texture is set. Draw and the hit test read the field directly and do
            // not go through this check.
            get
            {
                if (this._texture == null)
                {
                    throw new Exception("Texture has no content!!");
                }
                return this._texture;
            }
            set => _texture = value;
        }

        /// <summary>
        /// 图片旋转角度
        /// </summary>
        public float Rotation { get => _rotation; set => _rotation = value; }

        /// <summary>
        /// 按钮的坐标
        /// </summary>
        public Vector2 Position { get => _position; set => _position = value; }

        /// <summary>
        /// 图片蒙版
        /// </summary>
        public Color MaskColor { get => _maskColor; set => _maskColor = value; }

        /// <summary>
        /// 闪烁按钮的周期
        /// </summary>
        public float Frametime { get => _frametime; set => _frametime = value; }

        /// <summary>
        /// 按钮闪烁总次数
        /// </summary>
        public int FlashTime { get => _flashTime; set { _flashTime = value; _flashTimeTotal = value; } }

        /// <summary>
        /// Writable from outside; setting it true without a tap starts the flash countdown on the
        /// next Update.
        /// </summary>
        public bool IsPress { get => _isPress; set => _isPress = value; }

        private string _name;

        /// <summary>
        /// Frame size is half the texture height, so a 64x128 texture gives 64x64 frames. Both stay
        /// 0 until a texture is given, so no tap hits before then.
        /// </summary>
        private int _frameWidth;

        private int _frameHeight;

        private Texture2D _texture;

        private float _time;

        private float _frametime = 100f;

        private float _rotation = 0f;

        private Vector2 _position;

        private Vector2 _orgin = Vector2.Zero;

        private Color _maskColor = Color.White;

        private Vector2 _scale = new Vector2(1f, 1f);

        private bool _isPress;

        /// <summary>
        /// True shows the lower, highlighted frame.
        /// </summary>
        private bool _spark;

        /// <summary>
        /// Fixed at construction; the name-only constructor sets it true.
        /// </summary>
        private bool _triggerOnce;

        /// <summary>
        /// Frame flips still to run in the current sequence; the tap itself uses one.
        /// </summary>
        private int _flashTime = 2;

        /// <summary>
        /// Toggle count a sequence starts with, used to start again when triggerOnce is false.
        /// </summary>
        private int _flashTimeTotal = 2;

        /// <summary>
        /// Once set, Update does nothing for the rest of the button's life.
        /// </summary>
        private bool _triggerOnceLock = false;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SparkButton(string name)
        {
            this._triggerOnce = true;
            this._time = 0f;
            this._name = name;
            this._isPress = false;
        }

        /// <summary>
        /// 闪烁按钮的构造函数
        /// </summary>
        /// <param name="name">按钮Key值</param>
        /// <param name="texture">按钮闪烁图片</param>
        /// <param name="triggerOnce">true:按钮将在双击后取消触发效果，即保持下完成状态 false: 每完成一次闪烁都重新来一次</param>
        public SparkButton(string name, Texture2D texture, bool triggerOnce)
        {
            this._triggerOnce = triggerOnce;
            this._time = 0f;
            this._name = name;
            this._isPress = false;
            this._texture = texture;
            this._frameWidth = this._texture.Width;
            this._frameHeight = this._texture.Height / 2;
        }

        /// <summary>
        /// 设置按钮的图片
        /// </summary>
        /// <param name="texture">待设置的按钮图片</param>
        public void SetTexture(Texture2D texture)
        {
            // Recomputes the frame size, which the Texture setter does not do. This gives a button
            // from the name-only constructor a texture that hit tests can use.
            this._texture = texture;
            this._frameWidth = this._texture.Width;
            this._frameHeight = this._texture.Height / 2;
        }

        /// <summary>
        /// 点击检测
        /// </summary>
        /// <param name="point">手指点击的点</param>
        private bool IsInHitBounds(Point point)
        {
            float width = this._frameWidth * this._scale.X;
            float height = this._frameHeight * this._scale.Y;
            // The hit box starts at Position with the scaled frame size; Position is the top-left
            // because the draw origin is zero.
            Rectangle rect = new Rectangle((int)this._position.X, (int)this._position.Y, (int)width, (int)height);
            return rect.Contains(point);
        }

        /// <summary>
        /// 按钮输入处理
        /// </summary>
        /// <param name="gesture">手指点击动作</param>
        public void HandleInput(GestureSample gesture)
        {
            if (gesture.GestureType == GestureType.Tap)
            {
                Point hitPoint = new Point((int)gesture.Position.X, (int)gesture.Position.Y);
                if (this.IsInHitBounds(hitPoint))
                {
                    // With the default count of 2, the tap flips to the highlight frame and leaves
                    // 1 flip for Update.
                    this._isPress = true;
                    if(this.PressHandler!=null)
                    {
                        this.PressHandler.Invoke(this._name);
                    }
                    this._time = 0;
                    this._spark = !this._spark;
                    this._flashTime--;
                }
            }
        }

        /// <summary>
        /// 按钮闪烁进程更新
        /// </summary>
        /// <param name="gameTime">游戏时间</param>
        public void Update(GameTime gameTime)
        {
            if (this._isPress&&!this._triggerOnceLock)
            {
                // _time is reset to 0 on the last flip, so the event fires on the Update right
                // after it. With the defaults: tap at 0, flip back after just over 100 ms, event
                // one frame later.
                if (this._flashTime == 0&&this._time==0)
                {
                    if (this.EventHandler != null)
                    {
                        this.EventHandler.Invoke(this.Name);
                        // The latch is set only when a handler is attached. Without one, a
                        // triggerOnce button re-enters this branch every frame with nothing to do.
                        if(this._triggerOnce)
                        this._triggerOnceLock=true;
                    }
                    if (!this._triggerOnce)
                    {
                        // Rearms: restores the configured count and waits for the next tap,
                        // leaving the frame as the last flip left it.
                        this._flashTime = this._flashTimeTotal;
                        this._isPress = false;
                    }
                }
                else
                {
                    this._time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // Flips only once more than _frametime ms have built up, then restarts the
                    // count.
                    if (this._time > this._frametime && this._flashTime > 0)
                    {
                        this._spark = !this._spark;
                        this._flashTime--;
                        this._time = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 按钮绘制函数
        /// </summary>
        /// <param name="spriteBatch">统一的sprite处理器</param>
        public void Draw(spriteBatchInterface spriteBatch)
        {
            if (this._spark)
            {
                // The highlighted frame is the bottom half of the texture.
                spriteBatch.Draw(this._texture, this._position, new Rectangle(0, this._frameHeight, this._frameWidth, this._frameHeight), this._maskColor, this._rotation, this._orgin, this._scale, SpriteEffects.None, 0f);
            }
            else
            {
                spriteBatch.Draw(this._texture, this._position, new Rectangle(0, 0, this._frameWidth, this._frameHeight), this._maskColor, this._rotation, this._orgin, this._scale, SpriteEffects.None, 0f);
            }
        }
    }
}
