/*
 * Drives a two-wheeled cart part. The constructor makes both wheels and Initialization prepares
 * them. CreateFixtureFromTexture attaches the cart outline, then mounts the wheels and a stiff
 * distance joint between them. Move pays energy and either steers in the air or adjusts a signed
 * throttle in _acceleration. ToolUpdate works out ground contact from the wheels, lets the
 * throttle decay on frames without Move, and turns the throttle into wheel spin. Act is a jump
 * that needs both wheels intact, ground contact and an upright body.
 */
namespace Zalvavo.Weapons
{
	using System;
	using Microsoft.Xna.Framework;
	using FarseerPhysics.Common;
	using FarseerPhysics.Dynamics;
	using FarseerPhysics.Dynamics.Joints;
	using FarseerPhysics.Factories;
	using FarseerPhysics;

	public class GameCart : GameMobileDevice
	{
		private const float WHEEL_RADIUS = 0.2f;

		/// <summary>
		/// Throttle step factor: Move adds _speed * 0.033 per call. UpdateEfficacyForState replaces
		/// this starting value.
		/// </summary>
		float _speed = 3;

		/// <summary>
		/// Wheel angular speed at full throttle, so an _acceleration of ±1 maps to ±25.
		/// </summary>
		float MAXSPEED = 25;

		private GameWheel _frontWheel;

		private GameWheel _backWheel;

		private DistanceJoint _distanceJoint;

		/// <summary>
		/// Signed throttle kept in [-1, 1]. A positive value drives the wheels with positive
		/// angular velocity.
		/// </summary>
		float _acceleration;

		/// <summary>
		/// Set by Move and cleared at the end of ToolUpdate. When it is false, ToolUpdate lets the
		/// throttle decay.
		/// </summary>
		bool _isMove;

		bool _brake;

		bool _braked;

		CostEnergy cost;

		public override event CostEnergy CostEnergyHandler
		{
			add
			{
				cost += value;
			}
			remove
			{
				cost -= value;
			}
		}

		public GameWheel FrontWheel
		{
			get { return this._frontWheel; }
			set { this._frontWheel = value; }
		}

		public GameWheel BackWheel
		{
			get { return this._backWheel; }
			set { this._backWheel = value; }
		}


		public GameCart(World world, Directs direct, ExplosionManager explosionManager)
			: base(world, direct, explosionManager)
		{
			this._strength = 20;
			this._skillButtonTrggerType = SkillButtonTriggerType.Instantly;
			this._skillButtonType = SkillButtonType.Jump;
			_frontWheel = new GameWheel(this._world, Directs.Left, this._explosionManager);
			_backWheel = new GameWheel(this._world, Directs.Left, this._explosionManager);
		}

		public override void Initialization()
		{
			this._animation =
				new Clip("Cart", Art.Game_Cart, 8, 3, new Vector2(1, 1), 2, 0, 7, WrapModel.Loop);
			this._frontWheel.Initialization();
			this._backWheel.Initialization();
			base.Initialization();
		}

		public override void CreateFixtureFromTexture(Body body, Vector2 offset)
		{
			this._offset = offset;
			float width = this._animation.FrameRectangle[0].Width;
			float height = this._animation.FrameRectangle[0].Height / 2;
			BodyEditorLoader draw = new BodyEditorLoader("Content/ToolBody/ToolBody.json");
			this._fixtures = draw.attachFixture(body, "Cart", 1.5f, this._animation.Rotation, 1f, offset);
			foreach (var fixture in this._fixtures)
			{
				fixture.Friction = 0.5f;
				fixture.Restitution = 0.1f;
				// Int32.MaxValue - 1 leaves out the lowest bit, which is Farseer's Cat1, so this
				// part does not collide with other Cat1 parts.
				fixture.CollidesWith = (Category)(Int32.MaxValue - 1);
				fixture.CollisionCategories = Category.Cat1;
				fixture.UserData = this;
			}


			CreateSpecialBody(body, offset);
		}

		protected override void CreateSpecialBody(Body body, Vector2 offset)
		{
			// These are unit offsets at 30 degrees, about (±0.866, 0.5). The back wheel goes on
			// the +X side and the front wheel on the -X side.
			Vector2 _offset1 = new Vector2((float)Math.Cos(Math.PI / 6), (float)Math.Sin(Math.PI / 6));
			Vector2 _offset2 = new Vector2(-(float)Math.Cos(Math.PI / 6), (float)Math.Sin(Math.PI / 6));
			this._backWheel.CreateWheel(this._world, body, _offset1, this._animation.Rotation, offset, this);
 			this._frontWheel.CreateWheel(this._world, body, _offset2, this._animation.Rotation, offset, this);

			// Zero local anchors tie the two wheel centers together. Frequency 20 with damping
			// ratio 1 gives a stiff spring that does not bounce, and if the joint breaks past 400,
			// both wheels' Broke handlers run.
			this._distanceJoint = new DistanceJoint(this._backWheel.Body, this._frontWheel.Body, Vector2.Zero, Vector2.Zero);
			this._distanceJoint.Frequency = 20;
			this._distanceJoint.DampingRatio = 1;
			this._distanceJoint.Breakpoint = 400;
			this._distanceJoint.Broke += _frontWheel.Broke;
			this._distanceJoint.Broke += _backWheel.Broke;
			this._world.AddJoint(this._distanceJoint);
		}

