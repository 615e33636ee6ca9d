/*
 * Holds one static, publicly writable Position shared program-wide, starting at Vector2.Zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    /// <summary>
    /// 零散的镜头管理类(静态类)
    /// </summary>
    public static class CameraStatic
    {
        public static Vector2 Position = Vector2.Zero;
    }
}
