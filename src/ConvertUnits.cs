/*
 * Scales scalars and vectors between the two unit systems by one fixed ratio. Each ToSim method is
 * the inverse of its ToDisplay partner, so a round trip gives back the input up to float rounding.
 */
using Microsoft.Xna.Framework;

namespace Zalvavo
{
    /// <summary>
    /// Converts between display units (pixels) and physics units (metres), 100 pixels to a metre.
    /// </summary>
    public static class ConvertUnits
    {
        /// <summary>
        /// Example: 250 pixels become 2.5 sim units, and 2.5 back gives 250.
        /// </summary>
        private const float DisplayUnitsToSimUnitsRatio = 100f;

        public static float ToSimUnits(float displayUnits)
        {
            return displayUnits / DisplayUnitsToSimUnitsRatio;
        }

        public static Vector2 ToSimUnits(Vector2 displayUnits)
        {
            return displayUnits / DisplayUnitsToSimUnitsRatio;
        }

        public static float ToDisplayUnits(float simUnits)
        {
            return simUnits * DisplayUnitsToSimUnitsRatio;
        }

        public static Vector2 ToDisplayUnits(Vector2 simUnits)
        {
            return simUnits * DisplayUnitsToSimUnitsRatio;
        }
    }
}
