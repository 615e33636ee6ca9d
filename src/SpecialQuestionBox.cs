/*
 * A breakable box with 20 life. When Update finds the state Break, it raises Trigger, and the
 * subscribed OnTrigger spawns one random material at the box's position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Zalvavo
{
	public class SpecialQuestionBox : GameObstacle
	{
		private const float MAXLIFE = 20f; 
		private float[] _probability = new float[]{ 0.5f,0.3f,0.1f,0.1f };
		public override event Obstacle.TriggerEvent Trigger;
		public SpecialQuestionBox (Directs direct) : base (direct)
		{
			Trigger += OnTrigger;
			BreakEnable = true;
			_life = MAXLIFE;
			_injury = 0;
		}

		protected override void SetAnimation ()
		{
			base.SetAnimation ();
			_animation.FrameTime = 2f;
			_animation.IsLoop = true;
			_animation.Texture = Art.QuestionBox;
			_animation.SetRectangle (1, 1);
			_animation.Origin = _animation.FrameRectangle[0].Center ();
		}
		public  override void CreateBody (FarseerPhysics.Dynamics.World world)
		{
			// Builds the base body, then makes it dynamic and heavy, with high friction.
			base.CreateBody (world);
			_body.BodyType = BodyType.Dynamic;
			_body.Friction = 5f;
			_body.Mass = 100f;
		}
		public void CreateSomeThing()
		{
			// Seeded from a GUID hash. Next(2,8) excludes 8, so the material value is always
			// between 2 and 7, unlike the ordinary box, which can also give iron, a barrel or an
			// enemy.
			System.Random _getRandom1 = new System.Random(System.Guid.NewGuid().GetHashCode());
			var _int = _getRandom1.Next(2,8);
			var _realEntityInformation = (AllMaterials)_int;
			_settleManager.CreateMaterial(_realEntityInformation,_animation.Position);
		}
		public override void OnTrigger ()
		{
			CreateSomeThing ();
		}
		public override void Update (Microsoft.Xna.Framework.GameTime gameTime)
		{
			base.Update (gameTime);
			if (_state == ObstacleState.Break)
			{
				if (Trigger != null)
				{
					Trigger();
				}
			}
		}
	}
}
