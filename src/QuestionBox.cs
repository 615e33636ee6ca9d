/*
 * A breakable box with 20 life. When Update finds the state Break, it raises Trigger, and the
 * subscribed OnTrigger calls CreateSomeThing. That spawns a random reward, or queues an enemy, at
 * the box's position. The raise happens on each Update that sees Break, so the spawn repeats for
 * as long as the state stays Break.
 */
using System;
using Microsoft.Xna.Framework;

using FarseerPhysics.Dynamics;

namespace Zalvavo
{
	public class QuestionBox : GameObstacle
	{
		private const float MAXLIFE = 20f;
		/// <summary>
		/// The values are used as cumulative thresholds: up to 0.5 gives iron, up to 0.8 a barrel,
		/// up to 0.9 a random material, and the rest an enemy.
		/// </summary>
		private float[] _probability = new float[]{ 0.5f,0.3f,0.1f,0.1f };
		public override event Obstacle.TriggerEvent Trigger;
		public QuestionBox (Directs direct) : base (direct)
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
			_animation.SetRectangle (1,1);
			_animation.Origin = _animation.FrameRectangle[0].Center ();
		}
		public  override void CreateBody (FarseerPhysics.Dynamics.World world)
		{
			base.CreateBody (world);
			_body.BodyType = BodyType.Dynamic;
			_body.Friction = 5f;
			_body.Mass = 100f;
		}
		public void CreateSomeThing()
		{
			// Each Random is seeded from the hash of a fresh GUID.
			System.Random _getRandom = new System.Random (System.Guid.NewGuid ().GetHashCode ());
			float _randomValue = (float)_getRandom.NextDouble ();
			if (_randomValue <= _probability [0])
			{
				_settleManager.CreateMaterial(AllMaterials.Iron,_animation.Position);
			}
			else if(_randomValue <=_probability[1]+_probability[0])
			{
				_settleManager.CreateMaterial(AllMaterials.Barrel,_animation.Position);
			}
			else if(_randomValue <=_probability[1]+_probability[0]+_probability[3])
			{
				System.Random _getRandom1 = new System.Random(System.Guid.NewGuid().GetHashCode());
				// Next(2,8) excludes 8, so the cast yields material values 2 through 7.
				var _int = _getRandom1.Next(2,8);
				var _realEntityInformation = (AllMaterials)_int;
				_settleManager.CreateMaterial(_realEntityInformation,_animation.Position);
			}
			else 
			{
				var _random = new System.Random (System.Guid.NewGuid ().GetHashCode ());
				// Enemy type values run from 0 to 3. Patrol start and end are both the spawn
				// point. The enemy is only added to Task.EnemyWaitForCreate, not created here.
				var _random_int = _random.Next (4);
				var _enemyType = (EnemyType)_random_int;
				var _enemyInformation = new EnemyInformation ();
				_enemyInformation.Type = _enemyType;
				_enemyInformation.Location = _animation.Position;
				_enemyInformation.Score = 0;
				_enemyInformation.PatrolStartPosition = _enemyInformation.Location;
				_enemyInformation.PatrolEndPosition = _enemyInformation.Location;
				Task.EnemyWaitForCreate.Add (_enemyInformation);
			}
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
