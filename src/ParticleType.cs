/*
 * Declares a single particle type, Rotline, with value zero.
 */
namespace Zalvavo
{
    public enum ParticleType { Rotline }
}
