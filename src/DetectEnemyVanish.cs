/*
 * An invisible watcher that fires its Trigger once when no Cat2 fixture remains around a point.
 * Each Update first assumes the area is empty, then queries the world over a box centred on the
 * stored position. AABBDetect clears the flag when it finds a Cat2 fixture. If the flag survives,
 * Trigger fires and _isTrigger blocks repeats. CreateSensor only keeps the world, so it must run
 * before the first Update.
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
    public class DetectEnemyVanish : BackgroundObstacle
    {
        /// <summary>
        /// Fields.
        /// </summary>
        private Vector2 _position;
        private bool _isVanished;
        private World _world;

        /// <summary>
        /// Properties.
        /// </summary>
        public override event TriggerEvent Trigger;
        public DetectEnemyVanish(Directs direct) : base(direct)
        {

        }
        public override void CreateSensor(World world)
        {
            // No body is created; the world is kept only for the per-frame query in Update.
            _world = world;
        }
        /// <summary>
        /// Being triggered by another obstacle fires this obstacle's chain early. That also happens
        /// only once, and it stops the vanish check from firing again.
        /// </summary>
        public override void OnTrigger()
        {
            if (Trigger != null && !_isTrigger)
            {
                Trigger();
            }
            _isTrigger = true;
        }
        protected override void SetAnimation()
        {
            
        }
        public override void SetPosition(Vector2 position)
        {
            // The position is kept here rather than in the animation, because this obstacle has no
            // sprite setup and draws nothing.
            _position = position;
        }
        /// <summary>
        /// This is the query callback. Returning false stops the query at the first fixture whose
        /// category is exactly Cat2; any other fixture returns true so the search goes on.
        /// </summary>
        public bool AABBDetect(Fixture f)
        {
            if (f.CollisionCategories == Category.Cat2)
            {
                _isVanished = false;
                return false;
            }
            return true;
        }
        public override void Update(GameTime gameTime)
        {
            _isVanished = true;
            // The area is a square, not a circle. With _sensorRadius 50 and position (400,300), it
            // spans pixels (350,250) to (450,350) before conversion.
            AABB queryAABB = new AABB(
                ConvertUnits.ToSimUnits(_position - Vector2.One * _sensorRadius),
                ConvertUnits.ToSimUnits(_position + Vector2.One * _sensorRadius));
            _world.QueryAABB(AABBDetect, ref queryAABB);

            if (_isVanished)
            {
                if (Trigger != null && !_isTrigger)
                {
                    Trigger();
                }
                _isTrigger = true;
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
           
        }
    }
}
