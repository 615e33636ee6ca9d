/*
 * Declares two transition states; None is zero, the default.
 */
namespace Zalvavo
{
    public enum TransitionState { None, TranOn }
}
