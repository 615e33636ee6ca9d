/*
 * Defines a hovering enemy that moves by impulses and shoots SmallBullet shots. The constructor
 * sets stats and frame size, and CreateBody makes a gravity-free dynamic body. InitialBehavior
 * then builds fly, stand and shot behaviors around that body and the bullet manager, so CreateBody
 * and SetManager must both run before it. NextBehavior turns an AI command into one of those
 * behaviors, and UpdateBehavior works out the current behavior again from the name of the clip the
 * animator is playing. Draw keeps the animator and detection area on the physics body.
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
  /// <summary>
  /// Uses the inherited _stand and _attack; only the fly behavior, bullet manager and shot sound
  /// are held here.
  /// </summary>
  public  class BeeEnemy:Enemy
    {
        #region Fields
        /// <summary>
        /// Filled by SetManager and handed to the shot behavior when InitialBehavior runs, so a
        /// later SetManager call does not reach a shot that is already built.
        /// </summary>
        private BulletManager _bulletManager;
        private const float FORCE = 2.5f;//移动力
        private const float RUNFORCE = 2.0f;//跑动力
        private const float JUMP_X = 0.5f;//轰飞冲刺力下x方向作用力
        private const float JUMP_Y = -3.5f;//轰飞冲刺力下Y方向作用力
        private const float MAX_SPEED = 4f;
        protected EnemyBehaviors.Fly _fly;
        private SoundEffectInstance _beeShotSound;
        #endregion
        #region Properties

        #endregion
        #region Constructor

        public BeeEnemy()
        {
            // Life starts full: current and maximum are both 20.
            this._life = this.MaxLife = 20;
            this._texture = Art.BeeEnemy;
            // The sheet is cut into four columns and two rows, so a 400×200 texture gives 100×100
            // frames.
            this._width = _texture.Width / 4;
            this._height = _texture.Height / 2;
            this._scale = new Vector2(0.8f, 0.8f);
            this._material = AllMaterials.Powder;
            this._probability = 0.01f;
            // Each bee gets its own sound instance, which is passed to the shot behavior and
            // released in Dispose.
            _beeShotSound = Art.ShotBeeBulletSound.CreateInstance();
        }
         
        #endregion
        #region Method

        #region Enemy Members
        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            // The detection area has radius 150 and 90 degrees, faces left, and is shifted by (50,
            // 150) from the body.
            this._detection.SetRadius(150);
            this._detection.SetDegree(MathHelper.ToRadians(90));
            this._detection.Direction = Directs.Left;
            this._detection.OffSet = new Vector2(50, 150);
        }
        protected override void InitialAI()
        {
            this._aiType = AIType.NormalInAir;
        }
        public override void InitialBehavior()
        {
            // Fly and Stand use identical looping clip settings, and only their names differ;
            // UpdateBehavior switches on those names.
            Clip c1 = new Clip("Fly", _texture, _width, _height, Vector2.One*1f, 34, 0, 3, WrapModel.Loop, 1);
            Clip c2 = new Clip("Stand", _texture, _width, _height, Vector2.One*1f, 34, 0, 3, WrapModel.Loop, 1);
            // Attack is the only clip that plays once instead of looping.
            Clip c3 = new Clip("Attack", _texture,_width,_height, Vector2.One * 1f, 4, 4, 7, WrapModel.Once, 2);
            // Reads _body, so CreateBody must have run first; it pushes with 2.5 per axis, capped
            // at 4 per axis.
            this._fly = new EnemyBehaviors.Fly(this._animator, c1, new Vector2(FORCE, FORCE), new Vector2(4, 4), 5f, this._body);
            this._stand = new EnemyBehaviors.Stand(this._animator, c2, new Vector2(0, 0), new Vector2(4, 4), 5f, this._body);
            // Captures _bulletManager and the sound at this moment, so SetManager must already
            // have been called.
            this._attack = new EnemyBehaviors.Shot(this._animator, c3, new Vector2(0, 0), new Vector2(4, 4),5f, this._body, new SmallBullet(Art.BeeBullet,5f,5), this._bulletManager, new Vector2(5, -50), new Vector2(0.8f, 0.8f),false, _beeShotSound);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(0);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(1);
            (this._attack as EnemyBehaviors.Shot).ShotFrameIndex.Add(2);
            // The constructor sets FlyIndex2 to 0, the clip's first frame, so impulses fire on clip
            // frames 0 and 1 of each loop.
            this._fly.FlyIndex = 1;
            // Starting on the Stand clip makes UpdateBehavior first resolve to the stand behavior;
            // the position is converted to display units.
            this._animator.Initialize(c2, ConvertUnits.ToDisplayUnits(this._body.Position), this._body.Rotation);
            this._animator.Play();
            base.InitialBehavior();
        }
        public override void CreateBody(World world)
        {
            base.CreateBody(world);
           this.Body.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
           // With gravity ignored, the bee moves only through fly impulses and collisions.
           this.Body.IgnoreGravity = true;
           this.Body.Friction = 0f;
           this.Body.Restitution = 0.1f;
           this.Body.FixedRotation = true;
           this.Body.CollisionCategories = Category.Cat2;
           // The body is in category 2 and collides with every category except 4.
           this.Body.CollidesWith = Category.All & ~Category.Cat4;
           // UserData points back to this enemy, so code holding the body can reach it.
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
            // Releases the sound instance created in the constructor.
            _beeShotSound.Dispose();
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
                // Each call reuses the single _fly object and changes its Direct, so Move clears
                // any vertical push left by an earlier FlyUp or FlyDown.
                switch (command)
                {
                    case AICommand.Move:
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
                    // Commands without a case, such as TurnAround, fall back to standing.
                    default:
                    return this._stand;
                }
    }
        public override void UpdateBehavior()
        {
            // While a crossfade runs, the clip being faded to decides, so the behavior switches as
            // soon as the fade starts.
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
                // Any clip name other than the three built in InitialBehavior maps to stand.
                default:
                    this._currentBehavior = this._stand;
                    break;

            }
        }
        public override void Draw( GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            // The body position is in simulation units and must be converted before drawing.
            base._animator.Position = ConvertUnits.ToDisplayUnits(this.Body.Position);
            base._animator.Rotation = this.Body.Rotation;
            // Left is the sprite's natural facing; any other direction draws mirrored.
            if (_direction == Directs.Left)
                base._animator.Draw(spriteBatch);
            else
                base._animator.MirrorDraw( spriteBatch);
            // The detection area follows the body here in Draw, not in Update.
            base._detection.Position = ConvertUnits.ToDisplayUnits(this.Body.Position);
        }
        #endregion
    }
}