		protected override void Decompose()
		{
			base.Decompose();
			if (this._distanceJoint != null)
			{
				this._world.RemoveJoint(this._distanceJoint);
				this._distanceJoint = null;
			}
			// A breakpoint of 0 lets the wheel motor joints break on any joint error.
			this._frontWheel.Motor.Breakpoint = 0;
			this._backWheel.Motor.Breakpoint = 0;
		}

		public override void Dispose()
		{
			this._frontWheel.Motor.Breakpoint = 0;
			this._backWheel.Motor.Breakpoint = 0;
			if (this._distanceJoint != null)
			{
				this._world.RemoveJoint(this._distanceJoint);
				this._distanceJoint = null;
			}
			base.Dispose();
		}

		public override void Move(Directs direct)
		{
			// With both wheels lost, the cart can neither drive nor steer. With one wheel left, it
			// still can.
			if (!this._frontWheel.IsNormal() && !this._backWheel.IsNormal())
			{
				return;
			}
			if (cost != null)
			{
				// Energy is paid before every move. If the payment is refused, the throttle is
				// left unchanged and _isMove stays false, so the throttle decays.
				if (cost(-1))
				{
					// The bounds are the mount's reverse-direction angle ±90 degrees.
					// IsDegreeInBound tests the body angle against them.
					float right = Tool.DirectToReverseDirectDegree(this._direct) + 90;
					float left = Tool.DirectToReverseDirectDegree(this._direct) - 90;
					// When the cart is in the air and within the bounds, Move steers instead of
					// driving. It sets horizontal velocity to ±2.5 unless the body already moves
					// faster than 8 either way, keeps the vertical velocity, and returns without
					// touching the throttle.
					if (!this._isGrounded && Tool.IsDegreeInBound(MathHelper.ToDegrees(this._fixtures[0].Body.Rotation), right, left))
					{

						if (this._frontWheel.IsNormal() || this._backWheel.IsNormal())
						{
							if (direct == Directs.Right)
							{
								if (this._fixtures[0].Body.LinearVelocity.X > -8 && this._fixtures[0].Body.LinearVelocity.X < 8)
								{
									this._fixtures[0].Body.LinearVelocity = new Vector2(2.5f, this._fixtures[0].Body.LinearVelocity.Y);
								}
							}
							else if (direct == Directs.Left)
							{
								if (this._fixtures[0].Body.LinearVelocity.X > -8 && this._fixtures[0].Body.LinearVelocity.X < 8)
								{
									this._fixtures[0].Body.LinearVelocity = new Vector2(-2.5f, this._fixtures[0].Body.LinearVelocity.Y);
								}
							}
							return;
						}
					}

					if (direct == Directs.Right)
					{
						// Reversing direction first zeroes the throttle, so switching direction
						// spends one call at standstill.
						if (this._acceleration < 0)
						{
							this._acceleration = 0;
						}
						else
						{
							// Each call adds _speed * 0.033, capped at 1. With _speed 1.4 the step
							// is 0.0462, so full throttle takes 22 calls from zero.
							this._acceleration = Math.Min(this._acceleration + (float)(_speed * 0.033f), 1);
						}
					}
					else if (direct == Directs.Left)
					{
						if (this._acceleration > 0)
						{
							this._acceleration = 0;
						}
						else
						{
							this._acceleration = Math.Max(this._acceleration - (float)(_speed * 0.033f), -1);
						}
					}

					this._isMove = true;
				}
			}
		}

		public override void Act(Directs direct)
		{
			if (cost != null)
			{
				if (cost(3))
				{
					float right = Tool.DirectToReverseDirectDegree(this._direct) + 90;
					float left = Tool.DirectToReverseDirectDegree(this._direct) - 90;
					// The 3 energy is asked for first. The jump then needs ground contact, an
					// unbroken cart, both wheels normal and the body within the same bounds Move
					// uses.
					if (this._isGrounded && !this._broken && this._frontWheel.IsNormal() && this._backWheel.IsNormal() && Tool.IsDegreeInBound(MathHelper.ToDegrees(this._fixtures[0].Body.Rotation), right, left))
					{
						base.Act(direct);
						GameCore gameCore = ((GameCore)this._fixtures[0].Body.UserData);
						// GameCore.ToolUpdate clears IsJumpIng on every update, so several parts
						// on one core give at most one jump impulse per update.
						if (!gameCore.IsJumpIng)
						{
							// The impulse points along -Y and is scaled by core mass, 4 and
							// _speed. For example, mass 10 with _speed 1.4 gives 56.
							this._fixtures[0].Body.ApplyLinearImpulse(-Vector2.UnitY * gameCore.Mass * 4 * _speed);
							this._fixtures[0].Body.AngularVelocity = 0;
							gameCore.IsJumpIng = true;
						}
					}
				}
			}
		}

