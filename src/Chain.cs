/*
 * A dynamic, single-frame block that damage cannot break and that has zero injury and score.
 * CreateBody builds its body from the first frame's size at the animation's position and rotation.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics;
using FarseerPhysics.Dynamics;

namespace Zalvavo
{
	public class Chain : GameObstacle
	{
		private const float MAXLIFE = 150f;

		public Chain (Directs direct) : base (direct)
		{
			BreakEnable = false;
			_life = MAXLIFE;
			_injury = 0;
			_score = 0;
		}

		protected override void SetAnimation ()
		{
			base.SetAnimation ();
			_animation.Texture = Art.Chain;
			_animation.SetRectangle (1,1);
			_animation.Origin = _animation.FrameRectangle [0].Center ();
		}
		public  override void CreateBody (FarseerPhysics.Dynamics.World world)
		{
			_body = FarseerPhysics.Factories.BodyFactory.CreateRectangle(_world, ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width), ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height), 0.1f, this);
			_body.UserData = this;
			_body.IsBullet = true;
			// Being in Cat5 while excluding Cat2 and Cat5 keeps chains from colliding with each
			// other or with other Cat5 obstacles.
			_body.CollidesWith = Category.All & ~(Category.Cat2 | Category.Cat5);
			_body.CollisionCategories = Category.Cat5;
			_body.Friction = 0f;
			_body.BodyType = FarseerPhysics.Dynamics.BodyType.Dynamic;
			_body.Position = ConvertUnits.ToSimUnits(_animation.Position);
			_body.Rotation = _animation.Rotation;
		}
		public override void Dispose ()
		{
			// Only the physics body is released here.
			_body.Dispose ();
		}
	}
}
