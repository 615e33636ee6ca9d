/*
 * The base type for every level obstacle. It holds the sprite, the direction, the sensor radius
 * and a list of serial numbers naming the obstacles it triggers. Initialize turns those numbers
 * into subscriptions of each target's OnTrigger, so raising Trigger in a subclass calls the
 * targets in turn. Subclasses override SetAnimation for their look, CreateSensor for physics, and
 * Update and Draw for behaviour.
 */
using System.Collections.Generic;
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
    public class Obstacle
    {
        public delegate void TriggerEvent();
        /// <summary>
        /// Used by subclasses as a one-shot or busy flag; what it means is decided by each
        /// subclass.
        /// </summary>
        protected bool _isTrigger;
        protected bool _isBackground;
        protected int _serialNumber;
        protected Directs _direct;
        protected float _sensorRadius;
        /// <summary>
        /// the number of the obstacles this obstacle connect to.
        /// </summary>
        protected List<int> triggeredObstacles = new List<int>();

        /// <summary>
        /// Set by a field initializer, so it already exists when the constructor calls
        /// SetAnimation.
        /// </summary>
        protected AnimationObject _animation = new AnimationObject();

        /// <summary>
        /// the event of trigger.
        /// </summary>
        public virtual event TriggerEvent Trigger;
        public bool IsBackground          { get { return _isBackground; } set { _isBackground = value; } }
        public float SensorRadius { get { return _sensorRadius; } set { _sensorRadius = value; } }
        public Directs Direct { get { return _direct; } set { _direct = value; } }
        public List<int> TriggeredObstacles { get { return triggeredObstacles; } set { triggeredObstacles = value; } }
        public AnimationObject Animation { get { return _animation; } set { _animation = value; } }
        public bool     IsTrigger       { get { return _isTrigger; }      set { _isTrigger = value; } }
        public int      SerialNumber    { get { return _serialNumber; }   set { _serialNumber = value; } }
        public Obstacle(Directs direct) 
        {
            _isTrigger = false;
            _direct = direct;
            _isBackground = false;
            // SetAnimation is virtual and runs before any subclass constructor body, so overrides
            // can rely only on _direct and field initializers. _direct is assigned first because
            // the base version derives rotation from it.
            SetAnimation();
        }
        /// <summary>
        /// Each listed serial number is matched against every obstacle, so duplicates add extra
        /// handlers. Because Trigger is virtual, the handlers land on the subclass's redeclared
        /// event, which is the one the subclass raises. Call this only after all obstacles exist
        /// and have serial numbers.
        /// </summary>
        public void Initialize(List<Obstacle> obstacles)
        {
            for (int i = 0; i < TriggeredObstacles.Count; i++)
            {
                foreach(Obstacle ob in obstacles)
                {
                    if (ob.SerialNumber == TriggeredObstacles[i] )
                    {
                        this.Trigger += new TriggerEvent(ob.OnTrigger);
                    }
                }
            } 
        }
        public virtual void CreateSensor(World world) { }
        public virtual void SetPosition(Vector2 position)
        {
            _animation.Position = position;
        }
        protected virtual void SetAnimation()
        {
            // Rotation follows the direction and the mask starts white; GameObstacle changes the
            // mask during its hit blink.
            _animation.Rotation = Tool.DirectToRadian(_direct);
            _animation.MaskColor = Color.White;
        }
        public virtual void OnTrigger()
        {

        }
        public virtual void Update(GameTime gameTime)
        {
            _animation.Update(gameTime);
        }

        public virtual void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _animation.Draw(spriteBatch);
        }
    }
}
