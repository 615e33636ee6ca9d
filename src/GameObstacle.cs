/*
 * Solid, breakable obstacles backed by a physics body whose shape is traced from the sprite's
 * first frame. CreateSensor builds that kinematic body through CreateBody and adds a circular
 * sensor fixture for player contacts. OnBeAttacked subtracts life behind a short blink window, and
 * Update turns non-positive life into the Break state. Dispose spawns the death explosion and
 * score through the managers passed to SetManager. Draw copies the body's position and rotation
 * onto the sprite, so the sprite follows the body.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Factories;
using FarseerPhysics.DebugView;

namespace Zalvavo
{
    public class GameObstacle : Obstacle
    {
        public override event TriggerEvent Trigger;
        protected World _world;
        protected float _life;
        protected SettleManager _settleManager;
        protected Body _body;
        protected Fixture _sensor;
        protected bool _breakEnable;
        protected ObstacleState _state;
        protected ExplosionManager _explosionManager;

        protected int _score = 10;
        protected float _injury = 200;
        protected List<Weapons.GameBuff> _buffs = new List<Weapons.GameBuff>();

        const float _attackBlink = 200;
        float _attackBlinkTime;
        public bool BreakEnable { get { return _breakEnable; } set { _breakEnable = value; } }
        public float Life { get { return _life; } set { _life = value; } }
        public ObstacleState State { get { return _state; } set { _state = value; } }
        public Body Body { get { return _body; } set { _body = value; } }
        public GameObstacle(Directs direct) : base(direct)
        {
            IsBackground = false;
        }
        /// <summary>
        /// Subscribes OnTrigger of each obstacle whose SerialNumber appears in TriggeredObstacles.
        /// A repeated number, or two obstacles sharing a serial, adds several handlers. Every
        /// obstacle needs its serial number before this runs.
        /// </summary>
        public void Initialize(List<Obstacle> obstacles)
        {
            for (int i = 0; i < TriggeredObstacles.Count; i++)
            {
                foreach (Obstacle ob in obstacles)
                {
                    if (ob.SerialNumber == TriggeredObstacles[i])
                    {
                        this.Trigger += new TriggerEvent(ob.OnTrigger);
                    }
                }
            }
        }
        public override void SetPosition(Vector2 position)
        {
            base.SetPosition(position);
        }
        protected override void SetAnimation()
        {
            base.SetAnimation();
        }

        public override void CreateSensor(World world)
        {
            _world = world;
            CreateBody(world);
            // The sensor is a second fixture on the same body: a circle of _sensorRadius pixels
            // with density 1, so it moves with the obstacle.
            _sensor = _body.CreateFixture(new CircleShape(ConvertUnits.ToSimUnits(_sensorRadius), 1));
            _sensor.IsSensor = true;
            // The sensor reports only Cat1 fixtures, while the solid fixtures collide with every
            // category.
            _sensor.CollidesWith = Category.Cat1;
            _sensor.CollisionCategories = Category.Cat5;
            _sensor.OnCollision += new OnCollisionEventHandler(CollideWithPlayer);
            
        }
        /// <summary>
        /// Animation.Texture and FrameRectangle must be set before this runs; subclasses do that in
        /// SetAnimation during construction.
        /// </summary>
        public virtual void CreateBody(World world)
        {
            //把所有图片象素点并集为polygon用于刚体创建 
            uint[] data = new uint[Animation.FrameRectangle[0].Width * Animation.FrameRectangle[0].Height];
            //提取完整图片象素点，注意这里（_animation.FrameRectangle[0])  
            Animation.Texture.GetData<uint>(0, Animation.FrameRectangle[0], data, 0, Animation.FrameRectangle[0].Width * Animation.FrameRectangle[0].Height);
            // The pixels of frame 0 are traced into one outline. Passing false turns hole
            // detection off, so inner gaps are not cut out.
            Vertices vertices = PolygonTools.CreatePolygon(data, Animation.FrameRectangle[0].Width,false); 

            // Centring the outline on its centroid makes the body position the shape's centre, and
            // Origin takes the same offset so the sprite is drawn around that point. For example,
            // a centroid at (40,30) gives a translation of (-40,-30) and an Origin of (40,30).
            Vector2 centroid = -vertices.GetCentroid(); 

            vertices.Translate(ref centroid); 

            Animation.Origin = -centroid;

            //本行是将多边形简化 
            

            vertices = SimplifyTools.ReduceByDistance(vertices, 4f);  
            // Points within 4 pixels of each other are merged first. Bayazit then splits the
            // outline into convex pieces, because physics polygons must be convex.
            List<Vertices> list = Triangulate.ConvexPartition(vertices, TriangulationAlgorithm.Bayazit,true,0.001f);

            // This is one pixel in simulation units; scaling each piece by it converts its
            // vertices out of pixels.
            Vector2 scale = new Vector2(ConvertUnits.ToSimUnits(1));
            //像素单位转换 
            foreach (Vertices vertice in list) 
                 vertice.Scale(ref scale);
            //以已经生成的几何图形为基础创建Body，即其他多边形的图形合为一个刚体。
            _body = BodyFactory.CreateCompoundPolygon(world, list, 1f, BodyType.Kinematic);

            //Body的坐标要和Obstacle的精灵的坐标一样
            _body.Position = ConvertUnits.ToSimUnits(_animation.Position);
            // The rotation comes from the sprite, which the base SetAnimation derived from the
            // obstacle's direction.
            _body.Rotation = _animation.Rotation;
            _body.UserData = this;
            // Bullet mode turns on continuous collision so that fast bodies do not tunnel through
            // this one.
            _body.IsBullet = true;
            _body.CollidesWith = Category.All;
            _body.CollisionCategories = Category.Cat5;
        }
        public void SetManager(SettleManager settleManager, ExplosionManager explosionManager)
        {
            _settleManager = settleManager;
            _explosionManager = explosionManager;
        }
        public void AddBuff(Weapons.GameBuff buff)
        {
            _buffs.Add(buff);
        }
        public override void OnTrigger()
        {
        }
        public virtual bool CollideWithPlayer(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            return true;
        }
        /// <summary>
        /// Damage is ignored unless the obstacle is breakable and outside the 200 ms blink window,
        /// and each accepted hit reopens the window. For example, hits of 25 at 0 ms and 120 ms on
        /// 60 life leave 35, not 10.
        /// </summary>
        public void OnBeAttacked(float injure, Vector2 normal)
        {
            if (_breakEnable && _attackBlinkTime<=0)
            {
                _attackBlinkTime = _attackBlink;
                _life -= injure;
            }
        }
        /// <summary>
        /// SetManager must have been called first, since both managers are used here. The explosion
        /// is placed at the body position in pixels, and the body is destroyed last, so it must not
        /// be used afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            Vector2 pos = ConvertUnits.ToDisplayUnits(_body.Position);
            Explosion deadExplosion = new DeadExplosion(pos, Art.EnemyDeadExplosion, 37, new Vector2(3f, 3f), 10, 2, new Vector2(15f, 0),
                _explosionManager.SplinterList, Art.EnemyDeadExplosionSound);
            ((DeadExplosion)deadExplosion).SetSplinter(pos, Art.Splinter, 7, 1, 1300);
            _explosionManager.CreateExplosion(deadExplosion);
            _settleManager.CreateScore(_score);
            _body.Dispose();
        }
        
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Break is set here but never cleared or acted on in this class.
            if (_life <= 0 && _breakEnable)
            {
                _state = ObstacleState.Break;
            }

            if (_attackBlinkTime > 0)
            {
                // An alpha of 0 in the mask colour marks the blink while the window runs.
                _animation.MaskColor = new Color(255, 255, 255, 0);
                // The timer is counted down in whole frame milliseconds. At 16 ms per frame, 200
                // reaches -8 on the thirteenth frame; that is clamped to 0 and the white mask is
                // restored.
                _attackBlinkTime -= gameTime.ElapsedGameTime.Milliseconds;
                if (_attackBlinkTime <= 0)
                {
                 
                    _attackBlinkTime = 0;
                    _animation.MaskColor = Color.White;
                }
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            // Body and sprite are synced just before drawing, so between frames the body holds the
            // real position.
            _animation.Position = ConvertUnits.ToDisplayUnits(_body.Position);
            _animation.Rotation = _body.Rotation;
            base.Draw(gameTime, spriteBatch);
        }

    }
}
