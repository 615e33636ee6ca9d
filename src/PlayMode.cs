/*
 * Declares three play modes: NoStop, StopAll and StopOne.
 */
namespace Zalvavo
{
    public enum PlayMode { NoStop, StopAll, StopOne }
}
