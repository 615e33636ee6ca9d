/*
 * Draws one segment by building a Line, updating it and drawing it; nothing is kept between calls.
 */
using Microsoft.Xna.Framework;

namespace Zalvavo
{
    static class DebugDrawer
    {
        public static void DrawLineSegment(spriteBatchInterface spriteBatch, Vector2 a, Vector2 b, Color color, int lineWidth)
        {
            Line line = new Line(a, b, lineWidth, color);
            line.Update();
            line.Draw(spriteBatch);
        }
    }
}
