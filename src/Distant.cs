/*
 * Three distance bands, Near, Mid and Far; Near is the default.
 */
namespace Zalvavo
{
    public enum Distant { Near, Mid, Far }
}
