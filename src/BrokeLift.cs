/*
 * An obstacle that breaks once touched. CreateSensor stores the world and builds a kinematic body
 * whose collision handler waits for a fixture in category Cat1. That first hit raises Trigger,
 * which also runs this class's OnTrigger. It then marks the obstacle triggered and plays a paused
 * three-frame, non-looping animation. Update watches that animation and sets the state to Break
 * once it has ended.
 */
using Microsoft.Xna.Framework;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
	public class BrokeLift : GameObstacle
	{
		private const int LENGTH = 1500;
		private const float OFFSET = 20f;
		private Vector2 _orginPosition;
		private Vector2 _finalPosition;
		public override event Obstacle.TriggerEvent Trigger;
		public BrokeLift (Directs direct) : base (direct)
		{
			_life = 99999f;
			// Subscribing OnTrigger here means every raise of Trigger also starts the animation.
			Trigger += OnTrigger;
			_breakEnable = false;
		}
		protected override void SetAnimation ()
		{
			base.SetAnimation();
			_animation.FrameTime = 300f;
			_animation.IsLoop = false;
			_animation.Texture = Art.BrokeLift;
			_animation.SetRectangle(3,1);
			_animation.Origin = _animation.FrameRectangle[0].Center();
			// Paused so the obstacle shows its first frame until a collision starts it.
			_animation.Pause ();
		}
		public override void CreateBody (World world)
		{
			_body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X) , ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y), 1.5f, BodyType.Kinematic);
			_body.Position = ConvertUnits.ToSimUnits(_animation.Position);
			_body.UserData = this;
			_body.IsBullet = true;
			_body.BodyType = BodyType.Kinematic;
			_body.IgnoreGravity = true;
			_body.CollidesWith = Category.All;
			_body.CollisionCategories = Category.Cat5;
			_body.OnCollision += Collide;
			_body.Friction = 0.4f;
			_body.Mass = 10f;
			_body.FixedRotation = true;
			_orginPosition = ConvertUnits.ToSimUnits( _animation.Position);
			// The end point moves only when the radius exceeds 5 pixels; a radius of 100 adds 100
			// pixels along the unit vector of _direct, converted to sim units.
			if (_sensorRadius > 5f) {
				_finalPosition = _orginPosition + ConvertUnits.ToSimUnits(_sensorRadius * Tool.DirectToUnitVector (_direct)) ;
			} else {
				_finalPosition = _orginPosition;
			}
		}


		public virtual bool Collide(Fixture f1, Fixture f2, Contact contact)
		{
			// The test uses equality, so a fixture whose categories include Cat1 plus other
			// categories does not count.
			if (f2.CollisionCategories == Category.Cat1)
			{
				if (Trigger != null)
				{
					Trigger();
				}
				_isTrigger = true;
				_animation.Start ();
				// Unhooking after the first hit keeps the trigger from firing again; returning
				// true in every case leaves the contact active.
				_body.OnCollision -= Collide;
			}
			return true;
		}
		public override void CreateSensor (World world)
		{
			_world = world;
			CreateBody(world);
		}
		public override void SetPosition (Vector2 position)
		{
			base.SetPosition (position);
		}

		public override void OnTrigger ()
		{
			base.OnTrigger ();
			_animation.Start ();
		}
		public override void Update (Microsoft.Xna.Framework.GameTime gameTime)
		{
			base.Update (gameTime);
			if (_animation.End) {
					_state = ObstacleState.Break;
				}

		}
	}
}
