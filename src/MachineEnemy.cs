/*
 * Defines a stationary shooting enemy. InitialBehavior builds a looping stand clip and a play-once
 * attack clip, and turns them into a Stand behavior and a Shot behavior. The AI's commands pick
 * one of these two through NextBehavior. UpdateBehavior reads the clip the animator is playing and
 * sets _currentBehavior to match, so the clip names and the switch strings must agree. SetManager
 * has to run before InitialBehavior so that the Shot gets the bullet manager. Draw places the
 * sprite and the detection area from the physics body on every frame.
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
    public class MachineEnemy:Enemy
    {
        private const float FORCE = 1f;
        private const float RUNFORCE = 2f;
        private const float JUMP_X = 1.25f;
        private const float JUMP_Y = -5f;
        private const float MAX_SPEED = 2f;
        private BulletManager _bulletManager;
        private Vector2 AnimationOffset = new Vector2(0,11);
        private SoundEffectInstance _machineShotSound;
        public MachineEnemy()
            : base()
        {
            _life = MaxLife = 70;


            _texture = Art.MachineEnemy;
            // The sheet is cut into 8 equal columns and a single row, so a texture 640 pixels wide
            // gives frames 80 pixels wide.
            _width = _texture.Width / 8;
            _height = _texture.Height / 1;
            _scale = new Vector2(1, 0.8f);

            _material = AllMaterials.Barrel;

            // Each enemy creates its own sound instance here and frees it in Dispose, so one
            // enemy's shot sound does not affect another's.
            _machineShotSound = Art.MachineBulletSound.CreateInstance();

        }
        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            // Detection becomes a sector of radius 80 and 60 degrees that faces left. It is
            // shifted 80 along x from the body position that Draw copies in.
            _detection.SetRadius(80);
            _detection.SetDegree(MathHelper.ToRadians(60));
            _detection.Direction = Directs.Left;
            _detection.OffSet = new Vector2(80, 0);
        }

        protected override void InitialAI()
        {
            _aiType = AIType.Normal;
        }


        public override void InitialBehavior()
        {
            Clip stand = new Clip("Stand", _texture, _width, _height, Microsoft.Xna.Framework.Vector2.One, 60, 0, 0, WrapModel.Loop, 1);
            Clip shot = new Clip("Attack", _texture, _width, _height, Vector2.One, 60, 1, 6, WrapModel.Once, 2);

            _stand = new Stand(_animator, stand, new Vector2(0, 0), new Vector2(FORCE * 2, FORCE * 2), 0f, _body);
            // The Shot receives whatever _bulletManager holds at this moment, which is null unless
            // SetManager has already run. The clip names "Stand" and "Attack" above are the
            // strings that UpdateBehavior switches on.
            _attack = new Shot(_animator, shot, Vector2.Zero, new Vector2(FORCE * 2, FORCE * 2), 5f, _body, new SmallBullet(Art.MachineBullet, 6f, 5, 1f, new Vector2(2.5f, 2.5f), 1200), _bulletManager, new Vector2(19, 22), new Vector2(0.5f, 0), false, _machineShotSound);
            (_attack as Shot).ShotFrameIndex.Add(2);
            _animator.Initialize(stand, ConvertUnits.ToDisplayUnits(_body.Position), _body.Rotation);
            _animator.Play();
            base.InitialBehavior();
        }

        public override void CreateBody(World world)
        {
            base.CreateBody(world);
            this.Body.BodyType = BodyType.Dynamic;
            this.Body.Friction = 0.1f;
            this.Body.Restitution = 0f;
            this.Body.FixedRotation = true;
            this.Body.IsBullet = true;
            this.Body.CollisionCategories = Category.Cat2;
            this.Body.CollidesWith = Category.All;
            this.Body.UserData = this;
            // A mass of 9999 means collisions barely move this body. FixedRotation keeps it
            // upright, so the body rotation that Draw copies to the animator stays the same.
            this.Body.Mass = 9999;

        }
        public override void SetPosition(Vector2 p)
        {
            // The sprite sits AnimationOffset above the body point. For example, p = (100, 200)
            // puts the animator at (100, 189), while the body goes to that same point converted to
            // simulation units.
            _animator.Position = p - AnimationOffset;
            _body.Position = ConvertUnits.ToSimUnits(p);
        }
        public override void SetManager(SettleManager scoreManager, ExplosionManager explosionManager, BulletManager bulletManager)
        {
            base.SetManager(scoreManager, explosionManager, bulletManager);
            _bulletManager = bulletManager;
        }
        public override void Dispose()
        {
            base.Dispose();
            _machineShotSound.Dispose();
        }
        /// <summary>
        /// Only Stand and Attack have behaviors here. Every other command, such as Move or Jump,
        /// falls back to standing.
        /// </summary>
        public override EnemyBehaviors.EnemyBehavior NextBehavior(AICommand command)
        {
            //Stand, Attack, Attack2, Move, Jump, Dead, FindPlayer, LostPlayer
            switch (command)
            {
                case AICommand.Stand:
                    return _stand;
                case AICommand.Attack:
                    return _attack;
                default:
                    return _stand;
            }
        }

        public override void UpdateBehavior()
        {
            string currentClipName;
            // While a cross-fade is running, the clip being faded to decides the behavior, so the
            // new behavior takes over as soon as the blend starts.
            if (_animator.IsCrossFade)
                currentClipName = _animator.CrossFadeClip.Name;
            else
                currentClipName = _animator.CurrentClip.Name;

            switch (currentClipName)
            {
                case "Attack":
                    _currentBehavior = _attack;
                    break;
                case "Stand":
                    _currentBehavior = _stand;
                    break;
                // An unknown clip name leaves the enemy in its stand behavior rather than keeping
                // a stale one.
                default:
                    _currentBehavior = _stand;
                    break;
            }
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {

            _animator.Position = ConvertUnits.ToDisplayUnits(_body.Position) - AnimationOffset;

            _animator.Rotation = _body.Rotation;

            // The unmirrored frames face left, so facing right draws them mirrored.
            if (_direction == Directs.Right)
                _animator.MirrorDraw(spriteBatch);
            else
                _animator.Draw(spriteBatch);

            // The detection area is moved to the body only here, so it follows the enemy once per
            // draw call.
            _detection.Position = ConvertUnits.ToDisplayUnits(_body.Position);
        }
    }
}
