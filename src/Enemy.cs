/*
 * Base class for enemies, wrapping a Farseer body, an Animator, a Detection area and one behavior
 * object per action. CreateBody must run before SetPosition, Update or Draw because they use the
 * body. SetManager must run before death handling, which needs the settle and explosion managers.
 * Each Update advances the AI timer and the animation, re-derives the current behavior from the
 * playing clip's name, updates that behavior, the AI state and the hit blink, and starts a death
 * explosion once life reaches zero. AI commands enter through ReceiveCommand, which maps them to a
 * behavior with NextBehavior and calls Act on it.
 */
using System;
using System.Collections.Generic;

using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Zalvavo.EnemyBehaviors;
using Zalvavo.Weapons;
using FarseerPhysics.Factories;
using FarseerPhysics.Common.Decomposition;

using FarseerPhysics;
using Microsoft.Xna.Framework.Audio;

namespace Zalvavo
{
    public abstract class Enemy
    {
        public bool IsBoss
        {
            get 
            { return _isBoss; }
        }
        public Vector2 PatrolEndPosition
        {
            get { return _patrolEndPosition; }
            set { _patrolEndPosition = value; }
        }
        public Vector2 PatrolStartPosition
        {
            get { return _patrolStartPosition; }
            set { _patrolStartPosition = value; }
        }
        public AIType AIType
        {
            get { return _aiType; }
        }
        public Directs Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public Detection Detection
        {
            get { return  _detection; }
        }
        public EnemyState EnemyState
        {
            get { return _enemyState; }
            set { _enemyState = value; }
        }

        public AIState AIState
        {
            get { return _aiState; }
            set { _aiState = value; }
        }
        public Body Body
        {
            get { return _body; }
            set { _body = value; }
        }
        /// <summary>
        /// Scaled size, truncated: a _width of 40 at scale 1.5 gives 60. CreateBody sizes the
        /// physics rectangle from these values.
        /// </summary>
        public int Width
        {
            get { return (int)(_width * _scale.X); }
        }
        public int Height
        {
            get { return (int)(_height * _scale.Y); }
        }
        public Animator Animatior
        {
            get { return _animator; }
            set { _animator = value; }
        }
        public float MaxLife
        {
            get { return _maxLife; }
            set { _maxLife = value; }
        }
        public float Life
        {
            get { return _life; }
            set { _life = value; }
        }
        public float AITimer
        {
            get { return _aiTimer; }
            set { _aiTimer = value; }
        }
        public float AIUpdateTimer
        {
            get { return _aiUpdateTime; }
            set { _aiUpdateTime = value; }
        }

        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }

        protected Vector2 _scale = new Vector2(1f, 1f);
        protected float _probability = 0.7f;
        protected float _life = 100f;
        protected int _score = 10;
        protected Animator _animator = new Animator();
        protected Directs _direction = Directs.Left;
        /// <summary>
        /// Milliseconds the AI timer counts up to before Update zeroes it.
        /// </summary>
        protected float _aiUpdateTime = 500;

        protected List<GameBuff> _buffs = new List<GameBuff>();
        /// <summary>
        /// InitialDetetion and InitialAI are virtual calls made from the base constructor. An
        /// override therefore runs after the derived class's field initializers but before its
        /// constructor body.
        /// </summary>
        public Enemy()
        {
            _direction = Directs.Left;
            _beAttackedSound = Art.EnemyBeAttacked.CreateInstance();
            _deadExplosionSound = Art.EnemyDeadExplosionSound;
            InitialDetetion();
            InitialAI();
        }
        protected virtual void InitialAI()
        { 
        }
        
