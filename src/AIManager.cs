/*
 * Holds one controller for each enemy AI type, all built on the same task, and sends each enemy to
 * the controller that matches its AIType. SetRobot must run before routing, because it hands the
 * player robot to all four controllers, whose hooks read it.
 */
namespace Zalvavo
{
    /// <summary>
    /// 在這裡控制敵人的AI
    /// </summary>
    public class AIManager
    {

        private Task _task;

        private Zalvavo.GamePlayer.Robot _robot;

        private AI _normalAI;

        private AI _normalInAir;

        private AI _bossAI;

        private AI _meleeInAir;

        /// <summary>
        /// 用來給Task取得和設定
        /// </summary>
        public AI NormalAI
        {
            get
            {
                return _normalAI;
            }
            set
            {
                // Assigning here does not pass the robot to the new controller; call SetRobot
                // again afterwards or its _robot stays unset.
                this._normalAI = value;
            }
        }

        public AIManager(Task task)
        {
            this._task = task;
            this._normalAI = new NormalAI(task);
            this._normalInAir = new NormalInAirAI(this._task);
            this._bossAI = new RedBossAI(this._task);
            this._meleeInAir = new MeleeInAirAI(this._task);
        }

        public void SetRobot(Zalvavo.GamePlayer.Robot robot)
        {
            this._robot = robot;
            _normalAI.SetRobot(robot);
            _normalInAir.SetRobot(robot);
            _bossAI.SetRobot(robot);
            _meleeInAir.SetRobot(robot);
        }

        public void DelegateAIForEnemy(Enemy enemy)
        {
            // An AIType that matches none of the four cases gets no command this tick.
            if (enemy.AIType == AIType.Normal)
            {
                this._normalAI.Command(enemy);
                return;
            }
            if (enemy.AIType == AIType.NormalInAir)
            {
                this._normalInAir.Command(enemy);
                return;
            }
            if (enemy.AIType == AIType.BossAI)
            {
                this._bossAI.Command(enemy);
                return;
            }
            if(enemy.AIType == AIType.MeleeInAir)
            {
                this._meleeInAir.Command(enemy);
            }
        }
    }
}
