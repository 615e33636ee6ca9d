/*
 * Loads one level file over five successive calls to LoadData. Each call returns false until the
 * last one returns true, so the parsing is split across calls. The first call reads Dir plus
 * "level" plus the index plus ".json" and keeps the text. Each later call deserializes the whole
 * text again into different wrapper types and stores the section it needs in the static
 * properties. A static counter holds the current step, so only one load can be in progress, and
 * all properties are complete only after a call returns true.
 */
using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Newtonsoft.Json;

using Zalvavo.GamePlayer;

namespace Zalvavo
{
    /// <summary>
    /// 该类为关卡数据类，根据关卡编号取出对应文件夹中的关卡
    /// 然后在其余类中调用Load重新解析关卡，并取出对应数据
    /// </summary> 
    public static class TaskData
    {
        /// <summary>
        /// 关卡成功或失败的信息
        /// </summary>
        public static TaskInformation TaskInformation { get; private set; }

        /// <summary>
        /// 关卡中地图图片的信息
        /// </summary>
        public static ArtInformation ArtInformations{ get; private set; }

        /// <summary>
        /// 物理地图的信息
        /// </summary>
        public static List<TileInformation> Tiles{ get; private set; }

        /// <summary>
        /// 敌人的信息
        /// </summary>
        public static List<EnemyInformation> Enemys{ get; private set; }

        /// <summary>
        /// 障碍物的信息
        /// </summary>
        public static List<ObstacleInformation> Obstacles{ get; private set; }

        /// <summary>
        /// 玩家的信息
        /// </summary>
        public static PlayerInformation Player{ get; private set; }

        /// <summary>
        /// 关卡开始时镜头的信息
        /// </summary>
        public static CameraInformation Camera{ get; private set; }

        /// <summary>
        /// 镜头边界的信息
        /// </summary>
        public static CameraRestrictInformation CameraRestrict{ get; private set; }

        /// <summary>
        /// 按顺序完成对关卡文件数据的解析
        /// </summary>
        private static int UpdateCount = 0;

        /// <summary>
        /// Raw file text kept between steps and set to null after the last one.
        /// </summary>
        private static string json;

        /// <summary>
        /// Public and writable; a change takes effect at the next first step.
        /// </summary>
        public static string Dir = "Content/TaskLevels/";

        /// <summary>
        /// 载入关卡的数据，并分为5个数据段
        /// </summary>
        /// <param name="taskIndex">载入的关卡编号</param>
        /// <returns>是否调多次Load实现异步载入</returns>
        public static bool LoadData(int taskIndex)
        {
            // taskIndex is read only in this step. Later calls finish the file already read,
            // whatever index they pass.
            if (UpdateCount == 0)
            {
                string fileName = "level" + taskIndex.ToString() + ".json";
                // TitleContainer.OpenStream throws when the file is missing, leaving the counter
                // at 0.
                StreamReader Read = new StreamReader(TitleContainer.OpenStream(Dir + fileName));
                json = Read.ReadToEnd();
                TaskDeserializing taskDeserializing = JsonConvert.DeserializeObject<TaskDeserializing>(json);
                TaskInformation = taskDeserializing.TaskInformation;
                UpdateCount++;
                return false;
            }
            if (UpdateCount == 1)
            {
                ArtInformationDeserializing artInformationDeserializing = JsonConvert.DeserializeObject<ArtInformationDeserializing>(json);
                ArtInformations = artInformationDeserializing.ArtInformations;
                TileDeserializing tileDeserializing = JsonConvert.DeserializeObject<TileDeserializing>(json);
                // new List<T> copies the parsed array. If a section is absent and its array null,
                // the constructor throws and the counter stays put, so the next call repeats this
                // step.
                Tiles = new List<TileInformation>(tileDeserializing.Tiles);
                UpdateCount++;
                return false;
            }
            if (UpdateCount == 2)
            {
                EnemyDeserializing enemyDeserializing = JsonConvert.DeserializeObject<EnemyDeserializing>(json);
                Enemys = new List<EnemyInformation>(enemyDeserializing.Enemys);
                UpdateCount++;
                return false;
            }
            if (UpdateCount == 3)
            {
                ObstacleDeserializing obstacleDeserializing = JsonConvert.DeserializeObject<ObstacleDeserializing>(json);
                Obstacles = new List<ObstacleInformation>(obstacleDeserializing.Obstacles);
                PlayerDeserializing playerDeserializing = JsonConvert.DeserializeObject<PlayerDeserializing>(json);
                Player = playerDeserializing.Player;
                UpdateCount++;
                return false;
            }
            CameraDeserializing cameraDeserializing = JsonConvert.DeserializeObject<CameraDeserializing>(json);
            CameraRestrictDeserializing cameraRestrictDeserializing = JsonConvert.DeserializeObject<CameraRestrictDeserializing>(json);
            Camera = cameraDeserializing.Camera;
            CameraRestrict = cameraRestrictDeserializing.CameraRestrictInformation;
            // Resetting the counter lets the next call start a new load.
            UpdateCount = 0;
            json = null;
            return true;
        }
    }
}
