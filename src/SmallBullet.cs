/*
 * Implements a small straight-flying bullet with a rectangular collider sized from its first
 * animation frame. Constructors set the maximum distance (450 by default), and the longer ones
 * also set collider ratio, scale and mirror mode, all of which Copy carries over. On its first
 * non-sensor contact it damages a GameTool (Cat1 or Cat7) or a GameObstacle (Cat5, also buffed),
 * becomes Dead and spawns a small OriginExplosion at the contact point. Update spawns the same
 * explosion when the base state reaches FarToDead. Draw either flips the sprite by horizontal
 * direction or rotates it with the body.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Contacts;
using Zalvavo.Weapons;

namespace Zalvavo
{
    /// <summary>
    /// 小子弹
    /// </summary>
    public class SmallBullet : Bullet
    {
        private bool _mirror = false;
        /// <summary>
        /// The ratio shrinks or grows only the collider, not the drawn sprite.
        /// </summary>
        private float _ratio = 1.0f;    //矩形碰撞体的缩放倍率
        public SmallBullet(Texture2D texture, float injury)
            :base(texture, injury)
        {
            _maxDistance = 450;
        }

        public SmallBullet(Texture2D texture, float injury, int frameNumber)
            : base(texture, injury, frameNumber)
        {
            _maxDistance = 450;
        }

        /// <summary>
        /// 泛用功能初始化
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="injury"></param>
        /// <param name="frameNumber">播放的帧数，利用子弹图片中常见的循环性，自动取帧数做循环动画</param>
        /// <param name="ratio">矩形碰撞体的缩放倍率</param>
        /// <param name="scale"></param>
        public SmallBullet(Texture2D texture, float injury, int frameNumber, float ratio, Vector2 scale, float maxDistance)
            : base(texture, injury, frameNumber)
        {
            _ratio = ratio;
            _animation.Scale = scale;
            _maxDistance = maxDistance;
        }

        public SmallBullet(Texture2D texture, float injury, int frameNumber, float ratio, Vector2 scale, float maxDistance, bool mirror)
            : base(texture, injury, frameNumber)
        {
            _ratio = ratio;
            _animation.Scale = scale;
            _maxDistance = maxDistance;
            _mirror = mirror;
        }

        public override Bullet Copy()
        {
            SmallBullet bullet = new SmallBullet(_animation.Texture, z, _animation.FrameRectangle.Count, _ratio, _animation.Scale,_maxDistance, _mirror);
            return bullet;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            // Sensor contacts, such as a PatriotBullet's Cat12 sensor (Cat12 is in this bullet's
            // CollidesWith), are ignored before the handler is detached, so passing through one
            // does not use up the bullet.
            if (f2.IsSensor == true) return false;
            FixedArray2<Vector2> points;
            Vector2 mtv = new Vector2();
            contact.GetWorldManifold(out mtv, out points);
            // Detaching the handler makes the first solid contact the only one that counts.
            _body.OnCollision -=this.BulletOnCollisioin;
            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                // Tools are found through the fixture's UserData, while obstacles are found
                // through the body's UserData.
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
            _bulletState = BulletState.Dead;
            Vector2 pos = ConvertUnits.ToDisplayUnits(points[0]);
            // The explosion is centred on the first world contact point, converted back to display
            // units.
            OriginExplosion ex = new OriginExplosion(pos, Art.BulletExplosion, 20, new Vector2(1.5f), 7, 1, Vector2.Zero);
            _explosionManager.CreateExplosion(ex);
            _bulletState = BulletState.Dead;
            return true;
        }

        public override void CreateFixtureFromTexture(World world)
        {
            float Width = _animation.FrameRectangle[0].Width;
            float Height = _animation.FrameRectangle[0].Height;
            // Collider size is the first frame's size times scale times ratio. For example, a
            // 64×16 frame with scale 0.5 and ratio 0.8 gives a 25.6 by 16-display-pixel box...
            // rather, 25.6 by 6.4 display pixels, expressed in simulation units.
            _body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(Width) * _animation.Scale.X * _ratio, ConvertUnits.ToSimUnits(Height) * _animation.Scale.Y * _ratio, 1);
            _body.BodyType = BodyType.Dynamic;
            // SetBodyInformation configures _body, so it must run only after the body has been
            // created here.
            SetBodyInformation();           
        }

        protected override void SetBodyInformation()
        {
            base.SetBodyInformation();
            //碰撞类型定义
            Body.CollisionCategories = Category.Cat4;
            // Cat4 is also the category that MortarBullet's handler skips.
            Body.CollidesWith = Category.Cat1 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat11 | Category.Cat12;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (_bulletState == BulletState.FarToDead)
            {
                Vector2 pos = ConvertUnits.ToDisplayUnits(_body.Position);
                OriginExplosion ex = new OriginExplosion(pos, Art.BulletExplosion, 20, new Vector2(1.5f), 7, 1, Vector2.Zero);
                _explosionManager.CreateExplosion(ex);
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _animation.MaskColor = Color.White;
            // The sprite follows the physics body every draw, converted to display units.
            _animation.Position = ConvertUnits.ToDisplayUnits(_body.Position);
            if (_mirror == true)
            {
                // In mirror mode the sprite is flipped when moving right and is never rotated;
                // otherwise it takes the body's rotation.
                if (u.X > 0)
                {
                    _animation.MirrorDraw(spriteBatch);
                }
                else
                {
                    _animation.Draw(spriteBatch);
                }
            }
            else
            {
                _animation.Rotation = _body.Rotation;
                _animation.Draw(spriteBatch);
            }
        }
    }
}
