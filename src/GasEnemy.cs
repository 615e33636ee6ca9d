/*
 * A flying enemy that hovers, drifts and releases puffs of gas. The constructor sets health and
 * sprite size, and CreateBody makes a gravity-free dynamic body. SetManager stores the bullet
 * manager, which InitialBehavior passes to its MultipleShot attack, so SetManager must run first.
 * NextBehavior maps AI commands to the fly, stand or attack behavior and enforces an attack
 * cooldown. UpdateBehavior re-selects the current behavior from the name of the clip the animator
 * is playing.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Zalvavo.EnemyBehaviors;

namespace Zalvavo
{
    public class GasEnemy : Enemy
    {
        protected EnemyBehaviors.Fly _fly;
        private BulletManager _bulletManager;
        private const float FORCE = 1f;
        private const float MAX_SPEED = 1f;
        /// <summary>
        /// Cooldown measured in Update calls, not milliseconds: _timer drops by one per Update, so
        /// after an attack, Attack commands yield Stand until 500 updates have passed.
        /// </summary>
        private const float BREAKTIME = 500;
        private float _timer;

        public GasEnemy()
        {
            _life = MaxLife = 150;
            _texture = Art.GasEnemy;
            // The sheet is cut into 7 columns and 2 rows, so a 700 by 200 texture gives 100 by 100
            // frames.
            _width = _texture.Width / 7;
            _height = _texture.Height / 2;

            _scale = new Vector2(1f, .8f);
        }

        protected override void InitialDetetion()
        {
            base.InitialDetetion();
            _detection.SetRadius(400);
            _detection.SetDegree(MathHelper.ToRadians(90));
            _detection.Direction = Directs.Right;
            _detection.OffSet = new Vector2(30, 0);
        }

        protected override void InitialAI()
        {
            _aiType = AIType.NormalInAir;
        }

        public override void InitialBehavior()
        {
            // Fly and Stand are built with identical arguments. They show the same frames and
            // differ only in name, which UpdateBehavior uses to tell them apart.
            Clip fly = new Clip("Fly", _texture, _width, _height, Vector2.One * 1, 300, 7, 9, WrapModel.Loop, 1);
            Clip stand = new Clip("Stand", _texture, _width, _height, Vector2.One * 1, 300, 7, 9, WrapModel.Loop, 1);
            Clip attack = new Clip("Attack", _texture, _width, _height, Vector2.One * 1, 67, 0, 6, WrapModel.Once, 2);


            _fly = new EnemyBehaviors.Fly(_animator, fly, new Microsoft.Xna.Framework.Vector2(1f, 1f), new Microsoft.Xna.Framework.Vector2(1f, 1f), 5f, _body);
            _stand = new EnemyBehaviors.Stand(_animator, stand, new Microsoft.Xna.Framework.Vector2(0f, 0f), new Microsoft.Xna.Framework.Vector2(1f, 1f),
                10f, _body);
            // mirror is true, so every gas puff is created with angle 0 whichever way the enemy
            // faces.
            _attack = new EnemyBehaviors.MultipleShot(_animator, attack, new Microsoft.Xna.Framework.Vector2(0f, 0f), new Microsoft.Xna.Framework.Vector2(1f, 1f), 
                5f, _body, _bulletManager, true);
                ((EnemyBehaviors.MultipleShot)_attack).ShotFrameIndex.Add(3);

            // Each release makes three puffs: one at offset (50, 50) drifting at 0.5, and two at
            // (-10, -35) and (40, -35) drifting at -0.5 and 0.5. Facing left flips each X offset
            // and speed. All three come at the attack clip's BeginFrame + 3.
            Gas gas = new Gas(Art.Gas1, 20, 4, 3, 3, 1f, new Microsoft.Xna.Framework.Vector2(1f, 1f), BREAKTIME, true);
            ((EnemyBehaviors.MultipleShot)_attack).AddBullet(gas, new Vector2(50, 50), new Vector2(.5f, 0));
            gas = new Gas(Art.Gas2, 20, 3, 2, 2, 1f, new Microsoft.Xna.Framework.Vector2(1f, 1f), 300, false);
            ((EnemyBehaviors.MultipleShot)_attack).AddBullet(gas, new Vector2(-10, -35), new Vector2(-.5f, 0));
            gas = new Gas(Art.Gas2, 20, 3, 2, 2, 1f, new Microsoft.Xna.Framework.Vector2(1f, 1f), 300, false);
            ((EnemyBehaviors.MultipleShot)_attack).AddBullet(gas, new Vector2(40, -35), new Vector2(.5f, 0));

            _fly.FlyIndex = 1;

            // Starts on the stand clip at the body's display position, which needs CreateBody and
            // SetPosition to have run first.
            _animator.Initialize(stand, ConvertUnits.ToDisplayUnits(Body.Position),
                Body.Rotation);
            _animator.Play();


            base.InitialBehavior();
        }

        public override void CreateBody(World world)
        {
            base.CreateBody(world);
            Body.BodyType = BodyType.Dynamic;
            Body.IgnoreGravity = true;
            Body.Friction = 0f;
            Body.Restitution = .1f;
            Body.FixedRotation = true;
            Body.CollisionCategories = Category.Cat2;
            // XOR with All clears only the Cat4 bit, so the body collides with every category
            // except Cat4.
            Body.CollidesWith = Category.All ^ Category.Cat4;
            Body.UserData = this;
        }

        public override void SetPosition(Vector2 p)
        {
            base.SetPosition(p);
        }

        public override void SetManager(SettleManager scoreManager, ExplosionManager explosionManager, BulletManager bulletManager)
        {
            base.SetManager(scoreManager, explosionManager, bulletManager);
            _bulletManager = bulletManager;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (_timer > 0)
            {
                _timer--;
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            base.Draw(gameTime, spriteBatch);
        }

        public override void ReceiveCommand(AICommand command)
        {
            base.ReceiveCommand(command);
        }

        public override EnemyBehaviors.EnemyBehavior NextBehavior(AICommand command)
        {
            EnemyBehaviors.EnemyBehavior result;

            switch (command)
            {
                case AICommand.Move:
                    // Move hovers with no vertical direction, while FlyUp and FlyDown steer the
                    // shared fly behavior by setting its Direct.
                    result = _fly;
                    _fly.Direct = Directs.None;
                    break;
                case AICommand.FlyUp:
                    result = _fly;
                    _fly.Direct = Directs.Up;
                    break;
                case AICommand.FlyDown:
                    result = _fly;
                    _fly.Direct = Directs.Down;
                    break;
                case AICommand.Attack:
                    // An attack is granted only when the cooldown has run out, and granting one
                    // restarts the cooldown at 500; otherwise the enemy stands.
                    if (_timer <= 0)
                    {
                        result = _attack;
                        _timer = BREAKTIME;
                    }
                    else
                    {
                        result = _stand;
                    }
                    break;
                case AICommand.Stand:
                    result = _stand;
                    break;
                default:
                    result = _stand;
                    break;
            }

            return result;
        }

        public override void UpdateBehavior()
        {
            string name;

            // During a cross-fade the incoming clip's name decides, matching the clip that the
            // behaviors' own Update methods read.
            if (_animator.IsCrossFade)
            {
                name = _animator.CrossFadeClip.Name;
            }
            else
            {
                name = _animator.CurrentClip.Name;
            }

            // Names must match those given to the clips in InitialBehavior; any other name falls
            // back to stand.
            switch (name)
            {
                case "Fly":
                    _currentBehavior = _fly;
                    break;
                case "Attack":
                    _currentBehavior = _attack;
                break;
                case "Stand":
                    _currentBehavior = _stand;
                    break;
                default:
                _currentBehavior = _stand;
                    break;
            }
        }
    }
}
