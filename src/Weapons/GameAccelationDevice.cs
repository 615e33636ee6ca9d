/*
 * Gives a part a hold-to-boost thruster. While the skill is held, each Act call pays energy
 * through the cost handlers and marks the frame as touched, and ToolUpdate turns that mark into
 * impulses on the shared body. Act must run every frame before ToolUpdate, because ToolUpdate
 * clears the mark and stops the boost on any frame with no Act.
 */
namespace Zalvavo.Weapons
{
	using Microsoft.Xna.Framework;
	using FarseerPhysics.Dynamics;

	public class GameAccelationDevice : GameTool
	{
		bool _istouched;

		bool _isAccelated;

		float accelateSpeed = 0.7f;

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

		public GameAccelationDevice(World world, Directs direct, ExplosionManager explosionManager)
			: base(world, direct, explosionManager)
		{
			this._skillButtonType = SkillButtonType.Acceleration;
			this._skillButtonTrggerType = SkillButtonTriggerType.Hold;
		}

		public override void Initialization()
		{
			this._animation =
				new Clip("Accelation", Art.Game_AccelationDevice, 3, 3, new Vector2(1, 1), 60, 0, 2, WrapModel.Once);
			this._animation.Pause();
			base.Initialization();
		}

		public override void CreateFixtureFromTexture(Body body, Vector2 offset)
		{
			base.CreateFixtureFromTexture(body, offset);
		}

		public override void Act(Directs direct)
		{
			if (this._direct == direct || direct == Directs.All)
			{
				if (cost != null)
				{
					// Each call asks for 1 energy. When the handlers refuse, the clip resets and
					// the boost stops at once instead of waiting for the next update.
					if (cost(1))
					{
						if (!_isAccelated)
						{
							this._animation.Start();
							// Jumps the clip to frame 2, which is one of the frames ToolUpdate
							// answers with an impulse.
							this._animation.FrameIndex = 2;
							_isAccelated = true;
						}
					}
					else
					{
						this._animation.Reset();
						_isAccelated = false;
					}
					_istouched = true;
				}
			}
		}

		public override void ToolUpdate(GameTime gameTime)
		{
			base.ToolUpdate(gameTime);
			if (!_istouched)
			{
				this._animation.Reset();
				_isAccelated = false;
			}
			_istouched = false;

			if (_isAccelated)
			{
				// Frames 1 and 2 of each group of three push and frame 0 does not. The impulse is
				// the mount direction, turned by the body angle, times 0.7 times the core's mass,
				// and it is halved on frame 1. For example, mass 10 gives 3.5 and then 7.
				if (this._animation.FrameIndex % 3 == 1)
				{
					GameCore a = ((GameCore)this._fixtures[0].Body.UserData);
					this._fixtures[0].Body.ApplyLinearImpulse((Tool.DirectToUnitVector(this._direct)).Rotate(MathHelper.ToDegrees(this._fixtures[0].Body.Rotation)) * accelateSpeed * a.Mass * 0.5f);
					// Clears any spin after each push, so the boost only moves the body in a line.
					this._fixtures[0].Body.AngularVelocity = 0;
				}
				else if (this._animation.FrameIndex % 3 == 2)
				{
					GameCore a = ((GameCore)this._fixtures[0].Body.UserData);
					this._fixtures[0].Body.ApplyLinearImpulse(
				                 (Tool.DirectToUnitVector(this._direct)).Rotate(MathHelper.ToDegrees(this._fixtures[0].Body.Rotation))
				                 * accelateSpeed * a.Mass * 1);
					this._fixtures[0].Body.AngularVelocity = 0;
				}
			}
		}

		public override void Draw(spriteBatchInterface spriteBatch)
		{
			base.Draw(spriteBatch);
			this._animation.Draw(spriteBatch);
		}
	}
}
