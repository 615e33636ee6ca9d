/*
 * Rebuilds a buff from its Name, either as a CollagingBuff with a new strength and source tool or
 * as a GameBuff that keeps only the strength. Each method handles only AllBuffs.Buff and throws
 * for any other name, so a new buff kind needs a case in all three switches.
 */
using System;
using Microsoft.Xna.Framework;

namespace Zalvavo.Weapons
{
    public static class BuffFactory
    {
        public static CollagingBuff ProduceCollagingBuff(CollagingBuff buff, int strength,CollagingTool sourceTool)
        {
            switch (buff.Name)
            {
                case AllBuffs.Buff:
                    // The incoming buff's strength and color are ignored; the result takes the
                    // strength argument and white.
                    return new CollagingBuff(strength,Color.White,sourceTool);
                default:
                    throw new Exception("there is no this Buff");
            }
        }

        public static GameBuff ProduceGameBuff(CollagingBuff buff)
        {
            switch (buff.Name)
            {
                case AllBuffs.Buff:
                    return new GameBuff(buff.Strength, Color.White);
                default:
                    throw new Exception("there is no this Buff");
            }
        }

        public static GameBuff ProduceGameBuff(GameBuff buff)
        {
            switch (buff.Name)
            {
                case AllBuffs.Buff:
                    return new GameBuff(buff.Strength, Color.White);
                default:
                    throw new Exception("there is no this Buff");
            }
        }
    }
}
