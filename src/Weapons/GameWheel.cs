/*
 * Simulates a wheel part as its own dynamic circle body, attached to a parent body by a motorised
 * WheelJoint. CreateWheel builds the body and the joint, and JointToWheel swaps the joint over to
 * another parent. The joint's Broke event or the _break flag turns the wheel into a loose Cat7
 * body. Update derives the state from remaining life, pulls the wheel back when the joint
 * stretches too far, and updates grounding and blink timing. Draw renders the texture at the
 * body's position, and Initialization must run before CreateWheel because the circle radius comes
 * from the texture width.
 */
using System;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using FarseerPhysics;
using Microsoft.Xna.Framework.Input;

namespace Zalvavo.Weapons
{
    /// <summary>
    /// 机动部件
    /// </summary>
    public class GameWheel:GameTool
    {
        private Body _body;
        private WheelJoint _motor;
        private Vector2 _axis;
        private Vector2 _bodyPosition;
        private Texture2D _texture;
        /// <summary>
        /// Texture width in simulation units; CreateWheel uses half of it as the circle radius.
        /// </summary>
        private float _wheelDiameter;
        private Color _maskColor;
        private bool _isGrounded;
        private bool _isJumping;
        /// <summary>
        /// Distance from the parent position to the wheel's rest point; Update compares the joint
        /// translation against it.
        /// </summary>
        private float _axisLength;
        private GameMobileDevice _mobileDevice;

        public override event Breaking AfterBroke;

        public GameMobileDevice MobileDevice
        {
            get { return _mobileDevice; }
        }

        public bool IsJumping
        {
            get { return _isJumping; }
            set { _isJumping = value; }
        }

        public bool IsGrounded
        {
            get { return _isGrounded; }
            set { _isGrounded = value; }
        }

        public Color MaskColor
        {
            get { return _maskColor; }
            set { _maskColor = value; }
        }

        public WheelJoint Motor
        {
            get { return _motor; }
            set { _motor = value; }
        }

        public Body Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public GameWheel(World world, Directs direct, ExplosionManager explosionManager)
            : base(world, direct, explosionManager)
        {
            _life = 100;
            _maxLife = 100;
            Name = AllTools.Wheel;
        }

        public override void Initialization()
        {
            _texture = Art.Game_Wheel;
            _wheelDiameter = ConvertUnits.ToSimUnits(_texture.Width);
        }

        /// <summary>
        /// WheelTool用不到
        /// </summary>
        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
        }

        /// <summary>
        /// True only while the joint has not broken and the state is not Destroyed.
        /// </summary>
        public bool IsNormal()
        {
            return (!_broken) && (!(_state ==  ToolState.Destroyed));
        }

        public void CreateWheel(World world, Body body, Vector2 axis, float rotation, Vector2 offset, GameMobileDevice mb)
        {
            _mobileDevice = mb;
            _axis = axis;
            _offset = offset;

            // The axis is turned by the parent's rotation to give the joint's direction.
            axis = axis.Rotate(MathHelper.ToDegrees(rotation));

            Vector2 point = new Vector2(-0.7f, 0.08f);
            point = point.Rotate(MathHelper.ToDegrees(-rotation));
            // XNA multiplies two Vector2 values component by component, so each component of the
            // rotated point (-0.7, 0.08) scales the matching component of the axis.
            _bodyPosition = point * axis;
            _axisLength = (ConvertUnits.ToSimUnits(-offset) + _bodyPosition).Length();

            // Circle of density 1, with this wheel as the body's user data.
            _body = BodyFactory.CreateCircle(world, _wheelDiameter / 2, 1, this);
            _body.BodyType = BodyType.Dynamic;
            // Placed at the parent position, plus the negated offset in simulation units, plus
            // _bodyPosition.
            _body.Position = body.Position + ConvertUnits.ToSimUnits(-offset) + _bodyPosition;
            _body.Friction = 4;
            _body.Restitution = 0;
            _body.AngularDamping = 5;
            _body.CollidesWith = Category.All & ~Category.Cat1;
            _body.CollisionCategories = Category.Cat1;
            // Separating from ground fixtures clears _isGrounded.
            _body.OnSeparation += new OnSeparationEventHandler(OnSeparation);
            foreach (Fixture f in _body.FixtureList)
            {
                f.UserData = this;
            }
            
            // The joint is anchored at the wheel centre and slides along the rotated axis; motor
            // speed 0 leaves it idle until a speed is set.
            _motor = JointFactory.CreateWheelJoint(world, body, _body, _body.WorldCenter, axis, true);
            _motor.MotorEnabled = true;
            _motor.MotorSpeed = 0;
            _motor.CollideConnected = true;
            _motor.DampingRatio = 3;
            // Farseer breaks the joint and raises Broke once its breakpoint of 700 is exceeded.
            _motor.Breakpoint = 700;
            _motor.Frequency = 25;
            _motor.Broke += new Action<Joint, float>(Broke);
        }

