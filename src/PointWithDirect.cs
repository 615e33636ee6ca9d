/*
 * A value type pairing integer X and Y with a Directs value.
 */
namespace Zalvavo
{
    public struct PointWithDirect
    {
        public int X, Y;
        public Directs Direct;

        public PointWithDirect(int x, int y, Directs direct)
        {
            X = x; Y = y; Direct = direct;
        }
    }
}
