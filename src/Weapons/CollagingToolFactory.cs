/*
 * Builds a part object from an AllTools value and a facing by choosing the matching subclass. It
 * runs the new part's Initialization before handing it back, so callers get a part whose sprite is
 * already assigned. Any AllTools value without a case here, Wheel among them, falls to the default
 * and throws a plain Exception.
 */
using System;
using Zalvavo.Weapons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zalvavo.Weapons
{
    public class CollagingToolFactory
    {
        //一人用武器生産工場
        public CollagingTool Produce (AllTools weapon, Directs direct)
		{
			CollagingTool tool;
			switch (weapon) {
			case AllTools.Core:
				tool = new CollagingCore (direct);
				break;
			case AllTools.Generator:
				tool = new CollagingGenerator (direct);
				break;
			case AllTools.Cart:
				tool = new CollagingCart (direct);
				break;
			case AllTools.MonoBarrel:
				tool = new CollagingMonoBarrel (direct);
                    break;
			case AllTools.ShotRopeDevice:
				tool = new CollagingShotRopeDevice(direct);
					break;
			case AllTools.Shotgun:
				tool = new CollagingShotgun (direct);
					break;
			case AllTools.Mortar:
				tool = new CollagingMortar (direct);
					break;
			case AllTools.DoubleBarrel:
				tool = new CollagingDoubleBarrel (direct);
					break;
			case AllTools.DrillBarrel:
				tool = new CollagingDrillBarrel (direct);
					break;
			case AllTools.ChaseMissile:
				tool = new CollagingChaseMissile (direct);
					break;
			case AllTools.Patriot:
				tool = new CollagingPatriot (direct);
					break;
			case AllTools.AccelationDevice:
				tool = new CollagingAccelationDevice (direct);
				break;
			case AllTools.Iron:
				tool = new CollagingIron (direct);
				break;
			case AllTools.Shield:
					tool = new CollagingShield(direct);
					break;
			case AllTools.SniperRifle:
					tool = new CollagingSniperRifle(direct);
					break;
			case AllTools.Flamegun:
					tool = new CollagingFlamegun(direct);
					break;
				default:
				// No fallback part is produced, so callers must catch this or pass only the listed
				// values.
				throw new Exception ("there is no this weapon");
			}
			// Runs only after the constructor so each subclass can assign _shape; every produced
			// part passes through this single call.
			tool.Initialization();
			return tool;
		}

		// ヘビーウェポンのテクスチャを保持する配列
		Texture2D[] _weaponTexture = new Texture2D[16];
    }
}
