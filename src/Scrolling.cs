/*
 * A kinematic platform that moves along _direct between its start and a point _sensorRadius pixels
 * away. Update sets a velocity of one sim unit per second toward the current end. On passing that
 * end, it snaps the body onto it and reverses. Raising Trigger runs OnTrigger, which switches
 * motion on. SetAnimation also builds a separate single-frame animation object from the lift
 * texture.
 */
using Microsoft.Xna.Framework;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
	public class Scrolling : GameObstacle
	{
		private const int LENGTH = 1500;
		private const float OFFSET = 20f;
		private Vector2 _orginPosition;
		private Vector2 _finalPosition;
		private Category _transportCat;
		private bool _isMoving = true;
		private bool _isRight = true;
		private float _speed = 5.0f;
		private AnimationObject[] _scrolling = new AnimationObject[30];
		private AnimationObject _scrollingLeft;
		private AnimationObject _scrollingRight;
		public override event Obstacle.TriggerEvent Trigger;
		public Scrolling (Directs direct) : base (direct)
		{
			_life = 99999f;
			Trigger += OnTrigger;
			_breakEnable = false;
		}

		protected override void SetAnimation ()
		{
			base.SetAnimation();
			_scrollingLeft = new AnimationObject(Vector2.Zero,0f,Vector2.One,Art.Lift,false,34f,Microsoft.Xna.Framework.Color.White,1,1,true );
		}
		public override void CreateBody (World world)
		{
			// The body is half the scaled frame height and is built without user data, which is
			// set just below.
			_body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X) , ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y / 2), 1.5f, null);
			_body.Position = ConvertUnits.ToSimUnits(new Vector2(_animation.Position.X,_animation.Position.Y));
			_body.Position = ConvertUnits.ToSimUnits( _animation.Position);
			_body.UserData = this;
			_body.IsBullet = true;
			_body.BodyType = BodyType.Kinematic;
			_body.IgnoreGravity = true;
			_body.CollidesWith = Category.All;
			_body.CollisionCategories = Category.Cat5;
			_body.Friction = 0.6f;
			_body.Mass = 10f;
			_body.FixedRotation = true;
			_orginPosition = ConvertUnits.ToSimUnits( _animation.Position);
			// A radius of OFFSET (20 pixels) or less makes both points equal, and Update then
			// leaves the body's velocity unchanged.
			if (_sensorRadius > OFFSET) {
				_finalPosition = _orginPosition + ConvertUnits.ToSimUnits(_sensorRadius * Tool.DirectToUnitVector (_direct)) ;
			} else {
				_finalPosition = _orginPosition;
			}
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
			_isMoving = true;
		}
		private bool IsOverRange()
		{
			// Out of range means beyond both ends on the axis of motion; with Y ends 1 and 3, Y
			// 0.9 counts but Y 2 does not.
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
			if (_finalPosition != _orginPosition) {
				if (_isRight) {
					// A false _isMoving also takes the reversal branch, so instead of stopping,
					// the body flips direction and snaps to an end on each update.
					if (_isMoving && !IsOverRange ()) {
						_body.LinearVelocity = Tool.DirectToUnitVector (_direct) * 1f;
					} else {
						_isRight = !_isRight;
						// Placing the body exactly on the end point puts it back inside the range
						// for the next check.
						_body.Position = _finalPosition;//沿速度方向座標轉換；位置會移動將無法通過
						_body.LinearVelocity = -Tool.DirectToUnitVector (_direct) * 1f;
					}
				} else {
					if (_isMoving && !IsOverRange ()) {
						_body.LinearVelocity = -Tool.DirectToUnitVector (_direct) * 1f;        
					} else {
						_isRight = !_isRight;
						_body.Position = _orginPosition;
						_body.LinearVelocity = Tool.DirectToUnitVector (_direct) * 1f;
					}
				}
			}
		}
	}
}
