using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    /// <summary>
    /// Stateless vector helpers for constant-acceleration motion and direction angles, applied per
    /// component.
    /// </summary>
    public static class MathUtil
    {
        /// <summary>
        /// 求加速度
        /// </summary>
        /// <param name="v">原始速度</param>
        /// <param name="v1">加速后速度</param>
        /// <param name="s">移动的位移</param>
        /// <returns>加速度向量</returns>
        public static Vector2 CountAcc(Vector2 v, Vector2 v1, Vector2 s)
        {
            // Zero displacement on an axis would divide by zero; a huge divisor makes that axis's
            // acceleration effectively zero instead.
            if (s.Y == 0)
            {
                s.Y = 1e16f; //除0
            }
            if (s.X == 0)
            {
                s.X = 1e16f;//除0
            }
            // From v1² = v² + 2as, per component: v=(0,0), v1=(4,2), s=(8,1) gives a=(1,2).
            return ((v1*v1-v*v)/(2*s));
        }

        /// <summary>
        /// Constant acceleration from rest: s = at²/2, so a = 2s/t². t=0 yields infinities, not an
        /// exception.
        /// </summary>
        public static Vector2 CountAcc(Vector2 s, float t)
        {
            return 2 * s / (t * t);
        }

        /// <summary>
        /// 令 v -> 0, 求出指定时间内的加速度
        /// </summary>
        /// <param name="nowV">当前速度</param>
        /// <param name="t">指定时间</param>
        /// <returns>加速度</returns>
        public static Vector2 BrakeInTime(Vector2 nowV, float t)
        {
            // Opposite of the velocity so it reaches zero after exactly t; t must be non-zero.
            return -nowV/t;
        }

        /// <summary>
        /// 求出向量的角度
        /// </summary>
        /// <param name="vector">指定向量</param>
        /// <returns>以浮点型表示的角度（弧度）</returns>
        public static float VecToAngle(Vector2 vector)
        {
            // Atan2 returns radians in [-π, π]; with screen Y pointing down, positive angles turn
            // clockwise.
            return (float)Math.Atan2(vector.Y, vector.X);
        }
        /// <summary>
        /// 求出从 vec1 指向 vec2 的向量的角度
        /// </summary>
        /// <param name="vec1">起点</param>
        /// <param name="vec2">终点</param>
        /// <returns>以浮点型表示的角度（弧度）</returns>
        public static float VecToAngle(Vector2 vec1, Vector2 vec2)
        {
            return (float)Math.Atan2((vec2.Y - vec1.Y), (vec2.X - vec1.X));
        }


    }
}
