/*
 * Defines a mobile shooting enemy with four behaviors: Move, Idle, Stand, and a Shot that fires
 * sonic bullets. NextBehavior maps the AI's commands to these behaviors. UpdateBehavior reads back
 * the animator's clip name and sets _currentBehavior to match what is on screen. The body collides
 * with every category except 4. As with the other enemies, SetManager must pass in the bullet
 * manager before InitialBehavior builds the Shot. Draw then brings the sprite and the detection
 * area in line with the physics body.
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
    public class RedBallEnemy:Enemy
    {
        private const float FORCE = 1.4f;
        private const float RUNFORCE = 2f;
        private const float JUMP_X = 0.5f;
        private const float JUMP_Y = -3.5f;
        private const float MAX_SPEED = 2f;
        private ExplosionManager _explosionManager;
        private BulletManager _bulletManager;
        private Vector2 AnimationOffset = new Vector2(0,25);
        protected EnemyBehaviors.Idle _idle;


        private SoundEffectInstance _redBallShotSound;
        public RedBallEnemy():base()
        {
            _life = MaxLife = 20;


            _texture = Art.RedBallEnemy;
            // The sheet is split into 9 columns and 3 rows of equal frames, so a 900 by 300
            // texture gives 100 by 100 frames.
            _width = _texture.Width / 9;
            _height = _texture.Height / 3;
            _scale = new Vector2(0.7f, 0.8f);
            
            // The shot sound instance belongs to this enemy and is released in Dispose after the
            // base cleanup.
            this._redBallShotSound = Art.ShotSonicBulletSound.CreateInstance();
        }
        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            // Detection becomes a sector of radius 100 and 90 degrees that faces left, shifted 50
            // along x from the body.
            _detection.SetRadius(100);
            _detection.SetDegree(MathHelper.ToRadians(90));
            _detection.Direction = Directs.Left;
            _detection.OffSet = new Vector2( 50, 0);
        }
        protected override void InitialAI()
        {
            _aiType = AIType.Normal;
        }
        public override void InitialBehavior()
        {
            // UpdateBehavior matches these clip names as strings, so renaming a clip here needs
            // the same change in its switch.
            Clip move = new Clip("Move", _texture, _width, _height, Vector2.One * 1.3f, 34, 18, 24, WrapModel.Loop, 1);
            Clip idle = new Clip("Idle", _texture, _width, _height, Vector2.One * 1.3f, 34, 0, 5, WrapModel.Once, 1);
            Clip stand = new Clip("Stand", _texture, _width, _height, Vector2.One * 1.3f, 34, 0, 0, WrapModel.Loop, 1);
            Clip shot = new Clip("Attack", _texture, _width, _height, new Vector2(1.3f,1.5f), 34, 9, 17, WrapModel.Once, 2);

            // Move is given (FORCE, 0) = (1.4, 0), so its first vector has only a horizontal part.
            _move = new Move(_animator, move, new Vector2(FORCE, 0), new Vector2(2, 2), 5, _body);
            _idle = new Idle(_animator, idle, new Vector2(0, 0), new Vector2(2, 2), 5, _body);
            _stand = new Stand(_animator, stand, new Vector2(0, 0), new Vector2(2, 2), 5, _body);
            // The Shot takes the current _bulletManager, which stays null unless SetManager ran
            // before this method.
            _attack = new Shot(_animator, shot, new Vector2(0, 0), new Vector2(2, 2), 5, _body,new SonicBullet(Art.SonicBullet,5f,5), _bulletManager,new Vector2(20,30),new Vector2(0.1f,0) ,false, this._redBallShotSound);
            (_attack as Shot).ShotFrameIndex.Add(4);
            
            
            (_move as Move).MoveIndex = 3;
            (_move as Move).MoveIndex2 = 6;
            // The animator starts on the looping stand clip at the body's position in display
            // units.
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
            this.Body.CollisionCategories = Category.Cat2;
            // Removing Cat4 from the mask lets this body pass through anything in category 4 while
            // it still hits every other category.
            this.Body.CollidesWith = Category.All & ~Category.Cat4;
            this.Body.UserData = this;

        }
        public override void SetPosition(Vector2 position)
        {
            // The sprite is drawn 25 pixels above the body point. For example, position (300, 400)
            // puts the animator at (300, 375).
            _animator.Position = position - AnimationOffset;
            _body.Position = ConvertUnits.ToSimUnits(position);
        }
        public override void SetManager(SettleManager scoreManager, ExplosionManager explosionManager, BulletManager bulletManager)
        {
            base.SetManager(scoreManager, explosionManager, bulletManager);
            _bulletManager = bulletManager;
        }

        public override void Dispose()
        {
            base.Dispose();
            this._redBallShotSound.Dispose();
        }
        public override void Update(GameTime gameTime)
        {
            //更新敵人邏輯
            base.Update(gameTime);
        }
        
        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _animator.Position = ConvertUnits.ToDisplayUnits(_body.Position) - AnimationOffset;

            _animator.Rotation = _body.Rotation;

            // This is the reverse of MachineEnemy: the unmirrored frames face right here, so
            // facing left draws them mirrored.
            if (_direction == Directs.Right)
                _animator.Draw( spriteBatch);
            else
                _animator.MirrorDraw(spriteBatch);

            _detection.Position = ConvertUnits.ToDisplayUnits(_body.Position);

        }
        public override void ReceiveCommand(AICommand command)
        {
            base.ReceiveCommand(command);
        }
        public override EnemyBehaviors.EnemyBehavior NextBehavior(AICommand command)
        {
            //Stand, Attack, Attack2, Move, Jump, Dead, FindPlayer, LostPlayer
            switch (command)
            {
                case AICommand.Move:
                    return _move;
                case AICommand.Attack:
                    return _attack;
                // A Stand command plays the idle clip, which runs once. _stand is reached only
                // through unmatched commands or a clip named "Stand".
                case AICommand.Stand:
                    return _idle;
                default:
                    return _stand;
            }
        }

        public override void UpdateBehavior()
        {
            string currentClipName;
            // During a cross-fade the target clip's name is used, so the behavior switches as soon
            // as the blend begins.
            if (_animator.IsCrossFade)
                currentClipName = _animator.CrossFadeClip.Name;
            else
                currentClipName = _animator.CurrentClip.Name;

            switch (currentClipName)
            {
                case "Move":
                    _currentBehavior = _move;
                    break;
                case "Attack":
                    _currentBehavior = _attack;
                    break;
                case "Idle":
                    _currentBehavior = _idle;
                    break;
                case "Stand":
                    _currentBehavior = _stand;
                    break;
                // Any clip name not listed falls back to the stand behavior.
                default:
                    _currentBehavior = _stand;
                    break;
            }
        }
    }
}
