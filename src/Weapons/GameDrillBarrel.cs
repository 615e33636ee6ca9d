/*
 * Drives a drill weapon that damages what its tip sensor touches and can launch the drill head as
 * a bullet. Act spends 30 energy to start a one-shot clip, and ToolUpdate calls ReallyShot on set
 * frames. The clip then holds on a later frame until the `_drillCountTime` cooldown runs out.
 * Frontal hits wear down `_drillLife`; below zero the drill breaks into the same lost state. When
 * the one-shot clip ends, the looping clip, the sensor and a `_drillLife` of 500 are restored.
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
    public class GameDrillBarrel : GameWeapon
    {
        Vector2 BULLET_OFFSET = new Vector2(54, 10);
        const float _drillInjure = 3.0f;

        /// <summary>
        /// `_drillTime` is the remaining cooldown in milliseconds while the drill is lost;
        /// `_drillLife` is the drill's durability and becomes the fired bullet's MaxLife.
        /// </summary>
        private float _drillTime = 0, _drillCountTime = 1500f, _drillLife = 250;

        /// <summary>
        /// `_onShot` marks a launch started by Act. `_isLostDrill` marks the drill head as gone,
        /// launched or broken, which blocks new launches and drill wear.
        /// </summary>
        private bool _onShot = false, _isLostDrill = false;

        public override event CostEnergy CostEnergyHandler;

        /// <summary>
        /// The tip sensor is kept outside `_fixtures`, so Dispose and Decompose free it separately.
        /// </summary>
        private Fixture _attackFixture;

        public GameDrillBarrel(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager) :
            base(world, direct, bulletManager, explosionManager)
        {
            _attackValue = 10;
            SkillButtonType = SkillButtonType.ShotBullet;
            _beKnockback = false;
            _aniOffset = new Vector2(15, 0);
        }

        public override void Initialization()
        {
            _animation = new Clip("DrillBarrel", Art.Game_DrillBarrel, 7, 3, new Vector2(1.3f, 1.3f), 2, 0, 2, WrapModel.Loop);

            _animation.Start();

            base.Initialization();
        }

        /// <summary>
        /// Enemies (Cat2) and obstacles (Cat5) take `_drillInjure` along the unit vector from this
        /// body to theirs, or a zero vector when the centres are within 0.001; Cat4 and Cat11
        /// contacts deal nothing. Returning false makes Farseer disable the contact.
        /// </summary>
        public bool DrillOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            Vector2 normal;

            if (f2.CollisionCategories == Category.Cat2)      //敌方单位
            {
                Enemy enemy = (Enemy)(f2.Body.UserData);
                normal = (f2.Body.Position - _fixtures[0].Body.Position).Length() < 0.001 ? Vector2.Zero : Vector2.Normalize(f2.Body.Position - _fixtures[0].Body.Position);
                enemy.OnBeAttacked(_drillInjure, normal);
            }
            else if (f2.CollisionCategories == Category.Cat5)
            {
                GameObstacle gameObstacle = (GameObstacle)(f2.Body.UserData);
                normal = (f2.Body.Position - _fixtures[0].Body.Position).Length() < 0.001 ? Vector2.Zero : Vector2.Normalize(f2.Body.Position - _fixtures[0].Body.Position);
                gameObstacle.OnBeAttacked(_drillInjure, normal);
            }
            return false;
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            _offset = offset;

            float width = _animation.FrameRectangle[0].Width / 2, height = _animation.FrameRectangle[0].Height - 10;

            Vector2 rotatedVector = new Vector2(width, height);
            rotatedVector = Extensions.Rotate(rotatedVector, MathHelper.ToDegrees(_animation.Rotation));
            width = Math.Abs(rotatedVector.X);
            height = Math.Abs(rotatedVector.Y);

            _fixtures = new List<Fixture>();
            _fixtures.Add(FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(width) * _animation.Scale.X,
                ConvertUnits.ToSimUnits(height) * _animation.Scale.Y, 0.001f, -ConvertUnits.ToSimUnits(offset), body));

            // The sensor sits 30 px forward, along the clip rotation, from the body fixture's
            // position.
            Vector2 attackOffset = ConvertUnits.ToSimUnits(-_offset + Extensions.Rotate(new Vector2(30, 0), MathHelper.ToDegrees(_animation.Rotation)));
            _attackFixture = FixtureFactory.AttachRectangle(0.6f, 0.6f, 0.01f, attackOffset, body);
            _attackFixture.IsSensor = true;
            _attackFixture.OnCollision += DrillOnCollisioin;

            _attackFixture.Friction = 0.5f;
            _attackFixture.Restitution = 0.1f;
            // Farseer checks both fixtures' masks, so the sensor only meets fixtures that also
            // accept Cat3.
            _attackFixture.CollidesWith = Category.Cat2 | Category.Cat4 | Category.Cat5 | Category.Cat11;
            _attackFixture.CollisionCategories = Category.Cat3;
            _attackFixture.UserData = this;

            foreach (Fixture fixture in _fixtures)
            {
                fixture.UserData = this;
                fixture.CollisionCategories = Category.Cat1;
                fixture.CollidesWith = Category.All & ~Category.Cat1;
            }
        }

        public override void OnBeAttacked(float injure, Vector2 normal, bool breakdef)
        {
            base.OnBeAttacked(injure, normal, breakdef);
            if (!breakdef)
            {
                // With unit vectors n and d, \|n+d\| equals 2cos(θ/2), so the test passes when the
                // angle θ between them exceeds about 91°. A zero normal gives length 1 and also
                // passes. Such hits add `injure` to `_life` and take it from `_drillLife`.
                if ((normal + Tool.DirectToUnitVector(_direct)).Length() < 1.4f && !_isLostDrill)
                {
                    _life += injure;
                    _drillLife -= injure;
                }
            }

        }

        public override void Dispose()
        {
            base.Dispose();
            _attackFixture.Dispose();
        }

        protected override void Decompose()
        {
            base.Decompose();
            _attackFixture.Dispose();
        }

        public override void Act(Directs direct)
        {
            // The && order means no energy is asked for while the drill is lost or no handler is
            // attached.
            if (!_isLostDrill && CostEnergyHandler != null && CostEnergyHandler(30))
            {
                Art.RedBossAttackSound.Play();
                _animation = new Clip("DrillBarrel", Art.Game_DrillBarrel, 7, 3, new Vector2(1.3f, 1.3f), 2, 3, 6, WrapModel.Once);
                _animation.Reset();
                _animation.Start();
                _onShot = true;
                _isLostDrill = true;
                _drillTime = _drillCountTime;
                // Category.None turns the sensor off, so no drill damage is dealt while the head
                // is gone.
                _attackFixture.CollisionCategories = Category.None;
            }
        }

        public void ReallyShot()
        {
            Vector2 direction = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)), (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)));
            // `BULLET_OFFSET` is turned by the facing and taken from the fixture offset, then
            // turned by the body rotation to get the muzzle. The bullet moves at three times the
            // unit heading.
            Vector2 offset = Extensions.Rotate(_offset - Extensions.Rotate(BULLET_OFFSET, Tool.DirectToDegree(_direct)), MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
            Vector2 position = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - offset;

            DrillBullet bullet = new DrillBullet(Art.RedBossBullet, _attackValue, 2, true, 1500f);
            bullet.MaxLife = _drillLife;
            _drillTime = _drillCountTime;
            bullet.SetPosAndSpeed(position, direction * 3f);
            _bulletManager.CreateBullet(bullet, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct));
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);

            // Launch frames 3, 10 and 17 are seven apart; ReallyShot runs only while `_onShot` is
            // set and on an update where Time reads 0.
            if (_animation.FrameIndex == 3 || _animation.FrameIndex == 10 || _animation.FrameIndex == 17)
            {
                if (_animation.Time == 0 && _onShot)
                {
                    ReallyShot();
                }
            }

            // The clip pauses on these frames until `_drillTime` runs out, and the countdown stops
            // while overheated. Example: with `_drillCountTime` 2500 and 16 ms updates, 157 paused
            // updates pass before Start resumes the clip.
            if (_animation.FrameIndex == 5 || _animation.FrameIndex == 12 || _animation.FrameIndex == 19)
            {
                if (_isLostDrill)
                {
                    if (_drillTime > 0)
                    {
                        if (!_isOverHeat)
                        {
                            _drillTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        }
                        _animation.Pause();
                    }
                    else
                    {
                        _animation.Start();
                    }
                }
            }
            // A break plays its own one-shot clip under the same cooldown, but `_onShot` stays
            // false, so nothing is fired.
            if (_drillLife < 0 && !_isLostDrill)
            {
                _animation = new Clip("DrillBarrel", Art.Game_DrillBarrel, 7, 3, new Vector2(1.3f, 1.3f), 67, 5, 6, WrapModel.Once);
                _attackFixture.CollisionCategories = Category.None;
                _animation.Reset();
                _animation.Start();
                _isLostDrill = true;
                _drillTime = _drillCountTime;
            }
            // Reset runs on the clip that just ended before a new looping clip replaces it, and
            // every flag is restored.
            if (_animation.End)
            {

                _animation.Reset();
                _animation = new Clip("DrillBarrel", Art.Game_DrillBarrel, 7, 3, new Vector2(1.3f, 1.3f), 2, 0, 2, WrapModel.Loop);
                _onShot = false;
                _attackFixture.CollisionCategories = Category.Cat3;
                _drillLife = 500;
                _isLostDrill = false;
                _drillTime = 0;
            }
            if (!_onShot && !_isLostDrill)
            {
                if (_isOverHeat)
                {
                    _animation.Pause();
                }
                else
                {
                    _animation.Start();
                }
            }

        }

        /// <summary>
        /// Cooldown in milliseconds after a launch or break; 1500 holds until one of these states
        /// applies.
        /// </summary>
        protected override void UpdateEfficacyForState()
        {
            if (_state == ToolState.Active)
            {
                _drillCountTime = 2500f;
            }
            else if (_state == ToolState.Passive)
            {
                _drillCountTime = 3500f;
            }
            else if (_state == ToolState.Weak)
            {
                _drillCountTime = 4500f;
            }
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }


    }

}
