/*
 * Drives a melee enemy attack: Act resets the attack arms, plays the attack clip at once with the
 * default clip queued behind it, and halts the body. Each Update marks the arms as attacking. On
 * updates where the active clip's Time is 0, it sets the arms' travel and rotation to a share of
 * MoveDistance and MoveRadius that matches how far the clip has advanced. IsFinish and
 * CanReceiveCommand both end the attack once the current clip reports End, and each resets the
 * arms when it does.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Zalvavo.EnemyBehaviors
{
    public class MeleeAttack : Attack
    {
        private AttackArms _arms;

        public AttackArms Arms
        {
            get { return _arms; }
            set { _arms = value; }
        }

        private Vector2 _moveDistance = new Vector2(0, 0);

        public Vector2 MoveDistance
        {
            get { return _moveDistance; }
            set { _moveDistance = value; }
        }

        /// <summary>
        /// Stored as MathHelper.ToRadians(90f), so the default is a quarter turn;
        /// Update scales whatever value is here by clip progress.
        /// </summary>
        private float _moveRadius = MathHelper.ToRadians(90f);

        public float MoveRadius
        {
            get { return _moveRadius; }
            set { _moveRadius = value; }
        }

        /// <summary>
        /// Frame offsets relative to the clip's BeginFrame. TauntMeleeAttack.Update reads them as
        /// an inclusive window in which the arms are active; Update in this class does not consult
        /// them.
        /// </summary>
        public int MoveArmsBeginIndex
        {
            get { return _moveArmsBeginIndex; }
            set { _moveArmsBeginIndex = value; }
        }

        public int MoveArmsEndIndex
        {
            get { return _moveArmsEndIndex; }
            set { _moveArmsEndIndex = value; }
        }

        private int _moveArmsBeginIndex;

        private int _moveArmsEndIndex;

        public MeleeAttack(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body,
            AttackArms arms, int moveArmsBeginIndex, int moveArmsEndIndex)
            : base(animator, clip, force, maxSpeed, injure, body)
        {
            _arms = arms;
            _moveArmsBeginIndex = moveArmsBeginIndex;
            _moveArmsEndIndex = moveArmsEndIndex;
        }

        public override void Act()
        {
            _arms.Reset();
            _animator.PlayQueue(_clip, QueueMode.PlayNow, PlayMode.StopAll);
            _animator.PlayQueue(_animator.DefaultClip, QueueMode.CompleteOthers, PlayMode.NoStop);
            _body.LinearVelocity = Vector2.Zero;
        }

        public override bool IsFinish()
        {
            if (_animator.CurrentClip.End)
            {
                _arms.Reset();
                return true;
            }
            return false;
        }

        public override bool CanReceiveCommand(AICommand command)
        {
            if (_animator.CurrentClip.End)
            {
                _arms.Reset();
                return true;
            }
            return false;
        }

        public override void Update(GameTime gameTime, Directs direct)
        {
            Clip cilp;

            // While a cross-fade is running, the incoming clip's frames are the ones that matter,
            // so CrossFadeClip is read instead of CurrentClip.
            if (_animator.IsCrossFade)
            {
                cilp = _animator.CrossFadeClip;
            }
            else
            {
                cilp = _animator.CurrentClip;
            }

            _arms.IsAttacking = true;

            if (cilp.Time == 0)
            {
                // Worked example: BeginFrame 0, EndFrame 4, FrameIndex 2 and MoveDistance (40, 0)
                // give arms travel (20, 0) and half of the default quarter turn. EndFrame must
                // differ from BeginFrame, because frameCount is the divisor.
                int frameCount = cilp.EndFrame - cilp.BeginFrame;
                int curFrame = cilp.FrameIndex - cilp.BeginFrame;
                _arms.MoveDistance = _moveDistance * (float)curFrame / (float)frameCount;
                _arms.MoveRadius = _moveRadius * curFrame / frameCount;
            }
        }
    }
}
