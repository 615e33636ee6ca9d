/*
 * Builds the in-game tool object for a configured tool: the tool's name picks which concrete class
 * to construct, and its quantized life, attack and energy figures are then copied onto the new
 * object. Bullet-firing tools receive the BulletManager stored by SetBulletManager, so that call
 * has to come before Produce for them.
 */
using System;
using FarseerPhysics.Dynamics;

namespace Zalvavo.Weapons
{
    public class GameToolFactory
    {
        /// <summary>
        /// Null until SetBulletManager runs; it is passed only to the weapon classes that fire
        /// bullets.
        /// </summary>
        BulletManager _bulletManager;

        public GameTool Produce(CollagingTool tool, World world, ExplosionManager explosionManager)
        {
            GameTool t;
            // Any name absent from this switch, AllTools.Wheel among them, reaches the default
            // case and throws.
            switch (tool.Name)
            {
                case AllTools.Core:
                    // Tools that do not fire bullets are built without the BulletManager.
                    t = new GameCore(world, tool.Direct, explosionManager);
                    break;
                case AllTools.Iron:
                    t = new GameIron(world, tool.Direct, explosionManager);
                    break;
                case AllTools.Generator:
                    t = new GameGenerator(world, tool.Direct, explosionManager);
                    break;
                case AllTools.Cart:
                    t = new GameCart(world, tool.Direct, explosionManager);
                    break;
                case AllTools.MonoBarrel:
                    t = new GameMonoBarrel(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.ShotRopeDevice:
                    t = new GameShotRopeDevice(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.Shotgun:
                    t = new GameShotgun(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.SniperRifle:
                    t = new GameSniperRifle(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.Mortar:
                    t = new GameMortar(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.DoubleBarrel:
                    t = new GameDoubleBarrel(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.ChaseMissile:
                    t = new GameChaseMissile(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.AccelationDevice:
                    t = new GameAccelationDevice(world, tool.Direct, explosionManager);
                    break;
                case AllTools.DrillBarrel:
                    t = new GameDrillBarrel(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.Patriot:
                    t = new GamePatriot(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                case AllTools.Shield:
                    t = new GameShield(world, tool.Direct, explosionManager);
                    break;
                case AllTools.Flamegun:
                    t = new GameFlamegun(world, tool.Direct, _bulletManager, explosionManager);
                    break;
                default:
                    throw new Exception("there is no this weapon");
            }
            // The stats set here overwrite whatever the constructor set. Life is given the same
            // value as MaxLife, so every produced tool starts at full health.
            t.Name = tool.Name;
            t.MaxLife = tool.LifeQuantized;
            t.Life = tool.LifeQuantized;
            t.AttackValue = tool.AttackQuantized;
            t.EnergyCost = tool.CostEnergy;
            t.EnergyMaxAddValue = tool.AddEnergyMax;
            return t;
        }

        /// <summary>
        /// Affects only Produce calls made after this one.
        /// </summary>
        public void SetBulletManager(BulletManager bulletManager)
        {
            _bulletManager = bulletManager;
        }
    }
}
