/*
 * String constants for clip names, each equal to its own identifier text.
 */
namespace Zalvavo
{
    public static class ClipName
    {
        public const string Fly = "Fly", Stand = "Stand", Attack = "Attack", Taunt = "Taunt", AttackiveFly = "AttackiveFly";
    }
}
