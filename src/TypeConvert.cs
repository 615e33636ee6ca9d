/*
 * Turns level data into game objects: names read as strings become enum values, and enum-tagged
 * records become new obstacle and enemy instances. Each string converter tries the first N values
 * of its enum in order and returns the first whose name matches exactly. When no name matches, it
 * falls back to a fixed default. The two factories switch on the type and construct the matching
 * class, throwing for any value that has no case.
 */
using System;

namespace Zalvavo
{
    public static class TypeConvert
    {
        /// <summary>
        /// string.Equals here is ordinal and case-sensitive, so "iron" does not match Iron. Only
        /// values 0 to 11 are tried. An unmatched name returns Iron with no error, and a null
        /// string throws NullReferenceException.
        /// </summary>
        public static AllMaterials StringConvertToMaterialType(string enumString)
        {
            for (int i = 0; i < 12; i++)
            {
                if (enumString.Equals(((AllMaterials)i).ToString()))
                    return ((AllMaterials)i);
            }
            return AllMaterials.Iron;
        }
        public static ObstacleType StringConvertToObstacleType(string enumString)
        {
            // Tries values 0 to 16; names that match none of them become VictoryEndTrigger.
            for (int i = 0; i < 17; i++)
            {
                if (enumString.Equals(((ObstacleType)i).ToString()))
                    return ((ObstacleType)i);
            }
            return ObstacleType.VictoryEndTrigger;
        }
        public static EnemyType StringConvertToEnemyType(string enumString)
        {
            // Tries values 0 to 7; names that match none of them become RedBallEnemy.
            for (int i = 0; i < 8; i++)
            {
                if (enumString.Equals(((EnemyType)i).ToString()))
                    return ((EnemyType)i);
            }
            return EnemyType.RedBallEnemy;
        }
        /// <summary>
        /// Builds a new obstacle on each call and passes the record's Direct to its constructor.
        /// Any Type without a case, including a value outside the enum, reaches the default and
        /// throws.
        /// </summary>
        public static Obstacle ObstacleInformationConvertToObstacle(ObstacleInformation obstacle)
        {
            Obstacle temp;
            switch (obstacle.Type)
            {
                case ObstacleType.Thorn:
                    {
                        temp = new Thorn(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.GateObstacle:
                    {

                        temp = new GateObstacle(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.LabFan:
                    {
                        temp = new LabFan(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.LabDoor:
                    {
                        temp = new LabDoor(obstacle.Direct);
                        return temp;
                    }
                   
                case ObstacleType.LabLock:
                    {
                        temp = new LabLock(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.Sticky:
                    {
                        temp = new Sticky(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.Rod:
                    {
                        temp = new Rod(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.SwaySickle:
                    {
                        temp = new SwaySickle(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.VictoryEndTrigger:
                    {
                        temp = new VictoryEndTrigger(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.Lift:
                    {
                        temp = new Lift(obstacle.Direct);
                        return temp;
                    }
                    
                case ObstacleType.Tilting:
                    {
                        temp = new Tilting(obstacle.Direct);
                        return temp;
                    }
                   
                case ObstacleType.BrokeLift:
                    {
                        temp = new BrokeLift(obstacle.Direct);
                        return temp;
                    }

                case ObstacleType.Stagingpost:
                    {
                        temp = new Stagingpost(obstacle.Direct);
                        return temp;
                    }

                case ObstacleType.QuestionBox:
                    {
                        temp = new QuestionBox(obstacle.Direct);
                        return temp;
                    }
                case ObstacleType.SpecialQuestionBox:
                    {
                        temp = new SpecialQuestionBox(obstacle.Direct);
                        return temp;
                    }
                case ObstacleType.DetectEnemyVanish:
                    {
                        temp = new DetectEnemyVanish(obstacle.Direct);
                        return temp;
                    }
                default:
                    throw new Exception("It should not be null Obstacle ,maybe it is wrong type");

            }
        }
        /// <summary>
        /// Each call returns a new enemy built with its parameterless constructor. There are eight
        /// cases, and any other value throws.
        /// </summary>
        public static Enemy EnemyTypeConvertToEnemy(EnemyType e)
        {
            Enemy enemy;
            switch (e)
            {
                case EnemyType.RedBallEnemy:
                    {
                        enemy = new RedBallEnemy();
                        return enemy;
                    }

                case EnemyType.BeeEnemy:
                    {

                        enemy = new BeeEnemy();
                        return enemy;
                    }

                case EnemyType.MachineEnemy:
                    {
                        enemy = new MachineEnemy();
                        return enemy;
                    }

                case EnemyType.BoxEnemy:
                    {
                        enemy = new BoxEnemy();
                        return enemy;
                    }

                case EnemyType.GasEnemy:
                    {
                        enemy = new GasEnemy();
                        return enemy;
                    }

                case EnemyType.SwordEnemy:
                    {
                        enemy = new SwordEnemy();
                        return enemy;
                    }

                case EnemyType.RedBoss:
                    {
                        enemy = new RedBoss();
                        return enemy;
                    }

                case EnemyType.ChainsawEnemy:
                    {
                        enemy = new ChainsawEnemy();
                        return enemy;
                    }

                default:
                    throw new Exception("It should not be null Enemy ,maybe it is wrong type");


            }
        }
    }
}
