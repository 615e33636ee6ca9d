/*
 * Absorbs hits that arrive against its facing direction. It adds the damage to _life and charges
 * it to a separate _shieldLife pool. It plays a short clip on any hit. OnBeAttacked decides
 * absorption and raises _shieldBeAttacked, and ToolUpdate turns that flag into starting the paused
 * clip and resets the clip when it ends.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
namespace Zalvavo.Weapons
{
    /// <summary>
    /// Shield that absorbs damage coming from the direction it faces, up to a limited amount.
    /// Suppose to be used to stop the box from collapsing when the barrel is overheated / the box is near the side.
    /// </summary>
    public class GameShield : GameTool
    {
        /// <summary>
        /// Absorption pool; it is checked only before a hit, so a 400 hit on 350 is absorbed in
        /// full and leaves -50, after which nothing more is absorbed.
        /// </summary>
        private float _shieldLife = 350f;

        private bool _shieldBeAttacked;
        public GameShield(World world, Directs direct, ExplosionManager explosionManager) : base(world, direct, explosionManager)
        {
            // Hits on the shield do not knock it back.
            _beKnockback = false;
        }

        public override void Initialization()
        {
            // 700 / 330 is integer division, so the frame time passed is 2.
            _animation = new Clip("Shield", Art.Game_Shield, 3, 3, new Vector2(1f, 1f), 700 / 330, 0, 2, WrapModel.Once);
            _animation.Pause();
            base.Initialization();
        }

        public override void CreateFixtureFromTexture(Body body, Vector2 offset)
        {
            _offset = offset;
            //body before anti-rotation.
            float w = _animation.FrameRectangle[0].Width + 10;
            float h = _animation.FrameRectangle[0].Height;
            Vector2 v = new Vector2(w, h);
            v = v.Rotate(MathHelper.ToDegrees(_animation.Rotation));
            w = v.X;
            h = v.Y;
            _fixtures = new System.Collections.Generic.List<Fixture>();
            _fixtures.Add(FarseerPhysics.Factories.FixtureFactory.AttachRectangle(ConvertUnits.ToSimUnits(w) * _animation.Scale.X,
                                                            ConvertUnits.ToSimUnits(h) * _animation.Scale.Y,
                                                            0.1f, -ConvertUnits.ToSimUnits(offset), body, null));
            foreach (Fixture fixture in _fixtures)
            {
                fixture.UserData = this;
                fixture.CollisionCategories = Category.Cat1;
                // Unlike the weapons, the shield collides with every category, Cat1 included.
                fixture.CollidesWith = Category.All;
            }
        }

        public override void OnBeAttacked(float injure, Vector2 normal, bool breakdef)
        {
            base.OnBeAttacked(injure, normal, breakdef);
            // For unit vectors |normal + facing| = sqrt(2 + 2cosθ), which is below 1.4 only when
            // the angle θ between them exceeds about 91 degrees; a normal opposite the facing
            // gives 0 and is absorbed, a perpendicular one gives about 1.414 and is not. breakdef
            // hits are never absorbed.
            if ((normal + Tool.DirectToUnitVector(_direct)).Length() < 1.4f && _shieldLife > 0 && !breakdef)
            {
                _life += injure;
                _shieldLife -= injure;
            }
            // Set for every hit, absorbed or not, so the clip plays either way.
            _shieldBeAttacked = true;
        }

        public override void ToolUpdate(GameTime gameTime)
        {
            base.ToolUpdate(gameTime);
            if (_shieldBeAttacked)
            {
                _animation.Start();
                _shieldBeAttacked = false;
            }
            if (_animation.End)
            {
                _animation.Reset();
                _shieldBeAttacked = false;
            }
        }
        public override void Draw(spriteBatchInterface spriteBatch)
        {
            base.Draw(spriteBatch);
            _animation.Draw(spriteBatch);
        }
    }
}
