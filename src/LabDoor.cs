/*
 * A triggered door. Its opening animation waits paused until another obstacle calls OnTrigger,
 * then plays through once. When the animation reports End, the door fires its own Trigger, so
 * linked obstacles react only after it is open. The base sensor is kept, but its contact handler
 * is not overridden.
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
    /// <summary>
    /// Door that plays its opening frames once when triggered, then fires its own triggers once.
    /// </summary>
    public class LabDoor : BackgroundObstacle
    {

        public override event TriggerEvent Trigger;
        private bool _triggerFired;
        public LabDoor(Directs direct) : base(direct)
        {

        }
        protected override void SetAnimation()
        {
            base.SetAnimation();
            _animation.Texture = Art.LabDoor;
            // Frames come from a 7 by 2 grid and play up to index 13 at 33 ms each. Setting Origin
            // to the first frame's centre makes rotation pivot around the middle.
            _animation.SetRectangle(7, 2);
            _animation.EndFrameIndex = 13;
            _animation.Origin = _animation.FrameRectangle[0].Center();
            _animation.FrameTime = 33;
            // Paused and non-looping, so the door stays shut until started and then holds its last
            // frame.
            _animation.Pause();
            _animation.IsLoop = false;
            _animation.Scale = new Vector2(1, 1);
        }
        public override void OnTrigger()
        {
            // Clearing the flag re-arms the door, so a later OnTrigger lets it fire its linked
            // obstacles again once the animation ends.
            _triggerFired = false;
            _animation.Start();
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // End stays true after the last frame, so linked obstacles are triggered only once
            // per opening.
            if (_animation.End && Trigger != null && !_triggerFired)
            {
                _triggerFired = true;
                Trigger();
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            base.Draw(gameTime, spriteBatch);
        }
    }
}
