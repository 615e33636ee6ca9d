/*
 * A slow projectile whose clip plays an intro run of frames once and then loops a chosen range,
 * and which drifts toward Cat1 fixtures once looping if built with isChase. Update drives the clip
 * switch, its own range check against _originalPos and, for chasing gas, an area query whose
 * callback AABBDetect redirects the body. On any non-sensor contact the collision handler detaches
 * itself, damages a tool or obstacle, marks the gas dead and spawns a small explosion at the
 * contact point. The body is a fixed-rotation rectangle sized from frame, scale and _ratio.
 */
using FarseerPhysics;
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
namespace Zalvavo
{
    public class Gas : Bullet
    {
        private Clip _clip;
        private int _loopBeginIndex;
        private int _loopEndIndex;
        private Fixture _sensor = null;        
        private bool _isChase;
        public int LoopBeginIndex
        {
            get { return _loopBeginIndex; }
            set { _loopBeginIndex = value; }
        }

        public int LoopEndIndex
        {
            get { return _loopEndIndex; }
            set { _loopEndIndex = value; }
        }
        /// <summary>
        /// Extra factor on the body size in CreateFixtureFromTexture, on top of the clip scale.
        /// </summary>
        float _ratio = 1;
        public Gas(Texture2D texture, float injury, int frameNumber, int loopBeginIndex, int loopEndIndex, float ratio, Vector2 scale,
            float maxDistance, bool isChase)
            : base(texture, injury, frameNumber)
        {

            // The clip first plays frames 0 to loopBeginIndex - 1 once; Update then switches it to
            // the loop range.
            _clip = new Clip("move", texture, frameNumber, 1, scale, 70, 0, loopBeginIndex - 1, WrapModel.Once);
            z = injury;
            _ratio = ratio;
            _maxDistance = maxDistance;
            _loopBeginIndex = loopBeginIndex;
            _loopEndIndex = loopEndIndex;
            _isChase = isChase;
        }

        public override Bullet Copy()
        {
            Gas bullet = new Gas(_clip.Texture, z, _clip.FrameRectangle.Count, _loopBeginIndex, _loopEndIndex, _ratio, _clip.Scale, _maxDistance, _isChase);
            return bullet;
        }

        public override bool BulletOnCollisioin(Fixture f1, Fixture f2, Contact contact)
        {
            if (f2.IsSensor)
            {
                return false;
            }

            FixedArray2<Vector2> worldPosition;
            Vector2 v;
            Vector2 point = Vector2.Zero;
            contact.GetWorldManifold(out point, out worldPosition);

            _body.OnCollision -= BulletOnCollisioin;//delete event

            if (f2.CollisionCategories == Category.Cat1 || f2.CollisionCategories == Category.Cat7)
            {
                Weapons.GameTool t = (Weapons.GameTool)f2.UserData;
                Vector2 dir = f2.Body.Position - _body.Position;
                dir = (dir).Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - _body.Position) : Vector2.Zero;
                t.OnBeAttacked(z, dir, false);
            }
            else if (f2.CollisionCategories == Category.Cat5)
            {
                GameObstacle o = (GameObstacle)f2.Body.UserData;
                Vector2 dir = (f2.Body.Position - f1.Body.Position).Length() >= 0.001f ? Vector2.Normalize(f2.Body.Position - f1.Body.Position) : Vector2.Zero;
                o.OnBeAttacked(z, dir);

                for (int i = 0; i < _buffs.Count; i++)
                    o.AddBuff(Weapons.BuffFactory.ProduceGameBuff(_buffs[i]));
            }

            _bulletState = BulletState.Dead;
            v = ConvertUnits.ToDisplayUnits(worldPosition[0]);
            _explosionManager.CreateExplosion(new OriginExplosion(v, Art.BulletExplosion, 20f, new Vector2(1.5f, 1.5f), 7, 1,
                                            Vector2.Zero));
            return true;
        }

