/*
 * Controls flying melee enemies. Each Command call refreshes detection and attacks at once when
 * the player is detected; otherwise it draws a behavior from the weight table for the current
 * state. Patrol keeps the enemy inside its patrol box with TurnAround, FlyDown and FlyUp, and
 * Chase steers toward the robot on both axes. Flee turns away from the robot and flies up when
 * blocked. No hole probing is done here.
 */
using FarseerPhysics;
using System;

namespace Zalvavo
{
    public class MeleeInAirAI:AI
    {
        /// <summary>
        /// 掃描線的寬度(pixel)
        /// </summary>
        private const int SCANLINE_DIS = 3;

        /// <summary>
        /// 巡邏範圍
        /// </summary>
        private const int PATROL_DIS = 0;

        /// <summary>
        /// 與玩家最大Y方向距離
        /// </summary>
        private const int PLAYER_DISY = 0;

        /// <summary>
        /// 普通狀態下的行為機率 
        /// </summary>
        private Single[] _ordinaryProbability = { 0.8f, 0f, 0f, 0f,0.2f };

        /// <summary>
        /// 好戰狀態下的行為機率
        /// </summary>
        private Single[] _attacktiveProbability = { 0f, 1f, 0f, 0f,0f};

        /// <summary>
        /// 憤怒的行為機率
        /// </summary>
        private Single[] _weakProbability = { 0f, 1f, 0f, 0f,0f };

        public MeleeInAirAI(Task task)
        {
            this._task = task;
        }

        protected override void Patrol(Enemy enemy)
        {
           

            // The horizontal bound is checked before the vertical one, and each branch returns, so
            // each call sends one command.
            if (this.OverPatrolRangeX(enemy, enemy.Direction) == true)
            {
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            if (this.OverPatrolRangeY(enemy, enemy.Direction) == 1)
            {
                enemy.ReceiveCommand(AICommand.FlyDown);
                return;
            }
            else if (this.OverPatrolRangeY(enemy, enemy.Direction) == -1)
            {
                enemy.ReceiveCommand(AICommand.FlyUp);
                return;
            }

            enemy.ReceiveCommand(AICommand.Move);
        }

        protected override void Chase(Enemy enemy)
        {
            // The vertical and horizontal checks are independent, so one call can send FlyDown,
            // FlyUp or AttacktiveMove and then TurnAround. Positions are compared in simulation
            // units.
            if (this._robot.Body.Position.Y > enemy.Body.Position.Y && enemy.Body.LinearVelocity.Y <= 0)
            {
                enemy.ReceiveCommand(AICommand.FlyDown);
            }
            else if (this._robot.Body.Position.Y < enemy.Body.Position.Y && enemy.Body.LinearVelocity.Y >= 0)
            {
                enemy.ReceiveCommand(AICommand.FlyUp);
            }
            else
            {
                enemy.ReceiveCommand(AICommand.AttacktiveMove);
            }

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
        }

        protected override void Attack(Enemy enemy)
        { 
            enemy.ReceiveCommand(AICommand.Attack);
        }

        protected override void Flee(Enemy enemy)
        {
            // The enemy turns while it faces toward the robot, for example with the robot to its
            // left while facing Left; it moves or flies up only once it faces away.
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

            if (enemy.Detection.HitObstacle && enemy.Body.LinearVelocity.Y > 0)
            {
                enemy.ReceiveCommand(AICommand.FlyUp);
                return;
            }

            enemy.ReceiveCommand(AICommand.Move);
        }

        protected override void Nothing(Enemy enemy)
        {
            enemy.ReceiveCommand(AICommand.Stand);
        }

        public override void Command(Enemy enemy)
        {
           
            var x = ConvertUnits.ToDisplayUnits(enemy.Body.Position.X);

            var y = ConvertUnits.ToDisplayUnits(enemy.Body.Position.Y);

            var aiState = enemy.AIState;

            var enemyState = enemy.EnemyState;

            // Detection must be refreshed before Detection.HitPlayer is read below.
            enemy.DetectionRange();

            if (aiState == AIState.Normal)
            {
                // A detected player overrides the weight table in both the Normal and Attacktive
                // states.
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
                // No command is sent and AIState stays Weak; states other than the three handled
                // here also get no command.
                enemy.AIState = AIState.Weak;
                return;
            }
        }

    }
}
