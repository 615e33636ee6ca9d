/*
 * Builds a swinging pendulum from a static hook body, a string of chain links joined end to end,
 * and a dynamic sickle blade on the last link, with a rope joint tying the blade back to the hook.
 * CreateSensor stores the world and calls CreateBody, which places the hook, calls CreateChains,
 * attaches the blade and pushes it along _direct. While swaying, Update resets the blade's speed
 * each time it passes the low point so the swing keeps its height. A snapped link joint or a
 * broken link ends the swaying and drops life to 100.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Zalvavo.Weapons;

namespace Zalvavo
{
    public class SwaySickle : GameObstacle
    {
        private const float MAXLIFE = 1000;

        /// <summary>
        /// OnTrigger, Broke and link breakage all clear this flag, and nothing in this class sets
        /// it back, so once cleared Update stops driving the swing.
        /// </summary>
        private bool _isSwaying = true;

        private RopeJoint _rope;
        private Body _sickleBody;

        /// <summary>
        /// This is the body the next link hangs from. It starts as the hook and moves on to each
        /// new link in CreateChains.
        /// </summary>
        private Body _pre;
        private Vector2 _lowestPos;

        private AnimationObject _sickle = new AnimationObject();

        private List<Chain> _chains = new List<Chain>();
        private int _chainNumber = 10;

        public override event TriggerEvent Trigger;

        public SwaySickle(Directs direct)
            : base(direct)
        {
            BreakEnable = true;
            _life = MAXLIFE;
            _injury = 500;
        }

        protected override void SetAnimation()
        {
            base.SetAnimation();

            _animation.Texture = Art.SickleHook;
            _animation.SetRectangle(1, 1);
            _animation.Origin = _animation.FrameRectangle[0].Center();

            _sickle.Texture = Art.SwaySickle;
            _sickle.Rotation = Tool.DirectToRadian(_direct);
            _sickle.MaskColor = Color.White;
            _sickle.SetRectangle(1, 1);
            _sickle.Origin = _sickle.FrameRectangle[0].Center();
        }

        public override void CreateBody(World world)
        {
            // This uses _world rather than the world parameter, so CreateSensor must assign _world
            // before it calls this method.
            _body = BodyFactory.CreateRectangle(
                _world,
                ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width),
                ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height),
                1f,
                this
            );
            _body.UserData = this;
            _body.IsBullet = true;
            _body.CollidesWith = Category.All;
            _body.CollisionCategories = Category.Cat5;

            _body.Friction = 0f;
            _body.BodyType = BodyType.Static;
            _body.Rotation = _animation.Rotation;

            _body.Position = ConvertUnits.ToSimUnits(_animation.Position);

            _pre = _body;
            // The link count fills the part of the sensor radius left after the blade, truncated.
            // A radius of 200 with a 40 pixel blade and 16 pixel links gives 10 links. At least
            // one link must result, because the blade joint below indexes the last one.
            _chainNumber = (int)((_sensorRadius - _sickle.FrameRectangle[0].Height) / Art.Chain.Height);
            
            CreateChains();

            _sickleBody = BodyFactory.CreateRectangle(
                _world,
                ConvertUnits.ToSimUnits(_sickle.FrameRectangle[0].Width),
                ConvertUnits.ToSimUnits(_sickle.FrameRectangle[0].Height),
                .1f,
                this
            );

            _sickleBody.UserData = this;
            _sickleBody.IsBullet = true;
            _sickleBody.CollidesWith = Category.All & ~(Category.Cat2 | Category.Cat6);
            _sickleBody.CollisionCategories = Category.Cat5;
            _sickleBody.OnCollision += Collide;

            _sickleBody.Friction = 0f;
            _sickleBody.BodyType = BodyType.Dynamic;
            // The blade starts half its own height beyond the last link, along
            // NextDirect(_direct), which is the same direction the links were laid out in.
            _sickleBody.Position = _pre.Position + ConvertUnits.ToSimUnits(_sickle.FrameRectangle[0].Height / 2) * Tool.DirectToUnitVector(Tool.NextDirect(_direct));
            _sickleBody.Rotation = _sickle.Rotation;

            var joint = new RevoluteJoint(
                _sickleBody, 
                _chains[_chains.Count - 1].Body, 
                new Vector2(0f, ConvertUnits.ToSimUnits(-_sickle.FrameRectangle[0].Height / 2)), 
                new Vector2(0f, ConvertUnits.ToSimUnits(_chains[_chains.Count - 1].Animation.FrameRectangle[0].Height) / 2),
                false
            );

            joint.ReferenceAngle = 0f;
            joint.LimitEnabled = true;
            // Equal limits of zero lock the blade's angle to the last link, so this pin carries
            // the blade rigidly with the chain.
            joint.SetLimits(0f, 0f);

            _world.AddJoint(joint);

            // This impulse of DirectToUnitVector(_direct) starts the first swing. Update later
            // reads the sign of the resulting X velocity.
            _sickleBody.ApplyLinearImpulse(Tool.DirectToUnitVector(_direct));

            // The rope runs between the current world positions of the blade and the hook. Broke
            // removes it, so after a joint snaps only the remaining links hold the blade.
            _rope = new RopeJoint(
                _sickleBody,
                _body,
                _sickleBody.Position,
                _body.Position,
                true
            );

            _world.AddJoint(_rope);

        }

        public void CreateChains()
        {
            for (int i = 0; i < _chainNumber; i++)
            {
                Chain chain = new Chain(_direct);
                chain.SensorRadius = 0.01f;

                // This is the link height in sim units. Each new link sits one height further from
                // _pre along NextDirect(_direct). The anchors at minus and plus half a height pin
                // one end of the new link to the far end of the previous one.
                var length = ConvertUnits.ToSimUnits(chain.Animation.FrameRectangle[0].Height);

                var chainPosition = _pre.Position + length * Tool.DirectToUnitVector(Tool.NextDirect(_direct));
                chain.SetPosition(ConvertUnits.ToDisplayUnits(chainPosition));
                chain.CreateSensor(_world);

                var chainJoint = new RevoluteJoint(
                    chain.Body,
                    _pre,
                    new Vector2(0f, -length / 2),
                    new Vector2(0, length / 2),
                    false
                );

                chain.Body.Rotation = _pre.Rotation;

                chainJoint.Broke += new Action<Joint,float>(Broke);
                // Both joints of each link break above 15 and report to Broke, so either one
                // snapping ends the swing.
                chainJoint.Breakpoint = 15f;

                var distanceJoint = new DistanceJoint(
                    chain.Body,
                    _pre,
                    Vector2.Zero,
                    Vector2.Zero
                );

                distanceJoint.DampingRatio = 1;
                distanceJoint.Frequency = 20;
                distanceJoint.Breakpoint = 15f;
                distanceJoint.Broke += new Action<Joint, float>(Broke);

                _world.AddJoint(chainJoint);
                _world.AddJoint(distanceJoint);
                _chains.Add(chain);

                _pre = chain.Body;
            }
        }

        public override void CreateSensor(World world)
        {
            _world = world;
            CreateBody(world);
        }

        public override void OnTrigger()
        {
            _isSwaying = false;
        }

        /// <summary>
        /// Any link joint that exceeds its breakpoint calls this handler, which lowers life to 100
        /// and removes the rope.
        /// </summary>
        public void Broke(Joint j, float f)
        {
            _isSwaying = false;
            _life = 100;
            _world.RemoveJoint(_rope);
        }

        public bool Collide(Fixture f1, Fixture f2, Contact contact)
        {
            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                var weapon = (Zalvavo.Weapons.GameTool)f2.UserData;
                // The weapon is pushed along the direction from Body to the weapon. When the two
                // positions are closer than 0.001, a zero vector is used instead of normalising a
                // zero length.
                var normalVec = (f2.Body.Position - Body.Position).Length() >= 0.001f ?
                    Vector2.Normalize(f2.Body.Position - Body.Position) : 
                    Vector2.Zero;

                weapon.OnBeAttacked(_injury, normalVec, true);
            }
            else if (f2.CollisionCategories == Category.Cat2)
            {
                var enemy = (Enemy)f2.Body.UserData;
                // The enemy's push direction is measured from the blade, not from the hook.
                var normalVec = (f2.Body.Position - _sickleBody.Position).Length() >= 0.001f ?
                    Vector2.Normalize(f2.Body.Position - _sickleBody.Position) : 
                    Vector2.Zero;
                enemy.OnBeAttacked(_injury, normalVec);
            }
            else if (f2.CollisionCategories == Category.Cat6)
            {
                _state = ObstacleState.Break;
            }
            // Returning true keeps the contact solid, so the blade also strikes what it touches
            // physically.
            return true;
        }

        public override void Dispose()
        {
            for (int i = _chains.Count - 1; i >= 0; i--)
            {
                _chains[i].Dispose();
                _chains.Remove(_chains[i]);
            }
            _sickleBody.Dispose();
            base.Dispose();

        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The loop runs backwards so a broken link can be removed mid-iteration. After a link
            // breaks, the blade stops colliding with Cat2 fixtures, so enemies are no longer
            // struck.
            for (int i = _chains.Count - 1; i >= 0; i--)
            {
                _chains[i].Update(gameTime);
                if (_chains[i].State == ObstacleState.Break)
                {
                    _chains[i].Dispose();
                    _chains.Remove(_chains[i]);
                    _isSwaying = false;
                    _life = 100;
                    _sickleBody.CollidesWith = Category.All & ~Category.Cat2;
                }
            }
            if (_isSwaying)
            {
                var normalGravity = _world.Gravity.Length() >= 0.001f ? Vector2.Normalize(_world.Gravity) : Vector2.Zero;
                // This is the angle between the hook-to-blade direction and gravity. Within one
                // degree either way, the blade counts as passing the low point.
                var angle = (_sickleBody.Position - _body.Position).ToAngle() - normalGravity.ToAngle();

                if (angle < MathHelper.ToRadians(1f) && angle > MathHelper.ToRadians(-1f))
                {
                    var normalSicklePos = (_sickleBody.Position - _body.Position).Length() >= 0.001f ? 
                        Vector2.Normalize(_sickleBody.Position - _body.Position) : 
                        Vector2.Zero;

                    // The speed is sqrt(|cos(angle)| * radius in sim units * 7), taken along the
                    // arm direction turned by Rotate(-90) and signed by the current X velocity.
                    // With a radius of 2 sim units at angle 0, that gives sqrt(14), about 3.74. An
                    // X velocity of exactly zero gives a sign of 0 and stops the blade.
                    _sickleBody.LinearVelocity = Math.Sign(_sickleBody.LinearVelocity.X) * (float)Math.Pow(Math.Abs((float)Math.Cos(angle)) * ConvertUnits.ToSimUnits(_sensorRadius) * 7, 0.5f)
                        * normalSicklePos.Rotate(-90);
                }


                // While swaying, the blade's spin is reduced by 15 percent on each update.
                _sickleBody.AngularVelocity *= 0.85f;

            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            base.Draw(gameTime, spriteBatch);
            foreach (var chain in _chains)
            {
                chain.Draw(gameTime, spriteBatch);
            }

            _sickle.Position = ConvertUnits.ToDisplayUnits(_sickleBody.Position);
            _sickle.Rotation = _sickleBody.Rotation;
            _sickle.Draw(spriteBatch);
        }
    }
}
