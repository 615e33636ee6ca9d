/*
 * A hook fired from a GameShotRopeDevice, which SetShotRopeDevice must supply before Update or
 * Draw. The body collides with nothing until ShotRope applies the impulse and enables categories
 * 2, 5 and 6. Hitting an enemy subtracts _injury from its life, passes buffs and ends the hook.
 * Hitting category 5 or 6 pins the hook to that body and ties it to the tool's body with a rope
 * joint, which Update then reels in.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Common;
using FarseerPhysics;
using FarseerPhysics.Dynamics.Joints;

using Zalvavo.Weapons;

namespace Zalvavo
{
	public class RopeHook : Bullet
	{
		const int MAXLENGTH = 800;
		protected Vector2 _speed;
		protected float _injury;
		
		GameShotRopeDevice _tool;
		
		bool _isCatch;
		bool _isShoted;
		bool _broken;
		RopeJoint _rope;
		
		public bool IsCatch
		{
			get{return this._isCatch;}
		}
		
		public bool IsShoted
		{
			get{return this._isShoted;}
		}
		
		/// <summary>
		/// Grows by one after each reel-in step, so the rope shortens by 1, 2, 3 pixels and so on,
		/// 6 pixels after three updates.
		/// </summary>
		private float _reduceLength = 1.0f;
		
		public RopeHook(Texture2D texture, float injury)
			: base(texture, injury)
		{
			this._maxDistance = 1000.0f;
		}
		
		public RopeHook (Texture2D texture, float injury, int frameNumber)
			: base(texture, injury, frameNumber)
		{
		}
		
		public override Bullet Copy ()
		{
			RopeHook bullet = new RopeHook(_animation.Texture, _injury, _animation.FrameRectangle.Count);
			return bullet;
		}
		
		public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
		{		
			FixedArray2<Vector2> normal;
			Vector2 normalVec2 = Vector2.Zero;
			contact.GetWorldManifold(out normalVec2, out normal);
			// Removed on the first contact, so a hook hits or latches at most once.
			_body.OnCollision -= BulletOnCollisioin;
			if(f2.CollisionCategories == Category.Cat2)
			{
				Enemy enemy = (Enemy)f2.Body.UserData;
				enemy.Life -= this._injury;
				for(int i = 0; i < this._buffs.Count; i++)
				{
					enemy.AddBuff(Weapons.BuffFactory.ProduceGameBuff(this._buffs[i]));
				}
				this._bulletState = BulletState.Dead;
				this._isCatch = true;
			}
			else if(f2.CollisionCategories == Category.Cat6 || f2.CollisionCategories == Category.Cat5)
			{
				_body.Position += this._body.LinearVelocity * 0.015f;
				RevoluteJoint rec = new RevoluteJoint(_body, f2.Body, normal[0], true);
				rec.Breakpoint = 10000;
				this._world.AddJoint(rec);
				this._body.FixedRotation = true;
				this._rope = new RopeJoint(this._tool.Fixtures[0].Body, this._body, this._tool.GetMuzzlePosition(), this._body.Position, true);
				// The rope starts at the current muzzle-to-hook distance plus 0.01, so it does not
				// snap the bodies together when added.
				this._rope.MaxLength = (this._tool.GetMuzzlePosition() - this._body.Position).Length() + 0.01f;
				// Past a force of 300 the rope breaks, Broke sets _broken and the next Update
				// marks the hook Dead.
				this._rope.Breakpoint = 300;
				this._rope.Enabled = true;
				this._rope.Broke += Broke;
				this._world.AddJoint(this._rope);
				this._isCatch = true;
			}
			return true;
		}
		
		protected override void SetBodyInformation ()
		{
			this.Body.BodyType = BodyType.Dynamic;
			this.Body.UserData = this;
			this.Body.IsBullet = true;
			this.Body.Friction = 0.1f;
			this.Body.Restitution = 0.1f;
			this.Body.FixedRotation = false;
			this.Body.CollisionCategories = Category.Cat3;
			this.Body.CollidesWith = Category.None;
			this.Body.OnCollision += BulletOnCollisioin;
			this.Body.Position = ConvertUnits.ToSimUnits(this._animation.Position);	
			this.Body.Mass = ConvertUnits.ToSimUnits(2);
			this.Body.IgnoreGravity = false;
		}
		
		public void ShotRope(Vector2 speed)
		{
			Body.ApplyLinearImpulse(speed * 0.5f);
			Body.CollidesWith = Category.Cat2 | Category.Cat5 | Category.Cat6;
			this._isShoted = true;
		}
		
		public void SetShotRopeDevice(GameShotRopeDevice tool)
		{
			this._tool = tool;
		}
		
		public override void Dispose()
		{
			base.Dispose ();
		}
		
		public void Broke(Joint j, float f)
		{
			this._broken = true;
		}
		
		public override void Update(GameTime gameTime)
		{
			base.Update (gameTime);
			if(this._tool.State == ToolState.Destroyed || this._broken)
			{
				this._bulletState = BulletState.Dead;
				return ;
			}
			if(this._isCatch)
			{
				// Shortens until the length reaches 75 pixels in simulation units, then holds it
				// there.
				if(this._rope.MaxLength > ConvertUnits.ToSimUnits(75))
				{
					this._rope.MaxLength -= ConvertUnits.ToSimUnits(this._reduceLength);
					this._reduceLength ++;
				}
				else
				{
					this._rope.MaxLength = ConvertUnits.ToSimUnits(75);
				}
			}
			else if(this._isShoted)
			{
				return ;
			}
			else
			{
				// Before firing, _originalPos follows the body's current position on every update.
				this._originalPos = this._body.Position;
			}
		}
		
		public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
		{
			base.Draw (gameTime, spriteBatch);
			// The muzzle-to-hook line shows only while the hook is shot or caught and neither
			// broken, Dead nor FarToDead.
			if(this._isCatch || this._isShoted)
			{
				if(!this._broken && this._bulletState != BulletState.Dead
					&& this._bulletState != BulletState.FarToDead)
				{
					Line line = new Line(ConvertUnits.ToDisplayUnits(this._tool.GetMuzzlePosition()), 
						ConvertUnits.ToDisplayUnits(this._body.Position), 5, Color.Black);
					line.Update();
					line.Draw(spriteBatch);
				}
			}
		}
	}
}
