/*
 * Fires a mortar bullet tilted 60 degrees off the facing direction whenever its paused launch clip
 * reaches a watched frame. It uses the same countdown-and-replay loop as the other timed weapons.
 * ToolUpdate subtracts elapsed milliseconds from _timer and starts the clip once the count goes
 * negative. It calls Act on frames 3, 9 and 15. On clip end or overheat, it resets the clip and
 * reloads _timer from _shotTime. The physical shape comes from a body-editor JSON file instead of
 * a plain rectangle, and Act reads position and rotation from the first of those fixtures.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using System;
namespace Zalvavo.Weapons
{
    /// <summary>
    /// This is a mortar weapon that will do area of effect damage on the box. Primarilly used to attack the box, but
    /// can theoretically affect one of your own tools. Depending how you would apply tools and the box.
    /// </summary>
    public class GameMortar : GameWeapon
    {
        private Vector2 BULLET_OFFSET = new Vector2(54f, 1f);

        /// <summary>
        /// The first launch waits 600 ms; later cycles reload from _shotTime, which
        /// UpdateEfficacyForState sets to 600, 800 or 1000 ms for Normal, Passive and Weak.
        /// </summary>
        private int _timer = 600;
        private int _shotTime = 600;
        public GameMortar(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager) : base(world, direct, bulletManager, explosionManager)
        {
            _attackValue = 50;
        }

        public override void Initialization()
        {
            _animation = new Clip("Mortar", Art.Game_Mortar, 6, 3, new Vector2(0.88f, 0.88f), 2f, 0, 5, WrapModel.Once);
            _animation.Pause();
            base.Initialization();
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            _offset = offset;

            //body before anti-rotation.
            float w = _animation.FrameRectangle[0].Width - 10;
            float h = _animation.FrameRectangle[0].Height;
            Vector2 v = new Vector2(w, h);
            v = v.Rotate(MathHelper.ToDegrees(_animation.Rotation));
            w = v.X;
            h = v.Y;
            BodyEditorLoader loader = new BodyEditorLoader("Content/ToolBody/ToolBody.json");
            // Builds fixtures from the "Mortar" shape in the JSON file at scale 1, the clip's
            // rotation, density 0.1 and the mount offset; the returned list becomes this tool's
            // fixture list.
            _fixtures = loader.attachFixture(body, "Mortar", 1, _animation.Rotation, 0.1f, offset);
            foreach (Fixture fixture in _fixtures)
            {
                fixture.Friction = 0.5f;
                fixture.Restitution = 0.1f;
                // Cat1 membership with Cat1 excluded keeps this tool from colliding with other
                // Cat1 fixtures.
                fixture.CollidesWith = Category.All & (~Category.Cat1);
                fixture.CollisionCategories = Category.Cat1;
                fixture.UserData = this;
            }
        }

        public override void Act(Directs direct)
        {
            Art.Game_ChaseMissileSound.Play();
            Vector2 muzzlePosition = (_offset - BULLET_OFFSET.Rotate(Tool.DirectToDegree(_direct))).Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
            // Subtracting 60 degrees tilts the shot; for body rotation 0 and a facing angle of 0
            // the direction is (0.5, -0.866).
            Vector2 dir = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) - MathHelper.ToRadians(60f)), (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) - MathHelper.ToRadians(60f)));
            Vector2 pos = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - muzzlePosition;
            Bullet bullet;
            bullet = new MortarBullet(Art.MotarBullet, _attackValue);
            bullet.SetPosAndSpeed(pos, dir * 1f);
            // The bullet is rotated by the same tilted angle so its sprite lines up with its
            // direction.
            _bulletManager.CreateBullet(bullet, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) - MathHelper.ToRadians(60f));
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
            // Launches only on these frames and only while Time reads zero.
            if (_animation.FrameIndex == 3 || _animation.FrameIndex == 9 || _animation.FrameIndex == 15)
            {
                if (_animation.Time == 0)
                {
                    Act(Directs.None);
                }
            }
            // While overheated the clip is reset and _timer reloaded on every update before the
            // check below, so the countdown cannot go negative until overheat ends.
            if (_animation.End || _isOverHeat)
            {
                _animation.Reset();
                _timer = _shotTime;
            }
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
                _shotTime = 600;
            }
            else if (_state == ToolState.Passive)
            {
                _shotTime = 800;
            }
            else if (_state == ToolState.Weak)
            {
                _shotTime = 1000;
            }
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }
    }
}
