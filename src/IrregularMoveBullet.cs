/*
 * A short-range bullet, with _maxDistance 300, that wanders by turning its body and velocity a
 * random number of degrees on every update. The collision handler ignores sensors, then detaches
 * itself, damages a tool or obstacle, passes buffs to obstacles, marks the bullet dead and spawns
 * a small explosion at the contact point. Its collision category and mask match those given to
 * Gas.
 */
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
namespace Zalvavo
{
    public class IrregularMoveBullet : Bullet
    {
        /// <summary>
        /// Turn for the current update, in radians, replaced on every Update.
        /// </summary>
        float _angularSpeed;

        public IrregularMoveBullet(Texture2D texture, float injury) : base(texture, injury)
        {
            _maxDistance = 300;
        }

        public IrregularMoveBullet(Texture2D texture, float injury, int frameNumber) : base(texture, injury, frameNumber)
        {
            _maxDistance = 300;
        }

        public override Bullet Copy()
        {
            IrregularMoveBullet bullet = new IrregularMoveBullet(_animation.Texture, z, _animation.FrameRectangle.Count);
            return bullet;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            if (f2.IsSensor)
            {
                return false;
            }

            FixedArray2<Vector2> worldPosition;
            Vector2 v;
            Vector2 point = Vector2.Zero;
            contact.GetWorldManifold(out point, out worldPosition);

            // Detached so the hit logic below runs once per bullet.
            _body.OnCollision -= BulletOnCollisioin;//delete event

            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                Weapons.GameTool t = (Weapons.GameTool)f2.UserData;
                Vector2 dir = f2.Body.Position - f1.Body.Position;
                dir = dir.Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - f1.Body.Position) : Vector2.Zero;
                t.OnBeAttacked(z, dir, false);
            }
            else if (f2.CollisionCategories == Category.Cat5)
            {
                GameObstacle o = (GameObstacle)f2.Body.UserData;
                Vector2 dir = (f2.Body.Position - f1.Body.Position).Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - f1.Body.Position) : Vector2.Zero;
                o.OnBeAttacked(z, dir);

                for (int i = 0; i < _buffs.Count; i++)
                    o.AddBuff(Weapons.BuffFactory.ProduceGameBuff(_buffs[i]));
            }

            v = ConvertUnits.ToDisplayUnits(worldPosition[0]);

            _bulletState = BulletState.Dead;
            _explosionManager.CreateExplosion(new OriginExplosion(v, Art.BulletExplosion, 20f, new Vector2(1.5f, 1.5f), 7, 1,
                                            Vector2.Zero));
            return true;
        }

        protected override void SetBodyInformation()
        {
            base.SetBodyInformation();
            Body.CollisionCategories = Category.Cat4;
            Body.CollidesWith = Category.Cat1 | Category.Cat5 | Category.Cat6 | Category.Cat7
                | Category.Cat11 | Category.Cat12;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Each update builds a new generator seeded from a fresh Guid's hash code.
            Random random = new Random(Guid.NewGuid().GetHashCode());
            // Next excludes its upper bound, so w runs from -10 to 9 degrees; a draw of 7 turns
            // body and velocity by 7 degrees this update, so the heading drifts as a random walk.
            int w = random.Next(-10, 10);
            _angularSpeed = MathHelper.ToRadians(w);
            _body.Rotation += _angularSpeed;
            // Rotate is handed degrees, so the radian turn is converted back.
            _body.LinearVelocity = _body.LinearVelocity.Rotate(MathHelper.ToDegrees(_angularSpeed));

            // Past its range the bullet explodes at its own position rather than at a contact
            // point.
            if (this.BulletState == BulletState.FarToDead)
            {
                Vector2 v = ConvertUnits.ToDisplayUnits(_body.Position);
                _explosionManager.CreateExplosion(new OriginExplosion(v, Art.BulletExplosion, 20f, new Vector2(1.5f, 1.5f), 7, 1,
                                                Vector2.Zero));
            }
        }
    }
}
