/*
 * Declares the two obstacle states, Normal and Break.
 */
namespace Zalvavo
{
    public enum ObstacleState { Normal, Break }
}
