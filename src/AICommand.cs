/*
 * Ten command values numbered from zero, from Stand through attacks to TurnAround.
 */
namespace Zalvavo
{
    public enum AICommand { Stand, Move, Run, Jump, Attack, Attack2, AttacktiveMove, FlyUp, FlyDown, TurnAround }
}