        protected virtual void InitialDetetion()
        {
            _detection = new Detection();
        }
        public virtual void InitialBehavior()
        {
        }
        /// <summary>
        /// The body gets this enemy as user data, the enemy collision category and continuous
        /// collision through IsBullet. The detection area uses the same world, so its queries see
        /// the same fixtures.
        /// </summary>
        public virtual void CreateBody(World world)
        { 
            _world = world;
            _detection.World = _world;
            var width = this.Width;
            var height = this.Height;
            _body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(width), ConvertUnits.ToSimUnits(height), 1f,this);
            _body.BodyType = BodyType.Dynamic;
            _body.CollisionCategories = Constant.CATEGORY_ENEMY;
            _body.OnCollision += OnCollision;
            _body.IsBullet = true;
            _body.Friction = 0.1f;
        }
        /// <summary>
        /// The animator takes display pixels and the body takes simulation units, so both are set
        /// from the same pixel position.
        /// </summary>
        public virtual void SetPosition(Vector2 position)
        {
            _animator.Position = position;
            _body.Position = ConvertUnits.ToSimUnits(position);
        }

        /// <summary>
        /// The base keeps only the settle and explosion managers and leaves the bullet manager to
        /// overrides.
        /// </summary>
        public virtual void SetManager(SettleManager settleManager, ExplosionManager explosionManager, BulletManager bulletManager)
        {
            _settleManager = settleManager;
            _explosionManager = explosionManager;
        }
        public virtual void Shot()
        { 
        }
        /// <summary>
        /// _currentBehavior is assigned only in UpdateBehavior, so this relies on Update having run
        /// at least once. TurnAround flips the facing of the enemy and its detection area without
        /// changing behavior. Any other command acts only when it maps to a different behavior than
        /// the current one, so repeating a command does not restart it.
        /// </summary>
        public virtual void ReceiveCommand(AICommand command)
        {
            if (_currentBehavior.CanReceiveCommand(command))
            {
                if (command == AICommand.TurnAround)
                {
                    if (_direction == Directs.Left)
                    {
                        _direction = Directs.Right;
                    }
                    else
                    {
                        _direction = Directs.Left;
                    }
                    _detection.Direction = _direction;
                    return;
                }
                var state = NextBehavior(command);
                if (state != _currentBehavior)
                {
                    state.Act();
                }
            }
        }

        /// <summary>
        /// Commands without a case, including TurnAround, fall back to Stand.
        /// </summary>
        public virtual EnemyBehavior NextBehavior(AICommand command)
        {
            EnemyBehavior state;
            switch (command)
            {
                case AICommand.Move:
                    state = _move;
                    break;
                case AICommand.Jump:
                    state = _jump;
                    break;
                case AICommand.Attack:
                    state = _attack;
                    break;
                case AICommand.Stand:
                    state = _stand;
                    break;
                case AICommand.Run:
                    state = _run;
                    break;
                default:
                    state = _stand;
                    break;
            }
            return state;
        }
        /// <summary>
        /// While a cross-fade runs, the cross-fade clip's name decides the behavior. Names other
        /// than the five listed map to Stand, so clip names must match these strings exactly.
        /// </summary>
        public virtual void UpdateBehavior()
        {
            string name;
            if (_animator.IsCrossFade)
            {
                name = _animator.CrossFadeClip.Name;
            }
            else
            {
                name = _animator.CurrentClip.Name;
            }
            switch (name)
            {
                case "Move":
                    _currentBehavior = _move;
                    break;
                case "Jump":
                    _currentBehavior = _jump;
                    break;
                case "Attack":
                    _currentBehavior = _attack;
                    break;
                case "Stand":
                    _currentBehavior = _stand;
                    break;
                case "Run":
                    _currentBehavior = _run;
                    break;
                default:
                    _currentBehavior = _stand;
                    break;
            }
        }

        /// <summary>
        /// Placed at the body's position in pixels and given the manager's splinter list. This runs
        /// on each Update while the state is Dead.
        /// </summary>
        public virtual void DeadExplosion()
        {
            var position = ConvertUnits.ToDisplayUnits(_body.Position);
            var explosion = new DeadExplosion(
                position,
                Art.EnemyDeadExplosion, 
                37, 
                new Vector2(3f, 3f), 
                10, 
                2, 
                new Vector2(15f, 0),
                _explosionManager.SplinterList,
                _deadExplosionSound);
            ((DeadExplosion)explosion).SetSplinter(position, Art.Splinter, 7, 1, 1300);
            _explosionManager.CreateExplosion(explosion);
        }
        /// <summary>
        /// Velocity is cleared before the impulse, so the knockback along normal, scaled by 2,
        /// replaces the current motion instead of adding to it. The blink timer restarts at 200 ms,
        /// and the hit sound plays only while life stays above zero. Life may go below zero here.
        /// </summary>
        public virtual void OnBeAttacked(float injure, Vector2 normal)
        {
            _life -= injure;
            _attackBlinkTime = _attackBlink;
            _body.LinearVelocity = Vector2.Zero;
            _body.ApplyLinearImpulse(normal * 2f);
            if (_beAttackedSound != null && !_beAttackedSound.IsDisposed && _life > 0)
            {
                _beAttackedSound.DistancePlay(ConvertUnits.ToDisplayUnits(_body.Position), 2500);
            }
        }
        public void DetectionRange()
        {
            _detection.DetectRange();
            
        }
        public void AddBuff(GameBuff buff)
        {
            _buffs.Add(buff);
        }
        /// <summary>
        /// Besides releasing the body and sound, this settles rewards. A score is always created,
        /// and a material is dropped at the animator's last position when the roll is at or below
        /// _probability, which is 0.7 unless changed. The generator is seeded from a new Guid's
        /// hash rather than from the clock.
        /// </summary>
        public virtual void Dispose()
        {
            _body.Dispose();
            if (_beAttackedSound != null)
            {
                _beAttackedSound.Dispose();
            }
            _deadExplosionSound = null;
            var ran = new Random(Guid.NewGuid().GetHashCode());
            if (ran.NextFloat(0f, 1f) <= _probability)
            {
                _settleManager.CreateMaterial(_material, _animator.Position);
            }
            _settleManager.CreateScore(_score);
        }
        /// <summary>
        /// With MaxLife 90, life 60 gives Attacktive, life 30 or less gives Weak, and life 90
        /// leaves the state as it was. The state is also left unchanged when MaxLife stays at 0 and
        /// life is positive.
        /// </summary>
        public virtual void AIStateUpdate()
        {
            // Damage sets Attacktive; a third of MaxLife or less sets Weak.
            if (_life < _maxLife && _life > _maxLife/3)
            {
                _aiState = AIState.Attacktive;
                return;
            }
            if (_life <= _maxLife/3)
            {
                _aiState = AIState.Weak;
            }
        }
        /// <summary>
        /// Only contacts where the second fixture is the player or its lost tool count, and that
        /// fixture's user data must be a GameTool. The normal points from the enemy toward the
        /// player and is zero when the other body's world centre is within 0.001 units of this
        /// body's position. Damage comes from the current behavior, and returning true keeps the
        /// contact.
        /// </summary>
        public virtual bool OnCollision(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (f2.CollisionCategories == Constant.CATEGORY_PLAYER || f2.CollisionCategories == Constant.CATEGORY_PLAYER_LOSTTOOL)
            {
                var tool = (GameTool)f2.UserData;
                var normal = (f2.Body.WorldCenter - Body.Position).Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - Body.Position) : Vector2.Zero;
                tool.OnBeAttacked(_currentBehavior.Injure, normal, false);
            }

            return true;
        }
        /// <summary>
        /// The timer adds the Milliseconds component of each step until it reaches AIUpdateTimer,
        /// then is zeroed on the next call. At 33 ms steps and a 500 ms limit, it reaches 528 after
        /// 16 steps and resets on the 17th.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (_aiTimer >= _aiUpdateTime)
            {
                _aiTimer = 0;
            }
            else
            {
                _aiTimer += gameTime.ElapsedGameTime.Milliseconds;
            }
            // Death is decided before the animation and behavior update, but the explosion starts
            // only at the end of this same call.
            if (Life <= 0)
            {
                this.EnemyState = EnemyState.Dead;
            }
            _animator.Update(gameTime);
            UpdateBehavior();
            _currentBehavior.Update(gameTime, _direction);
            _detection.Direction = _direction;
            AIStateUpdate();
            // For 200 ms after a hit, the animator's mask colour is set each frame to white with
            // zero alpha. When the time runs out it returns to opaque white.
            if (_attackBlinkTime > 0f)
            {
                _animator.MaskColor = new Color(255,255,255, 0);
                _attackBlinkTime -= gameTime.ElapsedGameTime.Milliseconds;
                if (_attackBlinkTime <= 0f)
                {
                    _attackBlinkTime = 0f;
                    _animator.MaskColor = Color.White;
                }
            }
            if (_enemyState == EnemyState.Dead)
            {
                DeadExplosion();
            }
        }
        /// <summary>
        /// The sprite and the detection area follow the body here, so the next DetectRange uses the
        /// position from the last Draw. Enemies facing left are drawn mirrored.
        /// </summary>
        public virtual void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _animator.Position = ConvertUnits.ToDisplayUnits(_body.Position);
            _animator.Rotation = _body.Rotation;
            if (_direction == Directs.Right)
            {
                _animator.Draw(spriteBatch);
            }
            else
            {
                _animator.MirrorDraw(spriteBatch);
            }
            _detection.Position = ConvertUnits.ToDisplayUnits(_body.Position);
        }
        public void DrawDetection(spriteBatchInterface spriteBatch)
        {
            
        }

        /// <summary>
        /// Length of the hit blink in milliseconds, counted down in Update.
        /// </summary>
        protected const float _attackBlink = 200f;
        protected Vector2 _position;
        protected int _width;
        protected int _height;
        protected float _rotation;
        protected AllMaterials _material;
        protected bool _isBoss;
        protected float _maxLife;
        protected SettleManager _settleManager;
        protected World _world;
        
        protected Texture2D _texture;
        protected Body _body;
        protected Detection _detection;
        protected AIState _aiState;
        protected AIType _aiType;
        protected float _aiTimer;
        protected EnemyBehavior _currentBehavior;
        private EnemyState _enemyState;
        private Vector2 _patrolStartPosition;
        private Vector2 _patrolEndPosition;
        protected float _attackBlinkTime;
        protected SoundEffect _deadExplosionSound;
        protected SoundEffectInstance _beAttackedSound;
        protected ExplosionManager _explosionManager;
        
        protected Move _move;
        protected Stand _stand;
        protected Jump _jump;
        protected Attack _attack;
        protected Run _run;
    }
}
