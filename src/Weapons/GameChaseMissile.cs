/*
 * Mounts a homing missile on a part and fires it on a timer. ToolUpdate counts _timer down by the
 * elapsed milliseconds. Once the timer falls below half of _launchtime with no missile mounted,
 * CreateChaseMissile spawns one through the bullet manager and pins it with a revolute joint. When
 * the timer drops below zero, it is reset and Act launches the mounted missile. _chaseMissile is
 * the only link to the mounted missile, and it is cleared on launch, decompose and dispose.
 */
namespace Zalvavo.Weapons
{
	using System;
	using Microsoft.Xna.Framework;
	using FarseerPhysics.Factories;
	using FarseerPhysics.Common;
	using FarseerPhysics.Dynamics;
	using FarseerPhysics.Dynamics.Joints;
	using FarseerPhysics;
	using System.Collections.Generic;

	public class GameChaseMissile : GameWeapon
	{
		private ChaseBullet _chaseMissile;

		private Vector2 BULLET_OFFSET = new Vector2(1, 20);

		private RevoluteJoint _joint;

		/// <summary>
		/// Milliseconds left until the next launch. It starts at 3000 whatever the state.
		/// </summary>
		private int _timer = 3000;
		/// <summary>
		/// Launch period, set by UpdateEfficacyForState to 3000, 5000 or 7000 ms for Normal,
		/// Passive and Weak.
		/// </summary>
		private int _launchtime = 3000;

		public GameChaseMissile(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager)
			: base(world, direct, bulletManager, explosionManager)
		{
		}

		public override void Initialization()
		{	
			this._animation =
				new Clip("ChaseMissile", Art.Game_ChaseMissile, 6, 3, new Vector2(1, 1), 2, 0, 0, WrapModel.Once);
			this._animation.Pause();
			base.Initialization();
		}

		public override void CreateFixtureFromTexture(Body body, Vector2 offset)
		{
			this._offset = offset;
			float width = this._animation.FrameRectangle[0].Width - 15;
			float height = this._animation.FrameRectangle[0].Height;
			Vector2 temp = new Vector2(width, height);
			// The frame size is turned by the clip rotation before the box fixture is built,
			// centred at the mount offset in physics units.
			temp = temp.Rotate(MathHelper.ToDegrees(this._animation.Rotation));
			width = temp.X;
			height = temp.Y;
			this._fixtures = new List<Fixture> ();
			_fixtures.Add( FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(width) * this._animation.Scale.X, ConvertUnits.ToSimUnits(height) * this._animation.Scale.Y, 0.1f, -ConvertUnits.ToSimUnits(offset), body, null));
			foreach (var fixture in this._fixtures)
			{
				fixture.CollidesWith = (Category)(Int32.MaxValue - 1);
				fixture.CollisionCategories = Category.Cat1;
				fixture.UserData = this;
			}
		}

		protected override void Decompose()
		{
			base.Decompose();
			if (_chaseMissile != null)
			{
				_chaseMissile.BulletState = BulletState.Dead;
				_chaseMissile = null;
			}
		}

		public override void Dispose()
		{
			base.Dispose();	
			if (_chaseMissile != null)
			{
				_chaseMissile.BulletState = BulletState.Dead;
				_chaseMissile = null;
			}
		}

		public override void Act(Directs direct)
		{

			// Fires only a live mounted missile, and not while overheated. A skipped shot leaves
			// the missile mounted and still jointed until a later timer run.
			if(!_isOverHeat && _chaseMissile != null && _chaseMissile.BulletState != BulletState.Dead)
			{
				Art.Game_ChaseMissileSound.Play();
				// The launch direction is the body angle plus the mount direction minus 35
				// degrees, the same angle at which the missile is held while mounted.
				Vector2 v = new Vector2(
				                       (float)Math.Cos(this._fixtures[0].Body.Rotation + Tool.DirectToRadian(this._direct) - MathHelper.ToRadians(35)), 
				                       (float)Math.Sin(this._fixtures[0].Body.Rotation + Tool.DirectToRadian(this._direct) - MathHelper.ToRadians(35)));
				this._chaseMissile.Body.Rotation = this._fixtures[0].Body.Rotation 
					+ Tool.DirectToRadian(this._direct) - MathHelper.ToRadians(35);

				// Velocity is zeroed and the joint removed before Launch, so the missile leaves
				// from rest and free of the part.
				this._chaseMissile.Body.LinearVelocity = Vector2.Zero;
				this._world.RemoveJoint(this._joint);
				this._chaseMissile.Launch(v);
				// Dropping the reference lets ToolUpdate build the next missile once the timer
				// passes half the period.
				this._chaseMissile = null;					
				this._animation.Start();
			}
		}

