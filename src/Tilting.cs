/*
 * Models a seesaw platform: a dynamic plank pinned at its centre to a small kinematic anchor, free
 * to tilt up to 45 degrees either way. CreateSensor stores the world and calls CreateBody, which
 * builds both bodies and the pin joint and works out where the anchor's travel ends. Update slides
 * the anchor between its start and end along _direct and reverses it at each end. OnTrigger,
 * subscribed to Trigger in the constructor, toggles that motion. Draw shows only the plank.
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
    public class Tilting : GameObstacle
    {
        private const int LENGTH = 1500;
        private const float OFFSET =  20f;
        /// <summary>
        /// These are the start and end of the anchor's travel, in sim units. When they are equal,
        /// the anchor never moves.
        /// </summary>
        private Vector2 _orginPosition;
        private Vector2 _finalPosition;

        private Category _transportCat;

        private bool _isMoving = true;
        private bool _isRight = true;
        private float _speed = 5f;

        private Body _liftBody;

        public override event TriggerEvent Trigger;
        public Tilting(Directs direct)
            : base(direct)
        {
            _life = 99999f;
            Trigger += OnTrigger;

            _breakEnable = false;

        }

        protected override void SetAnimation()
        {
            base.SetAnimation();

            _animation.FrameTime = 34;
            _animation.IsLoop = false;

            _animation.Texture = Art.Tilting;
            _animation.SetRectangle(1, 1);
            _animation.Origin = _animation.FrameRectangle[0].Center();
        }

        public override void CreateBody(World world)
        {
            _liftBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X),
                ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y),
                3f,
                BodyType.Dynamic
            );

            _body = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(30),
                ConvertUnits.ToSimUnits(30),
                6f,
                BodyType.Static
            );

            // Both bodies start at the sprite position, so the pin joint below sits at the plank's
            // centre.
            _body.Position = ConvertUnits.ToSimUnits(_animation.Position);
            _liftBody.Position = ConvertUnits.ToSimUnits(_animation.Position);

            _body.UserData = this;
            _liftBody.UserData = this;

            // The anchor ends up kinematic, free of gravity, colliding with nothing and unable to
            // rotate. It moves only by the velocity Update gives it, and the plank does all the
            // tilting.
            _body.BodyType = BodyType.Kinematic;
            _liftBody.BodyType = BodyType.Dynamic;

            _body.IgnoreGravity = true;

            _body.CollidesWith = Category.None;
            _liftBody.CollidesWith = Category.All;
            _liftBody.CollisionCategories = Category.Cat5;

            _liftBody.SleepingAllowed = true;

            _liftBody.Friction = 0.6f;
            // Setting Mass replaces the mass derived from the density of 3, leaving the plank
            // light. An angular damping of 2 calms its tilting.
            _liftBody.Mass = 0.1f;
            _liftBody.AngularDamping = 2f;

            _body.FixedRotation = true;

            var joint = new RevoluteJoint(
                _body,
                _liftBody,
                _body.WorldCenter,
                true
            );

            // The limits of -45*pi/180 and 45*pi/180 radians keep the plank within a quarter turn
            // in total.
            joint.LimitEnabled = true;
            joint.MotorEnabled = true;
            joint.MotorSpeed = 0;
            joint.LowerLimit = -45 * MathHelper.Pi / 180;
            joint.UpperLimit = 45 * MathHelper.Pi / 180;
            joint.CollideConnected = false;
            joint.Breakpoint = 9999999f;

            // The joint is added to _world, so CreateSensor must assign _world before it calls
            // CreateBody.
            _world.AddJoint(joint);

            _orginPosition = ConvertUnits.ToSimUnits(_animation.Position);

            // Travel is enabled only when the sensor radius exceeds OFFSET. A radius of 100 pixels
            // with _direct pointing right puts the end 100 pixels right of the start, while a
            // radius of 20 or less keeps both points equal.
            if (_sensorRadius > OFFSET)
                _finalPosition = _orginPosition + ConvertUnits.ToSimUnits(_sensorRadius * Tool.DirectToUnitVector(_direct));
            else
                _finalPosition = _orginPosition;
        }

        public virtual bool Collide(Fixture f1, Fixture f2, Contact contact)
        {
            FixedArray2<Vector2> points;
            Vector2 normal = Vector2.Zero;
            contact.GetWorldManifold(out normal, out points);

            // The manifold's local normal is flipped when f1 is fixture B, so its sign is always
            // read relative to f1.
            Vector2 dir;
            if (contact.FixtureA == f1)
                dir = contact.Manifold.LocalNormal;
            else
                dir = -contact.Manifold.LocalNormal;

            // The contact is kept only when the anchor's centre has a greater Y than the first
            // contact point and the normal's Y is negative. Every other contact is disabled by
            // returning false.
            if (_body.WorldCenter.Y > points[0].Y && dir.Y < 0)
            {
                return true;
            }


            return false;
        }

        public override void CreateSensor(World world)
        {
            _world = world;
            CreateBody(world);
        }

        public override void SetPosition(Vector2 position)
        {
            base.SetPosition(position);
        }

        public override void OnTrigger()
        {
            _isMoving = !_isMoving;
        }

        /// <summary>
        /// Returns true once the anchor lies beyond both travel ends on the axis of _direct.
        /// Between the ends, or exactly on one, it returns false.
        /// </summary>
        private bool IsOverRange()
        {
            var position = _body.Position;

            if (_direct == Directs.Right || _direct == Directs.Left)
            {
                if ((position.X > _finalPosition.X && position.X > _orginPosition.X) ||
                    (position.X < _finalPosition.X && position.X < _orginPosition.X))
                {
                    return true;
                }
                return false;
            }
            else
            {
                if ((position.Y > _finalPosition.Y && position.Y > _orginPosition.Y) ||
                    (position.Y < _finalPosition.Y && position.Y < _orginPosition.Y))
                {
                    return true;
                }

                return false;
            }
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {

            base.Update(gameTime);

            if (_isMoving == true && _finalPosition != _orginPosition)
            {
                if (_isRight == true)
                {
                    if (IsOverRange() == false)
                    {
                        _body.LinearVelocity = Tool.DirectToUnitVector(_direct) * 1f;
                    }
                    else
                    {
                        _isRight = !_isRight;
                        // On overshoot the anchor is snapped back onto the end before it is sent
                        // the other way, so no overshoot carries into the next pass.
                        _body.Position = _finalPosition;
                        _body.LinearVelocity = -Tool.DirectToUnitVector(_direct) * 1f;
                    }
                }
                else
                {
                    if (IsOverRange() == false)
                    {
                        _body.LinearVelocity = -Tool.DirectToUnitVector(_direct) * 1f;
                    }
                    else
                    {
                        _isRight = !_isRight;
                        _body.Position = _orginPosition;
                        _body.LinearVelocity = Tool.DirectToUnitVector(_direct) * 1f;
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            // Only the plank is drawn, at its physics position and rotation. The anchor has no
            // sprite.
            _animation.Position = ConvertUnits.ToDisplayUnits(_liftBody.Position);
            _animation.Rotation = _liftBody.Rotation;
            _animation.Draw(spriteBatch);
        }
    }
}
