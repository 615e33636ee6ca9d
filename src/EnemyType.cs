/*
 * Eight enemy kinds numbered from zero, RedBallEnemy first and ChainsawEnemy last.
 */
namespace Zalvavo
{
    public enum EnemyType { RedBallEnemy, BeeEnemy, MachineEnemy, BoxEnemy, GasEnemy, SwordEnemy, RedBoss, ChainsawEnemy }
}
