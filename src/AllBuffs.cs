/*
 * Single-member enumeration; Buff is its only value and the default.
 */
namespace Zalvavo
{
    public enum AllBuffs { Buff }
}
