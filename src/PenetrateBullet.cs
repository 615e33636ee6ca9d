/*
 * A bullet that can keep flying through enemies it kills. On hitting an enemy or obstacle it deals
 * z through OnBeAttacked, passes copies of its buffs and halves z. It then goes Dead with an
 * explosion at the contact point, unless the enemy's life has fallen to zero. The collision
 * handler stays attached, so each later hit is handled the same way.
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
	public class PenetrateBullet : Bullet
	{
		public PenetrateBullet(Texture2D texture, float injury)
			: base(texture, injury)
		{
			
		}
		
		public PenetrateBullet (Texture2D texture, float injury, int frameNumber)
			: base(texture, injury, frameNumber)
		{
		}
		
		public override Bullet Copy()
		{
			PenetrateBullet bullet = new PenetrateBullet(_animation.Texture, z, _animation.FrameRectangle.Count);
			return bullet;
		}
		
		public override void CreateFixtureFromTexture(World world)
		{
			float width = this.Animation.FrameRectangle[0].Width;
			float height = this.Animation.FrameRectangle[0].Height;
			// Thirty pixels are added to each side of the first frame before scaling, so a 20 by
			// 10 frame at scale 1 gives a 50 by 40 pixel body.
			this._body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(width+30) * Animation.Scale.X, ConvertUnits.ToSimUnits(height + 30) * Animation.Scale.Y, 1);
			this._body.BodyType = BodyType.Dynamic;
			SetBodyInformation();
		}
		
		public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
		{
			FixedArray2<Vector2> normal;
			Vector2 vec2 = Vector2.Zero;
			contact.GetWorldManifold(out vec2, out normal);
			// Returning false makes Farseer ignore the contact, so the bullet passes these
			// categories without effect.
			if(f2.CollisionCategories == Category.Cat4 || f2.CollisionCategories == Category.Cat3 || f2.CollisionCategories == Category.Cat1)
				return false;
			if(f2.CollisionCategories == Category.Cat2)
			{				
				Enemy enemy = (Enemy)f2.Body.UserData;
				Vector2 diff = f2.Body.Position - f1.Body.Position;
				// Normalizes only when the bodies are at least 0.001 apart, because a zero-length
				// vector would normalize to NaN; otherwise a zero direction is passed.
				Vector2 vec = diff.Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - f1.Body.Position) : Vector2.Zero;
				enemy.OnBeAttacked(z, vec);
				// With z at 10, the first enemy takes 10 and, if it dies, the next one takes 5.
				this.z = this.z * 0.5f;
				for(int i = 0; i < this._buffs.Count; i++)
				{
					enemy.AddBuff(Weapons.BuffFactory.ProduceGameBuff(this._buffs[i]));
				}
				if(enemy.Life <= 0)
				{
					// Disabling the contact and returning false lets the bullet pass through the
					// dead enemy and stay alive.
					contact.Enabled = false;
					return false;
				}
			}
			else if(f2.CollisionCategories == Category.Cat5)
			{
				GameObstacle obstacle = (GameObstacle)f2.Body.UserData;
				Vector2 vec1 = (f2.Body.Position - f1.Body.Position).Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - f1.Body.Position) : Vector2.Zero;
				obstacle.OnBeAttacked(z, vec1);
				for(int i = 0; i < this._buffs.Count; i++)
				{
					obstacle.AddBuff(Weapons.BuffFactory.ProduceGameBuff(this._buffs[i]));
				}
				this.z = this.z * 0.5f;
			}
			// normal[0] is the first world contact point filled by GetWorldManifold, converted to
			// pixels for the explosion.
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
			if(this.BulletState == BulletState.FarToDead)
			{
				Vector2 vec = ConvertUnits.ToDisplayUnits(this._body.Position);
				this._explosionManager.CreateExplosion(new Zalvavo.OriginExplosion(vec, Art.BulletExplosion, 20, new Vector2(1.5f, 1.5f), 7, 1, Vector2.Zero));
			}
		}
	}
}
