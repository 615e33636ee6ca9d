/*
 * Defines a flying melee enemy that ignores gravity, carries a sword and is driven by AI commands.
 * InitialBehavior builds the fly, attack-ready fly, stand and taunting melee-attack behaviours
 * around one animator and the sword. ReceiveCommand asks NextBehavior which behaviour a command
 * maps to and starts it only if that differs from the current one. UpdateBehavior re-derives the
 * current behaviour from the clip the animator plays. Update keeps the sword attached to the body
 * every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.DebugView;
using Zalvavo.EnemyBehaviors;
using Zalvavo.Weapons;

namespace Zalvavo
{
    public class SwordEnemy : Enemy
    {
        #region Field
        private const float FORCE = 1f;
        private const float RUNFORCE = 2f;
        private AttackArms _arms;
        private const float JUMP_X = 0.5f;
        private const float JUMP_Y = -3.5f;
        private const float MAX_SPEED = 3f;
        private Fly _fly;
        private Fly _attacktiveFly;
        private int _attackCount;
        #endregion

        #region Initialize

        /// <summary>
        /// _width and _height cut the sheet into 5 columns and 3 rows, and MaxLife is copied from
        /// the starting life of 70.
        /// </summary>
        public SwordEnemy() :
            base()
        {
            this._life = 70f;
            this.MaxLife = this._life;
            this._texture = Art.SwordEnemy;
            this._width = _texture.Width / 5;
            this._height = _texture.Height / 3;
            this._scale = new Vector2(0.5f, 0.5f);

            this._aiUpdateTime = 100f;
        }

        /// <summary>
        /// Detection starts facing Left, matching the sword's original direction and the unmirrored
        /// draw. ReceiveCommand keeps it in step with _direction on TurnAround.
        /// </summary>
        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            this._detection.SetRadius(100);
            this._detection.SetDegree(MathHelper.ToRadians(40));
            this._detection.Direction = Directs.Left;
            this._detection.OffSet = new Vector2(0f, 0f);
        }


        protected override void InitialAI()
        {
            _aiType = AIType.MeleeInAir;
        }

        /// <summary>
        /// The behaviours and the sword receive _body, _world and _explosionManager as they are
        /// when this runs, so the body and managers must already be set. The animator starts on the
        /// stand clip.
        /// </summary>
        public override void InitialBehavior()
        {
            Clip flyClip = new Clip(ClipName.Fly, _texture, _width, _height, Vector2.One * 1.3f, 100f, 0, 1, WrapModel.Loop, 1);
            Clip standClip = new Clip(ClipName.Stand, _texture, _width, _height, Vector2.One * 1.3f, 100f, 0, 1, WrapModel.Loop, 1);
            Clip mattackClip = new Clip(ClipName.Attack, _texture, _width, _height, Vector2.One * 1.3f, 67, 7, 11, WrapModel.Once, 2);
            Clip tauntClip = new Clip(ClipName.Taunt, _texture, _width, _height, Vector2.One * 1.3f, 67, 11, 13, WrapModel.Once, 2);
            Clip attacktiveFlyClip = new Clip(ClipName.AttackiveFly, _texture, _width, _height, Vector2.One * 1.3f, 67, 5, 7, WrapModel.Once, 2);
            _fly = new Fly(this._animator, flyClip, new Vector2(1f, 1f), new Vector2(3, 3), 5, this._body);
            _attacktiveFly = new Fly(this._animator, attacktiveFlyClip, new Vector2(1.2f, 1f), new Vector2(3, 3), 5, this._body);
            _stand = new Stand(this._animator, standClip, new Vector2(0, 0), new Vector2(3, 3), 5, this._body);
            _arms = new Sword(_world, 85, 5, _body, _explosionManager);
            _arms.SetOriginalLocalPosition(ConvertUnits.ToSimUnits(new Vector2(-35, 20)), MathHelper.ToRadians(0), Directs.Left);
            _arms.Injure = 20;
            _attack = new TauntMeleeAttack(this._animator, mattackClip, tauntClip, new Vector2(0f, 0f), new Vector2(3, 3), 5, this._body, _arms, 3, 3);
            ((TauntMeleeAttack)_attack).MoveRadius = 0f;
            ((TauntMeleeAttack)_attack).MoveDistance = new Vector2(0f, 0f);
            _fly.FlyIndex = 1;
            _attacktiveFly.FlyIndex = 2;
            this._animator.Initialize(standClip, ConvertUnits.ToDisplayUnits(this._body.Position), this._body.Rotation);
            this._animator.Play();
            base.InitialBehavior();
        }

        /// <summary>
        /// Cat2 together with UserData = this is what SplashExplosion.SplashDamage relies on to
        /// select and cast the enemy. IgnoreGravity and FixedRotation keep the body from falling or
        /// turning, and it does not collide with Cat4.
        /// </summary>
        public override void CreateBody(World world)
        {
            base.CreateBody(world);
            this.Body.IgnoreGravity = true;
            this.Body.Friction = 0f;
            this.Body.Restitution = 0.1f;
            this.Body.FixedRotation = true;
            this.Body.CollisionCategories = Category.Cat2;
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
        }

        public override void Dispose()
        {
            base.Dispose();
            _arms.Dispose();
        }

        #endregion

        #region Method 
        /// <summary>
        /// Only health and the 200 blink timer change here, and AIStateUpdate turns a positive
        /// timer into the Attacktive state. The hurt sound plays only if it exists, is not disposed
        /// and life is still above zero, so a fatal hit is silent here.
        /// </summary>
        public override void OnBeAttacked(float injure, Vector2 normal)
        {
            _life -= injure;
            _attackBlinkTime = 200f;
            if (_beAttackedSound != null && !_beAttackedSound.IsDisposed && _life > 0)
                _beAttackedSound.DistancePlay(ConvertUnits.ToDisplayUnits(_body.Position), 2500);
        }



        public override bool OnCollision(Fixture f1, Fixture f2, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                GameTool tool = (GameTool)f2.UserData;
            }
            return true;
        }


        #region Update
        /// <summary>
        /// The sword is placed after base.Update so it follows the body's position, rotation and
        /// facing for this frame. WorldPosition is in simulation units, taken straight from the
        /// body.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            _arms.WorldPosition = _body.Position;
            _arms.WorldRotation = _body.Rotation;
            _arms.Direction = _direction;
            _arms.Update(gameTime);
        }




        #endregion

        #region Draw

        /// <summary>
        /// The sheet faces left, so Left draws as is and Right mirrors. The detection area is moved
        /// here, so it follows the body only as often as Draw runs.
        /// </summary>
        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _animator.Position = ConvertUnits.ToDisplayUnits(this._body.Position);
            _animator.Rotation = _body.Rotation;
            if (_direction == Directs.Left)
                this._animator.Draw(spriteBatch);
            else
                this._animator.MirrorDraw(spriteBatch);
                
            _detection.Position = ConvertUnits.ToDisplayUnits(this._body.Position);
        }

        #endregion

        /// <summary>
        /// Commands are ignored unless the current behaviour accepts them. Mid-strike, a command
        /// that maps to the attack-ready fly is dropped, leaving the attack running. NextBehavior's
        /// side effects stay even when its result is not started: FlyUp while already flying sets
        /// _fly.Direct to Up without calling Act.
        /// </summary>
        public override void ReceiveCommand(AICommand command)
        {
            if (this._currentBehavior.CanReceiveCommand(command))
            {
                if (command == AICommand.TurnAround)
                {
                    if (_direction == Directs.Left)
                        _direction = Directs.Right;
                    else
                        _direction = Directs.Left;
                    _detection.Direction = _direction;
                }
                else
                {
                    EnemyBehavior next = NextBehavior(command);
                    if (_currentBehavior == _attack)
                    {
                        if (next == _attacktiveFly) return;
                    }


                    if (next != _currentBehavior)
                    {
                        next.Act();
                    }
                }
            }
        }   

        /// <summary>
        /// Picks a behaviour and also changes state. FlyUp and FlyDown stay in the attack-ready fly
        /// if it is current, otherwise they pick the normal fly. Attack from any other behaviour
        /// returns the attack-ready fly and sets Attacktive; from that fly it returns _attack and
        /// counts a strike. On the third such Attack, _attackCount reaches 3, the taunt is enabled,
        /// the count resets to 0, the state becomes Idle and Stand becomes the default clip.
        /// </summary>
        public override EnemyBehavior NextBehavior(AICommand command)
        {
            EnemyBehavior dis;
            switch (command)
            {
                case AICommand.Move:
                    dis = _fly;
                    _fly.Direct = Directs.None;
                    break;
                case AICommand.AttacktiveMove:
                    dis = _attacktiveFly;
                    _attacktiveFly.Direct = Directs.None;
                    _animator.DefaultClip = _attacktiveFly.Clip;
                    break;
                case AICommand.FlyUp:
                    if (_currentBehavior == _attacktiveFly)
                    {
                        dis = _attacktiveFly;
                        _attacktiveFly.Direct = Directs.Up;
                    }
                    else
                    {
                        dis = _fly;
                        _fly.Direct = Directs.Up;
                    }
                    break;
                case AICommand.FlyDown:
                    if (_currentBehavior == _attacktiveFly)
                    {
                        dis = _attacktiveFly;
                        _attacktiveFly.Direct = Directs.Down;
                    }
                    else
                    {
                        dis = _fly;
                        _fly.Direct = Directs.Down;
                    }
                    break;
                case AICommand.Attack:
                    if (_currentBehavior != _attacktiveFly)
                    {
                        dis = _attacktiveFly;
                        this._aiState = AIState.Attacktive;
                    }
                    else
                    {
                        dis = _attack;
                        _attackCount++;
                        if (_attackCount >= 3)
                        {
                            ((TauntMeleeAttack)_attack).SetTaunt(true);
                            _attackCount = 0;
                            _aiState = AIState.Idle;
                            _animator.DefaultClip = _stand.Clip;
                        }
                    }
                    break;
                case AICommand.Stand:
                    dis = _stand;
                    break;
                default:
                    dis = _stand;
                    break;
            }
            return dis;
        }


        /// <summary>
        /// During a cross-fade the incoming clip decides, so the behaviour switches as soon as the
        /// fade starts. Attack and Taunt clips both map to _attack, and any other name falls back
        /// to stand.
        /// </summary>
        public override void UpdateBehavior()
        {
            string name;

            if (_animator.IsCrossFade)
                name = this._animator.CrossFadeClip.Name;
            else
                name = this._animator.CurrentClip.Name;

            switch (name)
            {
                case ClipName.Fly:
                    this._currentBehavior = _fly;
                    break;
                case ClipName.AttackiveFly:
                    this._currentBehavior = _attacktiveFly;
                    break;
                case ClipName.Attack:
                    this._currentBehavior = _attack;
                    break;
                case ClipName.Taunt:
                    this._currentBehavior = _attack;
                    break;
                case ClipName.Stand:
                    this._currentBehavior = _stand;
                    break;
                default:
                    this._currentBehavior = _stand;
                    break;
            }
        }


        /// <summary>
        /// A hit keeps the AI Attacktive for as long as the blink timer stays positive; otherwise
        /// the state is left unchanged.
        /// </summary>
        public override void AIStateUpdate()
        {
            if (_attackBlinkTime > 0)
                _aiState = AIState.Attacktive;
        }
        #endregion
    }
}
