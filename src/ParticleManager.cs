/*
 * A fixed pool of particles kept in a circular array, where live particles occupy logical indices
 * 0 to Count-1. Update advances each particle, compacts the live ones to the front, and shrinks
 * Count by the number that expired. CreateParticle reuses the next free slot, or overwrites the
 * oldest when full. Draw renders live particles with additive blending.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public  class ParticleManager
    {
        CircularParticleArray _particleList;
        public int ParticleCount
        {
            get { return _particleList.Count; }
        }

        public ParticleManager(int capacity)
        {
            _particleList = new CircularParticleArray(capacity);
            for (int i = 0; i < capacity; i++)
            {
                _particleList[i] = new Particle();
            }
        }
        public void Update()
        {
            int freeParticles = 0;

            for (int i = 0; i < _particleList.Count; i++)
            {
                var particle = _particleList[i];

                particle.Update();
                // A Duration of 0 makes this step infinite, so such a particle is freed on its
                // first update.
                particle.PercentLife -= 1F / particle.Duration;
                // Each particle is moved back by the number of dead ones seen so far. For example,
                // with three particles where the middle one dies, index 2 swaps into index 1 and
                // Count becomes 2.
                Swap(_particleList, i - freeParticles, i);

                if (particle.PercentLife < 0)
                {
                    particle.PercentLife = 0;
                    freeParticles++;
                }
            }
            _particleList.Count -= freeParticles;
        }
        public virtual void Draw(GameTime gameTime, spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice, Camera camera)
        {
            spriteBatch.Begin(SpriteSortMode.Texture, BlendState.Additive, null, null, null, null, camera.GetViewMatrix(graphicsDevice, Vector2.One));
            for (int i = 0; i < _particleList.Count; i++)
            {
                if (_particleList[i].PercentLife > 0)
                {
                    _particleList[i].Draw(spriteBatch);
                }
            }
            spriteBatch.End();
        }
        public void CreateParticle(
        Texture2D texture, Vector2 position, Vector2 velocity, Color color,
        float duration, float size, ParticleType particleType, float lengthMultiplier)
        {
            Particle particle;
            if (_particleList.Count == _particleList.Capacity)
            {
                // When full, the oldest slot (logical 0) is reused. Advancing Start makes it the
                // last logical element, and Count stays at capacity.
                particle = _particleList[0];
                _particleList.Start += 1;
            }
            else
            {
                particle = _particleList[_particleList.Count];
                _particleList.Count += 1;
            }
            particle.Velocity = velocity;
            particle.ParticleType = particleType;
            particle.Texture = texture;
            particle.Position = position;
            particle.Color = color;
            particle.LengthMultiplier = lengthMultiplier;
            particle.Duration = duration;  
            particle.PercentLife = 1;
            particle.Size = size;
        }
        public void Clear()
        {
            // Particle objects stay in the array for reuse; only the live count is reset.
            _particleList.Count = 0;
        }
        static void Swap(CircularParticleArray list, int index1, int index2) //Swap 兩 Partice 位置? 把死去的移到後面
        {
            Particle temp = list[index1];
            list[index1] = list[index2];
            list[index2] = temp;
        }
    }
    /// <summary>
    /// Maps logical indices onto a fixed array starting at Start, so advancing Start drops the
    /// oldest element without moving any others.
    /// </summary>
    public class CircularParticleArray
    {
        private int start;
        public int Start
        {
            get { return start; }
            // The setter wraps Start into range; for example, capacity 10 and Start 10 give 0.
            set { start = value % list.Length; }
        }
        public int Count
        {
            get;
            set;
        }
        public int Capacity
        {
            get { return list.Length; }
        }
        private Particle[] list;

        public CircularParticleArray()
          : base()
        {
        }

        public CircularParticleArray(int capacity)
          : this()
        {
            list = new Particle[capacity];
        }
        public Particle this[int i]
        {
            get
            {
                // For example, capacity 10, start 8 and i 3 read slot 1.
                return list[(start + i) % list.Length];
            }
            set
            {
                list[(start + i) % list.Length] = value;
            }
        }
    }

}
