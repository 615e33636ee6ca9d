/*
 * Runs one collectible pickup in the world: a Farseer sensor body that bobs in place, blinks as
 * its lifetime runs out, and plays a spin, chase and fade animation once the player touches it. A
 * caller builds it and must call CreateSensor before Update or Draw, since both read the body.
 * After that it calls Update and Draw each frame and polls IsGeting, IsFinished and IsGeted.
 * OnCollision switches the pickup from the idle branch to the pickup branch and restarts _time,
 * which measures both the lifetime and the animation phases in milliseconds.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using Zalvavo.GamePlayer;
namespace Zalvavo
{
    /// <summary>
    /// 携带信息的游戏素材类,包含素材坐标、素材类型等等
    /// </summary>
    public class GameMaterial
    {
        #region Properties
        /// <summary>
        /// Player whose body position the pickup chases during the second animation phase.
        /// </summary>
        private Robot _robot;

        public Body Sensor
        {
            get { return _sensor; }
            set { _sensor = value; }
        }

        public AllMaterials Name
        {
            get { return _material; }
            set { _material = value; }
        }

        public bool IsFinished
        {
            get { return _isFinished; }
        }

        public bool IsGeted
        {
            get { return _isGeted; }
        }

        public bool IsGeting
        {
            get { return _isGeting; }
        }
        #endregion
        #region Fields
        /// <summary>
        /// Starts as the given top-left spot and becomes the texture centre after CreateSensor.
        /// While idle it is the bobbing midpoint; during pickup it is moved toward the player and
        /// used as the draw point.
        /// </summary>
        private Vector2 _orginalPosition;

        private Texture2D _texture;

        private AllMaterials _material;

        /// <summary>
        /// Milliseconds since creation or since the collision; Update adds the elapsed time at its
        /// end.
        /// </summary>
        private float _time;

        /// <summary>
        /// 素材闪烁时间的定时器
        /// </summary>
        private float _blinktimer;

        /// <summary>
        /// 素材闪烁时间的周期
        /// </summary>
        private float _blinktime = 400f;

        /// <summary>
        /// 获取素材过程中绕螺旋动画的周期
        /// </summary>
        private float _getingRoundtime = 400f;

        /// <summary>
        /// 获取素材过程中绕螺旋动画结束后 素材变大并消失的时间
        /// </summary>
        private float _gettingBigTime = 1000f;

        /// <summary>
        /// 获取素材过程中的放大倍数
        /// </summary>
        private float _gettingScale = 1f;

        /// <summary>
        /// 获取素材过程中向玩家靠近的速度向量
        /// </summary>
        private float _gettingChaseSpeed = 2f;

        /// <summary>
        /// 获取素材过程中素材的位置
        /// </summary>
        private Vector2 _getingCenter;

        /// <summary>
        /// 获取素材过程中的里程计
        /// </summary>
        private float _gettingRotate;

        /// <summary>
        /// 素材的存在时间
        /// </summary>
        private float _lifetime = 15000f;

        /// <summary>
        /// Set once _time reaches the 15000 ms lifetime without a pickup; the owner then removes
        /// the pickup.
        /// </summary>
        private bool _isFinished;

        /// <summary>
        /// Set from 70% of the lifetime on and never cleared, which turns on blinking.
        /// </summary>
        private bool _isFinishing;

        private bool _isGeted;

        private bool _isGeting;

        /// <summary>
        /// 素材图片隐藏的标记
        /// </summary>
        private bool _isVanish;

        /// <summary>
        /// Direction of the idle bobbing: true moves the sensor up 2 units per Update.
        /// </summary>
        private bool _isUping = true;

        private Body _sensor;
        #endregion

        #region Constructors
        /// <summary>
        /// 创建游戏素材的构造函数
        /// </summary>
        /// <param name="material">素材的种类</param>
        /// <param name="position">素材的初始坐标(世界坐标)</param>
        /// <param name="robot">玩家机器人</param>
        public GameMaterial(AllMaterials material, Vector2 position, Robot robot)
        {
            this._material = material;
            this._orginalPosition = position;
            this._robot = robot;
            // Art.Game_Materials is indexed by the enum's integer value, so each AllMaterials
            // value needs a texture at that index.
            this._texture = Art.Game_Materials[(int)material];
        }
        #endregion
        #region Methods
        /// <summary>
        /// 为素材图片创建碰撞传感器
        /// </summary>
        /// <param name="world">挂接传感器的物理世界</param>
        public void CreateSensor(World world)
        {
            float width = _texture.Width;
            float height = _texture.Height;
            // Rectangle the size of the texture in simulation units, with density 0.1 and this
            // object as user data.
            this._sensor = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(width), ConvertUnits.ToSimUnits(height),0.1f,this);
            this._sensor.BodyType = BodyType.Dynamic;
            this._sensor.IsSensor = true;
            this._sensor.IgnoreGravity = true;
            // Category 10 colliding only with category 1, so only fixtures in that category raise
            // OnCollision.
            this._sensor.CollisionCategories=Category.Cat10;
            this._sensor.CollidesWith=Category.Cat1;
            this._sensor.OnCollision += OnCollision;
            // Shifts the stored point to the texture centre, because Farseer body positions are
            // centres; Draw subtracts the half size again.
            this._orginalPosition += new Vector2(width / 2, height / 2);
            this._sensor.Position = ConvertUnits.ToSimUnits(this._orginalPosition);
        }

        /// <summary>
        /// 碰撞回调函数
        /// </summary>
        public bool OnCollision(Fixture f1, Fixture f2, Contact contact)
        {
            // Returning true keeps the contact, and the sensor flag means it causes no physical
            // response. Resetting _time makes the pickup phases count from the touch, and another
            // contact before the body is removed would restart them.
            this._isGeting = true;
            this._time = 0;
            this._getingCenter = ConvertUnits.ToDisplayUnits(this._sensor.Position);
            return true;
        }

        /// <summary>
        /// 素材数据的更新
        /// </summary>
        /// <param name="gametime">游戏时间</param>
        public void Update(GameTime gametime)
        {
            //处理获取素材后的事件
            if (this._isGeting)
            {
                // Pickup timeline: up to 400 ms the pickup only spins. After that it chases and
                // grows, and past 1400 ms of counted time it is marked collected.
                if (this._time > this._getingRoundtime + this._gettingBigTime)
                {
                    this._isGeted = true;
                    return;
                }
                else if (this._time <= this._getingRoundtime)
                {
                    // The spin advances 0.5 radians per Update call, not per millisecond, so its
                    // speed follows the frame rate.
                    this._gettingRotate +=0.5f;
                }
                else
                {
                    // Distance from the drawn point to the player's body, with the body position
                    // converted to display units.
                    float distance = Vector2.Distance(this._orginalPosition,ConvertUnits.ToDisplayUnits(this._robot.Body.Position));
                    // Once growth has started, the scale rises by 0.1 each call until the pickup
                    // ends.
                    if (this._gettingScale > 1)
                    {
                        this._gettingScale += 0.1f;
                    }
                    if (distance >= 25f)
                    {
                        // Until growth starts, the chase speed rises by 1 each call (3, 4, 5 …);
                        // after growth starts it is fixed at 10.
                        if (this._gettingScale == 1.0f)
                        {
                            this._gettingChaseSpeed++;
                        }
                        else
                        {
                            this._gettingChaseSpeed = 10f;
                        }
                        Vector2 applyForce = new Vector2();
                        float angle = MathUtil.VecToAngle(this._orginalPosition, ConvertUnits.ToDisplayUnits(this._robot.Body.Position));
                        applyForce.X = (float)Math.Cos(angle) * this._gettingChaseSpeed;
                        applyForce.Y = (float)Math.Sin(angle) * this._gettingChaseSpeed;
                        Vector2.Add(ref this._orginalPosition, ref applyForce, out this._orginalPosition);
                        // Returning here skips the _time increment, so the 1400 ms clock pauses
                        // while the pickup is still chasing at scale 1. The clock resumes once the
                        // pickup gets within 25 units.
                        if (this._gettingScale==1)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Arriving within 25 units starts the growth at 1.1.
                        if (this._gettingScale == 1.0f)
                        {
                            this._gettingScale += 0.1f;
                        }
                    }
                }
            }
            //处理没有获得素材的事件
            else
            {
                // Idle lifetime is 15000 ms. From 10500 ms blinking toggles every 300 ms, from
                // 12000 ms every 200 ms, and from 13500 ms every 100 ms.
                if (this._time >= this._lifetime)
                {
                    this._isFinished = true;
                }
                else if (this._time >= this._lifetime * 7 / 10)
                {
                    this._blinktime = 300;
                    if (this._time >= this._lifetime * 9 / 10)
                    {
                        this._blinktime = 100;
                    }
                    else if (this._time >= this._lifetime * 8 / 10)
                    {
                        this._blinktime = 200;
                    }
                    this._isFinishing = true;
                }
                //在素材生命临近结束时闪烁
                if(this._isFinishing)
                {
                    
                    // _isVanish flips each time the blink timer passes the current period, which
                    // hides or shows the sprite in Draw.
                    if (this._blinktimer > this._blinktime)
                    {
                        this._isVanish = !this._isVanish;
                        this._blinktimer = 0;
                    }
                    this._blinktimer += gametime.ElapsedGameTime.Milliseconds;
                }
                //处理素材自身的上下波动效果
                if(this._isUping)
                {
                    // Bobbing moves the sensor 2 display units per call, converted to simulation
                    // units. It turns around once the sensor is more than 20 units above or below
                    // the centre point.
                    this._sensor.Position -= ConvertUnits.ToSimUnits(Vector2.UnitY * 2);
                    if (this._sensor.Position.Y < ConvertUnits.ToSimUnits(this._orginalPosition - Vector2.UnitY * 20).Y)
                    {
                        this._isUping = false;
                    }
                }
                else
                {
                    this._sensor.Position += ConvertUnits.ToSimUnits(Vector2.UnitY * 2);
                    if (this._sensor.Position.Y > ConvertUnits.ToSimUnits(this._orginalPosition + Vector2.UnitY * 20).Y)
                    {
                        this._isUping = true;
                    }
                }
            }
            // ElapsedGameTime.Milliseconds is the whole-millisecond component, so fractions of a
            // millisecond are dropped each frame.
            this._time += gametime.ElapsedGameTime.Milliseconds;
        }

        /// <summary>
        /// 对素材的绘制操作
        /// </summary>
        /// <param name="sprite">统一的sprite处理器</param>
        public void Draw(spriteBatchInterface sprite)
        {
            float width = _texture.Width;
            float height = _texture.Height;
            if(this._isGeting)
            {
                Color color = Color.White;
                if (this._time >= this._getingRoundtime)
                {
                    // Fades linearly over the 1000 ms after the spin: at 900 ms alpha is 1 -
                    // 500/1000 = 0.5, reaching 0 at 1400 ms.
                    color = Color.White * (1 - ((this._time - this._getingRoundtime) / this._gettingBigTime));
                }
                // Drawn rotated and scaled about the texture centre at _orginalPosition, the point
                // that chases the player.
                sprite.Draw(this._texture, this._orginalPosition, null, color, this._gettingRotate, new Vector2(width / 2, height / 2), this._gettingScale, SpriteEffects.None, 0);
            }
            else
            {
                if(!this._isVanish)
                {
                    // Idle drawing uses the sensor position, which carries the bobbing, moved back
                    // to the top-left corner.
                    sprite.Draw(this._texture, ConvertUnits.ToDisplayUnits(this._sensor.Position) - new Vector2(width / 2, height / 2), Color.White);
                }
            }
        }
        #endregion
    }
}
