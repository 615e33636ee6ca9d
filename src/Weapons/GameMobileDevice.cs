/*
 * Serves as the base for parts that move the assembly. It marks itself as a mobile device, holds
 * the grounded flag that subclasses keep up to date, and leaves Move and CreateSpecialBody as
 * empty hooks.
 */
namespace Zalvavo.Weapons
{
	using Microsoft.Xna.Framework;
	using FarseerPhysics.Dynamics;

	public abstract class GameMobileDevice : GameTool
	{
		protected bool _isGrounded;

		public bool IsGrounded
		{
			get { return this._isGrounded; }
			set { this._isGrounded = value; }
		}

		public GameMobileDevice(World world, Directs direct, ExplosionManager explosionManager)
			: base(world, direct, explosionManager)
		{
			this.IsMobileDevice = true;
		}

		public override void Initialization()
		{
			base.Initialization();
		}

		public override void CreateFixtureFromTexture(Body body, Vector2 offset)
		{
			base.CreateFixtureFromTexture(body, offset);
		}

		protected virtual void CreateSpecialBody(Body body, Vector2 offset)
		{

		}

		public virtual void Move(Directs direct)
		{

		}

		public override void Act(Directs direct)
		{
			// Only plays the jump sound; subclasses call base.Act to get it.
			Art.JumpSound.Play();
		}

		public override void ToolUpdate(GameTime gameTime)
		{
			base.ToolUpdate(gameTime);
		}
	}
}
