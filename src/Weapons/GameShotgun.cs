/*
 * Fires a fan of five short-range bullets each time its paused firing clip reaches a watched
 * frame, using the same timer loop as the single barrel. ToolUpdate subtracts elapsed milliseconds
 * from _timer and starts the clip once the count is negative. It calls Act on frames 2, 11 and 20.
 * On clip end or overheat, it resets the clip and reloads _timer from _shotTime.
 * UpdateEfficacyForState picks that reload value from the tool state, and Act reads _offset and
 * the first fixture built by CreateFixtureFromTexture.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using System;
namespace Zalvavo.Weapons
{
    /// <summary>
    /// The shotgun that was present in the very early game. Shoots a spread of five short-range bullets.
    /// </summary>
    public class GameShotgun : GameWeapon
    {
        private Vector2 BULLET_OFFSET = new Vector2(54f, 1f);

        /// <summary>
        /// The first volley comes after 500 ms; the 150 in _shotTime is replaced by 500, 700 or 900
        /// ms for Normal, Passive and Weak.
        /// </summary>
        private int _timer = 500;
        private int _shotTime = 150;
        public GameShotgun(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager)
            : base(world, direct, bulletManager, explosionManager)
        {
            _life = 50f;
            _maxLife = 50f;
            _attackValue = 10;
            _aniOffset = new Vector2(20f, 0f);
        }

        public override void Initialization()
        {
            _animation
                = new Clip("Shotgun", Art.Game_Shotgun, 9, 3, new Vector2(0.88f, 0.88f), 67f, 0, 8, WrapModel.Once);
            _animation.Pause();
            base.Initialization();

        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            _offset = offset;

            //body before anti-rotation.
            float w = _animation.FrameRectangle[0].Width - 20;
            float h = _animation.FrameRectangle[0].Height;
            Vector2 v = new Vector2(w, h);
            v = v.Rotate(MathHelper.ToDegrees(_animation.Rotation));
            // Math.Abs keeps both sizes positive when the rotation flips the sign of a component.
            w = Math.Abs(v.X);
            h = Math.Abs(v.Y);
            _fixtures = new System.Collections.Generic.List<Fixture>();
            _fixtures.Add(FarseerPhysics.Factories.FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(w) * _animation.Scale.X,
                                                            ConvertUnits.ToSimUnits(h) * _animation.Scale.Y,
                                                            0.1f, -ConvertUnits.ToSimUnits(offset), body, null));
            foreach (Fixture fixture in _fixtures)
            {
                fixture.Friction = 0.5f;
                fixture.Restitution = 0.1f;
                fixture.CollidesWith = Category.All & (~Category.Cat1);
                fixture.CollisionCategories = Category.Cat1;
                fixture.UserData = this;
            }
        }

        public override void Act(Directs direct)
        {
            Art.ShotGunBulletSound.Play(0.7f, 0f, 0f);
            // The term 15 * (2 - i) gives angle offsets of +30, +15, 0, -15 and -30 degrees for i
            // = 0 to 4, a 60 degree fan centred on the facing direction.
            for (int i = 0; i < 5; i++)
            { 
            // Every pellet starts from the same muzzle point; only its angle differs.
            Vector2 muzzlePosition = (_offset - BULLET_OFFSET.Rotate(Tool.DirectToDegree(_direct))).Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
            Vector2 dir = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) + MathHelper.ToRadians(15) * (2 - i)), (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) + MathHelper.ToRadians(15) * (2 - i)));
            Vector2 pos = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - muzzlePosition;
            Bullet bullet;
            bullet = new ProjectileBullet(Art.CommonBullet, _attackValue);
            // Each pellet is limited to a travel distance of 400.
            bullet.MaxDistance = 400;
            bullet.SetPosAndSpeed(pos, dir);
            // The bullet's rotation matches its own fan angle so each sprite points along its
            // path.
            _bulletManager.CreateBullet(bullet, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) + MathHelper.ToRadians(15) * (2 - i));
            }
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
            if (_animation.FrameIndex == 2 || _animation.FrameIndex == 11 || _animation.FrameIndex == 20)
            {
                if (_animation.Time == 0)
                {
                    Act(Directs.None);
                }
            }
            if (_animation.End || _isOverHeat)
            {
                _animation.Reset();
                _timer = _shotTime;
            }
            // Example: with _shotTime 500 and 16 ms updates, _timer reaches -12 after 32 updates
            // and the clip starts on the next one.
            if (_timer < 0)
            {
                _animation.Start();
            }
            else
            {
                _timer -= gameTime.ElapsedGameTime.Milliseconds;
            }
        }

        protected override void UpdateEfficacyForState()
        {
            if (_state == ToolState.Normal)
            {
                _shotTime = 500;
            }
            else if (_state == ToolState.Passive)
            {
                _shotTime = 700;
            }
            else if (_state == ToolState.Weak)
            {
                _shotTime = 900;
            }
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }
    }
}
