/*
 * Base class for enemy controllers. A subclass supplies Command, which AIManager calls for each
 * enemy, and overrides the five behavior hooks that RandomBehavior picks between by a weighted
 * draw. The shared probes HaveObstacle and HaveHole each reset hited, cast one vertical ray
 * through the world of _task with HitRay as callback, and read the flag back. Positions go from
 * simulation units to pixels for the offsets and back to simulation units for the cast. Subclass
 * constructors must assign _task, and SetRobot must run before any hook that reads _robot.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using System;

namespace Zalvavo
{
    public abstract class AI
    {
        /// <summary>
        /// 腳到地面的距離(Pixel)
        /// </summary>
        protected const int FOOT_TO_GROUND = 10;//地面誤判

        /// <summary>
        /// 深掉到多深叫做掉下坑洞(Pixel)
        /// </summary>
        private const int HOLE_DEPTH = 50; 

        /// <summary>
        /// Supplies World for ray casts and Width/Height for clamping; the base class never assigns
        /// it.
        /// </summary>
        protected Task _task;

        protected Zalvavo.GamePlayer.Robot _robot;

        /// <summary>
        /// Carries the result out of HitRay; it is reset to false right before each cast, so two
        /// casts running at once on one instance would share it.
        /// </summary>
        private bool hited;

        public void SetRobot(Zalvavo.GamePlayer.Robot robot)
        {
            this._robot = robot;
        }

        /// <summary>
        /// The base versions do nothing, so a hook a subclass leaves unoverridden turns that draw
        /// into a no-op.
        /// </summary>
        protected virtual void Patrol(Enemy enemy)
        {
        }

        protected virtual void Chase(Enemy enemy)
        {
        }

        protected virtual void Attack(Enemy enemy)
        {
        }

        protected virtual void Flee(Enemy enemy)
        {
        }

        protected virtual void Nothing(Enemy enemy)
        {
        }


        /// <summary>
        /// Clamps into 0..Width, e.g. -20 becomes 0 and Width+30 becomes Width.
        /// </summary>
        protected int SafeGetPixelX(int x)
        {
            if (x < 0) return 0;

            return Math.Min(this._task.Width, x);
        }

        protected int SafeGetPixelY(int y)
        {
            if (y < 0) return 0;
            return Math.Min(this._task.Height, y);
        }

        /// <summary>
        /// 檢查是否有碰撞物
        /// </summary>
        protected virtual bool HaveObstacle(Enemy enemy, Directs dir, Distant obstacleDis)
        {
            // Any Distant value other than Far, Mid or Near leaves this 0, which probes at the
            // enemy's own x.
            int obstacleDisX = 0 /*0~150*/;

            if (obstacleDis == Distant.Far)
            {
                obstacleDisX = 125;
            }
            else if (obstacleDis == Distant.Mid)
            {
                obstacleDisX = 75;
            }
            else if (obstacleDis == Distant.Near)
            {
                obstacleDisX = AI.HOLE_DEPTH;
            }

            int robotPosX;

            int robotPosY;

            //取得機器人目前位於螢幕座標
            robotPosX = (int)ConvertUnits.ToDisplayUnits(enemy.Body.Position.X);
            robotPosY = (int)ConvertUnits.ToDisplayUnits(enemy.Body.Position.Y);

            int posX;
            // The ray starts at the body's top edge; only x is clamped, y is not.
            int posY1 = robotPosY - enemy.Height / 2;
            int posY2 = robotPosY + enemy.Height / 2 - 5;//-5為了不要因為地面不平而誤判

            if (dir == Directs.Left)
            {
                posX = robotPosX - obstacleDisX;
            }
            else
            {
                posX = robotPosX + obstacleDisX;
            }

            // Example: enemy at (400, 300) px, Height 60, facing Right, Mid gives posX 475 and a
            // ray from (475, 270) to (475, 325).
            Vector2 robotPos = new Vector2(this.SafeGetPixelX(posX), posY1);
            Vector2 robotPos2 = new Vector2(this.SafeGetPixelX(posX), posY2);

            hited = false;

            //判斷前方是否有碰撞物
            _task.World.RayCast(new Func<Fixture, Vector2, Vector2, float, float>(this.HitRay),
                ConvertUnits.ToSimUnits(robotPos),
                ConvertUnits.ToSimUnits(robotPos2));
 
            return hited;
        }

        protected virtual bool HaveHole(Enemy enemy, Directs dir, Distant distant)
        {
            int dis = 0;//有可能為負dis=-100 代表左邊距離100
            if (distant == Distant.Far)
            {
                dis = 100;
            }
            else if (distant == Distant.Mid)
            {
                dis = 70;
            }
            else if (distant == Distant.Near)
            {
                dis = AI.HOLE_DEPTH;
            }
            int robotPosX;

            int robotPosY;


            //取得機器人目前位於螢幕座標
            robotPosX = (int)ConvertUnits.ToDisplayUnits(enemy.Body.Position.X);
            robotPosY = (int)ConvertUnits.ToDisplayUnits(enemy.Body.Position.Y);
            // Example: enemy at (400, 300) px, Height 60, facing Left, Near gives a ray from (350,
            // 320) down to (350, 370); unlike HaveObstacle, x is not clamped.
            robotPosY = robotPosY + enemy.Height / 2 - AI.FOOT_TO_GROUND;//機器人腳部位置

            if (dir == Directs.Left)
            {
                robotPosX = robotPosX - dis;
            }
            else
            {
                robotPosX = robotPosX + dis;
            }

            Vector2 robotPos = new Vector2(robotPosX, robotPosY);
            Vector2 robotPos2 = new Vector2(robotPosX, robotPosY + AI.HOLE_DEPTH);//是hole深度

            hited = false;
            //判斷前方是否有碰撞物
            _task.World.RayCast(new Func<Fixture, Vector2, Vector2, float, float>(this.HitRay),
                ConvertUnits.ToSimUnits(robotPos),
                ConvertUnits.ToSimUnits(robotPos2));

            // True when no solid fixture lies within HOLE_DEPTH below the probe point; ground made
            // only of Cat1 or Cat7 fixtures also reads as a hole.
            return !hited;
        }

        protected virtual bool OverPatrolRangeX(Enemy enemy, Directs dir)
        {
            // Tests against both patrol points, so their order does not matter. Facing Right, it
            // fires once x reaches the larger point; facing Left, once x drops to the smaller one.
            // Example: points 200 and 700, at x 710 facing Right gives true.
            Vector2 enemyPos = ConvertUnits.ToDisplayUnits(enemy.Body.Position);

            if (enemyPos.X >= enemy.PatrolEndPosition.X
                && enemyPos.X >= enemy.PatrolStartPosition.X && enemy.Direction == Directs.Right)
            {
                return true;
            }

            if (enemyPos.X <= enemy.PatrolEndPosition.X
                && enemyPos.X <= enemy.PatrolStartPosition.X && enemy.Direction == Directs.Left)
            {
                return true;
            }
            return false;
        }

        protected virtual int OverPatrolRangeY(Enemy enemy, Directs dir)
        {
            // Returns 1 at or past the larger patrol y while vertical velocity is negative, -1 at
            // or below the smaller y while it is positive, else 0. The flying controllers answer 1
            // with FlyDown and -1 with FlyUp.
            Vector2 enemyPos = ConvertUnits.ToDisplayUnits(enemy.Body.Position);

            if (enemyPos.Y >= enemy.PatrolEndPosition.Y
                && enemyPos.Y >= enemy.PatrolStartPosition.Y && enemy.Body.LinearVelocity.Y < 0)
            {
                return 1; //超過FlyDown
            }

            if (enemyPos.Y <= enemy.PatrolEndPosition.Y
                && enemyPos.Y <= enemy.PatrolStartPosition.Y && enemy.Body.LinearVelocity.Y > 0)
            {
                return -1; //超過FlyUp
            }
            return 0;
        }

        protected virtual bool HaveMovement(Enemy enemy)
        {
            // Velocity at the world origin includes any spin of the body, so rotation alone counts
            // as movement; only an exact zero on both axes gives false.
            Vector2 velocity = enemy.Body.GetLinearVelocityFromWorldPoint(new Vector2(0, 0));

            if (velocity.X != 0 || velocity.Y != 0)
            {
                return true;
            }

            return false;
        }

        protected virtual void RandomBehavior(Enemy enemy, float[] probability)
        {
            Random rnd = new Random(Guid.NewGuid().GetHashCode());

            // The draw in [0, 1) is compared with running sums of the first four weights, and
            // anything above their total goes to Nothing, so the array needs at least four
            // entries. Example with 0.5, 0, 0.2, 0.1: a draw of 0.6 misses 0.5 twice, falls under
            // 0.7 and runs Attack, while 0.85 runs Nothing.
            float prob = (float)rnd.NextDouble();

            if (prob <= probability[0])
            {
                this.Patrol(enemy);
                return;
            }
            if (prob <= probability[0] + probability[1])
            {
                this.Chase(enemy);
                return;
            }
            if (prob <= probability[0] + probability[1] + probability[2])
            {
                this.Attack(enemy);
                return;
            }
            if (prob <= probability[0] + probability[1] + probability[2] + probability[3])
            {
                this.Flee(enemy);
                return;
            }
            this.Nothing(enemy);
        }

        /// <summary>
        /// RayCast回調
        /// </summary>
        /// <param name="fixture"></param>
        /// <param name="point"></param>
        /// <param name="normal"></param>
        /// <param name="fraction"></param>
        /// <returns></returns>
        private float HitRay(Fixture fixture, Vector2 point, Vector2 normal, float fraction)
        {
            // Fixtures in Cat1 or Cat7 are treated as passable. Returning -1 skips them and the cast
            // goes on; returning 0 ends the cast at the first solid fixture reported.
            if (fixture.CollisionCategories == Category.Cat1||fixture.CollisionCategories==Category.Cat7)
            {
                this.hited = false;
                return -1;
            }
            else
            {
                // The comparisons above are exact equality, so a fixture that carries Cat1
                // together with other categories counts as solid.
                this.hited = true;
                return 0;
            }
        }

        /// <summary>
        /// With this empty base, an enemy routed to a controller that does not override it gets no
        /// command.
        /// </summary>
        public virtual void Command(Enemy enemy) { }
    }
}
