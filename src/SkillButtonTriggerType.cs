/*
 * Declares four skill button trigger types, Touch being zero.
 */
namespace Zalvavo
{
    public enum SkillButtonTriggerType { Touch, Hold, Instantly, DirectDrag }
}
