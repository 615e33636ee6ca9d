/*
 * A single particle that moves by its velocity each Update, with alpha faded from its remaining
 * life and speed. Rotline particles also face along their velocity, stretch with speed, and slow
 * by 6% per update. ParticleManager fills the properties and counts PercentLife down.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Zalvavo
{
    public class Particle
    {
        private ParticleType _particleType;
        private Texture2D _texture;
        private Vector2 _position;
        private Vector2 _velocity;
        private Color _color;
        private float _duration;
        private float _percentLife=1;
        private float _angle;
        private float _angularVelocity;
        private float _lengthMultiplier;
        private float _size;
        public ParticleType ParticleType { get { return _particleType; } set { _particleType = value; } }
        public float Duration { get { return _duration; } set { _duration = value; } }
        public float PercentLife { get { return _percentLife; } set { _percentLife = value; } }
        public float LengthMultiplier { get { return _lengthMultiplier; } set { _lengthMultiplier = value; } }
        public float Size { get { return _size; } set { _size = value; } }
        public Color Color { get { return _color; } set { _color = value; } }
        public float AngularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }
        public float Angle { get { return _angle; } set { _angle = value; } }
        public Vector2 Velocity { get { return _velocity; } set { _velocity = value; } }
        public Vector2 Position { get { return _position; } set { _position = value; } }
        public Texture2D Texture { get { return _texture; } set { _texture = value; } }

        public Particle()
        {
        }
        public Particle(Texture2D texture, Vector2 position, Vector2 velocity,
           Vector2 velocityMultiplier, ParticleType particleType, float angle, float angularVelocity, Color color, float size)
        {
            _particleType = particleType;
            _texture = texture;
            _position = position;
            _velocity = velocity;
            _angle = angle;
            _angularVelocity = angularVelocity;
            _color = color;
            _size = size;
        }
        public void Update()
        {
            Vector2 velocity = _velocity;
            float speed = velocity.Length();

            Vector2 newPosition;
            Vector2.Add(ref _position, ref velocity, out newPosition);
            _position = newPosition;
            // Fade is the least of 1, twice the remaining life and the speed, then squared. For
            // example, PercentLife 0.25 and speed 3 give min(1, 0.5, 3) = 0.5, then 0.25, so alpha
            // is 63.
            float life = Math.Min(1, Math.Min(_percentLife * 2, speed * 1));
            life *= life;
            _color.A = (byte)(255 * life);
            if (_particleType == ParticleType.Rotline)
            {
                _angle = MathUtil.VecToAngle(velocity);
                // Length is scaled by speed. For example, speed 4 gives 0.1*4+0.1 = 0.5, further
                // limited by the fade.
                _size = _lengthMultiplier *
                  Math.Min(Math.Min(1f, 0.1f * speed + 0.1f), life);
            }
            // A nearly stopped particle is zeroed before damping. With speed 0, its alpha becomes
            // 0 on the next update.
            if (Math.Abs(_velocity.X) + Math.Abs(_velocity.Y) < 0.01)
            {
                _velocity = Vector2.Zero;
                return;
            }
            if (_particleType == ParticleType.Rotline)
            {
                _velocity *= 0.94f;
            }
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            Rectangle source =
              new Rectangle(0, 0, _texture.Width, _texture.Height);

            // Drawn around the texture centre, with Size as a uniform scale.
            Vector2 origin = new Vector2(_texture.Width / 2, _texture.Height / 2);

            spriteBatch.Draw(_texture, _position, source, _color,
              _angle, origin, _size, SpriteEffects.None, 0);
        }
    }
}
