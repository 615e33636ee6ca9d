/*
 * A bullet that reacts to only one contact. A contact with any category other than 1, 3, 4 or 7
 * detaches its collision handler, damages an enemy or obstacle with z through OnBeAttacked and
 * passes copies of its buffs. It then marks itself Dead and places an explosion at the contact
 * point. Its body matches the first frame's size times the animation scale, and SetPosAndSpeed
 * sets u to twice the given speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Common;
using FarseerPhysics;
using FarseerPhysics.Factories;

namespace Zalvavo
{
	public class ProjectileBullet : Bullet
	{
		public ProjectileBullet(Texture2D texture, float injury)
			: base(texture, injury)
		{
			
		}
		
		public ProjectileBullet (Texture2D texture, float injury, int frameNumber)
			: base(texture, injury, frameNumber)
		{
		}
		
		public override Bullet Copy()
		{
			ProjectileBullet bullet = new ProjectileBullet(_animation.Texture, z, _animation.FrameRectangle.Count);
			return bullet;
		}
		
		public override void CreateFixtureFromTexture(World world)
		{
			float width = this.Animation.FrameRectangle[0].Width;
			float height = this.Animation.FrameRectangle[0].Height;
			this._body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(width) * Animation.Scale.X, ConvertUnits.ToSimUnits(height) * Animation.Scale.Y, 1);
			this._body.BodyType = BodyType.Dynamic;
			SetBodyInformation();
		}
		
		public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
		{
			FixedArray2<Vector2> normal;
			Vector2 vec2 = Vector2.Zero;
			contact.GetWorldManifold(out vec2, out normal);
			if(f2.CollisionCategories == Category.Cat4 || f2.CollisionCategories == Category.Cat3 || f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
				return false;
			// Removing the handler here means later contacts are not handled, so one bullet deals
			// damage at most once.
			this._body.OnCollision -= BulletOnCollisioin;
			if(f2.CollisionCategories == Category.Cat2)
			{
				Enemy enemy = (Enemy)f2.Body.UserData;
				Vector2 diff = f2.Body.Position - f1.Body.Position;
				// Normalizes only when the bodies are at least 0.001 apart, since a zero-length
				// vector would normalize to NaN.
				Vector2 vec = diff.Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - f1.Body.Position) : Vector2.Zero;
				enemy.OnBeAttacked(z, vec);
				for(int i = 0; i < this._buffs.Count; i++)
				{
					enemy.AddBuff(Weapons.BuffFactory.ProduceGameBuff(this._buffs[i]));
				}
			}
			else if(f2.CollisionCategories == Category.Cat5)
			{
				GameObstacle obstacle = (GameObstacle)f2.Body.UserData;
				Vector2 vec = (f2.Body.Position - f1.Body.Position).Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - f1.Body.Position) : Vector2.Zero;
				obstacle.OnBeAttacked(z, vec);
				for(int i = 0; i < this._buffs.Count; i++)
				{
					obstacle.AddBuff(Weapons.BuffFactory.ProduceGameBuff(this._buffs[i]));
				}
			}
			// Categories 6 and 11 skip both branches above and still end the bullet here, with no
			// damage dealt; normal[0] is the first world contact point.
			Vector2 vec2_d = ConvertUnits.ToDisplayUnits(normal[0]);
			this._bulletState = BulletState.Dead;
			this._explosionManager.CreateExplosion(new Zalvavo.OriginExplosion(vec2_d, Art.BulletExplosion, 20, new Vector2(1.5f, 1.5f), 7, 1, Vector2.Zero));
			
			return true;
		}
		
		protected override void SetBodyInformation ()
		{
			base.SetBodyInformation ();
			this.Body.CollisionCategories = Category.Cat3;
			this.Body.CollidesWith = Category.Cat2 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat11;
			this.Body.OnCollision += BulletOnCollisioin;
		}
		
		public override void SetPosAndSpeed(Vector2 position, Vector2 speed)
		{
			this._animation.Position = position;
			this._originalPos = ConvertUnits.ToSimUnits(position);
			this.u = speed * 2.0f;
		}
		
		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			// For each update in which the base leaves the state at FarToDead, an explosion is
			// spawned at the body's pixel position.
			if(this.BulletState == BulletState.FarToDead)
			{
				Vector2 vec = ConvertUnits.ToDisplayUnits(this._body.Position);
				this._explosionManager.CreateExplosion(new Zalvavo.OriginExplosion(vec, Art.BulletExplosion, 20, new Vector2(1.5f, 1.5f), 7, 1, Vector2.Zero));
			}
		}
	}
}
