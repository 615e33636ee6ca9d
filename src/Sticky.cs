/*
 * Works as a slowing patch: a kinematic sensor body that halves the linear velocity of weapon
 * bodies and enemies whenever its contact callback fires. Collide records each hit in _isCollided
 * and the next Update consumes it, so the looping animation runs only while hits keep arriving and
 * is paused otherwise. It cannot be broken, and it raises Trigger once, on the first touching
 * player contact.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;

namespace Zalvavo
{
    public class Sticky : GameObstacle
    {
        private const int LENGTH = 300;
        private const float OFFSET = 10f;
        private bool _isCollided;
        public override event TriggerEvent Trigger;
        public Sticky(Directs direct)
            : base(direct)
        {
            _life = 99999f;
            _breakEnable = false;

            _animation.Origin = _animation.FrameRectangle[0].Center();

            Trigger += OnTrigger;

            _isCollided = false;
        }

        protected override void SetAnimation()
        {
            base.SetAnimation();

            _animation.FrameTime = 2;
            _animation.IsLoop = true;

            _animation.Texture = Art.Sticky;
            _animation.SetRectangle(4, 2);
            _animation.Origin = _animation.FrameRectangle[0].Center();
        }

        public override void CreateBody(World world)
        {
            // The box is half the scaled frame width but the full scaled height, so a 64 by 32
            // pixel frame at scale 1 becomes a 32 by 32 pixel box, converted to sim units.
            _body = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X) / 2,
                ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y),
                1.5f,
                BodyType.Kinematic
            );
            _body.UserData = this;
            _body.IsBullet = true;
            _body.CollidesWith = Category.All;
            _body.CollisionCategories = Category.Cat5;

            _body.Friction = 1f;

            // As a sensor it reports contacts without pushing bodies apart, so the velocity
            // halving in Collide is its only effect on what passes through.
            _body.IsSensor = true;
            _body.OnCollision += Collide;
        }

        public override void SetPosition(Vector2 position)
        {
            base.SetPosition(position);
        }

        public override void OnTrigger()
        {
        }

        public override bool CollideWithPlayer(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // The _isTrigger guard lets Trigger fire just once, on the first contact that is
            // actually touching.
            if (contact.IsTouching && !_isTrigger)
            {
                if (Trigger != null)
                    Trigger();
                _isTrigger = true;
            }
            return false;
        }

        public bool Collide(Fixture f1, Fixture f2, Contact contact)
        {
            // A weapon moving at 8 units per second along X leaves at 4. The cast expects every
            // Cat1 or Cat7 fixture to carry a GameTool as its UserData.
            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                var weapon = (Weapons.GameTool)f2.UserData;
                weapon.Fixtures[0].Body.LinearVelocity /= 2;
                _isCollided = true;
            }
            else if (f2.CollisionCategories == Category.Cat2)
            {
                var enemy = (Enemy)f2.Body.UserData;
                enemy.Body.LinearVelocity /= 2;
                _isCollided = true;
            }

            // Returning false disables this contact for the current step.
            return false;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (_isCollided)
            {
                _animation.Start();
                _isCollided = false;
            }
            else
                _animation.Pause();
            base.Update(gameTime);
        }
    }
}
