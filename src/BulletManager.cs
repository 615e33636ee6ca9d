/*
 * Owns the live bullets and runs their lifecycle. CreateBullet gives each bullet the shared world
 * and explosion manager, builds its body and stores it; Update settles state changes, disposes
 * finished bullets and advances the rest; Draw renders the remaining bullets in one
 * camera-transformed batch.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;

namespace Zalvavo
{
	public class BulletManager
	{
		private List<Bullet> _bullets = new List<Bullet>();
		private World _world;
		private ExplosionManager _explosionManager;

		public BulletManager (ExplosionManager explosionManager, World world)
		{
			_world=world;
			_explosionManager =explosionManager;
		}

		public void CreateBullet(Bullet bullet, float angle)
		{
			bullet.SetWorldAndParticle (_world, _explosionManager);
			bullet.CreateFixtureFromTexture (_world);
			// Rotation is set only after CreateFixtureFromTexture, because the body does not exist
			// before that call.
			bullet.Body.Rotation = angle;
			_bullets.Add (bullet);
		}

		public void Update(GameTime gameTime)
		{
			for (int i = 0; i < _bullets.Count; i++) {
				// Promotion happens before the removal check, so a bullet whose ReallyDeath
				// returns true is removed in the same pass.
				if (_bullets [i].BulletState == BulletState.NearDeath && _bullets[i].ReallyDeath())
				{
                    _bullets[i].BulletState = BulletState.Dead;
				}
                if (_bullets[i].BulletState == BulletState.Dead || _bullets[i].BulletState == BulletState.FarToDead)
                {
                    _bullets[i].Dispose();
                    _bullets.RemoveAt(i);
                    // Stepping back keeps the element that shifted into slot i from being skipped.
                    i--;
                }
                else
                {
                    // Bullets removed this frame are not updated.
                    _bullets[i].Update(gameTime);
                }
			}
		}

		public void Draw(GameTime gameTime, spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice, Camera camera)
		{
			spriteBatch.Begin (SpriteSortMode.Deferred, null, null, null,
				null, null,camera.GetViewMatrix(graphicsDevice, Vector2.One));
			for (int i = 0; i < _bullets.Count; i++) {
                if (_bullets[i].BulletState != BulletState.Dead)
                {
				    _bullets[i].Draw (gameTime, spriteBatch);
                }
			}
			spriteBatch.End ();
		}
	}
}
