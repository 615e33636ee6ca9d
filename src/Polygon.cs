/*
 * Stores a Farseer vertex list and draws it as an open debug polyline, yellow when selected, with
 * each vertex labelled by its integer coordinates.
 */
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public class Polygon
    {
        public Vertices Vertices;

        public Polygon()
        {
            Vertices = new Vertices();
        }

        public void Draw(spriteBatchInterface spriteBatch, Color color, int lineWidth,
			Camera camera, GraphicsDevice graphics,bool beChoose)
        {
	        if (beChoose)
	        {
		        color = Color.Yellow;
	        }
	        var len = Vertices.Count;
            if (len <= 0) return;

            for (var i = 0; i < len; i++)
            {
                // Only consecutive vertices are joined, so the last vertex is never linked back to
                // the first.
                if (i <len-1)
                    DebugDrawer.DrawLineSegment(spriteBatch,Vertices[i], Vertices[i + 1], color, lineWidth);
                spriteBatch.DrawString(Art.Font,"["+(int)Vertices[i].X+","+(int)Vertices[i].Y+"]",Vertices[i],Color.White);
            }

        }
    }
}
