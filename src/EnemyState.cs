/*
 * Two values, Alive and Dead; Alive is zero and thus the default.
 */
namespace Zalvavo
{
    public enum EnemyState { Alive, Dead }
}
