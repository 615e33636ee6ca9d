/*
 * Tracks the level score and the pickups dropped during play. CreateMaterial spawns a GameMaterial
 * with its sensor in the shared world. Update advances each pickup, moves touched ones into a
 * second list where their collect animation plays, and drops expired ones. Draw renders both lists
 * in world space. GetMaterials and GetTotalScore report the results to the caller.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.DebugView;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using Zalvavo.GamePlayer;

namespace Zalvavo
{
    /// <summary>
    /// 游戏结算界面的素材及分数的管理类
    /// </summary>
    public class SettleManager
    {
        private int _totalScore;

        private Vector2 _position;

        private List<GameMaterial> _materials = new List<GameMaterial>();

        private List<GameMaterial> _gettingMaterials = new List<GameMaterial>();

        /// <summary>
        /// One entry per pickup touched, added when the touch is seen. Duplicates of a kind are
        /// kept, and an entry exists before its animation ends.
        /// </summary>
        private List<AllMaterials> _getedMaterials = new List<AllMaterials>();

        private SpriteFont _font;

        private Camera _camera;

        private World _world;

        private Robot _robot;

        public SettleManager(World world, Camera camera, Robot robot)
        {
            this._font = Art.GameFont;
            this._position = new Vector2(400, 50);
            this._world = world;
            this._camera = camera;
            this._robot = robot;
        }

        /// <summary>
        /// 获取该关玩家最后达到的总分
        /// </summary>
        /// <returns>最后得到的总分</returns>
        public int GetTotalScore()
        {
            return this._totalScore;
        }

        /// <summary>
        /// 获得回收素材的列表
        /// </summary>
        /// <returns>该列表能告诉主游戏要给玩家增加哪些素材</returns>
        public List<AllMaterials> GetMaterials()

        {
            // Returns the live list, not a copy, so the caller sees later additions and any change
            // it makes affects this manager.
            return this._getedMaterials;
        }

        /// <summary>
        /// 在指定坐标处创建素材
        /// </summary>
        /// <param name="material">素材类型</param>
        /// <param name="position">指定坐标</param>
        public void CreateMaterial(AllMaterials material,Vector2 position)
        {
            GameMaterial gameMaterial = new GameMaterial(material,position,this._robot);
            gameMaterial.CreateSensor(this._world);
            this._materials.Add(gameMaterial);
        }

        /// <summary>
        /// 增加分数
        /// </summary>
        /// <param name="score">加上的分数</param>
        public void CreateScore(int score)
        {
            // No cap or overflow check; negative values lower the total.
            this._totalScore += score;
        }

        /// <summary>
        /// 更新结算界面的信息
        /// </summary>
        /// <param name="gameTime">游戏时间</param>
        public void Update(GameTime gameTime)
        {
            // Walks backwards so RemoveAt(i) shifts only entries already visited.
            for(int i=this._materials.Count-1;i>=0;--i)
            {
                GameMaterial material = this._materials[i];
                material.Update(gameTime);
                // The sensor is taken out of the world in the same frame it is touched, so it
                // raises no further collisions. The object itself keeps animating from
                // _gettingMaterials.
                if (material.IsGeting)
                {
                    this._getedMaterials.Add(material.Name);
                    this._gettingMaterials.Add(material);
                    this._materials.RemoveAt(i);
                    this._world.RemoveBody(material.Sensor);
                }
                else if (material.IsFinished)
                {
                    // Expired pickups are dropped together with their body and are not counted.
                    this._world.RemoveBody(material.Sensor);
                    this._materials.RemoveAt(i);
                }
            }
            for(int i=0;i<this._gettingMaterials.Count;++i)
            {
                // In the frame a pickup is touched it is updated twice, once in the loop above and
                // once here.
                this._gettingMaterials[i].Update(gameTime);
                if (this._gettingMaterials[i].IsGeted)
                {
                    this._gettingMaterials.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 绘制结算界面的信息
        /// </summary>
        /// <param name="gameTime">游戏时间</param>
        /// <param name="spriteBatch">统一的sprite处理器</param>
        /// <param name="graphicsDevice">图形设备</param>
        /// <param name="camera">镜头</param>
        public void Draw(GameTime gameTime,spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice,Camera camera)
        {
            // Uses the view matrix with parallax One, so pickups are drawn at their world
            // positions. The camera argument, not the stored _camera, supplies that matrix.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, camera.GetViewMatrix(graphicsDevice, Vector2.One));
            for (int i = 0; i < this._materials.Count; ++i)
            {
                GameMaterial gameMaterial = this._materials[i];
                gameMaterial.Draw(spriteBatch);
            }
            for(int i=0;i<this._gettingMaterials.Count;++i)
            {
                GameMaterial gameMaterial = this._gettingMaterials[i];
                gameMaterial.Draw(spriteBatch);
            }
            spriteBatch.End();
        }
    }
}
