/*
 * A decorative fan that loops its animation. It overrides nothing about triggers, so OnTrigger
 * stays the empty base version, and its contact handler is the base one that only returns true.
 * Update and Draw simply pass through to the base animation calls.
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
    public class LabFan : BackgroundObstacle
    {

        public LabFan(Directs direct) : base(direct)
        {

        }
        protected override void SetAnimation()
        {
            base.SetAnimation();
            _animation.Texture = Art.LabFan;
            // Five frames in one row at 33 ms each. Unlike the door and the lock, there is no
            // Pause call here, and IsLoop keeps it cycling rather than stopping on the last frame.
            _animation.SetRectangle(5, 1);
            _animation.Origin = _animation.FrameRectangle[0].Center();
            _animation.FrameTime = 33;
            _animation.IsLoop = true;
            _animation.Scale = new Vector2(1, 1);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            base.Draw(gameTime, spriteBatch);
        }
    }
}
