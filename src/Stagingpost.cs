/*
 * A supply station. A rectangular sensor the size of the sprite fires Trigger on the first
 * touching contact. Until another obstacle calls OnTrigger, each Cat1 fixture that hits the sensor
 * is given a supply of 20 and the animation plays. Collide sets the supplying flag, and Update
 * restarts or resets the animation from that flag, then clears it. Once supplied, the animation
 * stays reset and paused.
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
    public class Stagingpost : BackgroundObstacle
    {
        public override event TriggerEvent Trigger;
        bool _isSupplied;
        bool _isSuppling;
        int _count;
        public Stagingpost(Directs direct) : base(direct)
        {
            _isSupplied = false;
        }
        protected override void SetAnimation()
        {
            base.SetAnimation();
            _animation.FrameTime = 150;
            _animation.IsLoop = false;
            _animation.Texture = Art.StagingPost;
            _animation.SetRectangle(4, 3);
            _animation.EndFrameIndex = 10;
            _animation.Origin = _animation.FrameRectangle[0].Center();
        }
        public override void CreateSensor(World world)
        {
            // The sensor is sized from frame 0 times the sprite scale, so the scale must be final
            // before this call. Its position is copied from the sprite, so SetPosition must come
            // first.
            _sensor = BodyFactory.CreateRectangle(world,
                 ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Width * _animation.Scale.X),
                 ConvertUnits.ToSimUnits(_animation.FrameRectangle[0].Height * _animation.Scale.Y), 1.5f, BodyType.Kinematic);
            _sensor.UserData = this;
            _sensor.CollidesWith = Category.Cat1;
            _sensor.CollisionCategories = Category.Cat9;
            _sensor.Friction = 1;
            _sensor.IsSensor = true;
            _sensor.Position = ConvertUnits.ToSimUnits(_animation.Position);
            // Two handlers share the event: one runs the trigger chain and the other does the
            // supplying.
            _sensor.OnCollision += new OnCollisionEventHandler(CollideWithPlayer);
            _sensor.OnCollision += new OnCollisionEventHandler(Collide);
        }

        public override void SetPosition(Vector2 position)
        {
            base.SetPosition(position);
        }

        /// <summary>
        /// Being triggered ends supplying for good; nothing here sets it back.
        /// </summary>
        public override void OnTrigger()
        {
           _isSupplied = true;
        }
        public override bool CollideWithPlayer(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            
            
            // Trigger fires at most once, on the first touching contact.
            if (contact.IsTouching && !_isTrigger)
            {
                if (Trigger != null)
                {
                    Trigger();
                }
                _isTrigger = true;
            }
            return false;
        }
        
        public bool Collide(Fixture f1, Fixture f2, Contact contact)
        {
            // The category must be exactly Cat1, and such a fixture's UserData must be a
            // Weapons.GameTool or the cast throws. Unlike CollideWithPlayer, this handler does not
            // check IsTouching.
            if (f2.CollisionCategories == Category.Cat1 && !_isSupplied)
            {
                Weapons.GameTool tool = (Weapons.GameTool)(f2.UserData);
                tool.OnBeSupplied(20);
                _isSuppling = true;
                _animation.Start();
            }
            return false;
        }

        public override void Update(GameTime gameTime)
        {
            
            // The flag set by Collide is read before base.Update advances the animation and is
            // cleared afterwards. The animation therefore keeps playing only if Collide sets the
            // flag again before the next Update. Reaching the end during supply loops the
            // animation by resetting and restarting it.
            if (_animation.End && _isSuppling && !_isSupplied)
            {
                _animation.Reset();
                _animation.Start();
                
            }
            else if (!_isSuppling || _isSupplied)
            {
                _animation.Reset();
                _animation.Pause();
            }
            _isSuppling = false;
            base.Update(gameTime);
        }
    }
}
