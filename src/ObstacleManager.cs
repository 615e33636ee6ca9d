/*
 * Owns a level's obstacles inside a Farseer World. CreateAllObstacles builds them from
 * TaskData.Obstacles, and each Update also builds any queued in Task.ObstacleWaitForCreate. Each
 * obstacle is sorted into the victory trigger slot, the background list or the game list, and
 * every one also goes into _obstacles. Initialize hands that full list to each obstacle, so it
 * belongs after creation. Update disposes broken game obstacles. A PreSolve hook gives contacts
 * with Scrolling bodies a tangent speed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
namespace Zalvavo
{
    public class ObstacleManager
    {
        public VictoryEndTrigger VictoryEndTrigger
        {
            get { return _victoryEndTrigger; }
        }
        //AI多久更新一次
        private const float _aiUpdateTime = 3.0f;
        /// <summary>
        /// Background obstacles are updated and drawn but never removed here.
        /// </summary>
        private List<BackgroundObstacle> _backgroundobstacles = new List<BackgroundObstacle>();
        private List<GameObstacle> _gameobstacles = new List<GameObstacle>();
        private List<Obstacle> _obstacles = new List<Obstacle>();
        private VictoryEndTrigger _victoryEndTrigger;
        private ExplosionManager _explosionManager;
        private SettleManager _settleManager;
        private World _world;
        public ObstacleManager(World world, ExplosionManager explosionManager, SettleManager settleManager)
        {
            _world = world;
            _explosionManager = explosionManager;
            _settleManager = settleManager;
            // The handler is attached to the shared world's contact manager for the lifetime of
            // this manager.
            _world.ContactManager.PreSolve += PreSolve;
        }
        public void Initialize()
        {
            foreach (Obstacle obstacle in _obstacles)
            {
                obstacle.Initialize(_obstacles);
            }
        }
        public void CreateAllObstacles()
        {
            foreach (ObstacleInformation obstacleinformation in TaskData.Obstacles)
            {
                CreateObstacle(obstacleinformation);
            }
        }
        public void CreateObstaclesInGaming()
        {
            foreach (ObstacleInformation obstacleinformation in Task.ObstacleWaitForCreate)
            {

                CreateObstacle(obstacleinformation);
            }
            Task.ObstacleWaitForCreate.Clear();
        }
        private void PreSolve(Contact contact, ref Manifold oldManifold)
        {
            // Both bodies need UserData, since GetType is called on it below.
            if (contact.FixtureA.Body.UserData == null)
                return;
            if (contact.FixtureB.Body.UserData == null)
                return;
            // The sign depends on which fixture holds the Scrolling object. If both do, the second
            // assignment (-5) wins.
            if (contact.FixtureA.Body.UserData.GetType() == typeof(Scrolling))
            {
                contact.TangentSpeed = 5f;
            }
            if (contact.FixtureB.Body.UserData.GetType() == typeof(Scrolling))
            {
                contact.TangentSpeed = -5f;
            }
        }
        public void CreateObstacle(ObstacleInformation obstacle)
        {
            // Any obstacle that is neither the victory trigger nor background must convert to a
            // GameObstacle, or the cast below throws InvalidCastException.
            Obstacle createObstacle = TypeConvert.ObstacleInformationConvertToObstacle(obstacle);
            if (obstacle.Type == ObstacleType.VictoryEndTrigger)
            {
                _victoryEndTrigger = (VictoryEndTrigger)createObstacle;
            }
            createObstacle.SensorRadius = obstacle.SensorRadius;
            createObstacle.SetPosition(obstacle.Location);
            createObstacle.CreateSensor(_world);
            createObstacle.SerialNumber = obstacle.SerialNumber;
            createObstacle.TriggeredObstacles = obstacle.TriggeredObstacle;

            if (obstacle.Type == ObstacleType.VictoryEndTrigger)
            {
                _victoryEndTrigger = (VictoryEndTrigger)createObstacle;
            }
            else if (createObstacle.IsBackground)
            {
                _backgroundobstacles.Add((BackgroundObstacle)createObstacle);
            }
            else
            {
                GameObstacle gameObstacle = (GameObstacle)createObstacle;
                // Game obstacles get the settle and explosion managers; background ones do not.
                gameObstacle.SetManager(_settleManager, _explosionManager);
                _gameobstacles.Add(gameObstacle);
            }
            // The victory trigger is added here too, so it takes part in Initialize, yet it is in
            // neither draw list and is never drawn by this class.
            _obstacles.Add(createObstacle);
        }
        public void Update(GameTime gameTime)
        {
            CreateObstaclesInGaming();
            for (int i = 0; i < _backgroundobstacles.Count; i++)
            {
                _backgroundobstacles[i].Update(gameTime);
            }
            // Iterates backwards so RemoveAt does not skip the element that shifts into index i.
            for (int i = _gameobstacles.Count - 1; i >= 0; i--)
            {
                _gameobstacles[i].Update(gameTime);
                if (_gameobstacles[i].State == ObstacleState.Break)
                {
                    // A broken obstacle is disposed and dropped from both lists in the same pass.
                    _gameobstacles[i].Dispose();
                    _obstacles.Remove(_gameobstacles[i]);
                    _gameobstacles.RemoveAt(i);
                }
            }
        }
        public void DrawGameObstacle(GameTime gameTime, spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice, Camera camera)
        {
            // Both draw methods use the camera view matrix and open their own Begin/End batch, so
            // the caller can layer background and game obstacles separately.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, camera.GetViewMatrix(graphicsDevice, Vector2.One));
            foreach (Obstacle obstacle in _gameobstacles)
            {
                obstacle.Draw(gameTime, spriteBatch);
            }
            spriteBatch.End();
        }
        public void DrawBackgroundObstacle(GameTime gameTime, spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice, Camera camera)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, camera.GetViewMatrix(graphicsDevice, Vector2.One));
            foreach (Obstacle obstacle in _backgroundobstacles)
            {
                obstacle.Draw(gameTime, spriteBatch);
            }
            spriteBatch.End();
        }
    }
}
