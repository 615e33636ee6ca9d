/*
 * Draws a straight line by stretching a one-pixel texture into a length × thickness rectangle
 * anchored at P1 and rotated toward P2. Update turns the endpoints into that rectangle and angle,
 * so it must run after P1 or P2 change and before Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    class Line
    {
        Texture2D pixel;

        Vector2 p1;                                   // Start of drawn line

        Vector2 p2;                                   // End of drawn line

        int length;                              // Length of drawn line

        int thickness;                           // Thickness of drawn line

        Rectangle rect;                          // Destination rectangle

        float rotation;   

        Color color;

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }


        public Vector2 P2
        {
            get { return p2; }
            set { p2 = value; }
        }


        public Vector2 P1
        {
            get { return p1; }
            set { p1 = value; }
        }

        public Line(Vector2 p1, Vector2 p2, int thickness, Color color)
        {
            this.p1 = p1;
            this.p2 = p2;

            this.thickness = thickness;

            this.color = color;

            this.pixel = Art.LinePixel;
        }

        public void Update()
        {
            length = (int)Vector2.Distance(p1, p2);

            rotation = getRotation(p1.X, p1.Y, p2.X, p2.Y);

            // Length and position are truncated to whole pixels; with origin Zero, the thickness
            // extends to one side of the line.
            rect = new Rectangle((int)p1.X, (int)p1.Y, length, thickness);
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            spriteBatch.Draw(pixel, rect, null, color, rotation, Vector2.Zero, SpriteEffects.None, 0.1f);
        }


        /// <summary>
        /// Atan2 of p1 − p2 gives the direction from P2 to P1; subtracting 180 flips it, and the
        /// remainder plus 360 brings it into [0, 360). E.g. (0,0) to (10,10): −135 becomes −315,
        /// then 45 degrees.
        /// </summary>
        float getRotation(float x, float y, float x2, float y2)
        {
            float xDiv = x - x2;
            float yDiv = y - y2;
            float gradient = yDiv / xDiv;

            float rotation = MathHelper.ToDegrees((float)Math.Atan2(yDiv, xDiv));

            rotation = (rotation - 180) % 360;
            if (rotation < 0) rotation += 360;
            rotation = MathHelper.ToRadians(rotation);
            return rotation;
        }
    }
}