		public override void ToolUpdate(GameTime gameTime)
		{
			// Once any wheel is lost, the wheel spring is removed and the cart counts as grounded.
			// The block below overrides this from a remaining wheel unless the part or robot is
			// under attack.
			if (!this._frontWheel.IsNormal() || !this._backWheel.IsNormal())
			{
				if (_distanceJoint != null)
				{
					this._world.RemoveJoint(this._distanceJoint);
					this._distanceJoint = null;
				}
				this._isGrounded = true;
			}

			// While attacked, the grounded flag is left as it is. Otherwise any normal wheel
			// touching the ground makes the cart grounded.
			if (!this._beAttacked && !_robotBeAttacked)
			{
				if (this._frontWheel.IsNormal() && this._backWheel.IsNormal())
				{
					if (!this._frontWheel.IsGrounded && !this._backWheel.IsGrounded)
					{
						this._isGrounded = false;
					}
					else
					{
						this._isGrounded = true;
					}
				}
				else if (this._frontWheel.IsNormal())
				{
					if (!this._frontWheel.IsGrounded)
					{
						this._isGrounded = false;
					}
					else
					{
						this._isGrounded = true;
					}
				}
				else if (this._backWheel.IsNormal())
				{
					if (!this._backWheel.IsGrounded)
					{
						this._isGrounded = false;
					}
					else
					{
						this._isGrounded = true;
					}
				}
			}
			
			// With no Move this frame, the throttle shrinks by 0.099 toward zero and snaps to 0
			// inside ±0.07. For example, 0.3 goes to 0.201, then 0.102, then 0.003, then 0.
			if (!_isMove)
			{
				if (_acceleration > -0.07 && _acceleration < 0.07)
				{
					_acceleration = 0;
				}

				if (_acceleration != 0)
				{
					_acceleration -= Math.Sign(_acceleration) * 0.099f;
				}
			}

			// A negative throttle sets each intact wheel to _acceleration * 25, so -0.5 gives
			// -12.5. A wheel already spinning faster than -25 is left alone.
			if (_acceleration < -0.07)
			{
				if (this._frontWheel.Body.AngularVelocity >= -MAXSPEED && this._frontWheel.Body.AngularVelocity < 0 || this._frontWheel.Body.AngularVelocity >= 0)
				{
					if (!this._frontWheel.Broken)
					{
						this._frontWheel.Body.AngularVelocity = _acceleration * MAXSPEED;
					}
				}
				if ((this._backWheel.Body.AngularVelocity >= -MAXSPEED && this._backWheel.Body.AngularVelocity < 0 || this._backWheel.Body.AngularVelocity >= 0) && !this._backWheel.Broken)
				{
					this._backWheel.Body.AngularVelocity = _acceleration * MAXSPEED;
				}
			}
			else if (_acceleration > 0.07)
			{
				// The positive case mirrors this: a wheel already above 25 keeps its speed.
				if (this._frontWheel.Body.AngularVelocity <= MAXSPEED && this._frontWheel.Body.AngularVelocity >= 0 || this._frontWheel.Body.AngularVelocity <= 0)
				{
					if (!this._frontWheel.Broken)
					{
						this._frontWheel.Body.AngularVelocity = _acceleration * MAXSPEED;
					}
				}
				if ((this._backWheel.Body.AngularVelocity <= MAXSPEED && this._backWheel.Body.AngularVelocity >= 0 || this._backWheel.Body.AngularVelocity <= 0) && !this._backWheel.Broken)
				{
					this._backWheel.Body.AngularVelocity = _acceleration * MAXSPEED;
				}
			}
			else
			{
				// In the dead band, wheels turning between -5 and 6.25 (MAXSPEED times -0.2 and
				// 0.25) are stopped, while faster wheels keep spinning.
				if (this._frontWheel.Body.AngularVelocity <= MAXSPEED * 0.25f && this._frontWheel.Body.AngularVelocity >= MAXSPEED * -0.2f && !this._frontWheel.Broken)
				{
					this._frontWheel.Body.AngularVelocity = 0;
				}
				if (this._backWheel.Body.AngularVelocity <= MAXSPEED * 0.25f && this._backWheel.Body.AngularVelocity >= MAXSPEED * -0.2f && !this._backWheel.Broken)
				{
					this._backWheel.Body.AngularVelocity = 0;
				}
			}
			this._isMove = false;
			base.ToolUpdate(gameTime);
		}

		public override void Draw(spriteBatchInterface spriteBatch)
		{
			base.Draw(spriteBatch);
			this._animation.Draw(spriteBatch);
		}

		protected override void UpdateEfficacyForState ()
		{
			// Each listed state sets _speed to 1.4. Any other state keeps the current value, which
			// starts at 3.
			if(this._state == ToolState.Normal)
			{
				this._speed = 1.4f;
			}
			else if(this._state == ToolState.Passive)
			{
				this._speed = 1.4f;
			}
			else if(this._state == ToolState.Weak)
			{
				this._speed = 1.4f;
			}
		}
	}
}
