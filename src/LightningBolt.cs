/*
 * Build lays out points every Step pixels from source to dest and pushes each inner point sideways
 * by up to Jitter. Update calls Build again once RebuildTime milliseconds have built up. Draw
 * stretches the segment texture between neighbouring points and puts a half-circle cap at both
 * ends of each piece, so the joints look round.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    /// <summary>
    /// A jagged glowing line from source to dest, drawn inside the caller's batch. Its bends are
    /// drawn anew every 100 ms so it flickers.
    /// </summary>
    public class LightningBolt
    {
        /// <summary>
        /// Thickness, Jitter and Step are in pixels; RebuildTime is in milliseconds.
        /// </summary>
        const float Thickness = 8f, Jitter = 3f, Step = 8f, RebuildTime = 100f;
        /// <summary>
        /// One generator shared by all bolts, so bolts made at the same instant still differ.
        /// </summary>
        static Random _random = new Random();
        Vector2 _source, _dest;
        Color _color;
        List<Vector2> _points = new List<Vector2>();
        float _time;

        public LightningBolt(Vector2 source, Vector2 dest, Color color)
        {
            _source = source;
            _dest = dest;
            _color = color;
            Build();
        }

        void Build()
        {
            _points.Clear();
            Vector2 d = _dest - _source;
            // Unit vector at a right angle to the line, along which points are pushed.
            Vector2 normal = Vector2.Normalize(new Vector2(-d.Y, d.X));
            // At least one piece; e.g. a 100-pixel bolt gives 12 pieces and 13 points.
            int n = Math.Max(1, (int)(d.Length() / Step));
            for (int i = 0; i <= n; i++)
            {
                // The end points are not moved, so the bolt keeps touching source and dest; inner
                // points shift between -3 and 3.
                float offset = (i == 0 || i == n) ? 0 : ((float)_random.NextDouble() * 2 - 1) * Jitter;
                _points.Add(_source + d * i / n + normal * offset);
            }
        }

        public void Update(GameTime gameTime)
        {
            _time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (_time >= RebuildTime)
            {
                // The timer is set to zero, not reduced, so time past 100 ms is dropped.
                _time = 0;
                Build();
            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            Texture2D segment = Art.LightningSegment, cap = Art.HalfCircle;
            for (int i = 1; i < _points.Count; i++)
            {
                Vector2 a = _points[i - 1], d = _points[i] - a;
                // Caps are scaled so their height equals Thickness, the width of the segments.
                float rotation = (float)Math.Atan2(d.Y, d.X), capScale = Thickness / cap.Height;
                // Origin at the left middle, so the texture starts at a and stretches along the
                // piece to its length.
                spriteBatch.Draw(segment, a, null, _color, rotation, new Vector2(0, segment.Height / 2f),
                    new Vector2(d.Length() / segment.Width, Thickness / segment.Height), SpriteEffects.None, 0f);
                // The start cap is turned half a turn so it faces back along the piece.
                spriteBatch.Draw(cap, a, null, _color, rotation + MathHelper.Pi, new Vector2(0, cap.Height / 2f), capScale, SpriteEffects.None, 0f);
                spriteBatch.Draw(cap, _points[i], null, _color, rotation, new Vector2(0, cap.Height / 2f), capScale, SpriteEffects.None, 0f);
            }
        }
    }
}
