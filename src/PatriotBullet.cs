/*
 * Implements a homing missile that flies without gravity and carries a large circular sensor
 * fixture around its body. While a Cat2 (Enemy) or Cat4 body touches the sensor, OnCollision
 * predicts where it will be one short step ahead and turns the missile toward that point by at
 * most 5 degrees per call. Launch starts the animation, applies the launch impulse and restores
 * the collision masks. CloseSensor stops further steering. A real hit damages an Enemy, marks the
 * bullet Dead and spawns a splash explosion, and Update speeds the missile up during its first
 * animation frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Collision.Shapes;
using Zalvavo.Weapons;

namespace Zalvavo
{
    /// <summary>
    /// 爱国者导弹 - 追踪目标的导弹
    /// </summary>
    public class PatriotBullet : Bullet
    {
        protected Fixture _sensor;
        protected bool _isLaunched;
        protected float _angularSpeed;              //角速度，由子弹角度跟踪模仿得到
        /// <summary>
        /// Sensor radius in display units; it is converted to simulation units when the fixture is
        /// built.
        /// </summary>
        protected float _sensorRadius = 500;

		public PatriotBullet(Texture2D texture, float injury)
            :base(texture, injury)
		{
            _angularSpeed = MathHelper.ToRadians(5);
            _maxDistance = 2000;
            _animation.Scale = new Vector2(0.77f, 0.77f);
            _explosionSound = Art.OriginExplosionSound;
		}

        public PatriotBullet(Texture2D texture, float injury, int frameNumber)
            : base(texture, injury, frameNumber)
        {
            _angularSpeed = MathHelper.ToRadians(5);
            _maxDistance = 2000;
            _animation.Scale = new Vector2(0.77f, 0.77f);
            _explosionSound = Art.OriginExplosionSound;
        }

        public override Bullet Copy()
        {
            PatriotBullet bullet = new PatriotBullet(_animation.Texture, z, _animation.FrameRectangle.Count);
            return bullet;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            FixedArray2<Vector2> points;
            Vector2 mtv = new Vector2();
            contact.GetWorldManifold(out mtv, out points);

            // Unlike MortarBullet, there is no category filter before detaching, so the first
            // reported contact of any kind ends the missile.
            _body.OnCollision -= this.BulletOnCollisioin;

            if (f2.CollisionCategories == Category.Cat2)
            {
                Enemy enemy = (Enemy)f2.Body.UserData;
                Vector2 speedDir = f2.Body.Position - Body.Position;
                Vector2 dir = speedDir.Length() < 0.001f ? Vector2.Zero : Vector2.Normalize(f2.Body.Position - Body.Position);
                enemy.OnBeAttacked(z, dir);
            }
            Vector2 pos = ConvertUnits.ToDisplayUnits(points[0]);
            _bulletState = BulletState.Dead; 
            _explosionManager.CreateExplosion
                (new SplashExplosion(pos, Art.MissileExplosion, 20, new Vector2(2.8f), 10, 2, Vector2.Zero, 5f, 5, 1.5f, _explosionManager.World, _explosionSound));
            
            return true;
        }

        protected override void SetBodyInformation()
        {
            base.SetBodyInformation();
            //碰撞类型定义
            Body.CollisionCategories = Category.Cat12;
            Body.CollidesWith = Category.Cat2 | Category.Cat4 | Category.Cat6 | Category.Cat11;
            Body.IgnoreGravity = true;                 //子弹不受重力影响
            // The 0.01 passed with the radius is the fixture density, so the sensor adds little
            // mass.
            _sensor = _body.CreateFixture(new CircleShape(ConvertUnits.ToSimUnits(_sensorRadius), 0.01f));
            _sensor.IsSensor = true;
            _sensor.CollidesWith = Category.Cat2 | Category.Cat4 | Category.Cat11;
            _sensor.CollisionCategories = Category.Cat12;
            _sensor.OnCollision += OnCollision;
            // Mass is set after the sensor fixture is added, since adding a fixture recomputes the
            // body's mass from fixture densities.
            Body.Mass = ConvertUnits.ToSimUnits(1);//质量设为跟组件中的一样
        }

        public bool OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (fixtureB.CollisionCategories == Category.Cat4 || fixtureB.CollisionCategories == Category.Cat2)
            {
                Body body = fixtureB.Body;
                // The target's heading angle is used below to rotate the vertical axis for the
                // gravity estimate.
                float angle = body.LinearVelocity.ToAngle();
                Vector2 velocityDir = Vector2.Zero;
                if (body.LinearVelocity.Length() > 0.001f)
                {
                    velocityDir = Vector2.Normalize(body.LinearVelocity);
                }
                Vector2 friction = Vector2.Zero;
                Vector2 gravityDir = Vector2.Zero;
                if (!body.IgnoreGravity)
                {
                    // The friction estimate points against the target's direction of travel and
                    // scales with its friction, gravity scale and the world gravity.
                    friction = body.Friction * body.GravityScale * _world.Gravity * -velocityDir;
                    if (body.LinearVelocity.Y != 0)
                    {
                        Vector2 axeY = Vector2.UnitY.Rotate(MathHelper.ToDegrees(angle));
                        gravityDir = axeY * body.GravityScale * _world.Gravity;
                    }
                }

                //帧率是30帧，预判接下来的距离 = 速度 * 30帧 + 30帧加速度 * 30帧 / 2
                Vector2 nextTarget = body.Position + body.LinearVelocity * 0.033f + (friction + gravityDir) * 0.033f * 0.033f / 2;
                // The aim point is the target's position extrapolated 0.033 s (one frame at 30
                // fps) with its velocity plus half the estimated acceleration. For example, a
                // target at (10, 0) moving at (3, 0) with gravity ignored gives (10.099, 0).
                Vector2 targetDir = (nextTarget - _body.Position).Length() < 0.001f ? Vector2.Zero : Vector2.Normalize(nextTarget - _body.Position);
                Vector2 bulletDir = _body.LinearVelocity.Length() < 0.001f ? Vector2.Zero : Vector2.Normalize(_body.LinearVelocity);
                // The raw difference can fall outside -π..π. For a target at 170° and a heading of
                // -170°, the difference is 340°, which wraps to -20°, so the missile turns the
                // short way.
                float deltaAngle = targetDir.ToAngle() - bulletDir.ToAngle();
                if (deltaAngle < -Math.PI)
                {
                    deltaAngle += MathHelper.TwoPi;
                }
                else if (deltaAngle > Math.PI)
                {
                    deltaAngle -= MathHelper.TwoPi;
                }
                // The turn is clamped to ±_angularSpeed (5°), so the -20° above becomes -5° for
                // this call.
                if (deltaAngle > 0 && deltaAngle > _angularSpeed)
                {
                    deltaAngle = _angularSpeed;
                }
                else if (deltaAngle < 0 && deltaAngle < -_angularSpeed)
                {
                    deltaAngle = -_angularSpeed;
                }
                // The body and its velocity are rotated by the same angle, so the sprite stays
                // aligned with its path; rotating the velocity keeps its speed.
                _body.Rotation += deltaAngle;
                _body.LinearVelocity = _body.LinearVelocity.Rotate(MathHelper.ToDegrees(deltaAngle));
            }
            // Returning false stops the sensor contact from acting as a collision.
            return false;
        }

        /// <summary>
        /// Launch scales the given speed by 0.01 for the impulse and resets the sensor and body
        /// masks, which re-enables homing after CloseSensor.
        /// </summary>
        public void Launch(Vector2 speed)
        {
            _animation.Start();
            _isLaunched = true;
            Body.ApplyLinearImpulse(speed * 0.01f);
            _sensor.CollisionCategories = Category.Cat12;
            Body.CollidesWith = Category.Cat2 | Category.Cat4 | Category.Cat6 | Category.Cat11;
            _sensor.CollidesWith = Category.Cat2 | Category.Cat4 | Category.Cat11;
        }

        /// <summary>
        /// With CollidesWith set to None, the sensor reports no new targets, so steering stops
        /// while the body itself can still hit things.
        /// </summary>
        public void CloseSensor()
        {
            _sensor.CollidesWith = Category.None;
            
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
            // During the first animation frames (FrameIndex up to 2) after launch, velocity grows
            // by 10% each Update; three updates give 1.331 times the speed.
            if (_isLaunched && _animation.FrameIndex <= 2)
            {
                _body.LinearVelocity *= 1.1f;
            }
        }

    }
}
