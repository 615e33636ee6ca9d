/*
 * A walking behavior that cross-fades into its clip, never finishes on its own and accepts any
 * command at any time. Movement comes in pulses. The body gets an impulse toward the facing
 * direction on updates where the active clip's Time is 0 and its frame sits at one of two offsets
 * from the clip's BeginFrame.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Zalvavo.EnemyBehaviors
{
    public class Move : EnemyBehavior
    {
        public int MoveIndex
        {
            get { return _moveIndex; }
            set { _moveIndex = value; }
        }

        public int MoveIndex2
        {
            get { return _moveIndex2; }
            set { _moveIndex2 = value; }
        }

        private int _moveIndex;
        private int _moveIndex2;

        public Move(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body)
            : base(animator, clip, force, maxSpeed, injure, body)
        {
            // Update adds these offsets to _clip.BeginFrame, so with BeginFrame 0 and MoveIndex 2
            // the push lands on frame 2.
            _moveIndex = clip.BeginFrame;
            _moveIndex2 = clip.BeginFrame;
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
                if (cilp.FrameIndex == _clip.BeginFrame + _moveIndex || cilp.FrameIndex == _clip.BeginFrame + _moveIndex2)
                {
                    if (direction == Directs.Left)
                    {
                        // The cap is checked before pushing, so a single impulse can carry speed
                        // past maxSpeed. Negating _force also flips its Y component.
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