        public void JointToWheel(World world, Body body, float rotation)
        {
            // Uses the axis saved by CreateWheel, turned by the given rotation.
            Vector2 axis = _axis.Rotate(MathHelper.ToDegrees(-rotation));

            // The old joint is removed before the new one is made, so the wheel is never held by
            // two joints.
            world.RemoveJoint(_motor);

            _motor = JointFactory.CreateWheelJoint(world, body, _body, _body.WorldCenter, axis, true);
            _motor.MotorEnabled = true;
            // Unlike the joint from CreateWheel, this one caps motor torque at 20 and uses damping
            // ratio 2.
            _motor.MaxMotorTorque = 20;
            _motor.MotorSpeed = 0;
            _motor.CollideConnected = true;
            _motor.Breakpoint = 700;
            _motor.DampingRatio = 2;
            _motor.Frequency = 25;
            // The new joint needs its own Broke subscription, because the previous handler was
            // attached to the removed joint.
            _motor.Broke += new Action<Joint, float>(Broke);
        }

        public void OnSeparation(Fixture f1, Fixture f2)
        {
            // Leaving a Cat5 or Cat6 fixture clears grounding; Tool.JudgeIsGrounded in Update may
            // set it again.
            if (f2.CollisionCategories == Category.Cat6 || f2.CollisionCategories == Category.Cat5)
            {
                _isGrounded = false;
            }
        }

        public void Broke(Joint j, float f)
        {
            if (!_broken)
            {
                _broken = true;
            }
            // Cat7 marks the wheel as detached, and the mask still excludes Cat1.
            _body.CollisionCategories = Category.Cat7;
            _body.CollidesWith = Category.All & ~Category.Cat1;
            _motor.Breakpoint = 0;
            // Listeners hear of the break only here; a break through _break in Update does not
            // raise AfterBroke.
            if (AfterBroke != null)
            {
                AfterBroke();
            }
        }

        public override void Dispose()
        {
            // The body is disposed, then a death explosion with splinters is spawned at the last
            // display position recorded by Update.
            _body.Dispose();
            //零件破碎时的爆炸特效
            Explosion e = new DeadExplosion(_position, Art.RobotDeadExplosion, 37,
                new Vector2(3, 3), 10, 2, new Vector2(15, 0), _explosionManager.SplinterList, _deadExplosionSound);
            ((DeadExplosion)e).SetSplinter(_position, Art.Splinter, 7, 1, 1300f);
            _explosionManager.CreateExplosion(e);
            // The sound is handed to the explosion and the field is then cleared.
            _deadExplosionSound = null;
        }

        public override void Update(GameTime gameTime)
        {
            // With _maxLife 100, life 30 gives Weak, 50 gives Passive, 70 gives Common, and 0 or
            // less gives Destroyed.
            if (_life <= 0)
            {
                _state = ToolState.Destroyed;
            }
            else if (_life <= _maxLife / 3)
            {
                _state = ToolState.Weak;
            }
            else if (_life <= _maxLife * 2 / 3)
            {
                _state = ToolState.Passive;
            }
            else
            {
                _state = ToolState.Common;
            }

            // If the joint slides farther than _axisLength / 1.7, the rest point is recomputed
            // from the mobile device's current rotation and the wheel body is moved straight back
            // to it; with _axisLength 1.7, the limit is a translation of 1.
            if (_mobileDevice.State != ToolState.Destroyed && !_broken && _motor != null && _motor.JointTranslation > _axisLength / 1.7f)
            {
                Body body = _mobileDevice.Fixtures[0].Body;
                Vector2 addAxis = _axis.Rotate(MathHelper.ToDegrees(body.Rotation));
                Vector2 point = new Vector2(-0.7f, 0.08f);
                point = point.Rotate(MathHelper.ToDegrees(body.Rotation));
                _bodyPosition = point * addAxis;
                _axisLength = (ConvertUnits.ToSimUnits(-_offset) + _bodyPosition).Length();
                _body.Position = body.Position + ConvertUnits.ToSimUnits(-_offset) + _bodyPosition;
            }

            // _break breaks the wheel like Broke does, but leaves the collision mask alone and
            // raises no AfterBroke.
            if (_break)
            {
                _motor.Breakpoint = 0f;
                _broken = true;
                _body.CollisionCategories = Category.Cat7;
            }

            if (!_broken)
            {
                ToolUpdate(gameTime);
            }

            // While the wheel is marked as attacked, the blink timer counts down in milliseconds;
            // once it runs out, both values are cleared.
            if (_attackedBlinkTime > 0 && _beAttacked)
            {
                _attackedBlinkTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else if (_beAttacked)
            {
                _beAttacked = false;
                _attackedBlinkTime = 0;
            }

            _isGrounded = Tool.JudgeIsGrounded(_body, _isGrounded, true);
            // _position is kept in display units, and Dispose places its explosion there.
            _position = ConvertUnits.ToDisplayUnits(_body.Position);
        }

        public override void Draw(spriteBatchInterface spriteBatch)
        {
            // While the wheel is blinking, the mask colour becomes white with zero alpha.
            if (_attackedBlinkTime > 0)
            {
                _maskColor = new Color(255, 255, 255, 0);
            }
            else
            {
                _attackedBlinkTime = 0;
                _maskColor = Color.White;
            }
            // The origin is at the texture centre, so the sprite turns about the circle's centre.
            spriteBatch.Draw(_texture, ConvertUnits.ToDisplayUnits(_body.Position), null, _maskColor, _body.Rotation, new Vector2(_texture.Width / 2, _texture.Height / 2),
                Vector2.One, SpriteEffects.None, 0);
        }
    }
}
