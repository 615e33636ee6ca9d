/*
 * Defines a slow, tougher flying enemy that fires IrregularMoveBullet shots. Setup follows a fixed
 * order: CreateBody makes a gravity-free dynamic body, SetManager stores the bullet manager, and
 * InitialBehavior then builds fly, stand and shot behaviors around both. NextBehavior picks one of
 * those behaviors for each AI command, and UpdateBehavior recovers the active one from the playing
 * clip's name. There is no Draw of its own, so drawing is inherited from Enemy.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Dynamics.Contacts;

namespace Zalvavo
{
  public  class BoxEnemy:Enemy
    {
        #region Fields
        /// <summary>
        /// Set in SetManager and captured by the shot behavior when InitialBehavior builds it.
        /// </summary>
        private BulletManager _bulletManager;
        /// <summary>
        /// This is the fly impulse per axis; the max speed passed to the behaviors is the literal
        /// 3.
        /// </summary>
        private const float FORCE = 1.5f;//移动力
        private const float RUNFORCE = 2.0f;//跑动力
        private const float JUMP_X = 0.5f;//轰飞冲刺力下x方向作用力
        private const float JUMP_Y = -3.5f;//轰飞冲刺力下Y方向作用力
        private const float MAX_SPEED = 3f;
        protected EnemyBehaviors.Fly _fly;
        #endregion
        #region Properties

        #endregion
        #region Constructor

        public BoxEnemy()
        {
            // Starts with 150 life, against 20 for the bee.
            this._life = this.MaxLife = 150;
            this._texture = Art.BoxEnemy;
            // The sheet is nine frames wide and two rows tall, so a 900×200 texture gives 100×100
            // frames.
            this._width = _texture.Width / 9;
            this._height = _texture.Height / 2;
            this._scale = new Vector2(0.8f, 0.8f);
            this._material = AllMaterials.Fuel;
            this._probability = 0.01f;


        }
         
        #endregion
        #region Method

        #region Enemy Members
        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            // A long, narrow detection area: radius 200 and 20 degrees, facing left, offset (50,
            // 50).
            this._detection.SetRadius(200);
            this._detection.SetDegree(MathHelper.ToRadians(20));
            this._detection.Direction = Directs.Left;
            this._detection.OffSet = new Vector2(50, 50);
        }
        protected override void InitialAI()
        {
            this._aiType = AIType.NormalInAir;
        }
        public override void InitialBehavior()
        {
            // Fly and Stand share one looping clip layout, so only the name tells UpdateBehavior
            // which behavior is active.
            Clip c1 = new Clip("Fly", _texture, _width, _height, Vector2.One*1f, 100, 0, 3, WrapModel.Loop, 1);
            Clip c2 = new Clip("Stand", _texture, _width, _height, Vector2.One*1f, 100, 0, 3, WrapModel.Loop, 1);
            // Attack is the only clip that plays once.
            Clip c3 = new Clip("Attack", _texture,_width,_height, Vector2.One * 1f, 67, 9, 17, WrapModel.Once, 2);
            this._fly = new EnemyBehaviors.Fly(this._animator, c1, new Vector2(FORCE, FORCE), new Vector2(3, 3), 5f, this._body);
            this._stand = new EnemyBehaviors.Stand(this._animator, c2, new Vector2(0, 0), new Vector2(3, 3), 5f, this._body);
            // Needs _body and _bulletManager to be set at this point; each shot uses the bullet
            // built from Art.SmallMissile.
            this._attack = new EnemyBehaviors.Shot(this._animator, c3, new Vector2(0, 0), new Vector2(3, 3),5f, this._body, new IrregularMoveBullet(Art.SmallMissile, 5f), this._bulletManager, new Vector2(30, 0), new Vector2(0.8f, 00f),false);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(3);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(3);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(3);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(4);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(4);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(4);
            // With FlyIndex2 left at its default of 0, impulses come on clip frames 0 and 1 of
            // each loop.
            this._fly.FlyIndex = 1;
            // Starting on Stand makes the first UpdateBehavior pick the stand behavior.
            this._animator.Initialize(c2, ConvertUnits.ToDisplayUnits(this._body.Position), this._body.Rotation);
            this._animator.Play();
            base.InitialBehavior();
        }
        public override void CreateBody(World world)
        {
            base.CreateBody(world);
           this.Body.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
           // Without gravity the box hovers until a fly impulse or a collision moves it.
           this.Body.IgnoreGravity = true;
           this.Body.Friction = 0f;
           this.Body.Restitution = 0.1f;
           this.Body.FixedRotation = true;
           this.Body.CollisionCategories = Category.Cat2;
           // The body is in category 2 and collides with everything except category 4.
           this.Body.CollidesWith = Category.All & ~Category.Cat4;
           this.Body.UserData = this;
        }
        public override void SetPosition(Vector2 p)
        {
            base.SetPosition(p);
        }
        public override void SetManager(SettleManager scoreManager, ExplosionManager explosionManager, BulletManager bulletManager)
        {
            base.SetManager(scoreManager, explosionManager, bulletManager);
            this._bulletManager = bulletManager;
        }
        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        public override void ReceiveCommand(AICommand command)
        {
            base.ReceiveCommand(command);
        }
        public override EnemyBehaviors.EnemyBehavior NextBehavior(AICommand command)
        {
                switch (command)
                {
                    case AICommand.Move:
                    // Direct None means Fly only pushes horizontally, toward the enemy's facing.
                    _fly.Direct = Directs.None;
                    return _fly;
                    case AICommand.FlyUp:
                    _fly.Direct = Directs.Up;
                    return this._fly;
                    case AICommand.FlyDown:
                    _fly.Direct = Directs.Down;
                     return this._fly;
                    case AICommand.Attack:
                    return this._attack;
                    case AICommand.Stand:
                    return this._stand;
                    // Anything else, including TurnAround, becomes standing.
                    default:
                    return this._stand;
                }
    }
        public override void UpdateBehavior()
        {
            // During a crossfade, the incoming clip's name decides.
            string clipname = _animator.IsCrossFade == true ? _animator.CrossFadeClip.Name : _animator.CurrentClip.Name;
            switch (clipname)
            {
                case "Fly":
                    this._currentBehavior = this._fly;
                    break;
                case "Attack":
                    this._currentBehavior = this._attack;
                    break;
                case "Stand":
                    this._currentBehavior = this._stand;
                    break;
                // Names other than the three clips built here fall back to stand.
                default:
                    this._currentBehavior = this._stand;
                    break;

            }
        }
        #endregion
    }
}
