/*
 * Two values, None and Magnifier; None is zero and the default.
 */
namespace Zalvavo
{
    public enum ChoseAnimation { None, Magnifier }
}
