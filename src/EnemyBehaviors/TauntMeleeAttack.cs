/*
 * A melee attack that can follow its strike with a taunt clip. SetTaunt arms the taunt before Act.
 * Act then queues the attack clip, the taunt clip if armed, and the default clip, and halts the
 * body. While the taunt flag is set, the attack refuses to finish. Update clears the flag once the
 * taunt clip becomes current and from then on keeps the arms idle, so the behavior finishes when
 * the current clip next reports End.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Zalvavo.EnemyBehaviors
{
    public class TauntMeleeAttack : MeleeAttack
    {
        private bool _isTaunt;
        private bool _isTaunting;
        private Clip _taunt;

        public TauntMeleeAttack(Animator animator, Clip clip, Clip taunt, Vector2 force, Vector2 maxSpeed, float injure, Body body,
            AttackArms arms, int moveArmsBeginIndex, int moveArmsEndIndex)
            : base(animator, clip, force, maxSpeed, injure, body, arms, moveArmsBeginIndex, moveArmsEndIndex)
        {
            _taunt = taunt;
        }

        public void SetTaunt(bool isTaunt)
        {
            _isTaunt = isTaunt;
        }

        public override void Act()
        {
            if (!_isTaunt)
            {
                _animator.PlayQueue(_clip, QueueMode.PlayNow, PlayMode.StopAll);
            }
            else
            {
                _animator.PlayQueue(_clip, QueueMode.PlayNow, PlayMode.StopAll);
                _animator.PlayQueue(_taunt, QueueMode.CompleteOthers, PlayMode.NoStop);
            }
            _animator.PlayQueue(_animator.DefaultClip, QueueMode.CompleteOthers, PlayMode.NoStop);
            _body.LinearVelocity = Vector2.Zero;
        }

        public override bool IsFinish()
        {
            if (_animator.CurrentClip.End && !_isTaunt)
            {
                Arms.Reset();
                _isTaunting = false;

                return true;
            }
            return false;
        }

        public override bool CanReceiveCommand(AICommand command)
        {
            if (_animator.CurrentClip.End && !_isTaunt)
            {
                Arms.Reset();
                _isTaunting = false;
                return true;
            }
            return false;
        }

        public override void Update(GameTime gameTime, Directs direct)
        {
            // Compared as object references, so any overloaded equality on Clip is bypassed and
            // only this exact taunt instance matches.
            if ((object)_animator.CurrentClip == (object)_taunt)
            {
                _isTaunt = false;
                Arms.Reset();
                _isTaunting = true;
            }

            if (!_isTaunting)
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

                // The arms act only within an inclusive frame window relative to BeginFrame. With
                // BeginFrame 10, MoveArmsBeginIndex 2 and MoveArmsEndIndex 4, frames 12 to 14
                // attack and all other frames reset the arms.
                if (cilp.FrameIndex - cilp.BeginFrame >= MoveArmsBeginIndex && cilp.FrameIndex - cilp.BeginFrame <= MoveArmsEndIndex)
                {
                    Arms.IsAttacking = true;

                    if (cilp.Time == 0)
                    {
                        // Unlike the base class, the full travel and rotation are applied here,
                        // not a share scaled by clip progress.
                        Arms.MoveDistance = MoveDistance;
                        Arms.MoveRadius = MoveRadius;
                    }
                }
                else
                {
                    Arms.Reset();
                }
            }
        }
    }
}
