/*
 * Runs a sniper weapon mounted on a physics body: Act spends energy to start a firing animation,
 * ToolUpdate fires a penetrating bullet on three fixed animation frames, and Draw casts a ray each
 * frame to draw an aiming line. The aiming line and the bullet's range share _sniperDistance,
 * which UpdateEfficacyForState lowers as the tool's state worsens. Draw and ReallyShot both read
 * _fixtures[0], so CreateFixtureFromTexture must run before either of them. Initialization must
 * come before that, because fixture sizing reads the animation's frames.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics;

namespace Zalvavo.Weapons
{
    public class GameSniperRifle : GameWeapon
    {
        /// <summary>
        /// Set by HitRay once a blocking fixture is found, after which every later callback of the
        /// same cast returns 0 and ends it; Draw clears it before each cast.
        /// </summary>
        private bool _hited;
        private bool _hitenemy;
        /// <summary>
        /// Aim line endpoints in display units; Draw sets both, and HitRay may move _end to the hit
        /// point.
        /// </summary>
        private Vector2 _start, _end;
        private bool _shoted;

        private Vector2 BULLET_OFFSET = new Vector2(34, 1);
        private Vector2 Sniper_OFFSET = new Vector2(15, -7);
        /// <summary>
        /// Replaced on every Draw, so this starting value only exists until the first draw.
        /// </summary>
        private Line _line = new Line(Vector2.Zero, Vector2.Zero, 5, Color.LightGreen);
        /// <summary>
        /// Range in display units for both the aim line and the bullet's MaxDistance.
        /// </summary>
        private int _sniperDistance = 2500;
        private int _timer = 500;
 	    private int _shotTime = 500;

        public override event CostEnergy CostEnergyHandler;

        public GameSniperRifle(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager) : base(world, direct, bulletManager, explosionManager)
        {
            SkillButtonType = SkillButtonType.ShotBullet;
            _aniOffset = new Vector2(25, 0);
        }

        public override void Initialization()
        {
            _animation = new Clip("SniperRifle", Art.Game_SniperRifle, 5, 3, new Vector2(1, 1),
                34, 0, 4, WrapModel.Once);
            _animation.Pause();
            base.Initialization();
        }

        public override void CreateFixtureFromTexture(FarseerPhysics.Dynamics.Body body, Vector2 offset)
        {
            _offset = offset;
            float x = _animation.FrameRectangle[0].Width - 25;
            float y = _animation.FrameRectangle[0].Height;
            Vector2 t = new Vector2(x, y);
            // The frame size is turned by the clip's rotation and the absolute components are
            // kept, so the rectangle takes the extents of the turned sprite; a 90 degree turn
            // swaps width and height.
            t = t.Rotate(MathHelper.ToDegrees(_animation.Rotation));
            x = Math.Abs(t.X);
            y = Math.Abs(t.Y);
            _fixtures = new List<Fixture>();
            // The rectangle is 25 px narrower than a frame, has density 0.1, and is placed at the
            // negated offset relative to the parent body.
            _fixtures.Add(FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(x) * _animation.Scale.X, ConvertUnits.ToSimUnits(y) 
                * _animation.Scale.Y, 0.1f, -ConvertUnits.ToSimUnits(offset), body));
            foreach (Fixture f in _fixtures)
            {
                f.UserData = this;
                f.CollisionCategories = Category.Cat1;
                // Cat1 fixtures ignore other Cat1 fixtures, so parts in this category do not
                // collide with one another.
                f.CollidesWith = Category.All & ~Category.Cat1;
            }
        }

        public override void Act(Directs direct) 
        {
            // The handler decides whether 22 energy can be paid; with no subscriber or a false
            // reply, the animation is not started.
            if (CostEnergyHandler != null && CostEnergyHandler(22))
            {
                _animation.Start();
            }
        }

        /// <summary>
        /// Farseer ray-cast callback: returning fraction clips the ray at this point, returning 1
        /// continues past the fixture, and returning 0 ends the cast.
        /// </summary>
        private float HitRay(Fixture fixture, Vector2 point, Vector2 normal, float fraction)
        {
            if (!_hited)
            {
                // An enemy hit ends the line at the hit point and draws it in green.
                if (fixture.CollisionCategories == Category.Cat2)  //敌人
                {
                    _end = ConvertUnits.ToDisplayUnits(point);
                    _line = new Line(_start, _end, 3, new Color(0, 255, 0, 0));
                    _hited = true;
                    _hitenemy = true;
                    return fraction;
                }
                else if (fixture.CollisionCategories == (Category.Cat6) || fixture.CollisionCategories == (Category.Cat5)
                    || fixture.CollisionCategories == Category.Cat11)
                {
                    // A Cat5, Cat6 or Cat11 fixture stops the line at the hit point and keeps the
                    // default pink colour.
                    _end = ConvertUnits.ToDisplayUnits(point);
                    _line = new Line(_start, _end, 3, new Color(219, 112, 147, 0));
                    _hited = true;
                    _hitenemy = false;
                    return fraction;
                }
                else
                {
                    _hited = false;
                    return 1;
                }
            }
            else
            {
                return 0;
            }
        }

        public void ReallyShot()
        {
            Art.ShotSniperBulletSound.Play();
            // Muzzle point: BULLET_OFFSET is turned to the facing direction, subtracted from the
            // mount offset, turned by the body's rotation, and then subtracted from the body's
            // display position.
            Vector2 t = _offset - Extensions.Rotate(BULLET_OFFSET, Tool.DirectToDegree(_direct));
            t = t.Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
            // Unit vector along the body rotation plus the facing angle, scaled by 1.3, used as
            // the bullet velocity.
            Vector2 vel = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)),
                (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct))) * 1.3f;
            // Despite its name, speed holds the muzzle point in display units and is passed as the
            // first argument of SetPosAndSpeed.
            Vector2 speed = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - t;
            Bullet b;
            b = new PenetrateBullet(Art.CommonBullet, _attackValue);
            // Bullet range follows the current state through _sniperDistance.
            b.MaxDistance = _sniperDistance;
            // Each stored buff is produced through BuffFactory and added to this bullet.
            for (int i = 0; i < _buffList.Count; i++)
            {
                b.AddBuff(BuffFactory.ProduceGameBuff(_buffList[i]));
            }
            b.SetPosAndSpeed(speed, vel);
            _bulletManager.CreateBullet(b, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct));
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
            // Fires when the clip sits at frame 1, 6 or 11 with Time 0, giving up to three shots
            // per play of the animation.
            if (_animation.FrameIndex == 1 || _animation.FrameIndex == 6 || _animation.FrameIndex == 11)
            {
                if (_animation.Time == 0)
                {
                    ReallyShot();
                }
            }

            // Rewinding and pausing after the last frame keeps the weapon idle until Act starts it
            // again.
            if (_animation.End)
            {
                _animation.Reset();
                _animation.Pause();
            }
        }

        /// <summary>
        /// States other than these three leave the range unchanged.
        /// </summary>
        protected override void UpdateEfficacyForState()
        {
            if (_state == ToolState.Common)
            {
                _sniperDistance = 2500;
            }
            else if (_state == ToolState.Passive)
            {
                _sniperDistance = 2000;
            }
            else if (_state == ToolState.Weak)
            {
                _sniperDistance = 1500;
            }
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            // While the weapon is not broken, the aim line is rebuilt each frame at full length;
            // HitRay then shortens and recolours it if the ray meets an enemy or a Cat5, Cat6 or
            // Cat11 fixture.
            if (!_broken)
            {
                // Cleared so that the coming cast can record a new hit.
                _hited = false;
                _hitenemy = false;
                Vector2 t = _offset - Extensions.Rotate(Sniper_OFFSET, Tool.DirectToDegree(_direct));
                t = t.Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
                Vector2 v = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)),
                    (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)));
                Vector2 speed = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - t;
                _start = speed;
                // The end point is the direction's unit vector turned by the body rotation and
                // stretched to _sniperDistance; with unit vector (1, 0), rotation 0 and range
                // 2500, it lies 2500 px to the right of _start.
                _end = _start + Extensions.Rotate(Tool.DirectToUnitVector(_direct), MathHelper.ToDegrees(_fixtures[0].Body.Rotation)) * _sniperDistance;
                _line = new Line(_start, _end, 3, new Color(219, 112, 147, 0));
                // The cast runs in simulation units, so both ends are converted from display
                // units.
                _world.RayCast(HitRay, ConvertUnits.ToSimUnits(_start), ConvertUnits.ToSimUnits(_end));
                _line.Update();
                _line.Draw(spriteBatch);
            }
            _animation.Draw(spriteBatch);
        }
    }
}
