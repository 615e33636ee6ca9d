/*
 * Drives a jump from a single clip. It can give a small push on the MoveIndex frame, applies the
 * jump impulse on the second-last frame, and checks for ground on each update after that until the
 * last frame pauses the clip. If the body is grounded at that point, the behavior clears its flag
 * and dequeues the clip; IsFinish reports that landing. During the jump it accepts only Attack,
 * and only when IsJumpAttack is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace Zalvavo.EnemyBehaviors
{
    public class Jump : EnemyBehavior
    {
        #region Fields
        private int _jumpFrameIndex;//跳跃开始
        private int _inAirFrameIndex;//在空中的帧数
        private int _fallFrameIndex;//降落帧数
        private int _moveIndex;
        private bool _grounded;
        private bool _isJumpAttack;
        #endregion
        #region Properties
        public bool Grounded
        {
            get { return _grounded; }
            set { _grounded = value; }
        }

        public int JumpFrameIndex
        {
            get { return _jumpFrameIndex; }
            set { _jumpFrameIndex = value; }
        }

        public int InAirFrameIndex
        {
            get { return _inAirFrameIndex; }
            set { _inAirFrameIndex = value; }
        }

        public int FallFrameIndex
        {
            get { return _fallFrameIndex; }
            set { _fallFrameIndex = value; }
        }

        public bool IsJumpAttack
        {
            get { return _isJumpAttack; }
            set { _isJumpAttack = value; }
        }

        public int MoveIndex
        {
            get { return _moveIndex; }
            set { _moveIndex = value; }
        }
        #endregion
        #region Constructor
        public Jump(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body)
            : base(animator, clip, force,maxSpeed, injure, body)
        {
            // Offsets are counted from BeginFrame: with frames 4 to 10, the jump fires on frame 9
            // (offset 5) and landing is handled on frame 10 (offset 6).
            this._jumpFrameIndex = clip.EndFrame - clip.BeginFrame - 1;
            this._fallFrameIndex = clip.EndFrame - clip.BeginFrame;
            // -1 points one frame before the clip starts, so the slowdown push matches none of its
            // frames until MoveIndex is set.
            _moveIndex = -1;
        }
        #endregion

        #region Method

        public override void Act()
        {
            // Plays the clip now through the animator's queue, stopping all other playback,
            // instead of crossfading like Fly and Idle.
            this._animator.PlayQueue(_clip, QueueMode.PlayNow, PlayMode.StopAll);
        }
        public override bool IsFinish()
        {
            if (this._grounded)
                return true;
            return false;
        }
        public override bool CanReceiveCommand(AICommand command)
        {
            if (command == AICommand.Attack && this._isJumpAttack)
                return true;
            return false;
        }
        public override void Update(GameTime gameTime, Directs direct)
        {
            Clip c;
            if (_animator.IsCrossFade)
                c = this._animator.CrossFadeClip;
            else
                c = this._animator.CurrentClip;
            //减速行动
            if (c.FrameIndex == _clip.BeginFrame + _moveIndex && c.Time == 0 && direct == Directs.Left)
            {
                if (this._body.LinearVelocity.X > -this._maxSpeed.X)
                {
                    // Uses a fifth of the horizontal force, only for a left-facing jump and only
                    // while under the speed cap.
                    _body.ApplyLinearImpulse(new Vector2(-_force.X / 5f, 0));
                }
            }
            if (c.FrameIndex == _clip.BeginFrame + _jumpFrameIndex && c.Time == 0)
            {
                if (direct == Directs.Left)
                {
                    // Negative Y is up, as in Fly's Up branch; the jump impulse itself has no
                    // speed cap.
                    _body.ApplyLinearImpulse(new Vector2(-_force.X, -_force.Y));
                }
                else
                {
                    _body.ApplyLinearImpulse(new Vector2(_force.X, -_force.Y));
                }
                // Returning here skips the ground check on the update that applies the impulse.
                return;
            }
            if (c.FrameIndex > _clip.BeginFrame + _jumpFrameIndex)
            {
                // Checked on every update after the jump frame, so Grounded is already current
                // when the landing frame arrives.
                this.Grounded = Tool.JudgeIsGrounded(_body,Grounded, true);
                if (c.FrameIndex == _clip.BeginFrame + _fallFrameIndex && c.Time == 0)
                {
                    // The clip holds on its last frame; the behavior ends only if the body is
                    // grounded at this moment.
                    c.Pause();
                    //着陆
                    if (IsFinish())
                    {
                        // Clears the flag before dequeuing so a later jump does not start already
                        // finished.
                        this._grounded = false;
                        this._animator.Dequeue();
                    }
                }
            }
        }
        #endregion
    }
}
