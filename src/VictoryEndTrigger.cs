/*
 * An invisible obstacle that raises Trigger the first time OnTrigger runs while _isTrigger is
 * false. _isTrigger is set even when no handler is attached, so a later call raises nothing.
 * Update and Draw do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Collision.Shapes;

namespace Zalvavo
{
    public class VictoryEndTrigger : Obstacle
    {
        public override event TriggerEvent Trigger;
        public VictoryEndTrigger(Directs direct)
           : base(direct)
        {

        }
        public override void OnTrigger()
        {
            if (Trigger != null && _isTrigger != true)
            {
                Trigger.Invoke();
            }
            _isTrigger = true;
        }
        public override void Update(GameTime gameTime)
        {
        }
        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {

        }
    }
}
