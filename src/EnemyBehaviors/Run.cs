/*
 * A running behavior that cross-fades into its clip, never finishes by itself and accepts every
 * command. It pushes the body once per loop of the clip, when the active clip is on its BeginFrame
 * with Time 0, toward the facing direction.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Zalvavo.EnemyBehaviors
{
    public class Run : EnemyBehavior
    {
        public Run(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body)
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

            if (cilp.Time == 0)
            {
                if (cilp.FrameIndex == cilp.BeginFrame)
                {
                    if (direction == Directs.Left)
                    {
                        // Pushes only while under the cap in that direction. The check comes
                        // before the impulse, so speed can end just above maxSpeed. Negating
                        // _force flips Y as well.
                        if (_body.LinearVelocity.X > -_maxSpeed.X)
                        {
                            _body.ApplyLinearImpulse(-_force);
                        }
                    }
                    else
                    {
                        if (_body.LinearVelocity.X < _maxSpeed.X)
                        {
                            _body.ApplyLinearImpulse(_force);
                        }
                    }
                }
            }
        }
    }
}
