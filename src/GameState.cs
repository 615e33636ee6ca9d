/*
 * Three outcomes; Progress is zero, so a new value starts there.
 */
namespace Zalvavo
{
    public enum GameState { Progress, Win, Lose }
}
