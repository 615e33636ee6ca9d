/*
 * Controls flying enemies with the same Command flow as the other controllers: refresh detection,
 * attack when the player is detected, otherwise draw from the current state's table. Patrol bounds
 * travel on both axes. Chase closes the vertical gap only when it exceeds PLAYER_DISY; otherwise
 * it faces the robot and moves toward it. Flee turns away and flies up when blocked. Weak sends no
 * command and leaves the state unchanged.
 */
using FarseerPhysics;
using System;

namespace Zalvavo
{
    public class NormalInAirAI:AI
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
        /// 與玩家最大Y方向距離
        /// </summary>
        private const int PLAYER_DISY = 150;

        /// <summary>
        /// 普通狀態下的行為機率 targetProl,chaseProl,atkProl,fleeProl,nothingProl
        /// </summary>
        private Single[] _ordinaryProbability = { 0.6f, 0f, 0.2f, 0f,0.2f };

        /// <summary>
        /// 好戰狀態下的行為機率
        /// </summary>
        private Single[] _attacktiveProbability = { 0f, 0.7f, 0.3f, 0f, 0f};

        /// <summary>
        /// 憤怒的行為機率
        /// </summary>
        private Single[] _weakProbability = { 0.1f, 0.1f, 0.3f, 0.4f, 0.1f };

        public NormalInAirAI(Task task)
        {
            this._task = task;
        }

        protected override void Patrol(Enemy enemy)
        {

            // The horizontal bound wins over the vertical one, and each branch returns, so one
            // command is sent per call.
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
            //高度
            if (this._robot.Body.Position.Y > enemy.Body.Position.Y + ConvertUnits.ToSimUnits(PLAYER_DISY) && enemy.Body.LinearVelocity.Y < 0)
            {
                enemy.ReceiveCommand(AICommand.FlyDown);
                return;
            }
            else if (this._robot.Body.Position.Y < enemy.Body.Position.Y - ConvertUnits.ToSimUnits(PLAYER_DISY) && enemy.Body.LinearVelocity.Y > 0)
            {
                enemy.ReceiveCommand(AICommand.FlyUp);
                return;
            }

            //轉身
            if (this._robot.Body.Position.X < enemy.Body.Position.X && enemy.Direction == Directs.Right)
            {
                // Unlike MeleeInAirAI, every branch returns, so a height correction and a turn
                // never go out in the same call.
                enemy.ReceiveCommand(AICommand.TurnAround);
                return;
            }

            if (this._robot.Body.Position.X > enemy.Body.Position.X && enemy.Direction == Directs.Left)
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

            // The enemy flies up only when an obstacle is detected while vertical velocity is
            // positive; otherwise it keeps moving away.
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

        /// <summary>
        /// 負責敵人的AI控制，
        /// </summary>
        public override void Command(Enemy enemy)
        {
            var x = ConvertUnits.ToDisplayUnits(enemy.Body.Position.X);

            var y = ConvertUnits.ToDisplayUnits(enemy.Body.Position.Y);

            var aiState = enemy.AIState;

            var enemyState = enemy.EnemyState;

            // Detection must be refreshed before HitPlayer is read.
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
                // AIState stays Weak and no command is sent this tick.
                enemy.AIState = AIState.Weak;
                return;
            }
        }
    }
}
