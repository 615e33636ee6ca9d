/*
 * Plays one-shot explosion animations with optional positional sound, plus short-lived debris
 * sprites. Each Explosion wraps an AnimationObject, and its Update sets IsFinished once the
 * animation reports End. ExplosionManager holds the live explosions and a list of Splinter debris.
 * Each frame it updates both, disposes and drops finished explosions and dead splinters, and draws
 * them in two batches. DeadExplosion can push Cat1 and Cat7 physics bodies away from its centre.
 * SplashExplosion damages Cat2 enemy bodies within a radius once, on a chosen animation frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.DebugView;

namespace Zalvavo
{
    public class Explosion
    {
        #region Field
        protected SoundEffect _sound;
        protected Vector2 _position;
        public Vector2 Position 
        {
            get { return _position; }
            set { _position = value; }
        }

        protected Texture2D _texture;
        protected bool _isFinished;
        public bool IsFinished
        {
            get { return _isFinished; }
            set { _isFinished = value; }
        }
        protected AnimationObject _animationObject;



        protected bool _haveSplinter;
        public bool HaveSplinter
        {
            get { return _haveSplinter; }
            set { _haveSplinter = value; }
        }

        private int _splinterNumber;
        public int SplinterNumber
        {
            get { return _splinterNumber; }
            set { _splinterNumber = value; }
        }

        private Texture2D _splinterT2D;
        public Texture2D SplinterT2D
        {
            get { return _splinterT2D; }
            set { _splinterT2D = value; }
        }
        
        private Vector2 _splinterForce;
        public Vector2 SplinterForce
        {
            get { return _splinterForce; }
            set { _splinterForce = value; }
        }

        private Vector2 _splinterHW; //height width
        public Vector2 SplinterHW
        {
            get {return _splinterHW;}
            set {_splinterHW = value;}
        }

        private float _splinterLifeTime;
        public float SplinterLifeTime
        {
            get { return _splinterLifeTime; }
            set { _splinterLifeTime = value; }
        }


        


        protected SoundEffectInstance _explosionSound;
        #endregion

        #region Method
        /// <summary>
        /// Stops and releases the sound instance. A null _explosionSound, as left by the soundless
        /// OriginExplosion constructor, is skipped. ExplosionManager calls this when it removes a
        /// finished explosion.
        /// </summary>
        public virtual void Dispose()
        {
            if (_explosionSound != null)
            {
                this._explosionSound.Stop(false);
                this._explosionSound.Dispose();
            }
        }


        /// <summary>
        /// Subclasses must have set _animationObject in their constructor. IsFinished turns true in
        /// the first Update after the animation reports End, and this method never clears it.
        /// </summary>
        public virtual void Update(GameTime gametime)
        {
            _animationObject.Update(gametime);

            if (_animationObject.End)
                _isFinished = true;
        }

        public virtual void Draw(spriteBatchInterface sprite)
        {
            _animationObject.Draw(sprite);
        }

        #endregion
    }

    public class DeadExplosion : Explosion
    {
        /// <summary>
        /// Held by reference to the list passed in, so SetSplinter appends to the caller's list.
        /// Those splinters move and draw only if that list's owner updates and draws them, as
        /// ExplosionManager does with its SplinterList.
        /// </summary>
        private List<Splinter> _splinterList;


        /// <summary>
        /// Carries the magnitude from ToolRealExplosion to the AABBDetect callback, which receives
        /// only a fixture.
        /// </summary>
        private float _force;
        public DeadExplosion(Vector2 position, Texture2D texture, float frameTime, Vector2 scale,
                                int frameRectX, int frameRectY, Vector2 offset,
                                List<Splinter> list, SoundEffect sound)
        {
            // The offset is added once here. The animation, the sound and the physics query all
            // use the shifted point, and the origin at the first frame's centre centres the sprite
            // on it.
            this._position = position + offset;
            this._isFinished = false;
            this._animationObject = new AnimationObject(_position, 0f, texture, false, 30f, Color.White);
            this._animationObject.Scale = scale;
            this._animationObject.SetRectangle(frameRectX, frameRectY);
            this._animationObject.Origin = _animationObject.FrameRectangle[0].Center();
            this._splinterList = list;

            _explosionSound = sound.CreateInstance();
            _explosionSound.DistancePlay(_position);
        }


        /// <summary>
        /// Spawns eight splinters, one per pass i. Each angle is drawn between 45*(i-1) and 45*i
        /// and passed straight to Math.Cos and Math.Sin. The unit vector is then scaled to length
        /// 6: for i = 0 the range is -45 to 0, and for i = 7 it is 270 to 315. Spin is between -180
        /// and 180, the frame index is 0 to 5 because Next excludes 6, and the uniform scale is
        /// between 1 and 2.
        /// </summary>
        public void SetSplinter(Vector2 position, Texture2D texture, int rectX, int rectY, float lifeTime)
        {
            Random random = new Random();
            for (int i = 0; i < 8; i++)
            {
                float radian = random.NextFloat(45 * (i - 1), 45 * i);
                Vector2 force = new Vector2((float)Math.Cos((double)radian), (float)Math.Sin((double)radian));
                Vector2.Multiply(ref force, 6f, out force);
                float ang = random.NextFloat(-180f, 180f);
                int frameIndex = random.Next(0, 6);
                Splinter splinter = new Splinter(texture, rectX, rectY, frameIndex, lifeTime, position, force, ang, new Vector2(random.NextFloat(1, 2)));
                _splinterList.Add(splinter);
            }
        }

        /// <summary>
        /// The query box reaches the scaled first-frame width and height out to each side of
        /// _position, so it is twice the frame size. A 100x80 frame at scale 1 gives a 200x160
        /// display-unit box, converted to simulation units. _force must be stored before the query
        /// because AABBDetect reads it.
        /// </summary>
        public void ToolRealExplosion(World world, float force)
        {
            float width = this._animationObject.FrameRectangle[0].Width * this._animationObject.Scale.X;
            float height = this._animationObject.FrameRectangle[0].Height * this._animationObject.Scale.Y;
            AABB aabb = new AABB(ConvertUnits.ToSimUnits(_position - new Vector2(width, height)), ConvertUnits.ToSimUnits(_position + new Vector2(width, height)));
            this._force = force;
            world.QueryAABB(AABBDetect, ref aabb);
        }

        /// <summary>
        /// Only fixtures in Cat1 or Cat7 are pushed, along the line from the blast centre to the
        /// body's origin, with the force applied at the centre. A body within 0.001 simulation
        /// units of the centre gets a zero normal, which avoids normalising a zero vector.
        /// Returning true keeps the query going, so a body with several matching fixtures is pushed
        /// once per fixture.
        /// </summary>
        public bool AABBDetect(Fixture fixture)
        {
            if (fixture.CollisionCategories == Category.Cat1 || fixture.CollisionCategories == Category.Cat7)
            {
                Vector2 center = ConvertUnits.ToSimUnits(_position);
                Vector2 normal = Vector2.Distance(fixture.Body.Position, center) >= 0.001f ? Vector2.Normalize(fixture.Body.Position - center) : Vector2.Zero;
                fixture.Body.ApplyForce(_force * normal, center);
            }

            return true;
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
        }

        public override void Draw(spriteBatchInterface sprite)
        {
            base.Draw(sprite);
        }
    }
    public class ExplosionManager
    {
        private ParticleManager _particleManager;
        private List<Explosion> _explosions;
        private List<Splinter> _splinterList;
        /// <summary>
        /// Setting this swaps the list that Update and Draw walk.
        /// </summary>
        public List<Splinter> SplinterList
        {
            get { return _splinterList; }
            set{_splinterList = value;}
        }

        private World _world;
        public World World
        {
            get { return _world; }
        }

        public ExplosionManager(ParticleManager particleManager, World world)
        {
            this._explosions = new List<Explosion>();
            this._particleManager = particleManager;
            _splinterList = new List<Splinter>();
            this._world = world;
        }


        public void CreateExplosion(Explosion explosion)
        {
            this._explosions.Add(explosion);
        }


        /// <summary>
        /// Same spawn rule as DeadExplosion.SetSplinter, but appends to this manager's own list.
        /// </summary>
        public void CreateSplinters(Vector2 position, Texture2D texture, int rectX, int rectY, float lifeTime)
        {
            Random random = new Random();
            for (int i = 0; i < 8; i++)
            {
                float radian = random.NextFloat(45 * (i - 1), 45 * i);
                Vector2 force = new Vector2((float)Math.Cos((double)radian), (float)Math.Sin((double)radian));
                Vector2.Multiply(ref force, 6f, out force);
                float ang = random.NextFloat(-180f, 180f);
                int frameIndex = random.Next(0, 6);
                Splinter splinter = new Splinter(texture, rectX, rectY, frameIndex, lifeTime, position, force, ang, new Vector2(random.NextFloat(1, 2)));
                _splinterList.Add(splinter);
            }
        }


        /// <summary>
        /// Both loops run backwards so RemoveAt(i) shifts only elements already visited. A forward
        /// loop would skip the item after each removal. A splinter that dies in this Update is
        /// removed at once, so Draw never sees it.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            for (int i = _explosions.Count - 1; i >= 0; --i)
            {
                var explosion = _explosions[i];
                explosion.Update(gameTime);
                if (explosion.IsFinished)
                {
                    explosion.Dispose();
                    _explosions.RemoveAt(i);
                }
            }

            for (int i = _splinterList.Count - 1; i >= 0; --i)
            {
                var splinter = _splinterList[i];
                splinter.Update(gameTime);
                if (splinter.IsDead)
                {
                    _splinterList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Two separate deferred batches share the same camera view matrix, so every splinter is
        /// submitted after every explosion.
        /// </summary>
        public void Draw(GameTime gameTime, spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice, Camera camera)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred,
                        BlendState.AlphaBlend, null, null, null, null,
                        camera.GetViewMatrix(graphicsDevice, Vector2.One));
            for (int i = 0; i < _explosions.Count; ++i)
            {
                var explosion = _explosions[i];
                explosion.Draw(spriteBatch);
            }
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Deferred,
                        BlendState.AlphaBlend, null, null, null, null,
                        camera.GetViewMatrix(graphicsDevice, Vector2.One));
            foreach( var splinter in _splinterList )
            {
                splinter.Draw(spriteBatch);
            }
            spriteBatch.End();
        }

        
    }
    /// <summary>
    /// Animated explosion with no physics effect. The first constructor sets no sound.
    /// </summary>
    public class OriginExplosion : Explosion
    {
        public OriginExplosion(Vector2 position, Texture2D texture, float frameTime, Vector2 scale,
                                int frameRectX, int frameRectY, Vector2 offset)
        {
            this._position = position + offset;
            this._isFinished = false;
            this._animationObject = new AnimationObject(_position, 0f, texture, false, 30f, Color.White);
            this._animationObject.Scale = scale;
            this._animationObject.SetRectangle(frameRectX, frameRectY);
            this._animationObject.Origin = _animationObject.FrameRectangle[0].Center();
        }

        public OriginExplosion(Vector2 position, Texture2D texture, float frameTime, Vector2 scale,
                                int frameRectX, int frameRectY, Vector2 offset, SoundEffect sound)
        {
            this._position = position + offset;
            this._isFinished = false;
            this._animationObject = new AnimationObject(_position, 0f, texture, false, 30f, Color.White);
            this._animationObject.Scale = scale;
            this._animationObject.SetRectangle(frameRectX, frameRectY);
            this._animationObject.Origin = _animationObject.FrameRectangle[0].Center();

            this._explosionSound = sound.CreateInstance();
            _explosionSound.DistancePlay(this._position);
        }

        

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
        }

        public override void Draw(spriteBatchInterface sprite)
        {
            base.Draw(sprite);
        }

        
    }
    public class SplashExplosion : Explosion 
    {
        private float _damage;
        private int _frameToDamage;
        private float _radius;
        private World _world;
        private bool _hasDamaged;
        public SplashExplosion(Vector2 position, Texture2D texture, float frameTime, Vector2 scale,
                                int frameRectX, int frameRectY, Vector2 offset, float damage, int frameToDamage
                                , float radius, World world, SoundEffect sound)
        {
            this._position = position + offset;
            this._isFinished = false;
            this._animationObject = new AnimationObject(_position, 0f, texture, false, 30f, Color.White);
            this._animationObject.Scale = scale;
            this._animationObject.SetRectangle(frameRectX, frameRectY);
            this._animationObject.Origin = _animationObject.FrameRectangle[0].Center();
            this._damage = damage;
            // _frameToDamage must be a frame the animation shows during some Update. If the
            // animation passes it between two Updates or never reaches it, SplashDamage is not
            // called.
            this._frameToDamage = frameToDamage;
            this._radius = radius;
            this._world = world;

            this._explosionSound = sound.CreateInstance();
            _explosionSound.DistancePlay(this._position);
        }


        /// <summary>
        /// The broad phase is a square of side 2*_radius around the centre in simulation units, so
        /// _radius is in simulation units too. A fixture then counts only if its body's WorldCenter
        /// is strictly closer than _radius and the fixture is in Cat2. With _radius 2, a body at
        /// (1.8, 1.8) from the centre is inside the box but about 2.55 away, so it is skipped. Cat2
        /// bodies must carry an Enemy in UserData, as SwordEnemy.CreateBody sets.
        /// </summary>
        public void SplashDamage()
        {
            Vector2 center = ConvertUnits.ToSimUnits(_position);
            AABB aabb;
            aabb.LowerBound = center - new Vector2(_radius, _radius);
            aabb.UpperBound = center + new Vector2(_radius, _radius);
            List<Fixture> fixtureList = _world.QueryAABB(ref aabb);
            for (int i = 0; i < fixtureList.Count; ++i)
            {
                Body body = fixtureList[i].Body;
                Vector2 pos = body.WorldCenter;
                if (Vector2.Distance(pos, center) >= _radius) continue;
                if (fixtureList[i].CollisionCategories != Category.Cat2) continue;
                Vector2 normal = pos - center;
                normal.Normalize();
                Enemy beAttackedE = (Enemy)fixtureList[i].Body.UserData;
                beAttackedE.OnBeAttacked(_damage, normal);
            }
        }



        public override void Update(GameTime gametime)
        {
            base.Update(gametime);
            // Damage is tied to one animation frame so the hit lines up with the visible blast; it
            // fires once, on the first Update that sees that frame.
            if (!_hasDamaged && _animationObject.FrameIndex == this._frameToDamage)
            {
                _hasDamaged = true;
                this.SplashDamage();
            }
        }

        public override void Draw(spriteBatchInterface sprite)
        {
            base.Draw(sprite);
        }
        
    }

    /// <summary>
    /// Debris moved by its own per-call integration rather than the physics world. It dies once its
    /// accumulated elapsed milliseconds reach _lifeTime.
    /// </summary>
    public class Splinter
    {
        #region Field
        protected Texture2D _splinterT2D;
        /// <summary>
        /// HW stand for height and width
        /// </summary>
        protected Vector2 _splinterHW;
        private float _time;
        private Vector2 _scale;
        private float _lifeTime;
        private bool _isDead;
        private Vector2 _force;
        private Vector2 _position;
        private float _angularForce;
        private float _ang;
        private Vector2 _gravity = new Vector2(0f, 9.8f);
        private Rectangle _sourceRectangle;
        public bool IsDead
        {
            set { _isDead = value; }
            get { return _isDead; }
        }

        public float LifeTime
        {
            get { return _lifeTime; }
            set { _lifeTime = value; }
        }

        public float Time
        {
            get { return _time; }
            set { _time = value; }
        }
        #endregion

        #region Method
        /// <summary>
        /// The source rectangle is column frameIndex of the first row of a sheet cut into
        /// frameRectX by frameRectY cells. A 600x200 sheet with 6 columns, 2 rows and frameIndex 2
        /// gives X 200 and a 100x100 cell.
        /// </summary>
        public Splinter(Texture2D t2d, int frameRectX, int frameRectY, int frameIndex, float lifeTime, Vector2 position, Vector2 force, float angularForce, Vector2 scale)
        {
            _splinterT2D = t2d;
            _lifeTime = lifeTime;
            _isDead = false;
            _time = 0f;
            _force = force;
            _angularForce = angularForce;
            _position = position;
            _scale = scale;
            _sourceRectangle.X = (t2d.Width / frameRectX) * frameIndex;
            _sourceRectangle.Y = 0;
            _sourceRectangle.Width = t2d.Width / frameRectX;
            _sourceRectangle.Height = t2d.Height / frameRectY;
        }

        /// <summary>
        /// Motion is per call, not time-scaled. Position moves by _force, then _force gains 0.33
        /// downward and is damped by 0.97, and the spin step grows 1.2 times. Starting from force
        /// (6, 0), X moves 6 and force becomes (5.82, 0.3201). With angularForce 10, the angle
        /// rises 10°, then 12°, then 14.4°. Once dead the splinter stops moving but still draws
        /// until removed.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if(!_isDead)
            {
                _position = _position + _force;
                _force = _force + Vector2.UnitY * 0.033f * 10;
                _ang = _ang + MathHelper.ToRadians(_angularForce);
                Vector2.Multiply(ref _force, 0.97f, out _force);
                _angularForce = _angularForce * 1.2f;
                _time = _time + (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (_time >= _lifeTime)
                    _isDead = true;
            }
            
        }

        public virtual void Draw(spriteBatchInterface sprite)
        {
            Vector2 origin = new Vector2(_sourceRectangle.Width / 2, _sourceRectangle.Height / 2);
            sprite.Draw(_splinterT2D, _position, _sourceRectangle, Color.White, _ang, origin, _scale, SpriteEffects.None, 0);
        }
        #endregion
    }
}