        /// <summary>
        /// Query callback for the chase box: the first Cat1 fixture found sets the velocity toward
        /// it with magnitude 0.5 divided by mass, so mass 2 gives 0.25, and returning false ends
        /// the query; any other fixture returns true so the search goes on.
        /// </summary>
        public bool AABBDetect(Fixture f)
        {
            if (f.CollisionCategories == Category.Cat1)
            {
                Vector2 dir = (f.Body.Position - _body.Position).Length() >= 0.001f ? Vector2.Normalize(f.Body.Position - _body.Position) : Vector2.Zero;
                if (dir != Vector2.Zero)
                {
                    _body.LinearVelocity = dir * 0.5f / _body.Mass;
                }
                return false;
            }
            return true;
        }

        public override void CreateFixtureFromTexture(World world)
        {
            float width = _clip.FrameRectangle[0].Width;
            float height = _clip.FrameRectangle[0].Height;

            // Frame size in simulation units times clip scale times _ratio; a 64 unit frame with
            // scale 2 and ratio 0.5 stays 64 wide.
            _body = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(width) * _clip.Scale.X * _ratio,
                                    ConvertUnits.ToSimUnits(height) * _clip.Scale.Y * _ratio, 1f);
            _body.BodyType = BodyType.Dynamic;
            SetBodyInformation();
        }

        protected override void SetBodyInformation()
        {
            base.SetBodyInformation();
            Body.CollisionCategories = Category.Cat4;
            Body.CollidesWith = Category.Cat1 | Category.Cat5 | Category.Cat6 | Category.Cat7
                | Category.Cat11 | Category.Cat12;
            // Keeps the body from spinning on contact.
            Body.FixedRotation = true;
        }

        public override void Update(GameTime gameTime)
        {
            // The EndFrame check makes this switch happen once: afterwards EndFrame is
            // _loopEndIndex and the intro condition no longer matches.
            if(_clip.End && _clip.EndFrame == _loopBeginIndex - 1)
            {
                _clip.BeginFrame = _loopBeginIndex;
                _clip.EndFrame = _loopEndIndex;
                _clip.WrapModel = WrapModel.Loop;
            }
            _clip.Update(gameTime);

            // Base Update is not called; this check sets FarToDead directly once distance from the
            // start reaches _maxDistance.
            if ((_body.Position - _originalPos).Length() >= ConvertUnits.ToSimUnits(_maxDistance))
            {
                _bulletState = BulletState.FarToDead;
            }

            if (this.BulletState == BulletState.FarToDead)
            {
                Vector2 v = ConvertUnits.ToDisplayUnits(_body.Position);
                _explosionManager.CreateExplosion(new OriginExplosion(v, Art.BulletExplosion, 20f, new Vector2(1.5f, 1.5f), 7, 1,
                                                Vector2.Zero));
            }

            // Chasing starts only once the clip loops, and searches a box 400 display units out on
            // each side, 800 across.
            if (_isChase && _clip.WrapModel == WrapModel.Loop)
            {
                AABB aabb = new AABB(_body.Position - ConvertUnits.ToSimUnits(Vector2.One * 400f), 
                                    _body.Position + ConvertUnits.ToSimUnits(Vector2.One * 400f));

                _world.QueryAABB(AABBDetect, ref aabb);
            }
        }

        public override void Draw(GameTime gameTime, spriteBatchInterface spriteBatch)
        {
            _clip.MaskColor = Color.White;
            _clip.Position = ConvertUnits.ToDisplayUnits(_body.Position);
            _clip.Rotation = _body.Rotation;

            // Rightward speed draws the clip as is; zero or leftward speed draws it mirrored.
            if (_body.LinearVelocity.X > 0)
            {
                _clip.Draw(spriteBatch);
            }
            else
            {
                _clip.MirrorDraw(spriteBatch);
            }
        }
    }
}
