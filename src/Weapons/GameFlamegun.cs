/*
 * Runs a held flame attack that damages whatever lies in a box ahead of the gun while energy
 * lasts. Each Act call counts as the trigger still being held. The first call spends 15 energy and
 * opens the gun clip and the flame clip. Later calls step `_flameTime` and spend 5 energy each
 * time it reaches `_flameCountTime`. ToolUpdate clears `_onShoting` after every update, so a
 * missed Act call, an overheat or a failed charge starts the closing sequence: the gun clip plays
 * in reverse until idle values are restored. Until closing begins, a world AABB query through
 * AABBDetect deals the damage.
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
    public class GameFlamegun : GameWeapon
    {
        /// <summary>
        /// Flame origin in display pixels, turned by the facing and the body rotation in the same
        /// way for the damage box and the drawn flame.
        /// </summary>
        Vector2 FLAME_OFFSET = new Vector2(135, -10);

        /// <summary>
        /// `_flameTime` counts Act calls, not time. With `_flameCountTime` 6, six calls step it
        /// from 0 to 6, and the seventh call charges 5 energy and resets it to 0.
        /// </summary>
        private float _flameTime = 0, _flameCountTime = 6f;

        /// <summary>
        /// `_onShot`: a flame sequence is running. `_onShoting`: Act kept the flame going since the
        /// last update. `_onFinishing`: the closing sequence has begun.
        /// </summary>
        private bool _onShot = false, _onShoting = false, _onFinishing = false;

        /// <summary>
        /// The flame clip is replaced with a new Clip, not rewound, whenever the sequence moves
        /// between its opening, looping and closing stages.
        /// </summary>
        private Clip _flame;

        public override event CostEnergy CostEnergyHandler;

        public GameFlamegun(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager) :
            base(world, direct, bulletManager, explosionManager)
        {
            _attackValue = 10;
            SkillButtonType = SkillButtonType.ShotBullet;
            SkillButtonTrggerType = SkillButtonTriggerType.Hold;
        }

        public override void Initialization()
        {
            _animation = new Clip("Flamegun", Art.Game_Flamegun, 3, 3, new Vector2(1f, 1f), 67, 0, 2, WrapModel.Once);

            _animation.Pause();

            _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 0, 2, WrapModel.Once);

            base.Initialization();
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            _offset = offset;

            float width = _animation.FrameRectangle[0].Width - 10, height = _animation.FrameRectangle[0].Height;

            Vector2 rotatedVector = new Vector2(width, height);
            rotatedVector = Extensions.Rotate(rotatedVector, MathHelper.ToDegrees(_animation.Rotation));
            width = Math.Abs(rotatedVector.X);
            height = Math.Abs(rotatedVector.Y);

            _fixtures = new List<Fixture>();
            _fixtures.Add(FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(width) * _animation.Scale.X,
                ConvertUnits.ToSimUnits(height) * _animation.Scale.Y, 0.001f, -ConvertUnits.ToSimUnits(offset), body));

            foreach (Fixture fixture in _fixtures)
            {
                fixture.UserData = this;
                fixture.CollisionCategories = Category.Cat1;
                fixture.CollidesWith = Category.All & ~Category.Cat1;
            }
        }

        public override void Act(Directs direct)
        {
            if (!_onShot)
            {
                if (CostEnergyHandler != null)
                {
                    if (CostEnergyHandler(15))
                    {
                        // A fresh Clip restarts the flame from its opening frames, and the gun
                        // clip is set to play forward.
                        _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 0, 2, WrapModel.Once);
                        _flame.Reset();
                        _flame.Start();
                        _animation.IsReverse = false;
                        _onFinishing = false;
                        _animation.Reset();
                        _animation.Start();
                        _onShot = true;
                        _onShoting = true;
                        Art.SpitFlameSound.Play(0.7f, 0, 0);
                    }
                    else
                    {
                        // A failed opening charge sets up the closing state, but `_onShot` stays
                        // false, so ToolUpdate neither queries the world nor advances this flame
                        // clip.
                        _onShoting = false;
                        _animation.IsReverse = true;
                        _onFinishing = true;
                        _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 5, 6, WrapModel.Once);
                    }
                }
            }
            else
            {
                if (_flameTime >= _flameCountTime)
                {
                    // Once closing has begun no further energy is charged, and the counter still
                    // resets to 0.
                    if (CostEnergyHandler != null && !_onFinishing)
                    {
                        if (CostEnergyHandler(5))
                        {
                            Art.FlameSound.Play(0.7f, 0, 0);
                            _onShoting = true;
                        }
                        else
                        {
                            // A failed charge rewinds the gun clip in reverse and swaps in the
                            // closing flame clip, the same steps ToolUpdate takes on overheat.
                            _onShoting = false;
                            _animation.IsReverse = true;
                            _animation.Reset();
                            _animation.Start();
                            _onFinishing = true;
                            _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 5, 6, WrapModel.Once);
                        }
                    }
                    _flameTime = 0;
                }
                else
                {
                    _flameTime++;
                    _onShoting = true;
                }
            }
        }

        /// <summary>
        /// Enemies (Cat2) and obstacles (Cat5) take `_attackValue` / 20, which is 0.5 with the
        /// value 10, along the unit vector from the gun body to theirs, or a zero vector when the
        /// centres are within 0.001. Returning true tells Farseer to keep reporting fixtures, so
        /// the query goes on past each hit.
        /// </summary>
        public bool AABBDetect(Fixture f)
        {
            Vector2 normal;
            if (f.CollisionCategories == Category.Cat2)        //敌方单位
            {
                Enemy enemy = (Enemy)(f.Body.UserData);
                normal = (f.Body.Position - _fixtures[0].Body.Position).Length() < 0.001 ? Vector2.Zero : Vector2.Normalize(f.Body.Position - _fixtures[0].Body.Position);
                enemy.OnBeAttacked(_attackValue / 20f, normal);
            }
            else if (f.CollisionCategories == Category.Cat5)
            {
                GameObstacle gameObstacle = (GameObstacle)(f.Body.UserData);
                normal = (f.Body.Position - _fixtures[0].Body.Position).Length() < 0.001 ? Vector2.Zero : Vector2.Normalize(f.Body.Position - _fixtures[0].Body.Position);
                gameObstacle.OnBeAttacked(_attackValue / 20f, normal);
            }
            return true;
        }


        /// <summary>
        /// Along with the base cleanup, returns the gun to the same idle state ToolUpdate restores
        /// after closing.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _onShot = false;
            _onShoting = false;
            _flameTime = 0;
            _animation.IsReverse = false;
            _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 0, 2, WrapModel.Once);
            _flame.Reset();
            _animation.Reset();
            _onFinishing = false;
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);

            if (_onShot)
            {
                // Closing starts once: `_onFinishing` guards against restarting the reverse clip
                // on every update.
                if (_isOverHeat || !_onShoting)
                {
                    if (!_onFinishing)
                    {
                        _animation.IsReverse = true;
                        _animation.Reset();
                        _animation.Start();
                        _onFinishing = true;
                        _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 5, 6, WrapModel.Once);
                    }
                }
                // The reversed gun clip ending completes the close and resets every flag, the
                // counter and both clips.
                if (_onFinishing && _animation.End)
                {
                    _onShot = false;
                    _onShoting = false;
                    _flameTime = 0;
                    _animation.IsReverse = false;
                    _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 0, 2, WrapModel.Once);
                    _flame.Reset();
                    _animation.Reset();
                    _onFinishing = false;
                }
                else
                {
                    AABB aabb = new AABB();

                    // While the flame's FrameIndex is at most 2, a 100 px box is pulled 20 px back
                    // along the barrel; once that opening clip ends, a looping clip replaces it.
                    if (_flame.FrameIndex <= 2)
                    {
                        Vector2 aabbOffset = Extensions.Rotate(_offset - Extensions.Rotate(FLAME_OFFSET - Vector2.UnitX * 20, Tool.DirectToDegree(_direct)), MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
                        Vector2 aabbPosition = _fixtures[0].Body.Position - ConvertUnits.ToSimUnits(aabbOffset);
                        // AABB(center, width, height) builds the box around its centre, so the
                        // pixel sizes are first converted to simulation units.
                        aabb = new AABB(aabbPosition, ConvertUnits.ToSimUnits(100), ConvertUnits.ToSimUnits(100));
                        if (_flame.End)
                        {
                            _flame = new Clip("Flame", Art.Game_Flame, 7, 1, new Vector2(1f, 1f), 34, 3, 5, WrapModel.Loop);
                        }
                    }
                    else if (_flame.FrameIndex <= 5)
                    {
                        // FrameIndex 3 to 5 use the full 200 px box at `FLAME_OFFSET`; a higher
                        // index leaves the default-constructed AABB.
                        Vector2 aabbOffset = Extensions.Rotate(_offset - Extensions.Rotate(FLAME_OFFSET, Tool.DirectToDegree(_direct)), MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
                        Vector2 aabbPosition = _fixtures[0].Body.Position - ConvertUnits.ToSimUnits(aabbOffset);
                        aabb = new AABB(aabbPosition, ConvertUnits.ToSimUnits(200), ConvertUnits.ToSimUnits(200));
                    }
                    // No damage is dealt once closing has begun, though the flame clip still
                    // advances.
                    if (!_onFinishing && _onShot)
                        _world.QueryAABB(AABBDetect, ref aabb);

                    _flame.Update(gameTime);
                }
            }

            // Cleared on every update, so the flame stays open only if Act runs again before the
            // next update.
            _onShoting = false;

        }

        protected override void UpdateEfficacyForState()
        {

        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
            // && binds tighter than ||, so the flame is drawn during a sequence, or afterwards
            // only when the flame clip has ended on FrameIndex 6.
            if (_onShot || _flame.FrameIndex == 6 && _flame.End)
            {
                Vector2 offset = Extensions.Rotate(_offset - Extensions.Rotate(FLAME_OFFSET, Tool.DirectToDegree(_direct)), MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
                _flame.Position = ConvertUnits.ToDisplayUnits(_fixtures[0].Body.Position) - offset;
                // Facing left, the flame is mirrored, lifted 10 px and rotated by the body alone;
                // for any other facing, the facing angle is added to the rotation.
                if (_direct == Directs.Left)
                {
                    _flame.Position += new Vector2(0, -10);
                    _flame.Rotation = _fixtures[0].Body.Rotation;
                    _flame.MirrorDraw(spriteBatch);
                }
                else
                {
                    _flame.Rotation = Tool.DirectToRadian(_direct) + _fixtures[0].Body.Rotation;
                    _flame.Draw(spriteBatch);
                }
            }
        }


    }

}
