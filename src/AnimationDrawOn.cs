/*
 * Three values, Position, Rect and String; Position is the default.
 */
namespace Zalvavo
{
    public enum AnimationDrawOn { Position, Rect, String }
}
