/*
 * Abstract base for attack behaviors whose defaults finish at once, accept every command and do
 * nothing per update, so subclasses override only what they need.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace Zalvavo.EnemyBehaviors
{
    public abstract class Attack:EnemyBehavior
    {
        public Attack(Animator animator, Clip clip, Vector2 force,Vector2 maxSpeed, float injure,Body body)
            : base(animator, clip,  force, maxSpeed,injure, body)
        {
        }

        public override bool IsFinish()
        {
            // An attack that does not override this counts as finished immediately.
            return true;
        }
        public override bool CanReceiveCommand(AICommand command)
        {
            return true;
        }
        public override void Update(GameTime gameTime, Directs direct)
        {
        }
    }
}