		private void CreateChaseMissile()
		{
			// BULLET_OFFSET is turned by the mount direction, subtracted from the part's own
			// offset and turned by the body angle. The result is then subtracted from the body's
			// display position to place the missile.
			Vector2 offset = BULLET_OFFSET.Rotate(Tool.DirectToDegree(this._direct));
			offset = (this._offset - offset).Rotate(MathHelper.ToDegrees(this._fixtures[0].Body.Rotation));
			Vector2 pos = ConvertUnits.ToDisplayUnits(this._fixtures[0].Body.Position) - offset;
			this._chaseMissile = new ChaseBullet(Art.ChaseMissile, this._attackValue, 12);
			this._chaseMissile.SetPosAndSpeed(pos, Vector2.Zero);
			this._chaseMissile.Animation.IsLoop = false;
			this._chaseMissile.Animation.Pause();
			this._bulletManager.CreateBullet(this._chaseMissile
			                                , this._fixtures[0].Body.Rotation + Tool.DirectToRadian(this._direct) - MathHelper.ToRadians(35));
			// While it rides on the part, the mounted missile is given no categories to collide
			// with and its sensor is closed.
			this._chaseMissile.Body.CollidesWith = Category.None;
			this._chaseMissile.CloseSensor();
			// The joint is anchored at the missile's spawn point in physics units, with a
			// breakpoint of 10000.
			this._joint = new RevoluteJoint(this._fixtures[0].Body, this._chaseMissile.Body, ConvertUnits.ToSimUnits(pos), true);
			this._joint.Breakpoint = 10000;
			_world.AddJoint(this._joint);
		}
		
		public override void ToolUpdate(GameTime gameTime)
		{	
			base.ToolUpdate(gameTime);	
			if(this._chaseMissile != null && this._chaseMissile.BulletState != BulletState.Dead)
			{
				// The mount angle is reapplied every update, since a revolute joint alone lets the
				// missile turn freely.
				this._chaseMissile.Body.Rotation = this._fixtures[0].Body.Rotation 
					+ Tool.DirectToRadian(this._direct) - MathHelper.ToRadians(35);
			}
			// For example, with a 3000 ms period a missile is built once _timer drops below 1500
			// and fired after it goes below 0. The timer then restarts at the current _launchtime.
			if(this._timer < this._launchtime / 2 && this._chaseMissile == null)
			{
				CreateChaseMissile();
			}
			if(_timer < 0)
			{
				_timer = _launchtime;
				this.Act(Directs.None);
			}
			else
			{
				_timer -= gameTime.ElapsedGameTime.Milliseconds;
			}
			// The fire clip resets when it finishes, and it stays reset during overheat.
			if(this._animation.End || this._isOverHeat)
			{
				this._animation.Reset();
			}
		}

		protected override void UpdateEfficacyForState ()
		{
			if(this._state == ToolState.Normal)
			{
				this._launchtime = 3000;
			}
			else if(this._state == ToolState.Passive)
			{
				this._launchtime = 5000;
			}
			else if(this._state == ToolState.Weak)
			{
				this._launchtime = 7000;
			}
		}

		public override void Draw(spriteBatchInterface spriteBatch)
		{
			base.Draw(spriteBatch);
			this._animation.Draw(spriteBatch);
		}
	}
}
