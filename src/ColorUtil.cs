using System;
using Microsoft.Xna.Framework;

namespace Zalvavo
{
	internal static class ColorUtil
	{
		/// <summary>
		/// Converts RGB Color to HSV.
		/// </summary>
		public static Vector3 ColorToHSV(Color color)
		{
			var rgb = color.ToVector3();

			var hsv = Math.Max(rgb.X, Math.Max(rgb.Y, rgb.Z));
			var diff = hsv -	Math.Min(rgb.X,Math.Min(rgb.Y,rgb.Z));

			if (diff==0)
				return new Vector3(0,0,hsv); // hsv.X and hsv.Y are 0. If the color is black then hsv.Z is 0.

			// Saturation is diff divided by the maximum. This line is reached only when diff > 0,
			// so the maximum is above 0 and the division is defined.
			var hsvX = diff/hsv;

			if (rgb.X >= rgb.Y && rgb.X >= rgb.Z) // color ranges from magenta to yellow
			{
				var div = (rgb.Y - rgb.Z)/diff;
				// Hue is measured in sixths of the colour wheel, 0 to 6. When blue exceeds green
				// the red sector gives a negative value, so it wraps: (1, 0, 0.5) gives diff 1 and
				// div -0.5, which becomes 5.5.
				if (div < 0) div += 6;
				return new Vector3(div,hsvX, hsv);
			}
			else if (rgb.Y >= rgb.Z && rgb.Y >= rgb.X) //color ranges from yellow to cyan
			{
				return new Vector3(2 + (rgb.Z - rgb.X)/diff, hsvX, hsv);
			}
			else // color ranges from cyan to magenta
			{
				return new Vector3(4 + (rgb.X - rgb.Y) / diff, hsvX, hsv);
			}
		}

		/// <summary>
		/// Converts HSV to Color. H ranges from 0 to 6. S and V ranges from 0 to 1.
		/// </summary>
		/// <remarks>
		/// Algorithm translated from https://en.wikipedia.org/wiki/HSL_and_HSV.
		/// </remarks>
		public static Color HSVToColor(Vector3 hsv)
		{
			return HSVToColor(hsv.X, hsv.Y, hsv.Z);
		}


		public static Color HSVToColor(float h, float s, float v)
		{
			if (h == 0 && s == 0)
			{
				return new Color(v, v, v);
			}

			var c = s*v;
			var x = c*(1 - Math.Abs(h%2 - 1));
			var m = v - c;

			// Expects h in [0,6). Any h of 6 or more falls through to the last sector.
			if (h < 1)
			{
				return new Color(c + m, x + m, m);
			}
			else if (h < 2)
			{
				return new Color(x + m, c + m, m);
			}
			else if (h < 3)
			{
				return new Color(m, c + m, x + m);
			}
			else if (h < 4)
			{
				return new Color(m, x + m, c + m);
			}
			else if (h < 5)
			{
				return new Color(x + m, m, c + m);
			}
			else
			{
				return new Color(c + m, m, x + m);
			}
		}
	}
}
