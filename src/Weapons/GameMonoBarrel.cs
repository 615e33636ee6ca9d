/*
 * Fires a single projectile bullet each time its paused firing clip reaches one of the watched
 * frames, then waits a state-dependent delay before replaying the clip. ToolUpdate drives this. It
 * counts _timer down by elapsed milliseconds and starts the clip once the count goes negative. It
 * calls Act on the watched frames. When the clip ends or the weapon overheats, it resets the clip
 * and reloads _timer from _shotTime. UpdateEfficacyForState sets that reload value from the tool
 * state, and Act reads _offset and the first fixture stored by CreateFixtureFromTexture, so
 * fixtures must exist before the first shot.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using System;
namespace Zalvavo.Weapons
{
    /// <summary>
    /// The single barrel cannon that sits on the head of the box. When pressed, will shoot single bullets in a
    /// relatively fast rate. This is the basic weapon for the human player.
    /// </summary>
    public class GameMonoBarrel : GameWeapon
    {

        /// <summary>
        /// The offset to move this weapon's image to the "gun barrel" on spawn.
        /// </summary>
        private Vector2 BULLET_OFFSET = new Vector2(54f, 1f);

        /// <summary>
        /// Countdown in milliseconds until the firing clip is started; only the first cycle uses
        /// this 50, later cycles reload from _shotTime.
        /// </summary>
        private int _timer = 50;

        /// <summary>
        /// Delay reloaded into _timer after each cycle; UpdateEfficacyForState replaces this 30
        /// with 500, 700 or 900 for the Normal, Passive and Weak states, and leaves it unchanged
        /// for any other state.
        /// </summary>
        private int _shotTime = 30;
        public GameMonoBarrel(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager) : base(world, direct, bulletManager, explosionManager)
        {
            _life = 50f;
            _maxLife = 50f;
            _attackValue = 10;
            _aniOffset = new Vector2(22f, 0f);
        }

        public override void Initialization()
        {
            _animation
                = new Clip("MonoBarrel", Art.Game_MonoBarrel, 5, 3, new Vector2(0.9f, 0.9f), 2f, 0, 4, WrapModel.Once);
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
            // Turns the size by the clip's rotation so the rectangle follows the drawn sprite; a
            // 90 degree turn swaps width and height and can make one of them negative.
            v = v.Rotate(MathHelper.ToDegrees(_animation.Rotation));
            w = v.X;
            h = v.Y;
            _fixtures = new System.Collections.Generic.List<Fixture>();
            _fixtures.Add(FarseerPhysics.Factories.FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(w) * _animation.Scale.X,
                                                            ConvertUnits.ToSimUnits(h) * _animation.Scale.Y,
                                                            0.1f, -ConvertUnits.ToSimUnits(offset), body, null));
            foreach (Fixture fixture in _fixtures)
            {
                fixture.UserData = this;
                // The fixture joins Cat1 but excludes Cat1, so it collides with everything except
                // other Cat1 fixtures; UserData lets contact code get back to this tool.
                fixture.CollisionCategories = Category.Cat1;
                fixture.CollidesWith = Category.All & (~Category.Cat1);
            }
        }

        public override void Act(Directs direct)
        {
            Art.ShotBulletSound.Play(0.5f, 0f, 0f);
            // The barrel offset is turned to the facing direction and subtracted from the mount
            // offset, then turned by the body's rotation so the muzzle follows the body as it
            // spins.
            Vector2 muzzlePosition = (_offset - BULLET_OFFSET.Rotate(Tool.DirectToDegree(_direct))).Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
            // Unit vector at body rotation plus facing angle; Act ignores its argument and always
            // aims with _direct.
            Vector2 dir = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)), (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)));
            Vector2 pos = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - muzzlePosition;
            Bullet bullet;
            bullet = new ProjectileBullet(Art.Bullet, _attackValue);
            for (int i = 0; i < _buffList.Count; i++)
            {
                // Every buff in _buffList is rebuilt through BuffFactory for each bullet.
                bullet.AddBuff(BuffFactory.ProduceGameBuff(_buffList[i]));
            }
            bullet.SetPosAndSpeed(pos, dir);
            _bulletManager.CreateBullet(bullet, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct));
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
            // Shots fire only on these frame indices, and only when Time also reads zero, so an
            // update spent on the frame with Time above zero does not fire again.
            if (_animation.FrameIndex == 1 || _animation.FrameIndex == 6 || _animation.FrameIndex == 11)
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
            // Example: with _shotTime 500 and 16 ms updates, _timer is 4 after 31 updates and -12
            // after 32, so the clip starts on the following update.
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
