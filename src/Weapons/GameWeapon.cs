/*
 * Serves as the base for weapon parts and keeps the bullet manager that subclasses use to spawn
 * bullets.
 */
namespace Zalvavo.Weapons
{
	using Microsoft.Xna.Framework;
	using FarseerPhysics.Dynamics;

	public class GameWeapon : GameTool
	{

		protected BulletManager _bulletManager;

		public GameWeapon(World world, Directs direct, BulletManager bulletManager, ExplosionManager explosionManager)
			: base(world, direct, explosionManager)
		{
			this._bulletManager = bulletManager;
		}

		public override void Initialization()
		{
			base.Initialization();
		}

		public override void CreateFixtureFromTexture(Body body, Vector2 offset)
		{
			base.CreateFixtureFromTexture(body, offset);
		}

		public override void ToolUpdate(GameTime gameTime)
		{	
			base.ToolUpdate(gameTime);
		}

		/// <summary>
		/// Empty by default, so state changes alter nothing unless a subclass overrides this.
		/// </summary>
		protected override void UpdateEfficacyForState()
		{
		}

	}
}
