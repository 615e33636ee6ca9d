/*
 * Scenery obstacles that the player passes through. CreateSensor builds a circular sensor body at
 * the sprite's current position. The sensor reports only Cat1 fixtures and passes each contact to
 * the virtual CollideWithPlayer, which subclasses override to react. The body copies the sprite
 * position once, so SetPosition must run before CreateSensor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Common.PolygonManipulation;
using FarseerPhysics.Factories;
using FarseerPhysics.DebugView;

namespace Zalvavo
{
    public class BackgroundObstacle : Obstacle
    {
        protected Body _sensor;
        public override event TriggerEvent Trigger;
        public BackgroundObstacle(Directs direct) : base(direct) 
        {
            IsBackground = true;
        }
        public override void CreateSensor(World world)
        {
            // The radius is _sensorRadius converted from pixels to simulation units, so
            // SensorRadius must be set before this call.
            _sensor = BodyFactory.CreateCircle(world, ConvertUnits.ToSimUnits(_sensorRadius), 0.1f);
            // UserData points back at this obstacle so contact code can find the obstacle from the
            // body.
            _sensor.UserData = this;
            _sensor.IsSensor = true;
            _sensor.CollidesWith = Category.Cat1;
            _sensor.CollisionCategories = Category.Cat9;
            _sensor.OnCollision += new OnCollisionEventHandler(CollideWithPlayer);

            _sensor.Position = ConvertUnits.ToSimUnits(_animation.Position);
        }
        protected override void SetAnimation()
        {
            base.SetAnimation();
        }
        public override void SetPosition(Vector2 position)
        {
            base.SetPosition(position);
        }
        /// <summary>
        /// The default handler does nothing and returns true. Subclasses override it to start
        /// animations or fire triggers.
        /// </summary>
        public virtual bool CollideWithPlayer(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            return true;
        }
        public override void Update(GameTime gameTime)
        {
            _animation.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _animation.Draw(spriteBatch);
        }
    }
}
