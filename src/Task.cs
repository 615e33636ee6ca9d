/*
 * Runs one playable level: it builds a Farseer world and the game managers from TaskData, then
 * feeds them input, updates and draw calls each frame. SetRobot must come first, since
 * Concretization hands the robot to the AI and calls its Create on the new world; Concretization
 * must come before Initialization, which fills the map, layers, enemies and obstacles it created.
 * Win and Lose fix the outcome in the shared state field, ResetTask rebuilds everything from
 * TaskData, and Dispose clears the world and drops the managers.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using Zalvavo.GamePlayer;


namespace Zalvavo
{
    /// <summary>
    /// 游戏关卡类，加载场景，动态物品，敌人
    /// </summary>
    public class Task
    {
        /// <summary>
        /// 敌人信息
        /// </summary>
        public static List<EnemyInformation> EnemyWaitForCreate = new List<EnemyInformation>();

        /// <summary>
        /// 障碍信息
        /// </summary>
        public static List<ObstacleInformation> ObstacleWaitForCreate = new List<ObstacleInformation>();


        /// <summary>
        /// 世界的重力
        /// </summary>
        private Vector2 _worldGravity;
        
        /// <summary>
        /// 地图
        /// </summary>
        private Map _map;

        /// <summary>
        /// 游戏宽度
        /// </summary>
        private int _width;

        /// <summary>
        /// 游戏高度
        /// </summary>
        private int _height;

        /// <summary>
        /// 敌人容器
        /// </summary>
        private EnemyManager _enemyManager;

        /// <summary>
        /// 火花管理器
        /// </summary>
        private ParticleManager _particleManager;

        /// <summary>
        /// 爆炸管理器
        /// </summary>
        private ExplosionManager _explosionManager;

        /// <summary>
        /// 子弹管理器
        /// </summary>
        private BulletManager _bulletManager;

        /// <summary>
        /// 障碍管理器
        /// </summary>
        private ObstacleManager _obstacleManager;

        /// <summary>
        /// 游戏内容
        /// </summary>
        private ContentManager content;
        /// <summary>
        /// 游戏字体
        /// </summary>
        private SpriteFont gameFont;

        /// <summary>
        /// 游戏环境
        /// </summary>
        private World _world;

        /// <summary>
        /// 游戏进行时间，以分钟为单位
        /// </summary>
        private float _time;

        /// <summary>
        /// 机器人属性
        /// </summary>
        public Robot Robot
        {
            get { return _robot; }

            set { _robot = value; }
        }

        /// <summary>
        /// 关卡相机
        /// </summary>
        public Camera Camera
        {
            get
            {
                return _camera;
            }
            set
            {
                _camera = value;
            }
        }

        /// <summary>
        /// 背景图层
        /// </summary>
        public Scenario Scenario
        {
            get
            {
                return _scenario;
            }
            set
            {
                _scenario = value;
            }
        }

        /// <summary>
        /// 世界的重力
        /// </summary>
        public Vector2 WorldGravity
        {
            get { return _worldGravity; }
        }

        /// <summary>
        /// physics world
        /// </summary>
        public World World
        {
            set { _world = value; }
            get { return _world; }
        }

        /// <summary>
        /// 宽度属性
        /// </summary>
        public int Width
        {
            get { return _width; }
        }
        /// <summary>
        /// 高度属性
        /// </summary>
        public int Height
        {
            get { return _height; }
        }
        /// <summary>
        /// AI管理
        /// </summary>
        private AIManager _aiManager;

        /// <summary>
        /// 调试窗口
        /// </summary>
        private FarseerPhysics.DebugView.DebugViewXNA _debugView;

        /// <summary>
        /// 摄像机
        /// </summary>
        private Camera _camera;

        /// <summary>
        /// 背景场景
        /// </summary>
        private Scenario _scenario;

        /// <summary>
        /// 机器人
        /// </summary>
        private Robot _robot;

        /// <summary>
        /// 计算战斗结果的类
        /// </summary>
        private SettleManager _settleManager;

        /// <summary>
        /// 任务特殊材料
        /// </summary>
        private AllMaterials _specialMaterial;

        /// <summary>
        /// 预计通关时间
        /// </summary>
        private float _estimateTime;

        /// <summary>
        /// 预计结算分数
        /// </summary>
        private float _estimateScore;

        /// <summary>
        /// 任务状态
        /// </summary>
        private GameState _state;

        /// <summary>
        /// 是否使用固定镜头
        /// </summary>
        private bool _isFixCamera = true;


        /// <summary>
        /// 构造函数
        /// </summary>
        public Task()
        {
        }

        #region LOAD
        /// <summary>
        /// 加载debug试窗
        /// </summary>
        public void LoadDebugView(GraphicsDevice device, ContentManager content)
        {
            // The debug view is built only once, for the world current at that call; later calls
            // do nothing. _world must already exist, so this belongs after Concretization.
            if (_debugView == null)
            {
                _debugView = new FarseerPhysics.DebugView.DebugViewXNA(_world);
                _debugView.AppendFlags(FarseerPhysics.DebugViewFlags.PerformanceGraph);
                _debugView.AppendFlags(FarseerPhysics.DebugViewFlags.DebugPanel);
                _debugView.LoadContent(device, content);
            }
        }

        #endregion
        #region Task curd

        /// <summary>
        /// 具体化
        /// </summary>
        public void Concretization()
        {
            // Gravity, size, score and time estimates and the special material are copied from
            // TaskData, which must already hold the selected task's data.
            _worldGravity = TaskData.TaskInformation.TaskGravity;
            _width = TaskData.TaskInformation.TaskSizes.Width;
            _height = TaskData.TaskInformation.TaskSizes.Height;
            _estimateScore = TaskData.TaskInformation.EstimateScore;
            _specialMaterial = TaskData.TaskInformation.Material;
            _estimateTime = TaskData.TaskInformation.EstimateTime;
            // Every run starts in Progress; Win and Lose are the only methods here that change it.
            _state = GameState.Progress;

            //清空已有的提示框
            HintManager.ResetHints();

            //创建提示框
            TaskManager.CreateAllHint();

            // _time restarts at 0 and a new World with the task's gravity replaces any previous
            // one.
            _time = 0;
            _world = new World(_worldGravity);
            // These are global Farseer settings, so they apply to every world stepped afterwards,
            // not just this one.
            Settings.PositionIterations = 6;
            Settings.VelocityIterations = 12;


            _camera = new Camera(); //创建相机

            //限制相机的有限范围
            if (TaskData.CameraRestrict != null)
            {
                // The camera is limited to a region only when TaskData supplies one.
                _camera.SetRestrictRegion(TaskData.CameraRestrict.Origin,
                                          TaskData.CameraRestrict.Final);
            }

            //创建AI系统
            _aiManager = new AIManager(this);
            // _robot must already be set through SetRobot at this point.
            _aiManager.SetRobot(_robot);

            // Managers are built in dependency order: the explosion manager needs the particle
            // manager, the bullet manager needs the explosion manager, the robot needs both, the
            // settle manager needs the robot, and the enemy and obstacle managers need the settle
            // manager.
            _particleManager = new ParticleManager(10240);//创建火花管理

            _explosionManager = new ExplosionManager(_particleManager, _world);//创建爆炸管理器

            //创建子弹管理器
            _bulletManager = new BulletManager(_explosionManager, _world);


            _robot.Create(_world, _bulletManager, _explosionManager); //创建人物
            //创建结算类
            _settleManager = new SettleManager(_world, _camera, _robot);
            _enemyManager = new EnemyManager(_world, _explosionManager, _bulletManager, _aiManager, _settleManager); //创建敌人管理器


            //创建障碍管理器
            _obstacleManager = new ObstacleManager(_world, _explosionManager, _settleManager);

            _camera.Zoom = 0.5f;
            // Map and Scenario are created here but filled only in Initialization.
            _map = new Map(_world);
            _scenario = new Scenario(_camera);
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        public void Initialization()
        {
            // Every object used here is created in Concretization, which must have run first.
            _map.Initialization();
            _scenario.CreateAllLayers();
            // The robot starts at the player location stored in TaskData.
            _robot.Initailization(TaskData.Player.Location);

            _enemyManager.CreateAllEnemies();
            // Obstacles are created and initialized before SetTerminationCondiction, which reads
            // the obstacle manager's VictoryEndTrigger.
            _obstacleManager.CreateAllObstacles();
            _obstacleManager.Initialize();

            SetTerminationCondiction();
            // One step of 0.033333333 seconds lets the freshly created bodies resolve their first
            // contacts before the first frame.
            _world.Step(0.033333333f);
        }

        /// <summary>
        /// 设置角色
        /// </summary>
        /// <param name="robot"></param>
        public void SetRobot(Robot robot)
        {
            _robot = robot;
            // Closeup is switched off on every robot handed to a task.
            _robot.Closeup = false;
        }

        /// <summary>
        /// 设定胜负标志
        /// </summary>
        public void SetTerminationCondiction()
        {
            // Without a VictoryEndTrigger the level can still be lost, but Win is never attached
            // here.
            if (_obstacleManager.VictoryEndTrigger != null)
                _obstacleManager.VictoryEndTrigger.Trigger += new Obstacle.TriggerEvent(Win);
            // Each call adds another Lose handler to the robot's event.
            _robot.LoseTrigger += new Robot.Lose(Lose);
        }

        /// <summary>
        /// 结算
        /// </summary>
        private void Settlement()
        {
            
        }

        /// <summary>
        /// 结算金钱
        /// </summary>
        private void CalculateMoney()
        {
        }

        /// <summary>
        /// 获得胜利数值
        /// </summary>
        /// <returns></returns>
        public WinData GetWinData()
        {
            // Combines elapsed minutes and the task's estimates with the score and materials
            // gathered by the settle manager.
            return new WinData(_time, _estimateTime, _settleManager.GetTotalScore(), _estimateScore, _specialMaterial,
                               _settleManager.GetMaterials());
        }

        /// <summary>
        /// 获取当前任务状态
        /// </summary>
        /// <returns></returns>
        public GameState GetGameState()
        {
            return _state;
        }

        /// <summary>
        /// 重置任务
        /// </summary>
        public void ResetTask()
        {
            // Reloads the fields from TaskData, then rebuilds the world and all managers and
            // repopulates the level.
            _worldGravity = TaskData.TaskInformation.TaskGravity;
            _width = TaskData.TaskInformation.TaskSizes.Width;
            _height = TaskData.TaskInformation.TaskSizes.Height;
            _estimateScore = TaskData.TaskInformation.EstimateScore;
            _specialMaterial = TaskData.TaskInformation.Material;
            _estimateTime = TaskData.TaskInformation.EstimateTime;

            Concretization();
            Initialization();
        }

        /// <summary>
        /// 胜利
        /// </summary>
        public void Win()
        {
            //如果任务失败则取消
            if (_state != GameState.Lose)
            {
                // The first outcome sticks: Win cannot replace Lose, and Lose cannot replace Win.
                _state = GameState.Win;
                // The robot becomes invincible once the level is won.
                _robot.BecomeInvincible(); //让玩家无敌
            }
        }

        /// <summary>
        /// 失败
        /// </summary>
        public void Lose()
        {
            //如果任务成功则取消
            if (_state != GameState.Win)
            {
                _state = GameState.Lose;
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Removes the world's contents before the references are dropped; after this Update
            // and Draw would reach null managers until Concretization runs again.
            _world.Clear();
            _enemyManager = null;
            _bulletManager = null;
            _explosionManager = null;
            _aiManager = null;
            _world = null;

            _map = null;
            _scenario = null;
            _obstacleManager = null;
        }

        #endregion

        #region Basic method

        /// <summary>
        /// 输入
        /// </summary>
        /// <param name="input"></param>
        public void HandleInput(InputState input)
        {
            // Hints receive input every frame before the robot and camera; the robot gets input
            // only while the camera is not being dragged.
            HintManager.Input(input);
            //如果没有拖动
            if (!_camera.IsDrag)
                //机器人输入
                _robot.Input(input);
            //如果按下了角色
            if (_robot.IsPress)
            {
                // Pressing the robot returns the camera to it; while a HUD left or right button is
                // held the camera takes no input.
                _camera.BackToRobot();
            }
            else if (_robot.Hud.LeftButton.IsPush || _robot.Hud.RightButton.IsPush)
            {
                //自己控制，不使用摄像机的方法
            }
            else
            {
                // In every other case the camera reads the input itself.
                _camera.HandleInput(input); //相机输入
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            //更新相机
            _camera.Update(gameTime, ConvertUnits.ToDisplayUnits(_robot.Core.Body.Position) + new Vector2(0, -30));
            //更新敌人管理器
            _enemyManager.Update(gameTime);

            // All managers update before the world step, so the step uses what they set this
            // frame.
            _obstacleManager.Update(gameTime);

            //更新火花
            _particleManager.Update();
            //更新子弹管理器
            _bulletManager.Update(gameTime);
            //更新爆炸管理器
            _explosionManager.Update(gameTime);

            _robot.Update(gameTime);

            _settleManager.Update(gameTime);

            HintManager.Update(gameTime);

            //更新游戏环境
            _world.Step(0.04761905f);

            // The world was just stepped by a fixed 0.04761905 seconds however long the frame
            // took, while _time adds the real elapsed minutes, so play time and simulated time can
            // differ.
            _time += (float)gameTime.ElapsedGameTime.TotalMinutes;
        }

        /// <summary>
        /// 绘画方法
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, spriteBatchInterface spriteBatch, GraphicsDevice graphicsDevice)
        {
            // _isFixCamera starts true, so before drawing the camera locks onto the robot's
            // position in display units, offset by -30 on Y.
            if (_isFixCamera)
                //使用摄像机的固定镜头方式
            {
                _camera.FixedLookAt(ConvertUnits.ToDisplayUnits(Robot.Core.Body.Position) + new Vector2(0, -30), graphicsDevice.Viewport);
            }

            //将相机的中心位置告诉静态相机
            CameraStatic.Position = _camera.Position;
            // CameraStatic.Position is updated first so anything reading it during this frame's
            // draws sees the current camera.
            _scenario.Draw(spriteBatch, graphicsDevice);

            //画前背景障碍
            _obstacleManager.DrawBackgroundObstacle(gameTime, spriteBatch, graphicsDevice, _camera);
            // Drawing runs from back to front: scenery, obstacles, enemies, robot, bullets,
            // sparks, explosions, then hints and the settlement display last.
            _obstacleManager.DrawGameObstacle(gameTime, spriteBatch, graphicsDevice, _camera);

            //画敌人
            _enemyManager.Draw(gameTime, spriteBatch, graphicsDevice, _camera);
            //画自己
            _robot.Draw(spriteBatch, graphicsDevice, _camera);
            //画子弹
            _bulletManager.Draw(gameTime, spriteBatch, graphicsDevice, _camera);
            //画火花
            _particleManager.Draw(gameTime, spriteBatch, graphicsDevice, _camera);
            //画爆炸
            _explosionManager.Draw(gameTime, spriteBatch, graphicsDevice, _camera);
            HintManager.Draw(spriteBatch);
            _settleManager.Draw(gameTime, spriteBatch, graphicsDevice, _camera);
        }

        #endregion
    }
}
