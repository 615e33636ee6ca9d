/*
 * Holds game-wide constants: caps for attack, energy cost and life, the fixed frame step, the
 * Farseer collision category for each kind of body, and the sizes and counts used to lay out the
 * collaging grid and tool lists. Every member is const or static, so reading them never needs an
 * instance.
 */
using System;
using FarseerPhysics.Dynamics;

namespace Zalvavo
{
    public class Constant
    {
        public const int MAXATTACK = 300;
        public const int MAXENERGYCOST = 200;
        public const int MAXELIFE = 500;
        /// <summary>
        /// Seconds per frame. TargetElapsedGameTime below gives the same step as 333333 ticks of
        /// 100 ns, which is 33.3333 ms, about 30 frames per second.
        /// </summary>
        public const float ElapsedGameTime = 0.033f;
        public const float RobotAttackedBlink = 100f;
        /// <summary>
        /// Each category is a separate Farseer bit. Code that compares CollisionCategories with ==
        /// matches only fixtures that carry exactly one of these bits.
        /// </summary>
        public const Category CATEGORY_PLAYER = Category.Cat1;
        public const Category CATEGORY_PLAYER_LOSTTOOL = Category.Cat7;
        public const Category CATEGORY_ENEMY = Category.Cat2;
        public const Category CATEGORY_PLAYER_BULLET = Category.Cat3;
        public const Category CATEGORY_ENEMY_BULLET = Category.Cat4;
        public const Category CATEGORY_OBSTACLE = Category.Cat5;
        public const Category CATEGORY_BACKGROUNDOBSTACLE = Category.Cat9;
        public const Category CATEGORY_TILED = Category.Cat6;
        public const Category CATEGORY_SPLINTER = Category.Cat8;
        public const Category CATEGORY_Material = Category.Cat10;
        public const Category CATEGORY_COLLIDE_BULLET = Category.Cat11;
        public const Category CATEGORY_SPECIFIC_BULLET = Category.Cat12;
        public const Category CATEGORY_ENEMY_ARMS = Category.Cat13;
        public static TimeSpan TargetElapsedGameTime = TimeSpan.FromTicks(333333);

        public Constant()
        {
        }

        public const int ToolMaxCount = 25;
        public const int BoxLength = 54;
        public const int SquareWidth = 7;
        public const int SquareHeight = 7;
        public const int DragToolOffset = 25;
        public const int StickRadius = 50;
        public const int ToolMaxList = 30;
        public const int ToolMaxDetailList = 30;
        public const int LayerCount = 7;
        public const int SquareWidthMargin = 63;
        public const int SquareHeightMargin = 44;
        public const int ToolListLine = 4;
        public const int ToolListSquareX = 67;
        public const int ToolListSquareY = 67;
        public const int Padding = 10;
        public const int BUTTONNUMMAX = 10;
    }
}
