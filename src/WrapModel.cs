/*
 * Once equals Default, so Loop is the only distinct second value.
 */
namespace Zalvavo
{
    public enum WrapModel { Default, Once = Default, Loop }
}
