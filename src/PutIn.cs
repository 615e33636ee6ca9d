/*
 * Declares three put-in modes: Normal, FullBrute and PartialBrute.
 */
namespace Zalvavo
{
    public enum PutIn { Normal, FullBrute, PartialBrute }
}
