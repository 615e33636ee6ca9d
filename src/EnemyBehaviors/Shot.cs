/*
 * Fires single bullets from one template at chosen frames of an attack clip. Act plays the clip at
 * once with the default clip queued behind it. IsFinish and CanReceiveCommand return true only
 * after the current clip has ended. Update halts or pushes the body on the clip's first frame. On
 * later updates where the clip's Time is 0, it copies the bullet for each matching shot frame
 * index, positions and aims it by facing, and hands it to the BulletManager.
 */
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Zalvavo.EnemyBehaviors
{
    public class Shot : Attack
    {
        public List<int> ShotFrameIndex
        {
            get { return _shotFrameIndex; }
            set { _shotFrameIndex = value; }
        }

        /// <summary>
        /// Frame offsets from the clip's BeginFrame at which a bullet is fired.
        /// </summary>
        private List<int> _shotFrameIndex = new List<int>();
        private Bullet _bullet;
        private Vector2 _bulletOffset = new Vector2(0, 0);
        private Vector2 _bulletSpeed;
        private BulletManager _bulletmanger;
        /// <summary>
        /// When true, every bullet is created with angle 0 instead of an angle taken from
        /// _bulletSpeed.
        /// </summary>
        private bool _mirror;
        private SoundEffectInstance _sound;

        /// <summary>
        /// The two constructors differ only in the optional sound; without one, Update fires
        /// silently.
        /// </summary>
        public Shot(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body, Bullet bullet,
            BulletManager bulletmanger, Vector2 bulletOffset, Vector2 bulletSpeed, bool mirror)
            : base(animator, clip, force, maxSpeed, injure, body)
        {
            _bullet = bullet;
            _bulletmanger = bulletmanger;
            _bulletOffset = bulletOffset;
            _bulletSpeed = bulletSpeed;
            _mirror = mirror;
        }

        public Shot(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body, Bullet bullet,
            BulletManager bulletmanger, Vector2 bulletOffset, Vector2 bulletSpeed, bool mirror,SoundEffectInstance sound)
            : base(animator, clip, force, maxSpeed, injure, body)
        {
            _bullet = bullet;
            _bulletmanger = bulletmanger;
            _bulletOffset = bulletOffset;
            _bulletSpeed = bulletSpeed;
            _mirror = mirror;
            _sound = sound;
        }

        public override void Act()
        {
            _animator.PlayQueue(_clip, QueueMode.PlayNow, PlayMode.StopAll);
            _animator.PlayQueue(_animator.DefaultClip, QueueMode.CompleteOthers, PlayMode.NoStop);
        }

        public override bool IsFinish()
        {
            if (_animator.CurrentClip.End)
            {
                return true;
            }
            return false;
        }

        public override bool CanReceiveCommand(AICommand command)
        {
            if (_animator.CurrentClip.End)
            {
                return true;
            }
            return false;
        }

        public override void Update(GameTime gameTime, Directs direct)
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

            if (cilp.FrameIndex == cilp.BeginFrame)
            {
                // With zero force the body is stopped on the first frame instead of being pushed.
                // Otherwise the push is capped the same way as in the movement behaviors.
                if (_force == Vector2.Zero)
                {
                    _body.LinearVelocity = Vector2.Zero;
                }
                else
                {
                    if (direct == Directs.Left)
                    {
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
            else
            {
                if (cilp.Time == 0)
                {
                    // Counts matches within this update, and each extra match shifts its bullet 5
                    // display units further along Y. Example: ShotFrameIndex {3, 3} on frame
                    // BeginFrame+3 spawns two bullets, at Y offsets 0 and 5.
                    int i = 0;
                    foreach (int index in _shotFrameIndex)
                    {
                        if (cilp.FrameIndex == index + cilp.BeginFrame)
                        {
                            // Played once per fired bullet at the body's display position, if a
                            // sound was supplied.
                            if (_sound != null)
                            {
                                _sound.DistancePlay(ConvertUnits.ToDisplayUnits(_body.Position));
                            }

                            Bullet bullet = _bullet.Copy();

                            float angle = 0;

                            float offset = 5 * i;

                            // Facing left subtracts the X offset and negates the X speed. In both
                            // directions the Y offset is subtracted and the stacking offset added.
                            if (direct == Directs.Left)
                            {
                                if (!_mirror)
                                {
                                    // Reflecting the speed's angle across the vertical axis (180
                                    // degrees minus it) keeps the heading in line with the negated
                                    // X speed.
                                    angle = MathHelper.ToRadians(180) - _bulletSpeed.ToAngle();
                                }

                                Vector2 pos = new Vector2(ConvertUnits.ToDisplayUnits(_body.Position.X) - _bulletOffset.X,
                                    ConvertUnits.ToDisplayUnits(_body.Position.Y) - _bulletOffset.Y + offset);
                                bullet.SetPosAndSpeed(pos, new Vector2(-_bulletSpeed.X, _bulletSpeed.Y));
                            }
                            else
                            {
                                if (!_mirror)
                                {
                                    angle = MathHelper.ToRadians(0) + _bulletSpeed.ToAngle();
                                }

                                Vector2 pos = new Vector2(ConvertUnits.ToDisplayUnits(_body.Position.X) + _bulletOffset.X,
                                    ConvertUnits.ToDisplayUnits(_body.Position.Y) - _bulletOffset.Y+offset);
                                bullet.SetPosAndSpeed(pos, _bulletSpeed);
                            }

                            _bulletmanger.CreateBullet(bullet, angle);
                            // Incremented only on a match, so indices that don't match leave the
                            // spacing unchanged.
                            i++;
                        }
                    }
                }
            }
        }
    }
}
