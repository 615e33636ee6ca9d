/*
 * Implements a mortar round: a 0.7-scaled, gravity-affected dynamic body that detonates in a
 * splash explosion when it hits something. SetBodyInformation configures the body, hooks
 * BulletOnCollisioin and fires it with an impulse. The collision handler damages and buffs an
 * Enemy (Cat2) or GameObstacle (Cat5), marks the bullet Dead and spawns the explosion at the
 * contact point. Update also explodes when the base state becomes FarToDead, and turns the body to
 * face its velocity every frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Zalvavo.Weapons;

namespace Zalvavo
{
    /// <summary>
    /// 榴弹炮子弹
    /// </summary>
	public class MortarBullet : Bullet
	{

		public MortarBullet(Texture2D texture, float injury)
            :base(texture, injury)
		{
            _animation.Scale = new Vector2(0.7f, 0.7f);
            _explosionSound = Art.OriginExplosionSound;
		}

		public MortarBullet(Texture2D texture, float injury, int frameNumber)
			: base(texture, injury, frameNumber)
		{
            _animation.Scale = new Vector2(0.7f, 0.7f);
            _explosionSound = Art.OriginExplosionSound;
		}

        public override Bullet Copy()
        {
            MortarBullet bullet = new MortarBullet(_animation.Texture, z, _animation.FrameRectangle.Count);
            return bullet;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            FixedArray2<Vector2> points;
            Vector2 mtv = new Vector2();
            // points receives the world contact points; points[0] later becomes the explosion
            // centre.
            contact.GetWorldManifold(out mtv, out points);
            //子弹碰撞
			if (f2.CollisionCategories == Category.Cat3 || f2.CollisionCategories == Category.Cat4)
            {
                // Contacts with Cat3 or Cat4 fixtures are skipped before the handler is detached,
                // so this round keeps flying and can still hit a later target.
                return false;
            }
            // Detaching here means only the first qualifying contact deals damage and spawns an
            // explosion, even if more contacts are reported afterwards.
            _body.OnCollision -= this.BulletOnCollisioin;
            //真的打中了才OnBeAttacked
			if (f2.CollisionCategories == Category.Cat2)
            {
                Enemy enemy = (Enemy)f2.Body.UserData;
                Vector2 speedDir = f2.Body.Position - f1.Body.Position;
                // Centres closer than 0.001 sim units give a zero push direction instead of
                // normalizing a near-zero vector.
                Vector2 dir = speedDir.Length() < 0.001f ? Vector2.Zero : Vector2.Normalize(f2.Body.Position - f1.Body.Position);
                enemy.OnBeAttacked(z, dir);
                // Every stored buff is turned into a fresh game buff by BuffFactory for this one
                // target.
                for (int i = 0; i < _buffs.Count; ++i)
                {
                    enemy.AddBuff(BuffFactory.ProduceGameBuff(_buffs[i]));
                }
            }
			else if (f2.CollisionCategories == Category.Cat5)
			{
				GameObstacle obs = (GameObstacle)f2.Body.UserData;
				Vector2 dir = (f2.Body.Position - f1.Body.Position).Length() < 0.001f ? Vector2.Zero : Vector2.Normalize(f2.Body.Position - f1.Body.Position);
				obs.OnBeAttacked(z, dir);
                for (int i = 0; i < _buffs.Count; ++i)
                {
                    obs.AddBuff(BuffFactory.ProduceGameBuff(_buffs[i]));
                }
			}
            Vector2 pos = ConvertUnits.ToDisplayUnits(points[0]);
            _bulletState = BulletState.Dead; 
        	// Unlike the FarToDead explosion in Update, the impact explosion is built with 7.0f
        	// instead of 5f in that argument slot.
        	_explosionManager.CreateExplosion
                (new SplashExplosion(pos, Art.MissileExplosion, 20, new Vector2(2.8f), 10, 2, Vector2.Zero, 7.0f, 11, 1.5f, _explosionManager.World, _explosionSound));
            // Returning true keeps the contact active for the physics step.
            return true;
        }
		
		protected override void SetBodyInformation()
		{
			float Width = ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width);
			float scaleX = _animation.Scale.X;
			float Height = ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height);
			float scaleY = _animation.Scale.Y;
			_body.BodyType = BodyType.Dynamic;
			_body.IsBullet = true;
			_body.Friction = 0.1f;
			_body.Restitution = 0.1f;

			_body.UserData = this;
			// The handler is attached before the impulse, so hits are caught from the first
			// physics step on.
			Body.OnCollision += BulletOnCollisioin;
			Body.ApplyLinearImpulse(this.u); //发射到前面
			Body.IgnoreGravity = false;                 //执行重力操作
			// The start position comes from the animation's display position, converted to
			// simulation units.
			Body.Position = ConvertUnits.ToSimUnits(_animation.Position);
			//碰撞类型定义
			Body.CollisionCategories = Category.Cat3;
			// The body itself is Cat3, the category the collision handler skips.
			Body.CollidesWith = Category.Cat2 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat11;
		}

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (_bulletState == BulletState.FarToDead)
            {
                Vector2 pos = ConvertUnits.ToDisplayUnits(_body.Position);
                _explosionManager.CreateExplosion
                                (new SplashExplosion(pos, Art.MissileExplosion, 20, new Vector2(2.8f), 10, 2, Vector2.Zero, 5f, 11, 1.5f, _explosionManager.World, _explosionSound));

            }
            Vector2 length = Body.GetLinearVelocityFromLocalPoint(Vector2.Zero);
			// Atan of Y/X only gives angles between -π/2 and π/2; for example, a velocity of (4,
			// -4) gives -π/4, and (-4, 4) gives the same angle.
			float angle = (float)System.Math.Atan((double)(length.Y / length.X));
			Body.SetTransform(Body.Position, angle);
        }
	}
}
