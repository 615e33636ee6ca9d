/*
 * Controls the red boss. Command refreshes detection and calls ShowBlood when the robot is within
 * 2000 px. It answers a detected player with Attack2; otherwise it runs its own weighted draw over
 * six outcomes. The draw casts the enemy to RedBoss, so the RedBoss overloads of Patrol, Chase,
 * Attack and Nothing are chosen, together with MovePlace and Attack2. Ground movement turns toward
 * its target and answers detected obstacles or holes with Jump.
 */
using FarseerPhysics;
using Microsoft.Xna.Framework;
using System;

namespace Zalvavo
{
    /// <summary>
    /// 負責紅色BOSS的AI
    /// </summary>
    public class RedBossAI:AI
    {
        /// <summary>
        /// 掃描線的寬度(pixel)
        /// </summary>
        private const int SCANLINE_DIS = 3;

        /// <summary>
        /// 巡邏範圍
        /// </summary>
        private const int PATROL_DIS = 500;

        /// <summary>
        /// 普通狀態下的行為機率 targetProl,chaseProl,atkProl,fleeProl,nothingProl
        /// </summary>
        private Single[] _ordinaryProbability = { 0.8f, 0f, 0f, 0f, 0f,0.2f };
        /// <summary>
        /// 好戰狀態下的行為機率
        /// </summary>
        private Single[] _attacktiveProbability = { 0f, 0.1f, 0.5f, 0.1f, 0.2f,0.2f };
        /// <summary>
        /// 憤怒的行為機率
        /// </summary>
        private Single[] _angryProbability = { 0f, 0.3f, 0.4f, 0.2f, 0.1f,0.2f};
        public RedBossAI(Task task)
        {
            this._task = task;
        }

