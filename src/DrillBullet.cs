/*
 * A bullet with hit points that stands up to Cat3 and Cat4 bullets, losing each one's Injury from
 * its life and blinking, and dies in Update once life falls below zero. Any other non-sensor
 * contact, except a Cat11 bullet from the same side, detaches the collision handler, damages a
 * tool, enemy or obstacle, marks the bullet dead and spawns a splash explosion at the contact
 * point. IsFromPlayer, set by the constructors, picks the collision mask and the sprite
 * orientation in Draw.
 */
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
namespace Zalvavo
{
    public class DrillBullet : Bullet
    {
        public float MaxLife 
        { 
            get { return _maxLife; }
            // Lowering the maximum pulls current life down to it: with life 100, setting 60 makes
            // life 60, while raising it to 150 afterwards leaves life at 60.
            set
            {
                _maxLife = value;
                if (_life >= _maxLife)
                _life = value;
            }
        }
        float _life = 100;
        float _maxLife = 100;
        /// <summary>
        /// Milliseconds of blink left after a gas hit, restarted from _blink; Draw switches mask
        /// colour while this is not zero.
        /// </summary>
        float _blinkTime;
        float _blink = 80;
        public DrillBullet(Texture2D texture, float injury, bool isFromPlayer) : base(texture, injury)
        {
            IsFromPlayer = isFromPlayer;
            _animation.Scale = new Vector2(1.3f, 1.0f);
            _explosionSound = Art.OriginExplosionSound;
        }

        public DrillBullet(Texture2D texture, float injury, int frameNumber, bool isFromPlayer, float maxDistance)
            : base(texture, injury, frameNumber)
        {
            IsFromPlayer = isFromPlayer;
            _animation.Scale = new Vector2(1.3f, 1.0f);
            _maxDistance = maxDistance;
            _explosionSound = Art.OriginExplosionSound;
        }

        public override Bullet Copy()
        {
            DrillBullet bullet = new DrillBullet(_animation.Texture, z, _animation.FrameRectangle.Count, IsFromPlayer, _maxDistance);
            return bullet;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            FixedArray2<Vector2> worldPosition;
            Vector2 v;
            Vector2 point = Vector2.Zero;

            contact.GetWorldManifold(out point, out worldPosition);

            if (f2.IsSensor)
            {
                return false;
            }

            // Bullets of the same side pass through each other; only a Cat11 bullet from the other
            // side counts as a hit.
            if (f2.CollisionCategories == Category.Cat11)
            {
                Bullet bullet = (Bullet)f2.Body.UserData;
                if (IsFromPlayer == bullet.IsFromPlayer)
                {
                    return false;
                }
            }

            // Cat3 and Cat4 hits only cost life and restart the blink; the handler stays attached,
            // so the drill keeps flying and can absorb several.
            if (f2.CollisionCategories == Category.Cat3 || f2.CollisionCategories == Category.Cat4)
            {
                _blinkTime = _blink;
                Bullet gas = (Bullet)f2.Body.UserData;
                _life -= gas.Injury;

                return false;
            }

            _body.OnCollision -= BulletOnCollisioin;

            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                // The tool is read from the fixture's UserData, not the body's as for enemies and
                // obstacles.
                Weapons.GameTool t = (Weapons.GameTool)f2.UserData;
                Vector2 dir = f2.Body.Position - _body.Position;
                dir = dir.Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - _body.Position) : Vector2.Zero;
                t.OnBeAttacked(z, dir, false);
            }
            else if (f2.CollisionCategories == Category.Cat2)
            {
                Enemy e = (Enemy)f2.Body.UserData;
                Vector2 dir = f2.Body.Position - _body.Position;
                dir = dir.Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - _body.Position) : Vector2.Zero;
                e.OnBeAttacked(z, dir);
            }
            else if (f2.CollisionCategories == Category.Cat5)
            {
                GameObstacle o = (GameObstacle)f2.Body.UserData;
                Vector2 dir = (f2.Body.Position - _body.Position).Length() >= 0.001f ?  Vector2.Normalize(f2.Body.Position - _body.Position) : Vector2.Zero;
                o.OnBeAttacked(z, dir);

                // Only obstacles receive the bullet's buffs in this handler.
                for (int i = 0; i < _buffs.Count; i++)
                    o.AddBuff(Weapons.BuffFactory.ProduceGameBuff(_buffs[i]));
            }

            v = ConvertUnits.ToDisplayUnits(worldPosition[0]);
            
            _bulletState = BulletState.Dead;
            _explosionManager.CreateExplosion(new SplashExplosion(v, Art.MissileExplosion, 20f, new Vector2(2.8f),
                                        10, 2, Vector2.Zero, 5, 11, 1.5f, _explosionManager.World,
                                        _explosionSound));
            return true;
        }

        public override void CreateFixtureFromTexture(World world)
        {
            // The body is 70 percent as wide and 60 percent as high as the first frame, so a 100
            // by 50 frame gives 70 by 35 display units.
            float width = Animation.FrameRectangle[0].Width * 0.7f;
            float height = Animation.FrameRectangle[0].Height * 0.6f;

            _body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(width),
                                    ConvertUnits.ToSimUnits(height), 1f);
            _body.BodyType = BodyType.Dynamic;
            SetBodyInformation();
        }

        protected override void SetBodyInformation()
        {
            base.SetBodyInformation();
            Body.CollisionCategories = Category.Cat11;
            // A player's drill collides with Cat2 and Cat4; any other drill with Cat1, Cat3, Cat7
            // and Cat12 instead; both share Cat5, Cat6 and Cat11.
            if (IsFromPlayer)
            {
                Body.CollidesWith = Category.Cat2 | Category.Cat4 | Category.Cat5 | Category.Cat6
                                | Category.Cat11;
            }
            else
            {
                Body.CollidesWith = Category.Cat1 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat11
                                | Category.Cat12 | Category.Cat3;
            }
            
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Death needs life strictly below zero: with life 100 and hits of 25, the fourth hit
            // leaves 0 and the bullet lives, the fifth kills it.
            if (_life < 0)
            {
                _bulletState = BulletState.Dead;
            }
            if (_blinkTime > 0)
            {
                // Counts down by frame time and is clamped to exactly zero, which Draw compares
                // against.
                _blinkTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (_blinkTime <= 0)
                    _blinkTime = 0.0f;
            }

            if (_bulletState == BulletState.FarToDead)
            {
                Vector2 v = ConvertUnits.ToDisplayUnits(_body.Position);
                _explosionManager.CreateExplosion(new SplashExplosion(v, Art.MissileExplosion, 20f, new Vector2(2.8f),
                                        10, 2, Vector2.Zero, 5, 11, 1.5f, _explosionManager.World,
                                        _explosionSound));
            }

        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            // A nonzero timer swaps in a white mask with zero alpha for the 80 ms after a Cat3 or
            // Cat4 hit.
            if (_blinkTime == 0.0f) _animation.MaskColor = Color.White;
            else _animation.MaskColor = new Color(255, 255, 255, 0);

            _animation.Position = ConvertUnits.ToDisplayUnits(_body.Position);
            _animation.Rotation = _body.Rotation;
            // A player's drill is drawn half a turn from its body; others use plain or mirrored
            // drawing by the sign of u.X.
            if (IsFromPlayer)
            {
                _animation.Rotation = _body.Rotation + MathHelper.ToRadians(180);
                _animation.Draw(spriteBatch);
            }
            else if (u.X > 0)
            {
                _animation.MirrorDraw(spriteBatch);
            }
            else
            {
                _animation.Draw(spriteBatch);
            }
        }
    }
}
