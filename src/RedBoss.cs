/*
 * Defines a boss with five behaviors: stand, move, jump, a single drill shot, and a two-hand
 * MultipleShot. The boss AI chooses among them through NextBehavior, and UpdateBehavior resyncs
 * them from the animator's clip name. The boss overrides damage handling: it subtracts life,
 * starts a blink timer, and plays a hit sound only while it is still alive. It also replaces the
 * death effect with a large boss explosion. SetManager must run before InitialBehavior so that
 * both shot behaviors receive the bullet manager. Draw keeps the sprite and the detection area
 * lined up with the physics body.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using FarseerPhysics;
using Zalvavo.EnemyBehaviors;
namespace Zalvavo
{
    public class RedBoss:Boss
    {
        private const float FORCE = 3.4f;
        private const float RUNFORCE = 2f;
        private const float JUMP_X = 0.5f;
        private const float JUMP_Y = -3.5f;
        private const float MAX_SPEED = 3.4f;
        private BulletManager _bulletManager;
        private Vector2 AnimationOffset = new Vector2(0,60);
        protected EnemyBehaviors.Attack _attack2;
        
        private SoundEffectInstance _redBoosAttackSound;
        private SoundEffectInstance _redBoosAttackSound2;

        public RedBoss():base()
        {
            _life = MaxLife = 1500;


            _texture = Art.RedBoss;
            // The sheet is cut into 9 columns and 4 rows of equal frames.
            _width = _texture.Width / 9;
            _height = _texture.Height / 4;
            _scale = new Vector2(0.7f, 1f);
            _material = AllMaterials.Drill;

            // Two instances of the same sound effect let the two attacks play their sounds
            // separately. Dispose releases both.
            this._redBoosAttackSound = Art.RedBossAttackSound.CreateInstance();
            this._redBoosAttackSound2 = Art.RedBossAttackSound.CreateInstance();

            _probability = 0.05f;
            
        }
        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            // Detection is a wide sector of radius 300 and 70 degrees that faces left, shifted
            // (10, 60) from the body.
            _detection.SetRadius(300);
            _detection.SetDegree(MathHelper.ToRadians(70));
            _detection.Direction = Directs.Left;
            _detection.OffSet = new Vector2(10, 60);
        }
        protected override void InitialAI()
        {
            _aiType = AIType.BossAI;
        }
        public override void InitialBehavior()
        {
            Clip stand = new Clip("Stand", _texture, _width, _height, Vector2.One*1.8f, 34, 0, 0, WrapModel.Loop, 1);
            Clip attack = new Clip("Attack", _texture, _width, _height, Vector2.One * 1.8f, 34, 0, 12, WrapModel.Once, 2);
            Clip attack2 = new Clip("Attack2", _texture, _width, _height, Vector2.One * 1.8f, 34, 18,26, WrapModel.Once, 2);
            Clip move = new Clip("Move", _texture, _width, _height, Vector2.One * 1.8f, 34, 27, 31, WrapModel.Loop, 1);
            // Jump uses the same frame arguments as Move but plays once instead of looping.
            Clip jump = new Clip("Jump", _texture, _width, _height, Vector2.One * 1.8f, 34, 27, 31, WrapModel.Once, 1);

            // With FORCE at 3.4, Move gets (34, 0), Jump gets (85, 170), and every behavior's
            // second vector is (3.4, 3.4).
            _move = new Move(_animator, move, new Vector2(FORCE*10, 0), new Vector2(FORCE, FORCE), 5, _body);
            _stand = new Stand(_animator, stand, new Vector2(0, 0), new Vector2(FORCE, FORCE), 5, _body);
            _jump = new Jump(_animator, jump, new Vector2(FORCE * 25, FORCE * 50), new Vector2(FORCE, FORCE), 5, _body);
            // The drill Shot and the MultipleShot both read _bulletManager here, so both are null
            // unless SetManager ran first.
            _attack = new Shot(_animator, attack, new Vector2(0, 0), new Vector2(FORCE, FORCE), 5, _body,new DrillBullet(Art.RedBossBullet,30,2,false,2000), _bulletManager, new Vector2(10,15), new Vector2(2.5f,0), true, this._redBoosAttackSound);
            // Attack2 gets no bullet in its constructor. Its two bullets are attached below with
            // AddBullet.
            _attack2 = new MultipleShot(_animator, attack2, new Vector2(0, 0), new Vector2(FORCE, FORCE), 5, _body,  _bulletManager, true, this._redBoosAttackSound2);
            (_attack as Shot).ShotFrameIndex.Add(7);
            (_attack2 as MultipleShot).ShotFrameIndex.Add(4);
            // Each hand is a separate SmallBullet instance with its animation scaled to 1.9.
            // spRight is reassigned to the left-hand bullet only after the right-hand one has been
            // added, and each has its own offset.
            Bullet spRight = new SmallBullet(Art.RedBossRightHand, 15, 2, 0.4f, new Vector2(1.5f, 1.5f), 1500, true);
            spRight.Animation.Scale = new Vector2(1.9f, 1.9f);
            (_attack2 as MultipleShot).AddBullet(spRight, new Vector2(30, 30),new Vector2(2,0));
            spRight = new SmallBullet(Art.RedBossLeftHand, 15, 2, 0.4f, new Vector2(1.5f, 1.5f), 1500, true);
            spRight.Animation.Scale = new Vector2(1.9f, 1.9f);
            (_attack2 as MultipleShot).AddBullet(spRight, new Vector2(100, 40),new Vector2(2,0));
           

            (_move as Move).MoveIndex = 1;
            (_move as Move).MoveIndex2 = 4;
            (_jump as Jump).MoveIndex = 1;
           

            _animator.Initialize(stand, ConvertUnits.ToDisplayUnits(_body.Position), _body.Rotation);
            _animator.Play();
            base.InitialBehavior();
        }
        public override void CreateBody(World world)
        {
            base.CreateBody(world);
            this.Body.BodyType = BodyType.Dynamic;
            this.Body.Friction = 1f;
            this.Body.Restitution = 0.1f;
            this.Body.FixedRotation = true;
            this.Body.Mass = 20;
            this.Body.CollisionCategories = Category.Cat2;
            // Removing Cat4 from the mask lets the boss pass through category 4 while it still
            // hits everything else.
            this.Body.CollidesWith = Category.All & ~Category.Cat4;
            this.Body.UserData = this;

        }
        public override void SetPosition(Vector2 position)
        {
            // base.SetPosition places the body first, and then the animator is set 60 pixels above
            // the given point.
            base.SetPosition(position);
            _animator.Position = position - AnimationOffset;
            
        }
        public override void SetManager(SettleManager settleManager, ExplosionManager explosionManager, BulletManager bulletManager)
        {
            base.SetManager(settleManager, explosionManager, bulletManager);
            _bulletManager = bulletManager;
        }
        public override void Dispose()
        {
            base.Dispose();
            this._redBoosAttackSound.Dispose();
            this._redBoosAttackSound2.Dispose();
        }
        
        public override void DeadExplosion()
        {
            //產生爆炸效果
            Vector2 p = ConvertUnits.ToDisplayUnits(_body.Position);
            // The boss explosion is centred on the body's position in display units and uses the
            // inherited explosion manager and death sound.
            _explosionManager.CreateExplosion(new OriginExplosion(p, Art.BossDeadExplosion, 37, new Vector2(3.5f, 3.5f), 7, 3, new Vector2(15, 0), this._deadExplosionSound));
        }

        public override void OnBeAttacked(float injure, Vector2 normal)
        {
            // Life can drop below zero: from 1500, a hit of 30 leaves 1470, and a hit larger than
            // what remains gives a negative value. Once life is zero or less, the hit sound is
            // skipped.
            _life -= injure;
            _attackBlinkTime = 200;//受傷閃爍開始計時
            if (this._beAttackedSound != null && !this._beAttackedSound.IsDisposed && _life > 0)
                Extensions.DistancePlay(this._beAttackedSound, ConvertUnits.ToDisplayUnits(_body.Position), 2500);
        }

        public void ShowBlood()
        {
            // Only sets the flag; nothing else happens in this method.
            _isShowBlood = true;
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        
        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _animator.Position = ConvertUnits.ToDisplayUnits(_body.Position) - AnimationOffset;

            _animator.Rotation = _body.Rotation;

            // As in MachineEnemy, the unmirrored frames face left, so any other direction draws
            // them mirrored.
            if (_direction == Directs.Left)
                _animator.Draw(spriteBatch);
            else
                _animator.MirrorDraw( spriteBatch);

            _detection.Position = ConvertUnits.ToDisplayUnits(_body.Position);

        }

        public override void ReceiveCommand(AICommand command)
        {
            base.ReceiveCommand(command);
        }

        /// <summary>
        /// Each command that has a boss behavior maps to it directly. Unmatched commands fall back
        /// to standing.
        /// </summary>
        public override EnemyBehaviors.EnemyBehavior NextBehavior(AICommand command)
        {
            //Stand, Attack, Attack2, Move, Jump, Dead, FindPlayer, LostPlayer
            switch (command)
            {
                case AICommand.Move:
                    return _move;
                case AICommand.Attack:
                    return _attack;
                case AICommand.Attack2:
                    return _attack2;
                case AICommand.Jump:
                    return _jump;
                case AICommand.Stand:
                    return _stand;
                default:
                    return _stand;
            }
        }

        public override void UpdateBehavior()
        {
            string currentClipName;
            // While blending, the clip being faded to decides _currentBehavior, so Attack2 or Jump
            // take effect as soon as their cross-fade starts.
            if (_animator.IsCrossFade)
                currentClipName = _animator.CrossFadeClip.Name;
            else
                currentClipName = _animator.CurrentClip.Name;

            switch (currentClipName)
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
                case "Attack2":
                    _currentBehavior = _attack2;
                    break;
                case "Stand":
                    _currentBehavior = _stand;
                    break;
                // An unrecognized clip name resets the boss to its stand behavior.
                default:
                    _currentBehavior = _stand;
                    break;
            }
        }
    }


}
