/*
 * Lists sixteen obstacle types, numbered from zero in declared order.
 */
namespace Zalvavo
{
    public enum ObstacleType { Thorn, GateObstacle, LabFan, LabDoor, LabLock, Sticky, Rod, SwaySickle, VictoryEndTrigger, Lift, Tilting, BrokeLift, Stagingpost, QuestionBox, SpecialQuestionBox, DetectEnemyVanish }
}
