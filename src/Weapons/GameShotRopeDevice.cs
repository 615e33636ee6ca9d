/*
 * Fires a grappling hook that stays locked to the gun by a revolute joint until it is shot, and
 * rebuilds the hook whenever it dies. CreateFixtureFromTexture builds the gun's fixture and then
 * calls CreateHook, which spawns a RopeHook at the muzzle and pins it with a joint of zero angular
 * range. Act either releases a caught hook or, when the energy handler accepts a cost of 20,
 * removes the joint and sends the hook out. ToolUpdate replaces any hook that reaches Dead or
 * FarToDead, while Decompose and Dispose kill the current hook and drop it.
 */
using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;
namespace Zalvavo.Weapons
{
    /// <summary>
    /// This is the hook weapon that shoot the grappling hook at the enemy.
    /// </summary>
    public class GameShotRopeDevice : GameWeapon
    {
        /// <summary>
        /// Act fires only when a subscriber is attached and returns true for the requested cost;
        /// with no subscriber the hook never fires.
        /// </summary>
        public override event CostEnergy CostEnergyHandler;
        private Vector2 BULLET_OFFSET = new Vector2(35f, 7f);

        /// <summary>
        /// Holds the unfired hook to the gun; it is removed on firing and a new one is made with
        /// each new hook.
        /// </summary>
        private RevoluteJoint _joint;

        private RopeHook _hook;

        public GameShotRopeDevice(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager)
            : base(world, direct, bulletManager, explosionManager)
        {
            _strength = 200f;
            SkillButtonType = SkillButtonType.ShotRope;
            _skillButtonTrggerType = SkillButtonTriggerType.DirectDrag;
            _aniOffset = new Vector2(20f, 0f);
        }

        public override void Initialization()
        {
            _animation
                = new Clip("ShotRopeDevice", Art.Game_ShotRopeDevice, 4, 3, new Vector2(1f, 1f), 30, 0, 3, WrapModel.Once);
            _animation.Pause();
            base.Initialization();
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        { 
            _offset = offset;
            //body before anti-rotation.
            float w = _animation.FrameRectangle[0].Width - 25;
            float h = _animation.FrameRectangle[0].Height;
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
                fixture.CollisionCategories = Category.Cat1;
                fixture.CollidesWith = Category.All & (~Category.Cat1);
                fixture.UserData = this;
            }
            // Runs after the fixture list exists, because CreateHook reads the first fixture's
            // body.
            CreateHook();
        }

        /// <summary>
        /// Create hook and joint between hook and gun.
        /// </summary>
        private void CreateHook()
        {
            _hook = new RopeHook(Art.Hook, _attackValue);
            // GetMuzzlePosition returns simulation units, hence the conversion to display units
            // for the hook.
            _hook.SetPosAndSpeed(ConvertUnits.ToDisplayUnits(GetMuzzlePosition()), Vector2.Zero);
            _hook.SetShotRopeDevice(this);
            for (int i = 0; i < _buffList.Count; i++)
            {
                _hook.AddBuff(BuffFactory.ProduceGameBuff(_buffList[i]));
            }
            _bulletManager.CreateBullet(_hook, _fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct));
            _joint = new RevoluteJoint(_fixtures[0].Body, _hook.Body, GetMuzzlePosition(), true);
            // Upper and lower limits of 0 lock the hook's angle to the gun; the joint has a break
            // threshold of 10000.
            _joint.LimitEnabled = true;
            _joint.UpperLimit = 0f;
            _joint.LowerLimit = 0f;
            _joint.Breakpoint = 10000f;
            _world.AddJoint(_joint);
        }

        public Vector2 GetMuzzlePosition()
        {
            // Once destroyed, the hook's body position is returned instead of a point computed
            // from the gun's body.
            if (_state != ToolState.Destroyed)
            {
                Vector2 v = (_offset - BULLET_OFFSET.Rotate(Tool.DirectToDegree(_direct))).Rotate(MathHelper.ToDegrees(_fixtures[0].Body.Rotation));
                // The offset is computed in display units and converted before subtracting, so the
                // result is in simulation units.
                return _fixtures[0].Body.Position - ConvertUnits.ToSimUnits(v);
            }
            else
            {
                return _hook.Body.Position;
            }
        }

        public override void Act(Directs direct)
        {
            // A drag in another direction only releases a caught hook and never fires.
            if (direct != _direct)
            {
                if (_hook.IsCatch)
                {
                    _hook.BulletState = BulletState.Dead;
                }
            }
            else
            {
                if (direct == _direct && _hook != null)
                {
                    if (_hook.IsCatch)
                    {
                        _hook.BulletState = BulletState.Dead;
                    }
                    else if (!_hook.IsShoted && CostEnergyHandler != null && CostEnergyHandler(20))
                    {
                        // Reached only for a hook that is neither caught nor already shot, after
                        // the handler accepted a cost of 20; removing the joint lets the hook
                        // leave the gun.
                        _animation.Start();
                        _world.RemoveJoint(_joint);
                        Vector2 dir = new Vector2((float)Math.Cos(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)),
                                                                     (float)Math.Sin(_fixtures[0].Body.Rotation + Tool.DirectToRadian(_direct)));
                        _hook.ShotRope(dir);
                    }
                }
            }
        }

        protected override void Decompose()
        {
            base.Decompose();
            if (_hook != null)
            {
                // Marks the hook Dead and drops the reference so this tool no longer acts on it.
                _hook.BulletState = BulletState.Dead;
                _hook = null;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_hook != null)
            {
                _hook.BulletState = BulletState.Dead;
                _hook = null;
            }
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
            // FarToDead also triggers replacement; CreateHook spawns a fresh hook and rejoins it,
            // and the clip reset readies the firing animation.
            if (_hook.BulletState == BulletState.Dead || _hook.BulletState == BulletState.FarToDead)
            {
                _animation.Reset();
                CreateHook();
            }
        }

        /// <summary>
        /// The tool state has no effect on this weapon.
        /// </summary>
        protected override void UpdateEfficacyForState()
        {
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }
    }
}
