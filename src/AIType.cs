/*
 * Four AI kind values; Normal is zero and so the default.
 */
namespace Zalvavo
{
    public enum AIType { Normal, NormalInAir, MeleeInAir, BossAI }
}
