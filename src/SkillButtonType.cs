/*
 * Declares skill button types; None is zero, the default value.
 */
namespace Zalvavo
{
    public enum SkillButtonType { None, Jump, ShotBullet, ShotRope, Acceleration }
}
