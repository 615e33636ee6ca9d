/*
 * Fires a volley of bullets, built from a list of templates, at chosen frames of an attack clip.
 * Act plays the clip at once and queues the default clip behind it. IsFinish and CanReceiveCommand
 * both return true only once the current clip has ended, so commands are refused until then. On
 * the clip's first frame Update either halts or pushes the body. On later updates where the clip's
 * Time is 0, each matching shot frame spawns a copy of every template through the BulletManager,
 * placed and aimed by the facing direction.
 */
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Zalvavo.EnemyBehaviors
{
    public class MultipleShot : Attack
    {
        public List<int> ShotFrameIndex
        {
            get { return _shotFrameIndex; }
            set { _shotFrameIndex = value; }
        }

        /// <summary>
        /// Templates are indexed in step with _bulletOffsetList and _bulletSpeedList. Replacing
        /// this list through the setter leaves those two untouched, yet Update reads all three by
        /// the same index.
        /// </summary>
        public List<Bullet> BulletList
        {
            get
            {
                return _bulletList;
            }
            set
            {
                _bulletList = value;
            }
        }

        private List<int> _shotFrameIndex = new List<int>();
        private List<Bullet> _bulletList = new List<Bullet>();
        private List<Vector2> _bulletOffsetList = new List<Vector2>();
        private List<Vector2> _bulletSpeedList = new List<Vector2>();
        private BulletManager _bulletmanger;
        /// <summary>
        /// When true, spawned bullets get angle 0 in both directions instead of an angle derived
        /// from their speed.
        /// </summary>
        private bool _mirror;
        private SoundEffectInstance _sound;


        public MultipleShot(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body, BulletManager bulletmanger, bool mirror)
            : base(animator, clip, force, maxSpeed, injure, body)
        {
            _bulletmanger = bulletmanger;
            _mirror = mirror;
        }

        public MultipleShot(Animator animator, Clip clip, Vector2 force, Vector2 maxSpeed, float injure, Body body, BulletManager bulletmanger, bool mirror, SoundEffectInstance sound)
            : base(animator, clip, force, maxSpeed, injure, body)
        {
            _bulletmanger = bulletmanger;
            _mirror = mirror;
            _sound = sound;
        }

        /// <summary>
        /// Keeps the three parallel lists aligned, so entry i of each list describes one bullet of
        /// the volley.
        /// </summary>
        public void AddBullet(Bullet bullet, Vector2 bulletOffset, Vector2 bulletSpeed)
        {
            _bulletList.Add(bullet);
            _bulletOffsetList.Add(bulletOffset);
            _bulletSpeedList.Add(bulletSpeed);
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
                // With zero force the body is stopped outright on the first frame instead of being
                // pushed.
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
                    foreach (int index in _shotFrameIndex)
                    {
                        // Indices are relative to the clip's BeginFrame: index 3 with BeginFrame
                        // 10 fires on frame 13. A repeated index fires the whole volley again.
                        if (cilp.FrameIndex == index + cilp.BeginFrame)
                        {
                            for (int i = 0; i < _bulletList.Count; i++)
                            {
                                // The sound is played inside the bullet loop, once per template,
                                // at the body's display position.
                                if (_sound != null)
                                {
                                    _sound.DistancePlay(ConvertUnits.ToDisplayUnits(_body.Position));
                                }

                                Bullet bullet = _bulletList[i].Copy();
                                Vector2 bulletSpeed = _bulletSpeedList[i];
                                Vector2 bulletOffset = _bulletOffsetList[i];
                                float angle = 0;

                                // Facing left mirrors the shot: the X offset is subtracted and the
                                // X speed negated, while the Y offset is subtracted in both
                                // directions. Example from GasEnemy: offset (50, 50) and speed
                                // (0.5, 0) facing left spawn at the body's position minus (50,
                                // 50), moving at (-0.5, 0).
                                if (direct == Directs.Left)
                                {
                                    if (!_mirror)
                                    {
                                        // 180 degrees minus the speed's angle reflects the heading
                                        // across the vertical axis to match the negated X speed.
                                        angle = MathHelper.ToRadians(180) - bulletSpeed.ToAngle();
                                    }

                                    Vector2 pos = new Vector2(ConvertUnits.ToDisplayUnits(_body.Position.X) - bulletOffset.X, ConvertUnits.ToDisplayUnits(_body.Position.Y) - bulletOffset.Y);
                                    bullet.SetPosAndSpeed(pos, new Vector2(-bulletSpeed.X, bulletSpeed.Y));
                                }
                                else
                                {
                                    if (!_mirror)
                                    {
                                        angle = MathHelper.ToRadians(0) + bulletSpeed.ToAngle();
                                    }

                                    Vector2 pos = new Vector2(ConvertUnits.ToDisplayUnits(_body.Position.X) + bulletOffset.X, ConvertUnits.ToDisplayUnits(_body.Position.Y) - bulletOffset.Y);
                                    bullet.SetPosAndSpeed(pos, bulletSpeed);
                                }

                                _bulletmanger.CreateBullet(bullet, angle);
                            }
                        }
                    }
                }
            }
        }
    }
}
