/*
 * A lock opened by touch. The first touching contact starts its five-frame animation. When that
 * animation ends, the lock fires Trigger and drops every subscriber, so linked obstacles are
 * triggered only once. Nothing here resets _isTrigger, so the lock cannot be reopened.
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
    public class LabLock : BackgroundObstacle
    {
        public override event TriggerEvent Trigger;
        public LabLock(Directs direct) : base(direct)
        {

        }
        protected override void SetAnimation()
        {
            base.SetAnimation();
            _animation.Texture = Art.LabLock;
            _animation.SetRectangle(5, 1);
            _animation.Origin = _animation.FrameRectangle[0].Center();
            // At 100 ms per frame, the five frames take about half a second before Trigger fires.
            _animation.FrameTime = 100;
            _animation.Pause();
            _animation.IsLoop = false;
            _animation.Scale = new Vector2(1, 1);
        }
        public override bool CollideWithPlayer(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // IsTouching skips contacts that are not yet touching. _isTrigger stops a second touch
            // from restarting the animation.
            if (contact.IsTouching && !_isTrigger)
            {
                _animation.Start();
                _isTrigger = true;
            }
            return true;
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (_animation.End && Trigger != null)
            {
                Trigger();
                // Dropping all handlers keeps End, which stays true, from firing Trigger again on
                // the next frame.
                Trigger = null;
            }

        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            base.Draw(gameTime, spriteBatch);
        }
    }
}
