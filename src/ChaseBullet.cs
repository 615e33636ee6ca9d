/*
 * A homing projectile that gets its speed from Launch and then steers toward Cat2 targets that
 * enter a large circular sensor attached to its body. SetBodyInformation builds that sensor and
 * wires it to OnCollision, which predicts where the target will be a short step ahead and turns
 * the bullet toward that point by at most _angularSpeed per call. The body's contact handler
 * damages an enemy or obstacle, hands it the bullet's buffs, marks the bullet dead and spawns a
 * splash explosion at the contact point. Update boosts speed during the early animation frames
 * after launch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Common;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using System;

namespace Zalvavo
{
    public class ChaseBullet : Bullet
    {       

        protected Fixture _sensor = null;
        protected bool _isLaunched = false;
        protected float _angularSpeed;
        protected float _sensorRadius = 800;

        public ChaseBullet(Texture2D texture, float injury) : base(texture, injury)
        {
            _angularSpeed = MathHelper.ToRadians(5);
            _maxDistance = 2000;
            _explosionSound = Art.OriginExplosionSound;
        }

        public ChaseBullet(Texture2D texture, float injury, int frameNumber)
            : base(texture, injury, frameNumber)
        {
            _angularSpeed = MathHelper.ToRadians(5);
            _maxDistance = 2000;
            _explosionSound = Art.OriginExplosionSound;
        }

        public override Bullet Copy()
        {
            ChaseBullet bullet = new ChaseBullet(_animation.Texture, z, _animation.FrameRectangle.Count);
            return bullet;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            FixedArray2<Vector2> worldPosition;
            Vector2 v;
            Vector2 point = Vector2.Zero;

            contact.GetWorldManifold(out point, out worldPosition);

            // Contacts with Cat3 and Cat4 return here before the handler is detached, so the
            // bullet keeps flying and a later hit is still handled.
            if (f2.CollisionCategories == Category.Cat4 || f2.CollisionCategories == Category.Cat3)
            {
                return false;
            }

            // Detached so the hit logic below runs once per bullet.
            _body.OnCollision -= BulletOnCollisioin;//delete event

            if (f2.CollisionCategories == Category.Cat2)
            {
                Enemy e = (Enemy)f2.Body.UserData;
                Vector2 dir = Vector2.Zero;
                if ((f2.Body.Position - _body.Position).Length() > 0.001f)
                    dir = Vector2.Normalize(f2.Body.Position - f1.Body.Position);

                e.OnBeAttacked(z, dir);

                for (int i = 0; i < _buffs.Count; i++)
                    e.AddBuff(Weapons.BuffFactory.ProduceGameBuff(_buffs[i]));


                v = f2.Body.Position;
            }
            else if (f2.CollisionCategories == Category.Cat5)
            {
                GameObstacle o = (GameObstacle)f2.Body.UserData;
                Vector2 dir = Vector2.Zero;
                if ((f2.Body.Position - _body.Position).Length() > 0.001f)
                    dir = Vector2.Normalize(f2.Body.Position - f1.Body.Position);

                o.OnBeAttacked(z, dir);

                for (int i = 0; i < _buffs.Count; i++)
                    o.AddBuff(Weapons.BuffFactory.ProduceGameBuff(_buffs[i]));

                v = f2.Body.Position;
            }
            else
            {
                v = _body.Position;
            }
            
            v = ConvertUnits.ToDisplayUnits(worldPosition[0]);

            _bulletState = BulletState.Dead;
            _explosionManager.CreateExplosion(new SplashExplosion(v, Art.MissileExplosion, 20f, new Vector2(2.8f),
                                        10, 2, Vector2.Zero, 5, 11, 1.5f, _explosionManager.World,
                                        _explosionSound));
            return true;
        }

        protected override void SetBodyInformation()
        {
            base.SetBodyInformation();
            Body.CollisionCategories = Category.Cat3;
            Body.CollidesWith = Category.Cat2 | Category.Cat5 | Category.Cat6 | Category.Cat7;
            Body.IgnoreGravity = true;

            _sensor = _body.CreateFixture(new CircleShape(ConvertUnits.ToSimUnits(_sensorRadius), 1f / 100));
            _sensor.IsSensor = true;
            // Only Cat2 fixtures reach the sensor, so steering reacts only to them; CloseSensor
            // empties this mask to stop homing.
            _sensor.CollidesWith = Category.Cat2;
            _sensor.CollisionCategories = Category.Cat3;
            _sensor.OnCollision += OnCollision;
            Body.Mass = ConvertUnits.ToSimUnits(1);
        }

        /// <summary>
        /// Steering step run by the sensor: it estimates the target's position 0.033 seconds ahead,
        /// takes the signed angle from the bullet's heading to that point, clamps it to plus or
        /// minus _angularSpeed and rotates both body and velocity by it. It returns false whatever
        /// the category, so the turn is its only effect.
        /// </summary>
        public bool OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (fixtureB.CollisionCategories == Category.Cat2)
            {
                Body b = fixtureB.Body;
                float theta = b.LinearVelocity.ToAngle();

                Vector2 n1 = Vector2.Zero;
                if (b.LinearVelocity.Length() >= 0.001f)
                    n1 = Vector2.Normalize(b.LinearVelocity);

                Vector2 r = Vector2.Zero;
                Vector2 resultVector = Vector2.Zero;
                // For a target under gravity, r multiplies friction, gravity scale and world
                // gravity component by component with the reversed heading; a second term along
                // the rotated Y axis is added only while the target moves vertically.
                if (!b.IgnoreGravity)
                {
                    r = b.Friction * b.GravityScale * _world.Gravity * (-n1);
                    if (b.LinearVelocity.Y != 0)
                    {
                        Vector2 tangent = Vector2.UnitY.Rotate(MathHelper.ToDegrees(theta));
                        resultVector = tangent * b.GravityScale * _world.Gravity;
                    }
                }
                // Kinematic prediction over one 0.033 second step: position plus velocity times dt
                // plus half the summed acceleration times dt squared.
                Vector2 next = b.Position + b.LinearVelocity * 0.033f + (r + resultVector) * 0.033f * 0.033f / 2;

                Vector2 n2;
                if ((next - _body.Position).Length() >= 0.001f)
                    n2 = Vector2.Normalize(next - _body.Position);
                else
                    n2 = Vector2.Zero;
                Vector2 v;
                if (_body.LinearVelocity.Length() >= 0.001f)
                    v = Vector2.Normalize(_body.LinearVelocity);
                else v = Vector2.Zero;

                // The raw difference of the two headings can pass half a turn; the next two lines
                // wrap it into minus pi to pi, so 170 degrees minus -170 degrees gives 340, which
                // becomes -20.
                float angle = n2.ToAngle() - v.ToAngle();
                if (angle < -Math.PI) angle += 2 * (float)Math.PI;
                if (angle > (float)Math.PI) angle -= 2 * (float)Math.PI;

                // With _angularSpeed at 5 degrees, a 90 degree error is cut to 5 and -20 to -5.
                if (angle > 0 && angle > _angularSpeed)
                {
                    angle = _angularSpeed;
                }
                if (angle < 0 && angle < -_angularSpeed)
                {
                    angle = -_angularSpeed;
                }

                _body.Rotation += angle;
                _body.LinearVelocity = _body.LinearVelocity.Rotate(MathHelper.ToDegrees(angle));
            }
            return false;
        }

        /// <summary>
        /// Pushes the body with an impulse of one hundredth of speed; the body mask set here leaves
        /// out Cat7, unlike the one from SetBodyInformation.
        /// </summary>
        public void Launch(Vector2 speed)
        {
            _animation.Start();
            _isLaunched = true;
            _body.ApplyLinearImpulse(speed * 0.01f);
            _sensor.CollisionCategories = Category.Cat3;
            _body.CollidesWith = Category.Cat2 | Category.Cat5 | Category.Cat6;
            _sensor.CollidesWith = Category.Cat2;
        }

        public void CloseSensor()
        {
            _sensor.CollidesWith = Category.None;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (_bulletState == BulletState.FarToDead)
            {
                Vector2 v = ConvertUnits.ToDisplayUnits(_body.Position);
                _explosionManager.CreateExplosion(new SplashExplosion(v, Art.MissileExplosion, 20f, new Vector2(2.8f),
                                        10, 2, Vector2.Zero, 5, 11, 1.5f, _explosionManager.World,
                                        _explosionSound));
            }

            // Each update at frame index 2 or less multiplies the speed by 1.5, so two such
            // updates give 2.25 times the speed.
            if (_isLaunched && _animation.FrameIndex <= 2)
                _body.LinearVelocity *= 1.5f;
        }
    }
}
