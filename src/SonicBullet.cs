/*
 * Implements a sonic wave bullet drawn as five separate fading wave sprites instead of the base
 * animation. A small rectangular body flies without gravity, and every 200 ms Update drops the
 * next wave at the body's current position. After all five are placed, the bullet enters NearDeath
 * and the body stops. Each placed wave fades out over 600 ms and is then marked End, and
 * ReallyDeath reports true only when all five have ended. Collisions damage a GameTool (Cat1) or a
 * GameObstacle (Cat5) and spawn a small explosion.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;
using Zalvavo.Weapons;
namespace Zalvavo
{
    /// <summary>
    /// 超音波子弹
    /// </summary>
    public class SonicBullet :Bullet
    {
        private const int _sonicNum = 5;
        private float _time;
        private AnimationObject[] _sonicAnimationObject = new AnimationObject[_sonicNum];
        /// <summary>
        /// Milliseconds between placing successive waves.
        /// </summary>
        private float _bulletNextFrameTime = 200;
        /// <summary>
        /// Milliseconds each wave takes to fade out before it is marked End.
        /// </summary>
        private float _bulletFrameTime = 600;
        /// <summary>
        /// Number of waves currently active; it starts at 1, so the first wave is live immediately.
        /// </summary>
        private int _bulletEndFrameIndex = 1;
        private float[] _sonicTime = new float[_sonicNum];
        /// <summary>
        /// This constructor passes no texture to the base class, and every wave gets its own
        /// AnimationObject sliced into frameNumber frames.
        /// </summary>
        public SonicBullet(Texture2D texture, float injury, int frameNumber) //现在的frameNumber指的是每个子弹效果动画的总帧数
        {
            for (int i = 0; i < _sonicNum; ++i)
            {
                _sonicAnimationObject[i] = new AnimationObject();
                _sonicAnimationObject[i].Texture = texture;
                _sonicAnimationObject[i].SetRectangle(frameNumber, 1);
                _sonicAnimationObject[i].Reset(i);
                _sonicAnimationObject[i].Pause();
                // Centring the origin on the frame makes each wave rotate about its middle.
                _sonicAnimationObject[i].Origin = new Vector2(_sonicAnimationObject[i].FrameRectangle[0].Width * 0.5f, _sonicAnimationObject[i].FrameRectangle[0].Height * 0.5f);
                _sonicTime[i] = 0;
            }
            // z receives the injury value.
            this.z = injury;
        }

        public override Bullet Copy()
        {
            // Copy points _animation at the first wave so that the texture and frame count are
            // read from it.
            _animation = _sonicAnimationObject[0];
            SonicBullet bullet = new SonicBullet(_animation.Texture, z, _animation.FrameRectangle.Count);
            return bullet;
        }

        public override void CreateFixtureFromTexture(World world)
        {
            CreateRectangleFixture(world);
        }

        public override void CreateRectangleFixture(World world)
        {
            // Sizing uses the first wave's frame, shrunk to 60% for the collider.
            Animation = _sonicAnimationObject[0];
            float Width = Animation.FrameRectangle[0].Width;
            float Height = Animation.FrameRectangle[0].Height;
            _body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(Width) * Animation.Scale.X * 0.6f, ConvertUnits.ToSimUnits(Height) * Animation.Scale.Y * 0.6f, 1);
            _body.BodyType = BodyType.Dynamic;
            SetBodyInformation();
        }

        public override void SetPosAndSpeed(Vector2 position, Vector2 speed)
        {
            // Only the first wave's position is set. SetBodyInformation later reads it, together
            // with u, so this must be called before the body is created.
            _sonicAnimationObject[0].Position = position;
            this.u = speed;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            // Sensor contacts are ignored before the handler is detached, so the bullet is not
            // used up by one.
            if (f2.IsSensor == true) return false;
            FixedArray2<Vector2> points;
            Vector2 mtv = new Vector2();
            contact.GetWorldManifold(out mtv, out points);

            _body.OnCollision -= this.BulletOnCollisioin;

            if (f2.CollisionCategories == Category.Cat1)
            {
                GameTool tool = (GameTool)f2.UserData;
                Vector2 speedDir = f2.Body.Position - _body.Position;
                Vector2 dir = speedDir.Length() < 0.001f ? Vector2.Zero : Vector2.Normalize(f2.Body.Position - _body.Position);
                tool.OnBeAttacked(z, dir, false);
            }
            else if (f2.CollisionCategories == Category.Cat5)
            {
                GameObstacle obs = (GameObstacle)f2.Body.UserData;
                Vector2 dir = (f2.Body.Position - f1.Body.Position).Length() < 0.001f ? Vector2.Zero : Vector2.Normalize(f2.Body.Position - f1.Body.Position);
                obs.OnBeAttacked(z, dir);
                for (int i = 0; i < _buffs.Count; ++i)
                {
                    obs.AddBuff(BuffFactory.ProduceGameBuff(_buffs[i]));
                }               
            }
            Vector2 pos = ConvertUnits.ToDisplayUnits(points[0]);
            _bulletState = BulletState.Dead;
            OriginExplosion ex = new OriginExplosion(pos, Art.BulletExplosion, 20, new Vector2(1.5f), 7, 1, Vector2.Zero);
            _explosionManager.CreateExplosion(ex);
            return true;
        }

        protected override void SetBodyInformation()
        {
            // Re-pointing _animation here makes the start position below come from the first wave.
            _animation = _sonicAnimationObject[0];  //这个保险一点,免得无意中用错了动画物体
            Body.BodyType = BodyType.Dynamic;
            Body.IsBullet = true;
            Body.Friction = 0.1f;
            Body.Restitution = 0.1f;
            Body.UserData = this;
            Body.FixedRotation = false;
            Body.OnCollision += BulletOnCollisioin;
            // u, set by SetPosAndSpeed, is applied as the launch impulse.
            Body.ApplyLinearImpulse(this.u);
            Body.Position = ConvertUnits.ToSimUnits(_animation.Position);
            Body.Mass = ConvertUnits.ToSimUnits(0.1f);//质量设为跟组件中的一样
            Body.IgnoreGravity = true;                 //子弹不受重力影响      
            //碰撞类型定义
            Body.CollisionCategories = Category.Cat4;
            Body.CollidesWith = Category.Cat1 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat11 | Category.Cat12;
        }

        /// <summary>
        /// The bullet is finished only after every one of the five waves has reached End.
        /// </summary>
        public override bool ReallyDeath()
        {
            for (int i = 0; i < _sonicNum; ++i)
            {
                if (!_sonicAnimationObject[i].End) 
                    return false;
            }
            return true;
        }

        public override void Update(GameTime gameTime)
        {
            _time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            // Trace: at 200 ms the count goes from 1 to 2 and wave 2 is placed at the body. By 800
            // ms the count is 5, and at 1000 ms it would be 6, so the bullet becomes NearDeath and
            // the count drops back to 5.
            if (_bulletState != BulletState.NearDeath && _time >= _bulletNextFrameTime)
            {
                ++_bulletEndFrameIndex;
                if (_bulletEndFrameIndex <= _sonicNum)
                {
                    // The wave is placed at the body's position in display units.
                    _sonicAnimationObject[_bulletEndFrameIndex - 1].Position = ConvertUnits.ToDisplayUnits(_body.Position);
                }
                else
                {
                    // Stopping the body ends the physical flight while the placed waves finish
                    // fading.
                    _bulletState = BulletState.NearDeath;
                    _body.LinearVelocity = Vector2.Zero;
                    --_bulletEndFrameIndex;
                }
                // The timer restarts from zero rather than carrying over any overshoot past 200
                // ms.
                _time = 0;
            }
            // Only placed waves age, so each wave ends about 600 ms after it appears; the last,
            // placed near 800 ms, ends near 1400 ms.
            for (int i = 0; i < _bulletEndFrameIndex; ++i)
            {
                _sonicTime[i] += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (_sonicTime[i] >= _bulletFrameTime)
                {
                    _sonicAnimationObject[i].End = true;
                }
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            for (int i = 0; i < _bulletEndFrameIndex; ++i)
            {
                AnimationObject spt = _sonicAnimationObject[i];
                if (!spt.End)
                {
                    // All four colour channels equal the remaining fraction. For example, at 150
                    // ms the value is (600 - 150) / 600 = 0.75, which darkens and fades the wave
                    // together.
                    spt.MaskColor = new Color(new Vector4((_bulletFrameTime - _sonicTime[i]) / _bulletFrameTime));
                    // Waves advance by 0.7 times u on every Draw call, so their drift depends on
                    // how often Draw runs, not on elapsed time.
                    spt.Position += u * 0.7f;
                    spt.Rotation = _body.Rotation;
                    spt.Draw(spriteBatch);
                }
            }
        }
    }
}
