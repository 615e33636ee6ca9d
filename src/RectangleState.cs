/*
 * Declares two rectangle states, Draw and DrawBounds.
 */
namespace Zalvavo
{
    public enum RectangleState { Draw, DrawBounds }
}
