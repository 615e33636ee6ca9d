/*
 * Four touch results per frame; None is zero and the default.
 */
namespace Zalvavo
{
    public enum InputTouch
    {
        None,
        Tap,
        Drag,
        DragComplete,
    }
}
