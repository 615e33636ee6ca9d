/*
 * A two-part gate. CreateBody places two kinematic bodies, each a quarter of the frame width, five
 * pixels either side of the animation position along _direct. Each OnTrigger call flips between
 * open and closed, plays the thirteen-frame animation forward or in reverse, and gives both bodies
 * category Cat5 again. Update then slides the bodies a fixed step per call toward their open or
 * closed targets. An opening body drops to no collision category once it arrives.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Zalvavo
{
	public class GateObstacle : GameObstacle
	{
		private const int LENGTH = 300;
		private const float OFFSET = 10f;
		private Vector2 _orginPosition;
		private Vector2 _orginPosition2;
		private Vector2 _finalPosition;
		private Vector2 _finalPosition2;
		private Fixture _sensor;
		private Body _body2;
		private bool _isOpen;
		/// <summary>
		/// Occurs when trigger.
		/// </summary>
		public override event Obstacle.TriggerEvent Trigger;
		public GateObstacle (Directs direct) : base(direct)
		{
			_life = 99999f;
			_breakEnable = false;
			_isOpen = false;
		}
		protected override void SetAnimation ()
		{
			base.SetAnimation();
			_animation.FrameTime = 34f;
			_animation.IsLoop = false;
			_animation.Texture = Art.GateObstacle;
			_animation.SetRectangle(13,1);
			_animation.Origin = _animation.FrameRectangle[0].Center();
			_animation.Pause ();
		}
		public override void CreateBody (World world)
		{
			_body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X / 4) , ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y), 1.5f, BodyType.Kinematic);
			_body.UserData = this;
			_body.IsBullet = true;
			_body.CollidesWith = Category.All;
			_body.CollisionCategories = Category.Cat5;
			_body.Friction = 1f;

			_body.Rotation = MathHelper.ToRadians(Tool.DirectToDegree(_direct));

			_body2 = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X / 4) , ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y), 1.5f, BodyType.Kinematic);
			_body2.UserData = this;
			_body2.IsBullet = true;
			_body2.CollidesWith = Category.All;
			_body2.CollisionCategories = Category.Cat5;
			_body2.Friction = 1f;
			_body2.Rotation = MathHelper.ToRadians(Tool.DirectToDegree(_direct));

			_orginPosition = ConvertUnits.ToSimUnits (_animation.Position - Tool.DirectToUnitVector (_direct) * 5);
			_body.Position = _orginPosition;
			_orginPosition2 = ConvertUnits.ToSimUnits (_animation.Position + Tool.DirectToUnitVector (_direct ) * 5);
			_body2.Position = _orginPosition2;

			// The open targets push the two halves apart in opposite directions along the vector
			// of Tool.LastDirect(_direct), each by one frame height in pixels.
			_finalPosition = _orginPosition + ConvertUnits.ToSimUnits(Tool.DirectToUnitVector (Tool.LastDirect(_direct)) * _animation.FrameRectangle[0].Height);
			_finalPosition2 = _orginPosition2 + ConvertUnits.ToSimUnits( -Tool.DirectToUnitVector (Tool.LastDirect(_direct)) * _animation.FrameRectangle[0].Height );
		}
		public override void SetPosition (Vector2 position)
		{
			base.SetPosition (position);
		}
		public override void OnTrigger ()
		{
			// The reverse flag is chosen from the state before toggling, so opening plays forward
			// and closing plays backward.
			if (_isOpen ) {
				_animation.IsReverse = true;
			} 
			else {
				_animation.IsReverse = false;
			}
			_isOpen = !_isOpen;
			_animation.Start ();
			// Trigger is raised only on the first call; later calls just toggle the gate.
			if (!_isTrigger) {

				if (Trigger != null) {
					Trigger ();
				}
				_isTrigger = true;
			}
			// Restoring Cat5 makes the halves solid again, undoing the None that Update set when
			// they finished opening.
			_body.CollisionCategories = Category.Cat5;
			_body2.CollisionCategories = Category.Cat5;
		}
		public override void Update (GameTime gameTime)
		{
			base.Update (gameTime);
			if (_isOpen ) {
				// Each step moves 1/45 of the full span until the body is within OFFSET (10
				// pixels) of the target. With a 90-pixel frame height that is 2 pixels per step,
				// so the body stops after 40 steps, 10 pixels short.
				if (_body.Position.Distantce (_finalPosition) > ConvertUnits.ToSimUnits(OFFSET)) {
					_body.Position += (_finalPosition - _orginPosition) / 45;
				} else {
					_body.CollisionCategories = Category.None;//關閉障礙物可阻擋能量
				}
				if (_body2.Position.Distantce (_finalPosition2) > ConvertUnits.ToSimUnits(OFFSET)) {
					_body2.Position += (_finalPosition2 - _orginPosition2) / 45;
				} else {
					_body2.CollisionCategories = Category.None;//關閉障礙物可阻擋能量
				}
			} else {
				
				// Closing uses the same step in reverse and leaves the collision category
				// untouched.
				if (_body.Position.Distantce (_orginPosition) > ConvertUnits.ToSimUnits(OFFSET)) {
					_body.Position -= (_finalPosition - _orginPosition) / 45;
				}
				if (_body2.Position.Distantce (_orginPosition2) > ConvertUnits.ToSimUnits(OFFSET)) {
					_body2.Position -= (_finalPosition2 - _orginPosition2) / 45;
				}
			}
		}

		public override void Draw (GameTime gameTime, spriteBatchInterface spriteBatch)
		{
			// Only the animation is drawn; the base Draw is not called.
			_animation.Draw(spriteBatch);
		}
	}
}
