/*
 * Four hint values; NoHint is zero, so an unset field holds it.
 */
namespace Zalvavo
{
    public enum BoxHint { NoHint, HintEnable, HintDisable, HintConnect }
}
