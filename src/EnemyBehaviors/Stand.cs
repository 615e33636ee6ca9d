/*
 * An idle behavior that cross-fades into its clip, never finishes by itself and accepts every
 * command. Each update cancels horizontal velocity. A body that ignores gravity is stopped on both
 * axes, so it holds still in the air; other bodies keep their vertical speed and can still fall.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Zalvavo.EnemyBehaviors
{
    public class Stand : EnemyBehavior
    {
        public Stand(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body)
            : base(animator, clip, force, maxSpeed, injure, body)
        {
        }

        public override void Act()
        {
            _animator.CrossFade(_clip, 50);
        }

        public override bool IsFinish()
        {
            return false;
        }

        public override bool CanReceiveCommand(AICommand command)
        {
            return true;
        }

        public override void Update(GameTime gameTime, Directs direction)
        {
            Clip cilp;
            if (_animator.IsCrossFade)
            {
                cilp = _animator.CrossFadeClip;
            }
            else
            {
                cilp = _animator.CurrentClip;
            }

            if (_body.IgnoreGravity)
            {
                _body.LinearVelocity = new Vector2(0, 0);
            }
            else
            {
                // Both branches assign the same value, so the facing direction does not change the
                // outcome.
                if (direction == Directs.Left)
                {
                    _body.LinearVelocity = new Vector2(0, _body.LinearVelocity.Y);
                }
                else
                {
                    _body.LinearVelocity = new Vector2(0, _body.LinearVelocity.Y);
                }
            }
        }
    }
}
