/*
 * Defines a plain structural part with 100 life and no behaviour of its own beyond the base tool.
 */
namespace Zalvavo.Weapons
{
	using System;
	using Microsoft.Xna.Framework;
	using FarseerPhysics.Dynamics;
	using FarseerPhysics;
	using FarseerPhysics.Factories;

	public class GameCross : GameTool
	{
		private const float MAXLIFE = 100;

		public GameCross(World world, Directs direct, ExplosionManager explosionManager)
			: base(world, direct, explosionManager)
		{
			this._animation.Scale = new Vector2(1, 1);
			this._life = MAXLIFE;
			this._maxLife = MAXLIFE;
		}

		public override void Initialization()
		{
			base.Initialization();
		}

		public override void CreateFixtureFromTexture(Body body, Vector2 offset)
		{
			base.CreateFixtureFromTexture(body, offset);
			// Gives each fixture the base created friction 0.5 and restitution 0.1, and stores
			// this part as its UserData.
			foreach (var fixture in this._fixtures)
			{

				fixture.Friction = 0.5f;
				fixture.Restitution = 0.1f;
				fixture.CollidesWith = (Category)(18 + 96);
				fixture.CollidesWith = (Category)(Int32.MaxValue - 1);
				fixture.UserData = this;
			}
		}

		public override void ToolUpdate(GameTime gameTime)
		{
			base.ToolUpdate(gameTime);
		}
	}
}
