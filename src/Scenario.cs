/*
 * Holds the background layers of the current task and draws them with the camera's view matrix.
 * CreateAllLayers builds one Layer per LayerInformation in TaskData's background, and Draw renders
 * them all inside a single sprite batch sorted back to front.
 */
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    /// <summary>
    /// 背景的图片层
    /// </summary>
    public class Scenario
    {
        /// <summary>
        /// 相机
        /// </summary>
        private Camera _camera;

        /// <summary>
        /// 地图的图层
        /// </summary>
        public List<Layer> Layers
        {
            set { _layers = value; }
            get { return _layers; }
        }

        /// <summary>
        /// 图层信息
        /// </summary>
        private List<Layer> _layers = new List<Layer>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="camera"></param>
        public Scenario(Camera camera)
        {
            _camera = camera;
        }

        /// <summary>
        /// 创建图层
        /// </summary>
        public void CreateAllLayers()
        {
            // Appends to the existing list, so calling it twice without replacing Layers draws
            // each layer twice.
            foreach (LayerInformation layerInfo in TaskData.TaskInformation.TaskBackGround.Layers)
            {
                Layer temp = new Layer(_camera, layerInfo.Location, layerInfo.LayerDepth, layerInfo.AllLayerX, layerInfo.AllLayerY, layerInfo.AllLayerWidth, layerInfo.AllLayerHeight, layerInfo.AllLayerRadian, layerInfo.AllLayerIndex, layerInfo.Parallax);
                _layers.Add(temp);
            }
        }

        /// <summary>
        /// 绘制函数
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice)
        {
            //设置摄像机矩阵，并根据深度排序
            spriteBatch.Begin(SpriteSortMode.BackToFront, null, null, null, null, null, _camera.GetViewMatrix(graphicsDevice, new Vector2(1, 1)));

            //绘制图层
            foreach (Layer layer in _layers)
            {
                // Each layer draws into the batch already opened with BackToFront sorting, so the
                // depth given with each sprite, not list order, decides which layer covers which.
                layer.Draw(spriteBatch, graphicsDevice);
            }

            // Closes the batch opened above, after every layer has drawn into it.
            spriteBatch.End();
        }
    }
}
