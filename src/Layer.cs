/*
 * Draws one sub-rectangle of a background texture from Art.Layers, shifted for parallax against
 * the camera. The owner calls Draw inside its sprite batch each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
//Layer作为背景图形式提供给背景类，主要是渲染图片
namespace Zalvavo
{
    public class Layer
    {
        /// <summary>
        /// 背景图层的层深属性
        /// </summary>
        public float LayerDepth { get => _layerDepth; set => _layerDepth = value; }

        /// <summary>
        /// Only its Position is read, and only when parallax is not One.
        /// </summary>
        private readonly Camera _camera;
        private Vector2 _location;
        private Vector2 _parallax;
        //裁切子矩形的信息
        private Rectangle _rect;
        private float _radian;
        private float _layerDepth = 0.99f;
        private int _allLayerIndex;

        public Layer(Camera camera, Vector2 location, float layerDepth, int x, int y, int w, int h, float r, int index, Vector2 parallax)
        {
            this._camera = camera;
            this._location = location;
            this._rect = new Rectangle(x, y, w, h);
            this._radian = r;
            this._allLayerIndex = index;
            this._layerDepth = layerDepth;
            this._parallax = parallax;
        }

        /// <summary>
        /// Layer单位的渲染，作为BaseCobraground类的回调函数实现背景渲染
        /// </summary>
        /// <param name="spriteBatch">统一的sprite处理器</param>
        public void Draw(spriteBatchInterface spriteBatch,GraphicsDevice graphicsdevice)
        {
            // The origin is the centre of the sub-rectangle, using integer halves (a width of 101
            // gives 50). So _location is where that centre lands, and _radian rotates about it.
            Vector2 vect1 = new Vector2(this._rect.Width / 2, this._rect.Height / 2);
            if (this._parallax == Vector2.One)
            {
                //Art.Layers是Texture2D[]集合对象，用于管理多种背景图
                spriteBatch.Draw(Art.Layers[this._allLayerIndex],this._location, this._rect, Color.White, this._radian, vect1, 1f, SpriteEffects.None, this._layerDepth);
            }
            else
            {
                // Adds the part of the camera movement the layer should not follow. Parallax
                // (0.5,0.5) with the camera at (200,100) shifts it by (100,50), so under a
                // parallax-One view matrix it appears to move half as fast. A parallax of zero
                // pins it to the camera.
                Vector2 temp= this._camera.Position * (Vector2.One - this._parallax)+ this._location;
                spriteBatch.Draw(Art.Layers[this._allLayerIndex], temp, this._rect, Color.White, this._radian, vect1, 1f, SpriteEffects.None, this._layerDepth);
            }
        }

    }
}
