/*
 * Declares two queue modes, CompleteOthers and PlayNow.
 */
namespace Zalvavo
{
    public enum QueueMode { CompleteOthers, PlayNow }
}
