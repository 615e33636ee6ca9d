/*
 * A placeholder laser bullet that passes only its first texture, the injury and, when given, a
 * frame count to the Bullet base constructors; the other fields and the empty private
 * SetBodyInformation are not used here.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using Zalvavo.Weapons;

namespace Zalvavo
{
    /// <summary>
    /// 跳跳鼠的蓄力激光
    /// </summary>
    public class LaserBullet : Bullet
    {
        //子弹自己被打中的几个时间
        protected float _attackTime;
        protected float _lifeTime;
        protected AnimationObject _lightAO;
        protected AnimationObject _lightBallAO;

		public LaserBullet(Texture2D lightAOT2D, Texture2D lightBallAOT2D, float injury)
            :base(lightAOT2D, injury)
		{
		}
        public LaserBullet(Texture2D lightAOT2D, Texture2D lightBallAOT2Dfloat, float injury, int frameNumber)
            : base(lightAOT2D, injury, frameNumber)
        {
        }
        public override Bullet Copy()
        {
            // Copy builds a new instance from the current animation's texture, z and
            // FrameRectangle.Count, so the copy's animation is sliced into the same number of
            // frames.
            LaserBullet bullet = new LaserBullet(_animation.Texture, _animation.Texture, z, _animation.FrameRectangle.Count);
            return bullet;
        }

        private void SetBodyInformation()
        {

        }
    }
}
