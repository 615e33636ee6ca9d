/*
 * Fires bullets from a barrel fixed to a physics body, two per animation cycle, with a delay
 * between cycles. ToolUpdate drives the clip: once `_timer` goes below zero it starts the clip and
 * calls Act on two frames of each cycle. When the clip ends it resets the clip and reloads
 * `_timer` from `_shotTime`, which UpdateEfficacyForState picks from the tool state.
 */
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Zalvavo.Weapons
{
    public class GameDoubleBarrel : GameWeapon
    {
        /// <summary>
        /// Muzzle offset in display pixels; Act turns it by the facing angle and then by the body
        /// rotation.
        /// </summary>
        Vector2 BULLET_OFFSET = new Vector2(54, 1);

        /// <summary>
        /// `_timer` is the countdown in milliseconds before the next cycle, so the first cycle
        /// waits more than 50 ms; 30 is the delay until UpdateEfficacyForState replaces
        /// `_shotTime`.
        /// </summary>
        private int _timer = 50, _shotTime = 30;

        public GameDoubleBarrel(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager) :
            base(world, direct, bulletManager, explosionManager)
        {
            _attackValue = 10;
            _aniOffset = new Vector2(25, 0);
        }

        public override void Initialization()
        {
            _animation = new Clip("DoubleBarrel", Art.Game_DoubleBarrel, 16, 3, new Vector2(0.88f, 0.88f), 2, 0, 15, WrapModel.Once);

            _animation.Pause();

            base.Initialization();
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            _offset = offset;

            // 20 px are trimmed from the frame width, so the collision box is narrower than the
            // drawn frame.
            float width = _animation.FrameRectangle[0].Width - 20, height = _animation.FrameRectangle[0].Height;

            Vector2 rotatedVector = new Vector2(width, height);
            // The texture size is rotated by the clip rotation so the box matches how the sprite
            // is drawn; like the other parts the result is made absolute.
            rotatedVector = Extensions.Rotate(rotatedVector, MathHelper.ToDegrees(_animation.Rotation));
            width = Math.Abs(rotatedVector.X);
            height = Math.Abs(rotatedVector.Y);

            _fixtures = new List<Fixture>();
            _fixtures.Add(FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(width) * _animation.Scale.X,
                ConvertUnits.ToSimUnits(height) * _animation.Scale.Y, 0.01f, -ConvertUnits.ToSimUnits(offset), body));

            foreach (Fixture fixture in _fixtures)
            {
                fixture.Friction = 0.5f;
                fixture.Restitution = 0.1f;
                // The mask excludes Cat1, so this fixture never collides with any Cat1 fixture,
                // whatever that fixture's own mask is.
                fixture.CollidesWith = Category.All & ~Category.Cat1;
                fixture.CollisionCategories = Category.Cat1;
                fixture.UserData = this;
            }
        }

        public override void Act(Directs direct)
        {
            Art.ShotBulletSound.Play(0.5f, 0, 0);
            Vector2 direction = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)), (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)));
            // `BULLET_OFFSET` is turned by the facing and taken from the fixture offset, then the
            // result is turned by the body rotation; subtracting it from the body's display
            // position gives the muzzle point.
            Vector2 offset = Extensions.Rotate(_offset - Extensions.Rotate(BULLET_OFFSET, Tool.DirectToDegree(_direct)), MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
            Vector2 position = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - offset;

            ProjectileBullet bullet = new ProjectileBullet(Art.Bullet, _attackValue);
            bullet.SetPosAndSpeed(position, direction);
            _bulletManager.CreateBullet(bullet, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct));

        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);

            // Shots fall on frames 2 and 10 of each 16-frame cycle, and each fires only on an
            // update where the clip's Time reads 0.
            if (_animation.FrameIndex % 16 == 2 || _animation.FrameIndex % 16 == 10)
            {
                if (_animation.Time == 0)
                {
                    Act(Directs.None);
                }
            }
            // While overheated this runs on every update, so `_timer` is reloaded before the check
            // below and the clip never starts.
            if (_animation.End || _isOverHeat)
            {
                _animation.Reset();
                _timer = _shotTime;
            }
            // Example: with `_shotTime` 300 and 16 ms updates, 19 decrements bring `_timer` to -4,
            // and the next update starts the clip; the first decrement comes in the update that
            // reset it.
            if (_timer < 0)
            {
                _animation.Start();
                return;
            }
            _timer -= gameTime.ElapsedGameTime.Milliseconds;

        }

        protected override void UpdateEfficacyForState()
        {
            if (_state == ToolState.Active)
            {
                _shotTime = 300;
            }
            else if (_state == ToolState.Passive)
            {
                _shotTime = 500;
            }
            else if (_state == ToolState.Weak)
            {
                _shotTime = 700;
            }

        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }


    }

}
