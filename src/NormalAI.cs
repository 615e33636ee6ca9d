/*
 * Controls ground enemies. Each Command call refreshes detection and attacks at once when the
 * player is detected; otherwise the base weighted draw picks Patrol, Chase, Attack, Flee or Stand.
 * The movement hooks first face the enemy toward or away from the robot, then probe with HaveHole
 * at the Near distance before moving. The Weak state sends no command and moves the enemy to Idle.
 */
using FarseerPhysics;
using Microsoft.Xna.Framework;
using System;

namespace Zalvavo
{
    /// <summary>
    /// 負責系統一般敵人的AI
    /// </summary>
    public class NormalAI : AI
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
        private Single[] _ordinaryProbability = { 0.5f, 0f, 0.2f, 0.1f,0.2f };

        /// <summary>
        /// 好戰狀態下的行為機率
        /// </summary>
        private Single[] _attacktiveProbability = { 0.1f, 0.5f, 0.3f, 0f, 0.1f };

        /// <summary>
        /// 憤怒的行為機率
        /// </summary>
        private Single[] _weakProbability = { 0.1f, 0.1f, 0.3f,0.4f, 0.1f };

        public NormalAI(Task task)
        {
            this._task = task;
        }

        protected override void Patrol(Enemy enemy)
        {
            // This check does not return. An enemy past its range gets TurnAround and then, in the
            // same call, either a second TurnAround for a hole or Move.
            if (this.OverPatrolRangeX(enemy,enemy.Direction)==true)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
            }

            if (this.HaveHole(enemy, enemy.Direction, Distant.Near)==true)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            enemy.ReceiveCommand(AICommand.Move);
        }

        protected override void Chase(Enemy enemy)
        {
            //轉身
            if (this._robot.Body.Position.X < enemy.Body.Position.X && enemy.Direction == Directs.Right)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            if (this._robot.Body.Position.X > enemy.Body.Position.X && enemy.Direction == Directs.Left)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            // A hole ahead turns the enemy back instead of letting it move forward.
            if (this.HaveHole(enemy, enemy.Direction, Distant.Near) == true)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            enemy.ReceiveCommand(AICommand.Move);
        }

        protected override void Attack(Enemy enemy)
        {
            enemy.ReceiveCommand(AICommand.Attack);
        }

        protected override void Flee(Enemy enemy)
        {
            //轉身
            if (this._robot.Body.Position.X < enemy.Body.Position.X && enemy.Direction == Directs.Left)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            if (this._robot.Body.Position.X > enemy.Body.Position.X && enemy.Direction == Directs.Right)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            if (this.HaveHole(enemy, enemy.Direction, Distant.Near) == true)
            {
                enemy.ReceiveCommand(AICommand.Move);
                return;
            }
            enemy.ReceiveCommand(AICommand.Move);
        }

        protected override void Nothing(Enemy enemy)
        {
            enemy.ReceiveCommand(AICommand.Stand);
        }

        /// <summary>
        /// 負責敵人的AI控制，
        /// </summary>
        public override void Command(Enemy enemy)
        {
            var x = ConvertUnits.ToDisplayUnits(enemy.Body.Position.X);

            var y = ConvertUnits.ToDisplayUnits(enemy.Body.Position.Y);

            var aiState = enemy.AIState;

            var enemyState = enemy.EnemyState;

            // This refreshes enemy.Detection, so it must come before HitPlayer is read.
            enemy.DetectionRange();

            if (aiState == AIState.Normal)
            {
                if (enemy.Detection.HitPlayer)
                {
                    enemy.ReceiveCommand(AICommand.Attack);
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
                    enemy.ReceiveCommand(AICommand.Attack);
                    return;
                }
                else
                {
                    this.RandomBehavior(enemy, this._attacktiveProbability);
                    return;
                }
            }

            if (aiState == AIState.Weak)
            {
                // No branch here handles Idle, so later calls from this controller send no command
                // until something else changes AIState.
                enemy.AIState = AIState.Idle;
                return;
            }
        }
    }
}
