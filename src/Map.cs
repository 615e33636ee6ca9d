/*
 * Builds the level's static collision edges from TaskData.Tiles into the Farseer world, one Tiled
 * per tile, and keeps them for later reset calls.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.DebugView;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using System.Runtime.ExceptionServices;

//该类用于生成地图
namespace Zalvavo
{
    public class Map
    {
        private Camera _camera;

        private World _world;

        private List<Tiled> _tiles = new List<Tiled>();

        public Map(World world)
        {
            this._world = world;
        }

        public void SetCamera(Camera camera)
        {
            this._camera = camera;
        }

        /// <summary>
        /// TaskData.LoadData must have finished first; while Tiles is still null this loop throws.
        /// A second call adds a second set of bodies.
        /// </summary>
        public void Initialization()
        {
            foreach (TileInformation tile in TaskData.Tiles)
            {
                Tiled tiled = new Tiled(this._world);
                tiled.GenerateEdgeBodies(tile.Location, tile.Vertices, tile.Friction);
                this._tiles.Add(tiled);
            }
        }

        /// <summary>
        /// 重置物理地图的碰撞问题解决
        /// </summary>
        public void ResetProblemContact()
        {
            foreach (var tile in this._tiles)
            {
                // Forwards to every tile built by Initialization; before Initialization runs the
                // list is empty and nothing happens.
                tile.ResetPC();
            }
        }
    }
}
