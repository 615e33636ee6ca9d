/*
 * Seven drawing modes; None is zero, so an unset field holds None.
 */
namespace Zalvavo
{
    public enum DrawWay { None, CommonPos, AdvancePos, CommonRect, AdvanceRect, Animation, Button }
}
