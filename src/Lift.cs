/*
 * A kinematic platform that shuttles along _direct between its start point and a point
 * _sensorRadius pixels away. Update drives it at a constant velocity of one sim unit per second.
 * It uses IsOverRange to detect passing either end, then snaps the body onto that end and
 * reverses. Raising Trigger runs OnTrigger, which toggles between moving and stopped. Collide
 * accepts or rejects a contact based on its normal and contact point.
 */
using Microsoft.Xna.Framework;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics;
using FarseerPhysics.Common;

namespace Zalvavo
{
	public class Lift : GameObstacle
	{
		private const int LENGTH = 1500;
		private const float OFFSET = 20f;
		private Vector2 _orginPosition;
		private Vector2 _finalPosition;
		private Category _transportCat;
		private bool _isMoving = true;
		private bool _isRight = true;
		private float _speed = 5.0f;
		public override event Obstacle.TriggerEvent Trigger;
		public Lift (Directs direct) : base (direct)
		{
			_life = 99999f;
			Trigger += OnTrigger;
			_breakEnable = false;
		}

		protected override void SetAnimation ()
		{
			base.SetAnimation();
			_animation.FrameTime = 34f;
			_animation.IsLoop = false;
			_animation.Texture = Art.Lift;
			_animation.SetRectangle(1,1);
			_animation.Origin = _animation.FrameRectangle[0].Center();
		}
		public override void CreateBody (World world)
		{
			// The box is 10 pixels narrower and OFFSET pixels shorter than the scaled frame.
			_body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X - 10) , ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y - OFFSET), 1.5f, BodyType.Kinematic);
			_body.Position = ConvertUnits.ToSimUnits(_animation.Position);
			_body.UserData = this;
			_body.BodyType = BodyType.Kinematic;
			_body.IgnoreGravity = true;
			_body.CollidesWith = Category.All;
			_body.CollisionCategories = Category.Cat5;
			_body.Friction = 0.2f;
			_body.Mass = 1f;
			_body.FixedRotation = true;
			_orginPosition = ConvertUnits.ToSimUnits( _animation.Position);
			// A radius of OFFSET or less leaves both points equal, and Update then never sets a
			// velocity.
			if (_sensorRadius > OFFSET) {
				_finalPosition = _orginPosition + ConvertUnits.ToSimUnits(_sensorRadius * Tool.DirectToUnitVector (_direct)) ;
			} else {
				_finalPosition = _orginPosition;
			}
		}
		/// <summary>
		/// The local normal is negated when f1 is fixture B, so it is taken relative to f1. The
		/// contact is kept only when the body's center has a larger Y than the first world contact
		/// point and that normal has negative Y; otherwise false is returned.
		/// </summary>
		public virtual bool Collide(Fixture f1, Fixture f2, Contact contact)
		{
			FixedArray2<Vector2> _normal;
			var worldcenter = Vector2.Zero;
			contact.GetWorldManifold(out worldcenter, out _normal);
			Vector2 _collsionDirection;
			if (contact.FixtureA == f1)
			{
				_collsionDirection = contact.Manifold.LocalNormal;
			}
			else
			{
				_collsionDirection = -contact.Manifold.LocalNormal;
			}
			if (_body.WorldCenter.Y > _normal[0].Y &&  _collsionDirection.Y < 0f)
			{
				return true;
			}
			return false;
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
			_isMoving = !_isMoving;
		}
		/// <summary>
		/// Returns true when the body lies beyond both end points on the axis of motion; with X
		/// ends 2 and 4, X 4.1 is out of range but X 3 is not.
		/// </summary>
		private bool IsOverRange()
		{
			var _bodyPosition = _body.Position;
			if (_direct == Directs.Right || _direct == Directs.Left) {
				if (_bodyPosition.X > _finalPosition.X && _bodyPosition.X > _orginPosition.X
					|| _bodyPosition.X < _finalPosition.X && _bodyPosition.X < _orginPosition.X) {
					return true;
				}
			} else {
				if (_bodyPosition.Y > _finalPosition.Y && _bodyPosition.Y > _orginPosition.Y
					|| _bodyPosition.Y < _finalPosition.Y && _bodyPosition.Y < _orginPosition.Y) {
					return true;
				}
			}
			return false;
		}
		public override void Update (GameTime gameTime)
		{
			base.Update (gameTime);
			if (_isMoving) {
				if (_finalPosition != _orginPosition) {
					// _isRight means heading toward _finalPosition, whatever the actual screen
					// direction.
					if (_isRight) {
						if (!IsOverRange ()) {
							_body.LinearVelocity = Tool.DirectToUnitVector (_direct) * 1f;
						} else {
							_isRight = !_isRight;
							// Placing the body exactly on the end point puts it back inside the
							// range, so the next check does not flip it again.
							_body.Position = _finalPosition;//沿速度方向座標轉換；位置會移動將無法通過
							_body.LinearVelocity = -Tool.DirectToUnitVector (_direct) * 1f;
						}

					} else {
						if (!IsOverRange ()) {
							_body.LinearVelocity = -Tool.DirectToUnitVector (_direct) * 1f;        

						} else {
							_isRight = !_isRight;
							_body.Position = _orginPosition;
							_body.LinearVelocity = Tool.DirectToUnitVector (_direct) * 1f;
						}
					}
				}
			} else {
				_body.LinearVelocity = Vector2.Zero;
			}
		}
	}
}
