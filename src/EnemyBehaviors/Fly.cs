/*
 * Moves a gravity-free body in pulses. On chosen frames of the playing clip it applies one impulse
 * horizontally toward the facing passed to Update, plus one vertically when Direct is Up or Down.
 * FlyIndex and FlyIndex2 are frame offsets from the clip's first frame, so up to two pulses fire
 * per loop. Act restarts the clip with a crossfade; the behavior never finishes and accepts any
 * command, so the AI can always redirect it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace Zalvavo.EnemyBehaviors
{
    public class Fly:EnemyBehavior
    {
        #region Fields
        private int _flyIndex;
        private int _flyIndex2;
        private Directs _direct;
        #endregion
        #region Properties
        public int FlyIndex
        {
            get { return _flyIndex; }
            set { _flyIndex = value; }
        }
        public int FlyIndex2
        {
            get { return _flyIndex2; }
            set { _flyIndex2 = value; }
        }
        public Directs Direct
        {
            get { return _direct; }
            set { _direct = value; }
        }

        #endregion
        #region Constructor
        public Fly(Animator animator, Clip clip, Vector2 force,Vector2 maxSpeed, float injure, Body body)
            : base(animator, clip,  force, maxSpeed,injure, body)
        {
            _flyIndex = 0;
            _flyIndex2 = 0;
        }

        #endregion
        #region Method

        public override void Act()
        {
            _clip.Reset();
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
            Clip c;
            if (_animator.IsCrossFade)
                c = this._animator.CrossFadeClip;
            else
                c = this._animator.CurrentClip;
            // For looping clips, only updates where the clip's Time is 0 can pulse; clips that
            // play once skip that check.
            if (c.Time == 0 || c.WrapModel == WrapModel.Once)
            {
                // Offsets are relative to this behavior's clip: with BeginFrame 0, FlyIndex 1 and
                // FlyIndex2 0, frames 0 and 1 pulse. If the two offsets are equal, only one frame
                // pulses.
                if (c.FrameIndex == this._clip.BeginFrame + _flyIndex || c.FrameIndex == this._clip.BeginFrame + _flyIndex2)
                {
                    if (this._direct == Directs.Up)
                    {
                        // Cap check with a max of 4: an upward velocity of -4.2 blocks the push
                        // and -3 allows it, so one impulse can carry the speed past the cap.
                        if (_body.LinearVelocity.Y > -this._maxSpeed.Y)
                        {
                            this._body.ApplyLinearImpulse(new Vector2(0f, -_force.Y));
                        }
                    }
                    else if (_direct == Directs.Down)
                    {
                        if (_body.LinearVelocity.Y < this._maxSpeed.Y)
                        {
                            this._body.ApplyLinearImpulse(new Vector2(0f, _force.Y));
                        }
                    }
                    // The horizontal push uses the facing passed in, not Direct, so a flyer always
                    // drifts toward where it faces.
                    if (direction == Directs.Left)
                    {
                        if (this._body.LinearVelocity.X > -this._maxSpeed.X)
                        {
                            this._body.ApplyLinearImpulse(new Vector2(-_force.X, 0f));
                        }
                    }
                    else
                    {
                        if (this._body.LinearVelocity.X < this._maxSpeed.X)
                        {
                            this._body.ApplyLinearImpulse(new Vector2(_force.X, 0f));
                        }
                    }
                }
            }

        }
        #endregion
    }
}
