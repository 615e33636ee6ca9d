/*
 * Builds a physics robot from a collage grid of tools and runs it every frame. Create turns each
 * collage tool into a game tool, places it relative to the core and the player location, and sums
 * life and energy into a new energy bar. Initailization must follow: it links neighbouring boxes
 * through SetOffSet, creates the core body, attaches every other tool to that body as a fixture,
 * and wires tool events to Nerve, CheckTools and the energy bar, and the hud's shake event to
 * Shake. Update then handles attack blinking, destroyed tools, loss of the core, grounding and
 * total life, and Draw zooms the camera and raises LoseTrigger while losing. Flags such as
 * _beAttacked, _lostCore and the two mass-center flags carry state from one call to the next.
 */
using FarseerPhysics.Dynamics;
using Zalvavo.CollageSquare;
using Zalvavo.Weapons;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Zalvavo.GamePlayer
{
    public class Robot
    {
        /// <summary>
        /// Set by Update when the core is lost or when the core holds all remaining life. Draw then
        /// adds 0.05 to the zoom on each call until it reaches 2. Only Reset clears it.
        /// </summary>
        private bool _losingAndZoom = false;
        /// <summary>
        /// Delegate for Robot lose.
        /// </summary>
        public delegate void Lose();

        /// <summary>
        /// Event for Robot lose.
        /// </summary>
        public virtual event Robot.Lose LoseTrigger;

        /// <summary>
        /// While true, Update skips the hud, Draw skips the energy bar and the hud, and the life
        /// check in Update does not start the losing zoom.
        /// </summary>
        bool _closeup = false;
        public Hud Hud
        {
            get { return _hud; }
            set { _hud = value; }
        }
        /// <summary>
        /// Reads the hud directly, so it throws a NullReferenceException before Initailization and
        /// after Reset, when _hud is null.
        /// </summary>
        public bool IsPress
        {
            get
            {
                return _hud.IsAnyButtonPress;
            }
        }
        public bool Closeup
        {
            get { return _closeup; }
            set { _closeup = value; }
        }
        public List<GameTool> Tools
        {
            get { return _tools; }
            set { _tools = value; }
        }
        public Square Square
        {
            get { return _square; }
            set { _square = value; }
        }
        /// <summary>
        /// Goes through _core, which is null after Reset until Create finds a core tool, so using
        /// this before then throws.
        /// </summary>
        public Body Body
        {
            get { return _core.Body; }
            set { _core.Body = value; }
        }
        public GameCore Core
        {
            get { return _core; }
            set { _core = value; }
        }

        private Square _square;
        private List<GameTool> _tools;
        private GameToolFactory _factory;
        private World _world;
        private GameCore _core;
        /// <summary>
        /// Holds the cart wheels. They are appended to _tools only after every collage tool, and
        /// CheckTools never breaks them off for lacking graph links.
        /// </summary>
        private List<GameTool> _extraTools = new List<GameTool>();
        /// <summary>
        /// Milliseconds of attack blink left. Nerve sets it to 1000/15, about 66.7 ms, and Update
        /// counts it down.
        /// </summary>
        private float _attackedBlinkTime = 0f;
        private bool _beAttacked = false;
        /// <summary>
        /// _lostCore is set once the core is destroyed. _lostCoreHandled makes sure the dispose and
        /// LoseTrigger block in Update runs only once.
        /// </summary>
        private bool _lostCore = false;
        private bool _lostCoreHandled = false;
        /// <summary>
        /// These flags work together. When _isResetMassCenter is set, Update calls ResetMassCenter.
        /// If _isMassInitializing is also set, Update first skips one call, so after CheckTools the
        /// reset happens one frame later.
        /// </summary>
        private bool _isMassInitializing = false;
        private bool _isResetMassCenter = true;
        private Hud _hud;
        private Energybar _energyBar;
        private BulletManager _bulletManager;
        private ExplosionManager _explosionManager;
        private List<GameMobileDevice> _mobileDevices = new List<GameMobileDevice>();

        /// <summary>
        /// Consturctor
        /// </summary>
        public Robot()
        {
            _square = new Square();
            _tools = new List<GameTool>();
            _factory = new GameToolFactory();
        }
        /// <summary>
        /// Judge whether the weapon can be produced.
        /// </summary>
        /// <returns>True:Can be produced. False:Can'be produced</returns>
        public bool IsEnable()
        {
            // The robot can be built only if there is at least one tool, no tool is floating,
            // energy does not exceed the maximum, and every tool is enabled. Energy exactly equal
            // to the maximum is allowed.
            if (_square.ToolList.Count == 0)
                return false;
            if (_square.FloatingToolList.Count > 0)
                return false;
            if (_square.NowEnergy > _square.MaxEnergy)
                return false;
            foreach (CollagingTool tool in _square.ToolList)
            {
                if (!tool.Enable)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Initial the Robot for collaging robot.
        /// </summary>
        /// <param name="world">Physics world</param>
        /// <param name="bulletManager">Bullet manager for weapons</param>
        public void Create(World world ,BulletManager bulletManager, ExplosionManager explosionManager)
        {
            // Reset clears the tools, core and managers but keeps _square, so the collage layout
            // survives a rebuild.
            Reset();
            _bulletManager = bulletManager;
            _explosionManager = explosionManager;
            _factory.SetBulletManager(_bulletManager);
            _world = world;
            int energyMaxAdd = 0;
            int energyCost = 0;
            int life = 0;
            foreach (CollagingTool tool in _square.ToolList)
            {
                Vector2 corePosion = _square.GetCorePosion();
                GameTool gameTool = _factory.Produce(tool, world, _explosionManager);
                // A tool's game position is its collage offset from the core, scaled by 0.75 and
                // moved to the player location. For example, a tool at (200,100) with the core at
                // (146,100) lands at (40.5,0) from the player location.
                gameTool.Position = (new Vector2((float)tool.X, (float)tool.Y) - corePosion) * 0.75f + TaskData.Player.Location;
                foreach (CollagingBuff buff in tool.ExpandBuffs)
                {
                    gameTool.AddBuff(BuffFactory.ProduceGameBuff(buff));
                }
                _tools.Add(gameTool);
                // A cart's wheels are separate game tools. They are collected here and joined to
                // _tools after the loop.
                if (gameTool.Name == AllTools.Cart)
                {
                    GameCart cart = (GameCart)gameTool;
                    _extraTools.Add(cart.FrontWheel);
                    _extraTools.Add(cart.BackWheel);
                }
                tool.Visited = false;
                // Only the first core tool is used. Its position is then set to exactly the player
                // location, without the scaled offset.
                if (tool.Name == AllTools.Core && _core == null)
                {
                    _core = (GameCore)gameTool;
                    _core.Position = TaskData.Player.Location;
                }
                if (gameTool.IsMobileDevice == true)
                {
                    _mobileDevices.Add((GameMobileDevice)gameTool);
                }
                // Adds up net energy and life for the bar. For example, tools adding 50 to the
                // maximum and costing 30 in total give an energy value of 20. A cart also adds a
                // flat 200 life.
                energyMaxAdd += gameTool.EnergyMaxAddValue;
                energyCost += gameTool.EnergyCost;
                life += (int)gameTool.MaxLife;
                if (tool.Name == AllTools.Cart)
                    life += 200;
            }
            // The wheels go last so that _tools[i] still matches _square.ToolList[i] for every
            // collage tool. SetOffSet relies on that match when it indexes both lists by box
            // ToolIndex.
            _tools.AddRange(_extraTools);
            _energyBar = new Energybar();
            _energyBar.InitialEnergybar(life, energyMaxAdd - energyCost);
        }
        /// <summary>
        /// Initial the Robot.
        /// </summary>
        /// <param name="position">Robot's position</param>
        public void Initailization(Vector2 position)
        {
            // Initializes every tool, wheels included, before any edges or fixtures are set up.
            foreach (GameTool tool in _tools)
            {
                tool.Initialization();
            }
            _hud = new Hud();
            // Links are built only for enabled boxes that hold a tool and have at least one
            // connection direction.
            for (int i = 0; i < _square.BoxNumOfWidth; i++)
                for (int j = 0; j < _square.BoxNumOfHeight; j++)
                {
                    if (_square.Boxes[i, j].Enable == true && _square.Boxes[i, j].ToolIndex != -1 && _square.Boxes[i, j].ConnectDirect.Count != 0)
                        SetOffSet(i, j);
                }
            // The missing-core check comes after SetOffSet has already run over the grid.
            if (_core == null)
                throw new Exception("Core must be have");
            _core.Position = position;
            // The core body must exist before the loop below attaches fixtures to it.
            _core.CreateBodyFromTexture();
            foreach (GameTool tool in _tools)
            {
                tool.Neurotransmission += new GameTool.Nerve(Nerve);
                // A tool draws energy from the bar only if the hud made a button for it.
                if (_hud.CreateButton(tool))
                {
                    tool.CostEnergyHandler += new GameTool.CostEnergy(_energyBar.CostEnergy);
                }
                // The IsVisited flags are cleared before each search because GetCoreToToolOffSet
                // uses them to avoid walking in cycles. Each non-core tool is then attached to the
                // core body at the summed edge offset.
                if (_core != tool)
                {
                    InitialToolsVisited();
                    tool.CreateFixtureFromTexture(_core.Body, GetCoreToToolOffSet(_core, tool));
                    tool.AfterBroke += new GameTool.Breaking(CheckTools);
                }
            }
            // Moves the body by its local center once all fixtures are in place.
            _core.Body.Position += _core.Body.LocalCenter;//fix position
            _hud.ShakeHandler += new Hud.Shake(Shake);
            _hud.Initialize();
            // The body becomes dynamic only after it has been fully assembled.
            _core.Body.BodyType = BodyType.Dynamic;
        }
        // Set local anchor of the two colligins tools for LinkTools.
        public void SetOffSet(int x, int y)
        {
            // The box's ToolIndex selects both the collage tool and, through the index match set
            // up in Create, its game tool.
            CollagingTool weapon = _square.ToolList[_square.Boxes[x, y].ToolIndex];
            GameTool gameWeapon = _tools[_square.Boxes[x, y].ToolIndex];
            Vector2 offset = LocalPointOfCollagingWeapon(weapon, x, y, gameWeapon);
            foreach (Directs boxLink in _square.Boxes[x, y].ConnectDirect)
            {
                Box link = _square.MoveToDirect(boxLink, x, y);
                if (_square.IsConnected(_square.Boxes[x, y], boxLink, link, false))
                {
                    CollagingTool linkTool = _square.ToolList[link.ToolIndex];
                    GameTool linkGameTool = _tools[link.ToolIndex];
                    // Linked tools with ActiveAnyConnectBeFeedback set are skipped, so no edge is
                    // made to them from this box.
                    if (linkTool.ActiveAnyConnectBeFeedback == true)
                        continue;
                    // Each case joins the midpoint of this box's side to the midpoint of the
                    // opposite side of the neighbour's box. For example, a Left link joins this
                    // box's left edge to the right edge of the box at x-1.
                    switch (boxLink)
                    {
                        case Directs.Left:
                            Vector2 linkAnchorLeft = LocalPointOfCollagingWeapon(linkTool, x - 1, y, linkGameTool);
                            gameWeapon.SetEdge(linkGameTool, CorrectLocalAnchorForDirect(offset, boxLink, gameWeapon, weapon), CorrectLocalAnchorForDirect(linkAnchorLeft, Directs.Right, linkGameTool, linkTool));
                            break;
                        case Directs.Right:
                            Vector2 linkAnchorRight = LocalPointOfCollagingWeapon(linkTool, x + 1, y, linkGameTool);
                            gameWeapon.SetEdge(linkGameTool, CorrectLocalAnchorForDirect(offset, boxLink, gameWeapon, weapon), CorrectLocalAnchorForDirect(linkAnchorRight, Directs.Left, linkGameTool, linkTool));
                            break;
                        case Directs.Up:
                            Vector2 linkAnchorUp = LocalPointOfCollagingWeapon(linkTool, x, y - 1, linkGameTool);
                            gameWeapon.SetEdge(linkGameTool, CorrectLocalAnchorForDirect(offset, boxLink, gameWeapon, weapon), CorrectLocalAnchorForDirect(linkAnchorUp, Directs.Down, linkGameTool, linkTool));
                            break;
                        case Directs.Down:
                            Vector2 linkAnchorDown = LocalPointOfCollagingWeapon(linkTool, x, y + 1, linkGameTool);
                            gameWeapon.SetEdge(linkGameTool, CorrectLocalAnchorForDirect(offset, boxLink, gameWeapon, weapon), CorrectLocalAnchorForDirect(linkAnchorDown, Directs.Up, linkGameTool, linkTool));
                            break;
                        default:
                            throw new Exception("Direct should be In range(Left,Right,Up,Down)");
                    }
                }

            }
        }
        // Calculate local anchor in collagingWeapon.
        private Vector2 LocalPointOfCollagingWeapon(CollagingTool weapon, int x, int y, GameTool gameWeapon)
        {
            // Box cells are 54 pixels wide. The center is half the tool's pixel size, using
            // integer division; a width of 3 gives 3*54/2 = 81.
            Vector2 center = new Vector2(weapon.BoxNumOfWidth * 54 / 2, weapon.BoxNumOfHeight * 54 / 2);
            Vector2 corePosition = new Vector2(weapon.X - 63, weapon.Y - 44) + center;
            Vector2 size = new Vector2(54, 54);
            // Gives the top-left of box (x,y) relative to the tool's center. For example, a
            // one-box tool at X=171, Y=98 has its center at (135,81), so box (2,1) at (108,54)
            // gives (-27,-27). The game tool then corrects the result for its own pixel size.
            Vector2 anchor = new Vector2(x, y) * size - corePosition;
            anchor = gameWeapon.GetCorrectionVectorInGameWeapon(anchor, weapon.BoxNumOfWidth * 54, weapon.BoxNumOfHeight * 54);
            return anchor;
        }
        // Correct local anchor in direction .
        private Vector2 CorrectLocalAnchorForDirect(Vector2 anchor, Directs direct, GameTool gameWeapon, CollagingTool weapon)
        {
            // Chooses the midpoint of the chosen side inside a 54-pixel box. It is corrected the
            // same way as the box anchor and then added to that top-left anchor.
            Vector2 correctAnchor;
            switch (direct)
            {
                case Directs.Left:
                    correctAnchor = new Vector2(0, 27);
                    break;
                case Directs.Right:
                    correctAnchor = new Vector2(54, 27);
                    break;
                case Directs.Up:
                    correctAnchor = new Vector2(27, 0);
                    break;
                case Directs.Down:
                    correctAnchor = new Vector2(27, 54);
                    break;
                default:
                    throw new Exception("Direct should be In range(Left,Right,Up,Down)");
            }
            correctAnchor = gameWeapon.GetCorrectionVectorInGameWeapon(correctAnchor, weapon.BoxNumOfWidth * 54, weapon.BoxNumOfHeight * 54);
            anchor += correctAnchor;
            return anchor;
        }
        // Remove the tool from HudButton;
        private void RemoveToolFromInput(GameTool tool)
        {
            // Removing a mobile device as well means it no longer counts toward grounding in
            // Update.
            _hud.RemoveInput(tool);
            if (tool.IsMobileDevice == true)
            {
                GameMobileDevice mobileTool = (GameMobileDevice)tool;
                _mobileDevices.Remove(mobileTool);
            }
        }
        // Check whether robot is grounded
        private bool CheckIsGrounded()
        {
            return Tool.JudgeIsGrounded(_core.Body, false, false);
        }
        /// <summary>
        /// Input information
        /// </summary>
        /// <param name="input">InputState</param>
        public void Input(InputState input)
        {
            _hud.Input(input);
        }
        // Initial tools's visited.
        public void InitialToolsVisited()
        {
            foreach (GameTool tool in _tools)
                tool.IsVisited = false;
        }
        /// <summary>
        /// Get local offset of tool relative to local position of core.
        /// </summary>
        /// <param name="lastTool">Game tool.</param>
        /// <param name="targetTool">Game tool.</param>
        /// <returns>Offset.</returns>
        public Vector2 GetCoreToToolOffSet(GameTool lastTool, GameTool targetTool)
        {
            // Depth-first search over NextTools, where Edge[i] is the offset to the i-th next
            // tool. The offsets are summed along the path. For example, core to A with (10,0) and
            // A to B with (0,20) gives (10,20) for B.
            for (int i = 0; i < lastTool.NextTools.Count; i++)
            {
                if (lastTool.NextTools[i] == targetTool)
                {
                    return lastTool.Edge[i];
                }
                else
                {
                    if (lastTool.NextTools[i].IsVisited == false)
                    {
                        lastTool.NextTools[i].IsVisited = true;
                        Vector2 returnOffSet = GetCoreToToolOffSet(lastTool.NextTools[i], targetTool);
                        if (returnOffSet != Vector2.Zero)
                            return lastTool.Edge[i] + returnOffSet;
                    }
                }
            }
            // The zero vector means not found. So a path whose summed offset is exactly zero is
            // treated as a miss, and the search moves on.
            return Vector2.Zero;
        }
        /// <summary>
        /// When a Tool's Nerves break, Check the rest Tools is connected to the Core
        /// </summary>
        public void CheckTools()
        {
            // Breadth-first walk from the core across NextTools, collecting every tool still
            // connected to it.
            List<GameTool> visitedList = new List<GameTool>();
            int index = 0;
            if (_core != null)
            {
                visitedList.Add(_core);
                while (index < visitedList.Count)
                {
                    foreach (GameTool toolTemp in visitedList[index].NextTools)
                    {
                        if (!visitedList.Contains(toolTemp))
                        {
                            visitedList.Add(toolTemp);
                        }
                    }
                    index++;
                }
                // If nothing is connected to the core, its mass is restored and the whole robot
                // falls apart.
                if (visitedList.Count == 1)
                {
                    _core.RecoverMass();
                    DecomposeAll();
                }
                else
                {
                    foreach (GameTool toolTemp in _tools)
                    {
                        // Every tool that is cut off, is not a wheel, and is not already broken
                        // gets broken off. Its net energy is handed back: a tool costing 30 and
                        // adding 10 gives AddMaxValue(20), which undoes the -20 it added in
                        // Create.
                        if (!visitedList.Contains(toolTemp) && !_extraTools.Contains(toolTemp) && !toolTemp.Broken && !toolTemp.Break)
                        {
                            toolTemp.Break = true;
                            _energyBar.AddMaxValue(toolTemp.EnergyCost - toolTemp.EnergyMaxAddValue);
                            RemoveToolFromInput(toolTemp);
                        }
                    }
                    // Asks Update to reset the mass center, delayed by one frame through
                    // _isMassInitializing.
                    _isResetMassCenter = true;
                    _isMassInitializing = true;
                }
            }
        }
        // Decompose the robot
        public void DecomposeAll()
        {
            foreach (GameTool tool in _tools)
            {
                // Breaks off every non-core tool that is not already broken, with the same energy
                // refund as CheckTools.
                if (tool != _core && !tool.Broken && !tool.Break)
                {
                    RemoveToolFromInput(tool);
                    if (!tool.Broken)
                        tool.Break = true;
                    _energyBar.AddMaxValue(tool.EnergyCost - tool.EnergyMaxAddValue);
                }
            }
        }
        /// <summary>
        /// Make robot invincible.
        /// </summary>
        public void BecomeInvincible()
        {
            // Turns off collision both ways and makes the core body static.
            _core.Body.CollidesWith = Category.None;
            _core.Body.CollisionCategories = Category.None;
            _core.Body.IsStatic = true;
            _core.State = ToolState.Invincible;
        }
        /// <summary>
        /// Reset Robot
        /// </summary>
        /// <returns>Judge whether robot has been reseted</returns>
        public bool Reset()
        {
            // Does not touch _square, _factory, Closeup or LoseTrigger subscribers, and always
            // returns true.
            _lostCore = false;
            _lostCoreHandled = false;
            _bulletManager = null;
            _core = null;
            _energyBar = null;
            _isResetMassCenter = true;
            _isMassInitializing = false;
            _attackedBlinkTime = 0;
            _beAttacked = false;
            _hud = null;
            _mobileDevices.Clear();
            _tools.Clear();
            _extraTools.Clear();
            _world = null;
            _losingAndZoom = false;
            return true;
        }
        /// <summary>
        /// Deal the attack of robot.
        /// </summary>
        /// <param name="implusNormal">Normal direction of the point where the tool was struck</param>
        public void Nerve(Vector2 implusNormal)
        {
            // Ignores hits during an ongoing blink. The velocity is replaced, not added to: a mass
            // of 2 and a normal of (0,-1) give (0,-10).
            if (_beAttacked == false)
            {
                _beAttacked = true;
                _attackedBlinkTime = 1000f / 15;
                _core.Body.FixedRotation = true;
                _core.Body.LinearVelocity = _core.Mass * implusNormal * 5;
            }
        }
        /// <summary>
        /// Shake Robot. when check A button has been pressed.
        /// </summary>
        public void Shake()
        {
            if (!_lostCore)
            {
                // Does nothing while the core is spinning faster than 0.5 in either direction.
                if (_core.Body.AngularVelocity > 0.5f || _core.Body.AngularVelocity < -0.5f)
                    return;
                // The rotation is converted to degrees. The band it falls in sets the sign of the
                // impulse, which is scaled by the core's mass.
                if (Tool.IsDegreeInBound(MathHelper.ToDegrees(_core.Body.Rotation), 90, -90))
                    _core.Body.ApplyAngularImpulse(_core.Mass * -3f);
                else if (Tool.IsDegreeInBound(MathHelper.ToDegrees(_core.Body.Rotation), 270, 90))
                    _core.Body.ApplyAngularImpulse(_core.Mass * 3f);
            }
        }
        /// <summary>
        /// Update robot
        /// </summary>
        /// <param name="gameTime">Time</param>
        public void Update(GameTime gameTime)
        {
            if (!_closeup)
                _hud.Update(gameTime);
            // Rotation stays fixed during the blink. When the timer runs out, the flag is cleared
            // and rotation is freed unless the core is lost.
            if (_attackedBlinkTime > 0 && _beAttacked == true)
            {
                if (!_lostCore)
                {
                    _core.Body.FixedRotation = true;
                }
                _attackedBlinkTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else if (_beAttacked == true)
            {
                _beAttacked = false;
                _attackedBlinkTime = 0;
                if (!_lostCore)
                    _core.Body.FixedRotation = false;
            }
            // Collects the current life of the core and of every intact tool for the energy bar.
            float now = 0;
            if (_core != null)
            {
                _core.RobotBeAttacked = _beAttacked;
                _core.Update(gameTime);
                // _lostCore is set further down in this method, so this one-time block runs on the
                // Update after the destruction is detected.
                if (_lostCore && !_lostCoreHandled)
                {
                    _lostCoreHandled = true;
                    RemoveToolFromInput(_core);
                    _losingAndZoom = true;
                    _core.Dispose();
                    if (LoseTrigger != null)
                    {
                        LoseTrigger();
                    }
                }
                if (_core.State == ToolState.Destroyed)
                {
                    _core.Neurotransmission -= new GameTool.Nerve(Nerve);
                    DecomposeAll();
                    _lostCore = true;
                }
                if (!_lostCore)
                {
                    now += _core.Life;
                }
            }
            // Walks backwards so that removing a tool does not skip the next one.
            for (int i = _tools.Count - 1; i >= 0; i--)
            {
                if (_core != _tools[i])
                {
                    _tools[i].IsOverHeat = _energyBar.IsOverHeat;
                    _tools[i].RobotBeAttacked = _beAttacked;
                    _tools[i].Update(gameTime);
                    if (_tools[i].State != ToolState.Destroyed && !_tools[i].Broken)
                    {
                        now += _tools[i].Life;
                    }
                    if (_tools[i].State == ToolState.Destroyed)
                    {
                        _tools[i].Neurotransmission -= new GameTool.Nerve(Nerve);
                        RemoveToolFromInput(_tools[i]);
                        _tools[i].Dispose();
                        // CheckTools runs only for tools that were still attached. Tools that had
                        // already broken off are just removed.
                        if (!_tools[i].Broken)
                        {
                            _tools.Remove(_tools[i]);
                            CheckTools();
                        }
                        else
                            _tools.Remove(_tools[i]);
                    }
                }
            }
            // When the core's life equals the total, no other tool has life left. For example, a
            // core with 100 life and every other tool gone gives now = 100, which starts the
            // losing zoom.
            if ((!_lostCore) && !_closeup && _core != null && _core.Life == now)
            {
                _losingAndZoom = true;
            }
            // The robot counts as grounded if the core or any mobile device touches the ground. On
            // the ground rotation is free; in the air rotation is fixed and the local center is
            // updated.
            bool isGrounded = CheckIsGrounded();
            foreach (GameMobileDevice mobile in _mobileDevices)
            {
                isGrounded = isGrounded || mobile.IsGrounded;
            }
            if (isGrounded == true && _beAttacked == false && !_lostCore)
            {
                _core.Body.FixedRotation = false;
            }
            else if (_beAttacked == false && !_lostCore)
            {
                _core.Body.FixedRotation = true;
                _core.UpdateLocalCenter();
            }
            _energyBar.UpdateLife(now);
            _energyBar.Update(gameTime);
            // After CheckTools, the first call only clears _isMassInitializing and returns. The
            // next call performs the reset.
            if (_isResetMassCenter == true && !_lostCore)
            {
                if (_isMassInitializing == true)
                {
                    _isMassInitializing = false;
                    return;
                }
                _core.ResetMassCenter();
                _isResetMassCenter = false;
            }

        }
        /// <summary>
        /// Draw the robot
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch</param>
        /// <param name="graphicsDevice">GraphicsDevice</param>
        /// <param name="camera">Camera</param>
        public void Draw(spriteBatchInterface spriteBatch, Microsoft.Xna.Framework.Graphics.GraphicsDevice graphicsDevice, Camera camera)
        {
            if (_losingAndZoom == true)
            {
                // Once the zoom reaches 2, LoseTrigger is raised on every Draw, but only while the
                // core is not lost and closeup is off.
                if (camera.Zoom >= 2f)
                {
                    if (LoseTrigger != null && !_lostCore && !_closeup)
                    {
                        LoseTrigger();
                    }
                }
                else
                {
                    camera.Zoom += 0.05f;
                }
            }
            if (!_closeup)
                _energyBar.Draw(spriteBatch);
            // World-space tools are drawn with the camera's view matrix. The energy bar and hud
            // are drawn outside this batch.
            spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, null, null, null, null, null, camera.GetViewMatrix(graphicsDevice, Vector2.One));
            foreach (GameTool tool in _tools)
            {
                // The core is drawn only until it is lost.
                if (_core != tool || _lostCore != true)
                    tool.Draw(spriteBatch);
            }
            spriteBatch.End();
            if (!_closeup)
                _hud.Draw(spriteBatch);
        }
    }
}
