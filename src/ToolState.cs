/*
 * Normal and Active equal Common, so all three compare as one value.
 */
namespace Zalvavo
{
    public enum ToolState { Common, Normal = Common, Active = Common, Passive, Weak, Destroyed, Invincible }
}