        protected void Patrol(RedBoss enemy)
        {
            // Keeps the boss within 150 px of Place1.X, since each paired condition reduces to its
            // tighter bound. Example: with Place1.X at 1000, it turns when facing Right at 1150 or
            // beyond, or facing Left at 850 or below.
            var enemyPos = ConvertUnits.ToDisplayUnits(enemy.Body.Position);
            if (enemyPos.X >= enemy.Place1.X + 150
                && enemyPos.X >= enemy.Place1.X - 150 && enemy.Direction == Directs.Right)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            if (enemyPos.X <= enemy.Place1.X + 150
                && enemyPos.X <= enemy.Place1.X - 150 && enemy.Direction == Directs.Left)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            enemy.ReceiveCommand(AICommand.Move);
        }
        private Vector2 MoveWhichPlace(Boss enemy)
        {
            // The local named enemyPos holds the robot's pixel position. The result is the first
            // of Place1, Place2, Place3 whose x lies within 200 px of the robot, falling back to
            // Place2. Example: Place1.X at 1000 with the robot at 1150 returns Place1.
            var enemyPos = ConvertUnits.ToDisplayUnits(_robot.Body.Position);
            if (enemyPos.X <= enemy.Place1.X + 200
                && enemyPos.X >= enemy.Place1.X - 200)
            {
                return enemy.Place1;
            }

            if (enemyPos.X <= enemy.Place2.X + 200
                && enemyPos.X >= enemy.Place2.X - 200)
            {
                return enemy.Place2;
            }

            if (enemyPos.X <= enemy.Place3.X + 200
                && enemyPos.X >= enemy.Place3.X - 200)
            {
                return enemy.Place3;
            }
            return enemy.Place2;
        }
        protected void MovePlace(RedBoss enemy)
        {
            var goal = MoveWhichPlace(enemy);

            var enemyPos = ConvertUnits.ToDisplayUnits(enemy.Body.Position);
            //轉身
            if (goal.X < enemyPos.X &&
                enemy.Direction == Directs.Right)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
            }
            else if (goal.X > enemyPos.X &&
                enemy.Direction == Directs.Left)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
            }
            // Also jumps when the goal's y is smaller than the boss's by more than 200 px, e.g.
            // goal y 300 against boss y 550.
            if (enemy.Detection.HitObstacle||
                goal.Y < enemyPos.Y - 200)
            {
                enemy.ReceiveCommand(AICommand.Jump);
                return;
            }
            // A hole ahead is answered with Jump instead of a turn.
            if (this.HaveHole(enemy, enemy.Direction, Distant.Near) == true)
            {
                enemy.ReceiveCommand(AICommand.Jump);
                return;
            }
            enemy.ReceiveCommand(AICommand.Move);
        }
        protected void Chase(RedBoss enemy)
        {
            // Same pattern as MovePlace with the robot as the target: the turn does not end the
            // call, and an obstacle or hole ahead gives Jump.
            if (this._robot.Body.Position.X < enemy.Body.Position.X &&
                enemy.Direction == Directs.Right)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
            }
            else if (this._robot.Body.Position.X > enemy.Body.Position.X &&
                enemy.Direction == Directs.Left)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
            }
            if (enemy.Detection.HitObstacle)
            {
                enemy.ReceiveCommand(AICommand.Jump);
                return;
            }
            if (this.HaveHole(enemy, enemy.Direction, Distant.Near) == true)
            {
                enemy.ReceiveCommand(AICommand.Jump);
                return;
            }
            enemy.ReceiveCommand(AICommand.Move);
        }
        protected void Attack(RedBoss enemy)
        {
            enemy.ReceiveCommand(AICommand.Attack);
        }
        protected void Attack2(RedBoss enemy)
        {
            enemy.ReceiveCommand(AICommand.Attack2);
        }

        protected void Nothing(RedBoss enemy)
        {
            enemy.ReceiveCommand(AICommand.Stand);
        }
        /// <summary>
        /// Same cumulative draw as the base, but over five weights with MovePlace and Attack2
        /// added. Each cast throws InvalidCastException if the enemy is not a RedBoss. Example with
        /// the Weak table: 0.5 passes 0 and 0.3, falls under 0.7 and runs MovePlace.
        /// </summary>
        protected override void RandomBehavior(Enemy enemy, float[] probability)
        {
            Random rnd = new Random(Guid.NewGuid().GetHashCode());

            float prob = (float)rnd.NextDouble();

            if (prob <= probability[0])
            {
                this.Patrol((RedBoss)enemy);
                return;
            }
            if (prob <= probability[0] + probability[1])
            {
                this.Chase((RedBoss)enemy);
                return;
            }
            if (prob <= probability[0] + probability[1] + probability[2])
            {
                this.MovePlace((RedBoss)enemy);
                return;
            }
            if (prob <= probability[0] + probability[1] + probability[2]+probability[3])
            {
                this.Attack((RedBoss)enemy);
                return;
            }
            if (prob <= probability[0] + probability[1] + probability[2] + probability[3]+probability[4])
            {
                this.Attack2((RedBoss)enemy);
                return;
            }
            this.Nothing((RedBoss)enemy);
        }

        public override void Command(Enemy enemy)
        {
            var x = ConvertUnits.ToDisplayUnits(enemy.Body.Position.X);

            var y = ConvertUnits.ToDisplayUnits(enemy.Body.Position.Y);

            var aiState = enemy.AIState;

            var enemyState = enemy.EnemyState;

            enemy.DetectionRange();
            // The distance is in simulation units, so the 2000 px limit is converted before
            // comparing. The check, and the cast to Boss, repeat on every call while the robot is
            // in range.
            var dis = _robot.Body.Position - enemy.Body.Position;
            //BOSS第一次看到玩家
            if(dis.Length()<=ConvertUnits.ToSimUnits(2000))
            {
                ((Boss)enemy).ShowBlood();
            }
            // In all three handled states a detected player gets Attack2 rather than Attack; any
            // other state sends nothing.
            if (aiState == AIState.Normal)
            {
                if (enemy.Detection.HitPlayer)
                {
                    enemy.ReceiveCommand(AICommand.Attack2);
                    return;
                }
                else
                {
                    this.RandomBehavior(enemy, this._ordinaryProbability);
                    return;
                }
            }

            if (aiState == AIState.Attacktive)
            {
                if (enemy.Detection.HitPlayer)
                {
                    enemy.ReceiveCommand(AICommand.Attack2);
                    return;
                }
                else
                {
                    this.RandomBehavior(enemy, this._attacktiveProbability);
                    return;
                }
            }
            
            // Weak draws from _angryProbability.
            if (aiState == AIState.Weak)
            {
                if (enemy.Detection.HitPlayer)
                {
                    enemy.ReceiveCommand(AICommand.Attack2);
                    return;
                }
                else
                {
                    this.RandomBehavior(enemy, this._angryProbability);
                    return;
                }
            }
        }

    }
}
