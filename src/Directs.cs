/*
 * Bit flags for four directions; combined values are ORs, so UpAndRight is 3 and All is 15.
 */
namespace Zalvavo
{
    public enum Directs
    {
        None = 0, Up = 1, Right = 2, Down = 4, Left = 8,
        UpAndRight = Up | Right, DownAndRight = Down | Right, DownAndLeft = Down | Left, UpAndLeft = Up | Left,
        All = Up | Right | Down | Left
    }
}
