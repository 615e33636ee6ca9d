/*
 * Tests the game's physics in a real Farseer world. xUnit shares one BattleArt fixture across the
 * tests, so the game host starts once and the battle art is loaded before any bullet or device
 * reads it. Each test gets a fresh world, explosion manager and bullet manager, places bodies,
 * advances the world with Step, then checks body state, joints and damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Xunit;
using Zalvavo.Weapons;

namespace Zalvavo.Tests
{
    /// <summary>Runs the game once and loads the battle art, as GameplayScreen does.</summary>
    public sealed class BattleArt : IDisposable
    {
        /// <summary>
        /// The host lives as long as the fixture, so the loaded content stays valid until Dispose
        /// runs after the last test.
        /// </summary>
        readonly GameHost _host = new GameHost();
        public BattleArt() { Art.GameLoad(_host.Game.Content); }
        public void Dispose() { _host.Dispose(); }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so no bodies carry over from one test to the
    /// next.
    /// </summary>
    public class PhysicsTests : IClassFixture<BattleArt>
    {
        /// <summary>
        /// Gravity points along positive Y, so larger Y values are lower.
        /// </summary>
        readonly World _world = new World(new Vector2(0, 20));
        readonly ExplosionManager _explosions;
        readonly BulletManager _bullets;

        public PhysicsTests()
        {
            _explosions = new ExplosionManager(null, _world);
            // The bullet manager gets the same explosion manager and world, so hits and explosions
            // act on bodies in this test's world.
            _bullets = new BulletManager(_explosions, _world);
        }

        /// <summary>
        /// Each step is a fixed 1/30 second, so Step(30) is one simulated second. The until check
        /// runs before each step, so the loop stops on the first step that finds it true.
        /// </summary>
        void Step(int count, Func<bool> until = null)
        {
            for (int i = 0; i < count && (until == null || !until()); i++)
                _world.Step(1 / 30f);
        }

        Enemy EnemyAt(float x, float y)
        {
            var enemy = new RedBallEnemy();
            enemy.CreateBody(_world);
            enemy.SetPosition(new Vector2(x, y));
            // Gravity is off so the enemy stays where it was placed, unless a test turns gravity
            // back on.
            enemy.Body.IgnoreGravity = true;
            return enemy;
        }

        /// <summary>
        /// Collects the body at the other end of each joint attached to this body. If two joints
        /// reach the same body, that body is listed twice.
        /// </summary>
        static List<Body> Joined(Body body)
        {
            var others = new List<Body>();
            for (var edge = body.JointList; edge != null; edge = edge.Next)
                others.Add(edge.Other);
            return others;
        }

        [Fact]
        public void PlayerBulletHitsEnemyAndItsHandlerRuns()
        {
            var enemy = EnemyAt(300, 0);
            var bullet = new ProjectileBullet(Art.Bullet, 5f);
            bullet.SetPosAndSpeed(Vector2.Zero, Vector2.UnitX);
            _bullets.CreateBullet(bullet, 0);

            // The loop exits as soon as the bullet dies, so Step stops there and the assertions do
            // not rely on later steps.
            Step(30, () => bullet.BulletState == BulletState.Dead);

            Assert.Equal(BulletState.Dead, bullet.BulletState);
            Assert.True(enemy.Life < enemy.MaxLife);
        }

        [Fact]
        public void HitEnemyTurnsAttacktiveAndAtAThirdOfItsLifeWeak()
        {
            var enemy = EnemyAt(300, 0);
            enemy.OnBeAttacked(5, Vector2.Zero);
            enemy.AIStateUpdate();
            Assert.Equal(AIState.Attacktive, enemy.AIState);

            // The second hit brings the total damage to 15.
            enemy.OnBeAttacked(10, Vector2.Zero);
            enemy.AIStateUpdate();
            Assert.Equal(AIState.Weak, enemy.AIState);
        }

        [Fact]
        public void ChaseMissileSensorSteersButDoesNotHit()
        {
            var enemy = EnemyAt(200, -150);
            var missile = new ChaseBullet(Art.ChaseMissile, 5f, 12);
            missile.SetPosAndSpeed(Vector2.Zero, Vector2.Zero);
            _bullets.CreateBullet(missile, 0);

            // With zero speed the missile can only turn through its sensor. A changed rotation
            // after 20 steps shows it steered while still Idle and without dealing damage.
            Step(20);

            Assert.NotEqual(0f, missile.Body.Rotation);
            Assert.Equal(BulletState.Idle, missile.BulletState);
            Assert.Equal(enemy.MaxLife, enemy.Life);

            // The missile is aimed straight at the enemy's current position before launch.
            missile.Launch(Vector2.Normalize(enemy.Body.Position - missile.Body.Position));
            Step(150, () => missile.BulletState == BulletState.Dead);

            Assert.Equal(BulletState.Dead, missile.BulletState);
            Assert.True(enemy.Life < enemy.MaxLife);
        }

        [Fact]
        public void RopeHookCatchingWallAddsItsJoints()
        {
            // The points form a wall at display X 300 with a short ledge at its foot, to the right
            // of the device.
            new Tiled(_world).GenerateEdgeBodies(Vector2.Zero,
                new List<Vector2> { new Vector2(300, -300), new Vector2(300, 300), new Vector2(340, 300) }, 0.5f);
            var device = new GameShotRopeDevice(_world, Directs.Right, _bullets, _explosions);
            device.Initialization();
            device.CreateFixtureFromTexture(BodyFactory.CreateBody(_world), Vector2.Zero);
            device.CostEnergyHandler += cost => true;
            var muzzle = new AABB(device.GetMuzzlePosition(), 0.05f, 0.05f);
            // Single throws unless exactly one RopeHook body overlaps the small box around the
            // muzzle.
            var hook = _world.QueryAABB(ref muzzle).Select(f => f.Body.UserData).OfType<RopeHook>().Single();

            device.Act(Directs.Right);
            Step(30, () => hook.IsCatch);
            // The extra second lets the joints made on catching settle before they are counted.
            Step(30);

            Assert.True(hook.IsCatch);
            var joined = Joined(hook.Body);
            Assert.Equal(2, joined.Count);
            Assert.Contains(joined, b => Category.All.Equals(b.UserData));
            Assert.Contains(joined, b => b.FixtureList[0].UserData == device);
            Assert.InRange(ConvertUnits.ToDisplayUnits(hook.Body.Position.X), 250, 320);
        }

        [Fact]
        public void LevelGroundStopsFallingEnemy()
        {
            // Spins until level 1 loads; it never stops if LoadData keeps returning false.
            while (!TaskData.LoadData(1)) { }
            new Map(_world).Initialization();
            var enemy = EnemyAt(500, 300);
            enemy.Body.IgnoreGravity = false;

            // Three simulated seconds let the enemy fall and come to rest.
            Step(90);

            Assert.InRange(ConvertUnits.ToDisplayUnits(enemy.Body.Position.Y), 500, 600);
            Assert.True(enemy.Body.LinearVelocity.Length() < 0.1f);
        }

        [Fact]
        public void ThornHangsUntilTriggeredBecauseTheFactoryTookItsBodyTypeAsUserData()
        {
            var thorn = new Thorn(Directs.Right);
            thorn.SensorRadius = 50;
            thorn.SetPosition(new Vector2(100, 100));
            thorn.CreateSensor(_world);

            Step(30);
            Assert.Equal(BodyType.Static, thorn.Body.BodyType);
            // The body itself is Static, while its first fixture holds BodyType.Kinematic as user
            // data.
            Assert.Equal(BodyType.Kinematic, thorn.Body.FixtureList[0].UserData);
            Assert.Equal(ConvertUnits.ToSimUnits(new Vector2(100, 100)), thorn.Body.Position);

            thorn.OnTrigger();
            Step(30);
            // Y started at ToSimUnits(100) and must pass 2, so the thorn falls after it is
            // triggered.
            Assert.True(thorn.Body.Position.Y > 2f);
        }

        [Fact]
        public void SwaySickleChainBreakRemovesTheRopeDuringTheStep()
        {
            var sickle = new SwaySickle(Directs.Right);
            sickle.SensorRadius = 300;
            sickle.SetPosition(new Vector2(100, 0));
            sickle.CreateSensor(_world);
            // The blade is the joined body whose UserData is the sickle itself.
            var blade = Joined(sickle.Body).First(b => b.UserData == sickle);

            blade.ApplyLinearImpulse(new Vector2(50, 0));
            Step(60, () => sickle.Life == 100);
            // One more step is taken after Life reaches 100, and the following assertion then
            // finds the blade no longer joined.
            Step(1);

            Assert.Equal(100, sickle.Life);
            Assert.DoesNotContain(Joined(sickle.Body), b => b.UserData == sickle);
        }
    }
}
