/*
 * Maps between a task index counted across all big maps and a big map plus the task's place within
 * it, using TaskNumberList as the number of tasks in each big map. SelectedTaskIndex drives
 * LoadTaskData, the index helpers and CreateAllHint, which Task.Concretization calls after
 * clearing hints. The remaining methods are fixed lookup tables for the map screen: hit rectangles
 * per task, big map draw positions, bubble positions, titles, task names and descriptions, each
 * with a fallback for unknown indices.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Zalvavo
{
    /// <summary>
    /// 管理关卡任务
    /// </summary>
    public static class TaskManager
    {
        /// <summary>
        /// 当前选择的任务索引
        /// </summary>
        public static int SelectedTaskIndex = -1;

        /// <summary>
        /// 该地图大任务中有几个小任务
        /// </summary>
        public static List<int> TaskNumberList = new List<int> { 5, 5 };

        /// <summary>
        /// 地图总数
        /// </summary>
        public static int MainMapCount = 1;

        /// <summary>
        /// 得到当前的任务
        /// </summary>
        /// <param name="selectedBigTaskIndex">选择的大任务地图</param>
        /// <param name="selectedTaskIndex">选择的小任务地图</param>
        /// <returns></returns>
        public static int GetNowTotalTaskIndex(int selectedBigTaskIndex,int selectedTaskIndex)
        {
            int index = selectedTaskIndex;
            for (int i = 0; i < selectedBigTaskIndex; i++)
            {
                // Adds the task counts of every big map before the chosen one. Example: big map 1,
                // task 2 gives 2 + 5 = 7. A big map index past the end of TaskNumberList makes the
                // list indexer throw.
                index += TaskNumberList[i];
            }
            return index;
        }

        /// <summary>
        /// 获得当前大任务的索引
        /// </summary>
        /// <returns></returns>
        public static int GetNowBigTaskIndex()
        {
            int temp = SelectedTaskIndex;
            for (int i = 0; i < TaskNumberList.Count; i++)
            {
                // Uses <=, so numbering within each big map is treated as starting at 1:
                // SelectedTaskIndex 5 stays in map 0, while 6 becomes 1 after subtracting 5 and
                // lands in map 1. The default -1 also returns map 0.
                if (temp <= TaskNumberList[i])
                {
                    return i;
                }
                temp -= TaskNumberList[i];
            }
            // An index above the total of all counts, such as 11 with the current list, falls
            // through to 0.
            return 0;
        }

        /// <summary>
        /// 获得小任务在当前大任务中的索引
        /// </summary>
        /// <returns></returns>
        public static int GetNowTaskIndexInBigTask()
        {
            int temp = SelectedTaskIndex;
            for (int i = 0; i < TaskNumberList.Count; i++)
            {
                if (temp <= TaskNumberList[i])
                {
                    // Returns what remains after subtracting earlier maps: SelectedTaskIndex 7
                    // gives 7 - 5 = 2, and the default -1 is returned unchanged.
                    return temp;
                }
                temp -= TaskNumberList[i];
            }
            // Indices beyond the last big map give 0, matching GetNowBigTaskIndex.
            return 0;
        }

        /// <summary>
        /// 获得任务数量
        /// </summary>
        /// <returns></returns>
        public static int GetToatalNumberOfTask()
        {
            int result = 0;
            for (int i = 0; i < TaskNumberList.Count; i++)
            {
                result += TaskNumberList[i];
            }
            // With { 5, 5 } the total is 10.
            return result;
        }

        /// <summary>
        /// 加载选择的任务
        /// </summary>
        /// <returns></returns>
        public static bool LoadTaskData()
        {
            // Loads whatever SelectedTaskIndex holds at the time, so it must be set first; the
            // bool is passed through from TaskData.LoadData.
            return TaskData.LoadData(SelectedTaskIndex);
        }

        /// <summary>
        /// 用于点击事件
        /// </summary>
        /// <param name="taskIndex"></param>
        /// <returns></returns>
        public static Rectangle TaskHitBounds(int taskIndex)
        {
            // Cases 1 to 10 cover the ten tasks by global index, with tasks 2 and 7 sharing one
            // rectangle; any other index gets a rectangle with no area.
            switch (taskIndex)
            {
                case 1: return new Rectangle(0, 95, 160, 145);
                case 2: return new Rectangle(0, 26, 173, 82);
                case 3: return new Rectangle(170, 20, 90, 90);
                case 4: return new Rectangle(259, 0, 101, 170);
                case 5: return new Rectangle(160, 146, 160, 94);
                case 6: return new Rectangle(0, 0, 112, 244);
                case 7: return new Rectangle(0, 26, 173, 82);
                case 8: return new Rectangle(135, 110, 200, 115);
                case 9: return new Rectangle(120, 230, 220, 70);
                case 10: return new Rectangle(225, 310, 110, 82);
                default: return new Rectangle(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// 主地图的绘制位置
        /// </summary>
        /// <returns></returns>
        public static Vector2 MainMapDrawPos(int mapIndex)
        {
            // Big map 1 is drawn 1000 units to the right of map 0; unknown indices fall back to
            // map 0's position.
            switch (mapIndex)
            {
                case 0: return new Vector2(0, 0);
                case 1: return new Vector2(1000, 0);
                default: return new Vector2(0, 0);
            }
        }

        /// <summary>
        /// 得到任务泡泡的位置
        /// </summary>
        /// <param name="taskIndex">当前任务的样式</param>
        /// <returns></returns>
        public static Vector2 TaskPatternPos(int taskIndex)
        {
            // Unknown indices place the bubble at the origin.
            switch (taskIndex)
            {
                case 0: return new Vector2(70, 140);
                case 1: return new Vector2(350, 80);
                default: return new Vector2(0, 0);
            }
        }

        /// <summary>
        /// 大地图标题
        /// </summary>
        /// <param name="taskIndex"></param>
        /// <returns></returns>
        public static string TaskPatternTitle(int taskIndex)
        {
            switch (taskIndex)
            {
                case 0: return "Lab";
                case 1: return "NewLab";
                default: return "";
            }
        }

        /// <summary>
        /// 得到任务名称
        /// </summary>
        /// <param name="taskPatternIndex"></param>
        /// <returns></returns>
        public static List<string> TaskNames(int taskPatternIndex)
        {
            List<string> names = new List<string>();
            names.Clear();

            // Indices 0 and 1 are big maps; each list holds five names in task order, matching the
            // counts in TaskNumberList, and any other index returns an empty list.
            switch (taskPatternIndex)
            {
                case 0:
                    names.Add("Lab-1");
                    names.Add("Lab-2");
                    names.Add("Lab-3");
                    names.Add("Lab-4");
                    names.Add("Lab-5");
                    return names;
                case 1:
                    names.Add("Lab-6");
                    names.Add("Lab-7");
                    names.Add("Lab-8");
                    names.Add("Lab-9");
                    names.Add("Lab-10");
                    return names;
                default:
                    return names;
            }
        }

        /// <summary>
        /// 游戏说明
        /// </summary>
        /// <param name="taskPatternIndex"></param>
        /// <returns></returns>
        public static List<string> TaskDescriptions(int taskPatternIndex)
        {
            List<string> descriptions = new List<string>();
            descriptions.Clear();

            // Entries line up with TaskNames for the same big map, one description per task.
            switch (taskPatternIndex)
            {
                case 0:
                    descriptions.Add("try to control your body, and get some material.");
                    descriptions.Add("Eliminate all enemies ");
                    descriptions.Add("Jump over lifts with rope to Pass ");
                    descriptions.Add("Be careful of robots,and pass through quickly ");
                    descriptions.Add("Already been noticed,you must be careful of strong firepower from robots");
                    return descriptions;
                case 1:
                    descriptions.Add("A lot of robots in the air, preparing to eliminate them ");
                    descriptions.Add("We detect a lot robots in front here,you must equip more weapons to defeat them. ");
                    descriptions.Add("Equip powerful weapon to clean robots. ");
                    descriptions.Add("the last gate of the deepest part in the lab. Be careful of its trap ");
                    descriptions.Add("Be careful of dangerous and powerful boss ");
                    return descriptions;
                default:
                    return descriptions;
            }
        }

        /// <summary>
        /// 创建提示框
        /// </summary>
        public static void CreateAllHint()
        {
            List<HintRegion> hints = new List<HintRegion>();
            // Only tasks 1 and 2 get hints, keyed by the same global index as SelectedTaskIndex;
            // other tasks create none.
            switch (TaskManager.SelectedTaskIndex)
            {
                case 1:
                    //生命提示框
                    List<string> contents1 = new List<string>();
                    contents1.Add("The bar show your life");
                    HintRegion hint = new HintRegion(Art.HintRegion,
                                                     Art.Girl,
                                                     contents1, Art.BloodBarContent,
                                                     new Vector2(70, 46),
                                                     Directs.Left);
                    hint.IsTouchDead = true;
                    HintManager.CreateHintRegion(hint);

                    //能量提示框
                    contents1.Add("this show your energy");
                    // These lines are added to the same contents1 list already passed to the life
                    // hint, so that list now holds three lines; the following hints each start a
                    // new list.
                    contents1.Add("Don't make it exhausted");

                    hint = new HintRegion(Art.HintRegion,
                                          Art.Girl,
                                          contents1,
                                          Art.EnergyBarContent,
                                          new Vector2(30, 29),
                                          Directs.Up);
                    hint.IsTouchDead = true;
                    HintManager.CreateHintRegion(hint);
                    //前进提示框
                    contents1 = new List<string>();
                    contents1.Add("Press <- -> To Move ");
                    // These three hints use the shorter constructor with no extra art, position or
                    // direction, and do not set IsTouchDead.
                    hint = new HintRegion(Art.HintRegion,
                                          Art.Girl,
                                          contents1);
                    HintManager.CreateHintRegion(hint);

                    //跳跃提示框
                    contents1 = new List<string>();
                    contents1.Add("Press Jump Button To Jump ");
                    contents1.Add("When you jump,your body will not rotate in the air");
                    hint = new HintRegion(Art.HintRegion,
                                          Art.Girl,
                                          contents1);
                    HintManager.CreateHintRegion(hint);

                    //前进提示框
                    contents1 = new List<string>();
                    contents1.Add("Try to Move to LabDoor ");
                    hint = new HintRegion(Art.HintRegion,
                                          Art.Girl,
                                          contents1);
                    HintManager.CreateHintRegion(hint);
                    break;

                case 2:
                    List<string> contents2 = new List<string>();
                    contents2.Add("Use the terrain and Jumping, you can eliminate them easily. ");
                    // Task 2 shows one hint built like the first hint of task 1, with the same bar
                    // art, position and direction.
                    HintRegion hint3 = new HintRegion(Art.HintRegion,
                                                     Art.Girl,
                                                     contents2, Art.BloodBarContent,
                                                     new Vector2(70, 46),
                                                     Directs.Left);
                    hint3.IsTouchDead = true;
                    HintManager.CreateHintRegion(hint3);
                    break;

            }

        }
    }
}
