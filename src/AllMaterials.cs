/*
 * Twelve material values numbered from zero, from Iron to MissileBarrel.
 */
namespace Zalvavo
{
    public enum AllMaterials
    {
        Iron, Barrel, Powder, Fuel,
        Wheel, CombustionEngine, Rope, Aluminum, MortalBarrel, Sinper, Drill,
        MissileBarrel
    }
}
