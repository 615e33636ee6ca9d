/*
 * Launches a volley of PatriotBullet missiles on a timer by swapping between a looping ready clip
 * and a one-shot firing clip. ToolUpdate counts _timer down, and when it goes negative reloads it
 * from _launchtime and calls Act. Unless the weapon is overheated, Act switches to the firing clip
 * and arms _onshot. When the firing clip reaches a watched frame with _onshot set, ShotPatriot
 * spawns the missiles and the ready clip is restored. Clearing _onshot at launch keeps each Act to
 * a single volley.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;
using System;
namespace Zalvavo.Weapons
{
    /// <summary>
    /// This weapon shoots missiles at an enemy and does area of effect damage.
    /// </summary>
    public class GamePatriot : GameWeapon
    {

        /// <summary>
        /// The offset to move this weapon's image to the "gun barrel" on spawn.
        /// </summary>
        private Vector2 BULLET_OFFSET = new Vector2(40f, -20f);

        /// <summary>
        /// The first volley comes after 1500 ms; afterwards _timer reloads from _launchtime, which
        /// UpdateEfficacyForState sets to 5000, 6000 or 7000 ms.
        /// </summary>
        private int _timer = 1500;

        private int _launchtime = 1500;

        /// <summary>
        /// Number of missiles spawned per volley by ShotPatriot.
        /// </summary>
        private int _bulletNum = 2;

        private float _injure = 100f;

        /// <summary>
        /// Set by Act and cleared at launch, so one firing clip yields at most one volley.
        /// </summary>
        private bool _onshot;
        public GamePatriot(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager) : base(world, direct, bulletManager, explosionManager)
        {
        }

        public override void Initialization()
        {
            _animation = new Clip("PatriotReady", Art.Game_Patriot, 16, 6, new Vector2(1.2f, 1.2f), 2f, 0, 15, WrapModel.Loop);
            base.Initialization();

        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            _offset = offset;

            //body before anti-rotation.
            float w = _animation.FrameRectangle[0].Width - 25;
            float h = _animation.FrameRectangle[0].Height - 20;
            Vector2 v = new Vector2(w, h);
            v = v.Rotate(MathHelper.ToDegrees(_animation.Rotation));
            w = v.X;
            h = v.Y;
            _fixtures = new System.Collections.Generic.List<Fixture>();
            _fixtures.Add(FarseerPhysics.Factories.FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(w) * _animation.Scale.X,
                                                            ConvertUnits.ToSimUnits(h) * _animation.Scale.Y,
                                                            0.1f, -ConvertUnits.ToSimUnits(offset), body, null));
            foreach (Fixture fixture in _fixtures)
            {
                fixture.CollidesWith = Category.All & (~Category.Cat1);
                fixture.CollisionCategories = Category.Cat1;
                fixture.UserData = this;
            }
        }

        protected override void Decompose()
        {
            base.Decompose();
        }

        public override void Act(Directs direct)
        { 
            // While overheated Act does nothing, yet ToolUpdate has already reloaded the timer, so
            // that launch is skipped for a whole _launchtime.
            if (!_isOverHeat)
            {
                // The firing clip plays frames 48 to 61 once and replaces the ready clip object
                // outright.
                _animation = new Clip("PatriotShot", Art.Game_Patriot, 16, 6, new Vector2(1.2f, 1.2f), 150, 48, 61, WrapModel.Once);
                _onshot = true;
            }
        }

        private void ShotPatriot()
        {
            Art.Game_ChaseMissileSound.Play();
            Vector2 muzzlePosition = (_offset - BULLET_OFFSET.Rotate(Tool.DirectToDegree(_direct))).Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
            Vector2 pos = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - muzzlePosition;
            for (int i = 0; i < _bulletNum; i++)
            {
                // The shift accumulates: i = 0 adds nothing, i = 1 adds (20, 20), and a third
                // missile would add (40, 40) more, sitting at (60, 60) from the muzzle.
                pos += new Vector2(20, 20) * i;
                PatriotBullet bullet = new PatriotBullet(Art.PatriotBullet, _injure, 11);
                Random r1 = new Random();
                // Each missile is tilted away from the facing direction by a whole number of
                // degrees from 10 to 49, since the upper bound of Next is excluded.
                int angle = r1.Next(10, 50);
                float s = r1.NextFloat(1.4f, 1.8f);
                Vector2 dir = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) - MathHelper.ToRadians(angle)), (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) - MathHelper.ToRadians(angle)));
                // The missile is placed with zero speed and its velocity cleared after
                // registration, so its motion comes only from Launch with the tilted direction
                // scaled by s.
                bullet.SetPosAndSpeed(pos, Vector2.Zero);
                _bulletManager.CreateBullet(bullet, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct) - MathHelper.ToRadians(angle));
                bullet.Body.LinearVelocity = Vector2.Zero;
                bullet.Animation.IsLoop = true;
                bullet.Launch(dir * s);
                bullet.Animation.Start();
            }
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
            if (_animation.FrameIndex == 54 || _animation.FrameIndex == 70 || _animation.FrameIndex == 86)
            {
                // Requiring _onshot means revisiting these frames without a pending Act launches
                // nothing.
                if (_animation.Time == 0 && _onshot)
                {
                    _onshot = false;
                    ShotPatriot();
                    // Restores the ready loop at once after the volley, leaving the firing clip.
                    _animation = new Clip("PatriotReady", Art.Game_Patriot, 16, 6, new Vector2(1.2f, 1.2f), 150, 0, 15, WrapModel.Loop);
                }
            }
            if (_timer < 0)
            {
                _timer = _launchtime;
                Act(Directs.None);
            }
            else
            {
                _timer -= gameTime.ElapsedGameTime.Milliseconds;
            }
            // Reset happens on every overheated update, which holds the clip at its reset position
            // while overheat lasts.
            if (_animation.End || _isOverHeat)
            {
                _animation.Reset();
            }
        }

        protected override void UpdateEfficacyForState()
        {
            if (_state == ToolState.Normal)
            {
                _launchtime = 5000;
            }
            else if (_state == ToolState.Passive)
            {
                _launchtime = 6000;
            }
            else if (_state == ToolState.Weak)
            {
                _launchtime = 7000;
            }
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }
    }
}
