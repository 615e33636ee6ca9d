/*
 * Owns the list of live enemies and runs their lifecycle. Enemies are built from TaskData.Enemys
 * when CreateAllEnemies is called, and from a pending queue that Update drains at the start of
 * every tick. Update then walks the list backward, running AI, updating, tracking the boss health
 * display and removing dead enemies, but only for enemies within 3000 display units of the camera.
 * Draw renders all enemies with the camera transform, then draws the boss health bar in screen
 * space if Update picked one.
 */
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public class EnemyManager
    {
        private List<Enemy> _enemies = new List<Enemy>();
        private ExplosionManager _explosionManager;
        private BulletManager _bulletManager;
        private SettleManager _settleManager;
        private AIManager _aiManager;
        private ProgressBar _bloodBar;
        private World _world;
        private bool _isShowBossBlood;

        public EnemyManager(World world, ExplosionManager explosionManager, BulletManager bulletManager, AIManager aiManager, SettleManager scoreManager)
        {
            _explosionManager = explosionManager;
            _bulletManager = bulletManager;
            _settleManager = scoreManager;
            _world = world;
            _aiManager = aiManager;

        }

        #region 创建Boss

        //添加出生时就在的Enemy
        public void CreateAllEnemies()
        {
            foreach (EnemyInformation information in TaskData.Enemys)
            {
                CreateEnemy(information.Type, information.Location, information.PatrolStartPosition, information.PatrolEndPosition, information.Score);
            }
        }

        /// <summary>
        /// 一轮游戏进行时才添加的Enemy
        /// </summary>
        public void CreateEnemiesInGaming()
        {
            foreach (EnemyInformation information in Task.EnemyWaitForCreate)
            {
                CreateEnemy(information.Type, information.Location, information.PatrolStartPosition, information.PatrolEndPosition, information.Score);
            }
            // Cleared after creating, so the same entries are not spawned again on the next tick.
            Task.EnemyWaitForCreate.Clear();
        }

        public void Clear()
        {
            _enemies.Clear();
        }

        //创建一个敌人
        private void CreateEnemy(EnemyType type, Vector2 position, Vector2 patrolStartPosition, Vector2 patrolEndPosition, int score)
        {
            Enemy enemy = TypeConvert.EnemyTypeConvertToEnemy(type);
            enemy.CreateBody(_world);
            // A patrol whose two ends both equal the spawn point is widened to 100 units on either
            // side along X.
            if (patrolStartPosition == position && patrolEndPosition == position)
            {
                enemy.PatrolStartPosition = patrolStartPosition - Vector2.UnitX * 100;
                enemy.PatrolEndPosition = patrolEndPosition + Vector2.UnitX * 100;
            }
            else
            {
                enemy.PatrolStartPosition = patrolStartPosition;
                enemy.PatrolEndPosition = patrolEndPosition;
            }
            // Order matters here. The body must exist before it is positioned. SetManager must run
            // before InitialBehavior, because GasEnemy's InitialBehavior hands the stored bullet
            // manager to its attack.
            enemy.SetPosition(position);
            enemy.SetManager(_settleManager, _explosionManager, _bulletManager);
            enemy.InitialBehavior();
            enemy.Score = score;
            // Staggers AI start times in 12 steps of 33: the first enemy gets 33, the twelfth gets
            // 396, and the thirteenth wraps back to 33.
            enemy.AITimer = (_enemies.Count % 12 + 1) * 33;
            _enemies.Add(enemy);
        }

        #endregion

        #region 更新Boss

        public void Update(GameTime gameTime)
        {
            CreateEnemiesInGaming();

            _isShowBossBlood = false;
            _bloodBar = null;

            // Walking backward keeps RemoveAt from shifting enemies that have not been visited
            // yet.
            for (int i = _enemies.Count - 1; i >= 0; i--)
            {
                // Enemies beyond 3000 display units are skipped entirely, so they are neither
                // updated nor removed, even if dead.
                if (ConvertUnits.ToDisplayUnits(_enemies[i].Body.Position).Distantce(CameraStatic.Position) < 3000f)
                {
                    if (_enemies[i].AITimer == 0)
                    {
                        _aiManager.DelegateAIForEnemy(_enemies[i]);
                    }

                    _enemies[i].Update(gameTime);
                   
                    if (_enemies[i].IsBoss)
                    {
                        // Each in-range boss overwrites the flag, so the boss visited last, the
                        // one with the lowest index, decides. A bar picked earlier in the loop is
                        // kept if this boss hides its own.
                        _isShowBossBlood = ((Boss) _enemies[i]).IsShowBlood;

                        if (_isShowBossBlood)
                        {
                            _bloodBar = ((Boss) _enemies[i]).BloodBar;
                        }
                    }

                    if (_enemies[i].EnemyState == EnemyState.Dead)
                    {
                        _enemies[i].Dispose();
                        _enemies.RemoveAt(i);
                    }
                }
            }
        }

        #endregion

        #region 绘制Boss

        //绘制敌人
        public void Draw(GameTime gameTime, spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice, Camera camera)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, camera.GetViewMatrix(graphicsDevice, Vector2.One));
            for (int i = 0; i < _enemies.Count; i++)
            {
                //绘制敌人
                _enemies[i].Draw(gameTime, spriteBatch);
            }
            spriteBatch.End();

            //绘制Boss血条
            if (_isShowBossBlood && _bloodBar != null)
            {
                // The bar is drawn in a separate batch without the camera matrix, so it stays
                // fixed on screen.
                spriteBatch.Begin();
                _bloodBar.Draw(spriteBatch);
                spriteBatch.End();
            }
        }

        #endregion
    }
}
