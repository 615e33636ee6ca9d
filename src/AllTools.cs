/*
 * Lists the kinds of robot part a grid can hold, with None among them.
 */
namespace Zalvavo
{
    public enum AllTools
    {
        Core, Cart, Iron, Generator, AccelationDevice, Shield,
        MonoBarrel, Shotgun, DoubleBarrel, Mortar, ChaseMissile, SniperRifle, DrillBarrel, Patriot, Flamegun,
        ShotRopeDevice,
        None, Wheel, Cross, DirectAdapter
    }
}
