/*
 * Extension helpers for playing a sound at a volume set by its distance from the camera, tinting
 * colors, vector math, texture and rectangle half-sizes, random values, and the screen bounds of a
 * transformed rectangle. They keep no state of their own; only DistancePlay reads shared state,
 * the camera position from CameraStatic.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Audio;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
	static class Extensions
	{
		/// <summary>
		/// Volume falls linearly from 1 at the camera to 0 at 3000 units, and anything within 1200
		/// is set to full volume; e.g. 2000 away gives (3000-2000)/3000 ≈ 0.33, and 1500 away gives
		/// 0.5. At or beyond 3000 the slope is 0 and the instance is not played at all.
		/// </summary>
		public static void DistancePlay(this SoundEffectInstance sound, Vector2 pos)
		{
			float distance = (pos - CameraStatic.Position).Length();

			float slope = (distance > 3000) ? 0 : (3000 - distance) / 3000;

			if (distance <= 1200)
				slope = 1.0f;


			if (slope != 0.0f)
			{
				sound.Volume = slope;
				sound.Play();
			}
		}

		/// <summary>
		/// Same linear falloff with a cutoff chosen by the caller and no full-volume zone; e.g. a
		/// cutoff of 1000 at 250 away gives 0.75. Points at or past the cutoff are skipped rather
		/// than played silently.
		/// </summary>
		public static void DistancePlay(this SoundEffectInstance sound, Vector2 pos, float distance)
		{
			float dist = (pos - CameraStatic.Position).Length();

			float slope = (dist > distance) ? 0 : (distance - dist) / distance;

			if (slope != 0.0f)
			{
				sound.Volume = slope;
				sound.Play();
			}
		}

		/// <summary>
		/// tranVec4 is on a 0–255 scale and is brought to 0–1 before a per-channel product with the
		/// color, so (255,128,128,255) keeps red and alpha and roughly halves green and blue. The
		/// Color constructor clamps the result.
		/// </summary>
		public static Color Multiply(this Color color, Vector4 tranVec4)
		{
			Vector4 vec4 = color.ToVector4();
			tranVec4 = tranVec4 / 255.0f;
			return new Color(vec4 * tranVec4);
		}

		/// <summary>
		/// Scales the second color up to 0–255 so the Vector4 overload can scale it back down; the
		/// net effect is a per-channel product of both colors.
		/// </summary>
		public static Color Multiply(this Color color, Color tranColor)
		{
			return color.Multiply(tranColor.ToVector4() * 255);
		}

        /// <summary>
        /// Angle in radians from the positive X axis, in (-π, π]; Atan2 handles the cases where X
        /// is 0.
        /// </summary>
        public static float ToAngle(this Vector2 vector)
        {
            return (float)Math.Atan2((double)vector.Y, (double)vector.X);
        }

        /// <summary>
        /// Keeps the direction and sets the length; a zero vector divides by zero and yields NaN
        /// components.
        /// </summary>
        public static Vector2 ScaleTo(this Vector2 vector, float length)
        {
            return vector * (length / vector.Length());
        }

        /// <summary>
        /// The casts truncate toward zero, so (-1.5, 2.7) becomes (-1, 2).
        /// </summary>
        public static Point ToPoint(this Vector2 vector)
        {
            return new Point((int)vector.X, (int)vector.Y);
        }



        /// <summary>
        /// NextDouble lies in [0, 1), so the result lies in [minValue, maxValue).
        /// </summary>
        public static float NextFloat(this Random rand, float minValue, float maxValue)
        {
            return (float)rand.NextDouble() * (maxValue - minValue) + minValue;
        }

        /// <summary>
        /// The direction is uniform over the full circle, and the length is uniform in [minLength,
        /// maxLength).
        /// </summary>
        public static Vector2 NextVector2(this Random rand, float minLength, float maxLength)
        {
            double theta = rand.NextDouble() * 2 * Math.PI;
            float length = rand.NextFloat(minLength, maxLength);
            return new Vector2(length * (float)Math.Cos(theta), length * (float)Math.Sin(theta));
        }

        /// <summary>
        /// Half the texture size by integer division, e.g. 33×20 gives (16, 10); used as a centre
        /// origin when drawing.
        /// </summary>
        public static Vector2 Central(this Texture2D texture)
        {
            return new Vector2(texture.Width / 2, texture.Height / 2);
        }

        /// <summary>
        /// For Up, Down or any direction other than Left and Right the halves are swapped, matching
        /// a texture turned a quarter-turn.
        /// </summary>
        public static Vector2 Central(this Texture2D texture, Directs dir)
        {
            if (dir == Directs.Left || dir == Directs.Right)
            {
                return new Vector2(texture.Width / 2, texture.Height / 2);
            }
            else
            {
                return new Vector2(texture.Height / 2, texture.Width / 2);
            }
        }

        /// <summary>
        /// Half-size offset from the rectangle's own corner, not its centre in world space; X and Y
        /// swap as in Central.
        /// </summary>
        public static Vector2 Center(this Rectangle rect, Directs direct)
        {
            if (direct == Directs.Left || direct == Directs.Right)
            {
                return new Vector2(rect.Width / 2, rect.Height / 2);
            }
            else
            {
                return new Vector2(rect.Height / 2, rect.Width / 2);
            }
        }

        public static Vector2 Center(this Rectangle rect)
        {
            return new Vector2(rect.Width / 2, rect.Height / 2);
        }

        /// <summary>
        /// Euclidean distance computed in double before narrowing to float.
        /// </summary>
        public static float Distantce(this Vector2 vec, Vector2 vec2)
        {
            double x_distant = vec.X - vec2.X;
            double y_distant = vec.Y - vec2.Y;

            return (float)Math.Sqrt(x_distant * x_distant + y_distant * y_distant);
        }

        public static float InnerProduct(this Vector2 vec, Vector2 vec2)
        {
            return (float)vec.X * vec2.X + vec.Y * vec2.Y;
        }

        /// <summary>
        /// Z component of the 3D cross product; its sign tells which side of vec the vector vec2
        /// lies on, and zero means they are parallel.
        /// </summary>
        public static float CrossProduct(this Vector2 vec, Vector2 vec2)
        {
            return vec.X * vec2.Y - vec.Y * vec2.X;
        }

        public static Vector2 Central(this Vector2 vec)
        {
            return new Vector2(vec.X / 2.0f, vec.Y / 2.0f);
        }

        /// <summary>
        /// The angle is in degrees. With screen Y pointing down, a positive angle turns clockwise
        /// on screen; e.g. (1,0) turned by 90 gives about (0,1).
        /// </summary>
        public static Vector2 Rotate(this Vector2 vec, float degree)
        {
            float temp = MathHelper.ToRadians(degree);
            float x = (float)Math.Cos(temp) * vec.X - (float)Math.Sin(temp) * vec.Y;
            float y = (float)Math.Sin(temp) * vec.X + (float)Math.Cos(temp) * vec.Y;

            return new Vector2(x, y);
        }

        /// <summary>
        /// Maps the four corners through a shift by -origin, a scale, a rotation about Z and a
        /// shift to position, then takes the axis-aligned box around them. E.g. 0,0,100,50 with
        /// origin (50,25), position (200,200), scale 1 and angle π/2 puts the corners at x 175–225
        /// and y 150–250, giving Rectangle(175,150,50,100). Corners are truncated toward zero.
        /// </summary>
        public static Rectangle CalculateBoundingRectangle
            (this Rectangle rectangle,
            Vector2 origin, Vector2 position, float scale, float angle)
        {

            //calculate the bound of rect
            Matrix transform = Matrix.CreateTranslation(new Vector3(-origin, 0.0f)) * 
                               Matrix.CreateScale(scale) * 
                               Matrix.CreateRotationZ(angle) * 
                               Matrix.CreateTranslation(new Vector3(position, 0.0f));

            Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 rightTop = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 leftBottom = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 rightBottom = new Vector2(rectangle.Right, rectangle.Bottom);

            Vector2.Transform(ref leftTop, ref transform, out leftTop);
            Vector2.Transform(ref rightTop, ref transform, out rightTop);
            Vector2.Transform(ref leftBottom, ref transform, out leftBottom);
            Vector2.Transform(ref rightBottom, ref transform, out rightBottom);


            Vector2 min = Vector2.Min(Vector2.Min(leftBottom, rightBottom), Vector2.Min(leftTop, rightTop));
            Vector2 max = Vector2.Max(Vector2.Max(leftBottom, rightBottom), Vector2.Max(leftTop, rightTop));


            return new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        /// <summary>
        /// The unscaled rectangle is placed at zero before CalculateBoundingRectangle subtracts
        /// origin and adds position. The result therefore depends on each value once.
        /// </summary>
        public static Rectangle HitBound(this Texture2D texture, Vector2 origin, Vector2 position, float scale, float angle)
        {
            int width = texture.Width;
            int height = texture.Height;

            //get agency rectangle
            Rectangle boundRect = new Rectangle(0, 0, width, height);

            boundRect = boundRect.CalculateBoundingRectangle(origin, position, scale, angle);

            return boundRect;
        }
    }
}
