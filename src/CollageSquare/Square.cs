/*
 * Keeps a 7 by 7 board of Box cells on which CollagingTool shapes are dragged, snapped and placed.
 * It also tracks the tool held in hand (_hint) and the tools that overlapped others and now float
 * (_floatingToolList). InputForSelectingToolInBox picks up a floating or placed tool into _hint,
 * and Input moves it and highlights cells. On release, DetectAndAddHintToolToBoxes writes the tool
 * into the cells, stores its list index in each cell's ToolIndex and opens the empty cells its
 * connectors face. After each placement or removal, CheckToolAllConnected floods outward from the
 * first core tool, enables what it reaches, disables the rest and rebuilds energy from the reached
 * tools. Pixel positions map to cells through the board origin (63, 44) and a cell step written as
 * 54 or Constant.BoxLength, with 27 added to round to the nearest cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Zalvavo.Weapons;

namespace Zalvavo.CollageSquare
{
    /// <summary>
    /// _boxes holds per-cell state, _toolList holds placed tools in the order their cells refer to,
    /// and _hint is the tool in hand. Placement and detection methods read _hint instead of taking
    /// a tool parameter, so callers set it before calling them.
    /// </summary>
    public class Square
    {
        /// <summary>
        /// Indexed [column, row]; every loop over it uses _boxNumOfWidth and _boxNumOfHeight, so
        /// those two fields must match the array's real size.
        /// </summary>
        Box[,] _boxes;
        int _boxNumOfWidth;
        int _boxNumOfHeight;

        /// <summary>
        /// The tool being held or placed, or null when the hand is empty.
        /// </summary>
        CollagingTool _hint;
        /// <summary>
        /// A tool's position in this list is the value stored in Box.ToolIndex of each cell it
        /// covers, so every insertion or removal must keep those cell values in step.
        /// </summary>
        List<CollagingTool> _toolList;
        /// <summary>
        /// Buff lights keyed by tool index: ExpendBuffBFS clears a tool's lights and
        /// ExpendBuffForTool adds new ones; Draw renders them in an additive batch.
        /// </summary>
        BuffLightManager _buffLightManager;
        /// <summary>
        /// The first tool named AllTools.Core found by the last connectivity pass, or null; the
        /// connection rules treat a null core like an empty board.
        /// </summary>
        CollagingTool _core;
        /// <summary>
        /// Both totals are rebuilt from zero by DisableUnVisitedTool, summing AddEnergyMax and
        /// CostEnergy over connected tools only.
        /// </summary>
        int _maxEnergy;
        int _nowEnergy;
        bool _cleanExpandToHintBuff;
        /// <summary>
        /// Set on the first drag frame so the per-cell reachability highlight runs once per drag;
        /// cleared when the drag completes.
        /// </summary>
        bool _showBlinkBox;
        Vector4 _boxTransparentVec4;
        Vector2 _boxOffsetPos;
        Vector4 _toolTransparentVec4;
        Vector2 _toolOffsetPos;
        ProgressBar _energyBar;
        /// <summary>
        /// Tools that overlapped placed tools when dropped; they are drawn but occupy no cells, and
        /// AddFloatingToolToTool retries placing them after the board changes.
        /// </summary>
        List<CollagingTool> _floatingToolList;
        public List<CollagingTool> FloatingToolList
        {
            get
            {
                return _floatingToolList;
            }
            set
            {
                _floatingToolList = value;
            }
        }
        public ProgressBar EnergyBar
        {
            get
            {
                return _energyBar;

            }
            set
            {
                this._energyBar = value;
            }
        }
        public int NowEnergy
        {
            get
            {
                return this._nowEnergy;
            }
            set
            {
                this._nowEnergy = value;
            }
        }

        public int MaxEnergy
        {
            get
            {
                return this._maxEnergy;
            }
            set
            {
                this._maxEnergy = value;
            }
        }
        /// <summary>
        /// Pushes the offset to placed and floating tools; the held tool is not updated here,
        /// unlike in ToolTransparentVec4.
        /// </summary>
        public Vector2 ToolOffsetPos
        {
            get
            {
                return this._toolOffsetPos;
            }
            set
            {
                foreach (var item in this._toolList)
                {
                    item.OffsetPos = value;
                }
                foreach (var item in this._floatingToolList)
                {
                    item.OffsetPos = value;
                }
                this._toolOffsetPos = value;
            }
        }
        /// <summary>
        /// Applies to placed, floating and held tools, and the energy text in Draw is tinted with
        /// the stored value.
        /// </summary>
        public Vector4 ToolTransparentVec4
        {
            get
            {
                return this._toolTransparentVec4;
            }
            set
            {
                foreach (var item in this._toolList)
                {
                    item.TransparentVec4 = value;
                }
                foreach (var item in this._floatingToolList)
                {
                    item.TransparentVec4 = value;
                }
                if (_hint != null)
                {
                    _hint.TransparentVec4 = value;
                }
                this._toolTransparentVec4 = value;
            }
        }
        /// <summary>
        /// Applies the value to every cell so the whole board moves together; the stored field only
        /// serves the getter.
        /// </summary>
        public Vector2 BoxOffsetPos
        {
            get
            {
                return this._boxOffsetPos;
            }
            set
            {
                for (int i = 0; i < this._boxNumOfWidth; ++i)
                {
                    for (int j = 0; j < this._boxNumOfHeight; ++j)
                    {
                        this._boxes[i, j].OffsetPos = value;
                    }
                }
                this._boxOffsetPos = value;
            }
        }
        public Vector4 BoxTransparentVec4
        {
            get
            {
                return this._boxTransparentVec4;
            }
            set
            {
                for (int i = 0; i < this._boxNumOfWidth; ++i)
                {
                    for (int j = 0; j < this._boxNumOfHeight; ++j)
                    {
                        this._boxes[i, j].TransparentVec4 = value;
                    }
                }
                this._boxTransparentVec4 = value;
            }
        }
        public CollagingTool Hint
        {
            get
            {
                return _hint;
            }
            set
            {
                _hint = value;
            }
        }
        public CollagingTool Core
        {
            get
            {
                return this._core;
            }
            set
            {
                this._core = value;
            }
        }
        public int BoxNumOfWidth
        {
            get
            {
                return this._boxNumOfWidth;
            }
            set
            {
                this._boxNumOfWidth = value;
            }
        }
        public int BoxNumOfHeight
        {
            get
            {
                return this._boxNumOfHeight;
            }
            set
            {
                this._boxNumOfHeight = value;
            }
        }
        public Box[,] Boxes
        {
            get
            {
                return this._boxes;
            }
            set
            {
                this._boxes = value;
            }
        }
        public List<CollagingTool> ToolList
        {
            get
            {
                return this._toolList;
            }
            set
            {
                this._toolList = value;
            }
        }


        /// <summary>
        /// Builds an empty 7 by 7 board with no tools and zero energy; no energy bar exists until
        /// Initialization runs.
        /// </summary>
        public Square()
        {
            _boxNumOfWidth = 7;
            _boxNumOfHeight = 7;
            this._boxes = new Box[_boxNumOfWidth, _boxNumOfHeight];

            for (int i = 0; i < _boxNumOfWidth; ++i)
            {
                for (int j = 0; j < _boxNumOfHeight; ++j)
                {
                    this._boxes[i, j] = new Box();
                }
            }

            this._toolList = new List<CollagingTool>();
            this._floatingToolList = new List<CollagingTool>();
            this._buffLightManager = new BuffLightManager();
            this._hint = null;
            this._maxEnergy = 0;
            this._nowEnergy = 0;
            // These go through the property setters, which iterate _boxes and both tool lists, so
            // they must run after those are created.
            this.BoxTransparentVec4 = new Vector4(0);
            this.BoxOffsetPos = new Vector2(0);
            this.ToolTransparentVec4 = new Vector4(0);
            this.ToolOffsetPos = new Vector2(0);
        }

        //isClearBuff 是否要清掉原本的Buff特效
        public Square(Square square, bool isClearBuff)
        {
            // Each cell is built through the Box copy constructor from the matching source cell.
            _boxNumOfWidth = square.BoxNumOfWidth;
            _boxNumOfHeight = square.BoxNumOfHeight;
            this._boxes = new Box[_boxNumOfWidth, _boxNumOfHeight];

            for (int i = 0; i < square.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < square.BoxNumOfHeight; ++j)
                {
                    this._boxes[i, j] = new Box(square.Boxes[i, j]);
                }
            }

            // The lists are new but hold the same CollagingTool objects as the source square.
            // Clearing Buffs below, and any later change to one of these tools, therefore also
            // shows in the source square.
            this._toolList = new List<CollagingTool>(square.ToolList);
            this._floatingToolList = new List<CollagingTool>(square._floatingToolList);
            this._buffLightManager = new BuffLightManager(square._buffLightManager);

            if (isClearBuff)
            {
                foreach (CollagingTool item in this._toolList)
                {
                    item.Buffs.Clear();
                }
            }
            // The core is shared by reference, _hint is not carried over and no energy bar is
            // copied, so Initialization is needed before Draw or Update.
            this._core = square.Core;
            this._maxEnergy = square._maxEnergy;
            this._nowEnergy = square._nowEnergy;
            this._hint = null;
            this.BoxTransparentVec4 = new Vector4(0);
            this.BoxOffsetPos = new Vector2(0);
            this.ToolTransparentVec4 = new Vector4(0);
            this.ToolOffsetPos = new Vector2(0);
        }

        /// <summary>
        /// Initializes every cell and every placed and floating tool, then creates the energy bar.
        /// The bar is moved by the difference between the current share and its own percent,
        /// because AnimateAddPercent is given an amount to add.
        /// </summary>
        public void Initialization()
        {
            for (int i = 0; i < _boxNumOfWidth; ++i)
            {
                for (int j = 0; j < _boxNumOfHeight; ++j)
                {
                    this._boxes[i, j].Initialization();
                }
            }

            foreach (CollagingTool item in this._toolList)
            {
                item.Initialization();
            }
            foreach (CollagingTool item in this._floatingToolList)
            {
                item.Initialization();
            }
            EnergyBar = new ProgressBar(Art.ProgressBarFrame, Art.ProgressBarInner, Art.ProgressBarMask, Art.ProgressBarLight, new Rectangle(130, 440, 200, 20));
            this.EnergyBar.AnimateAddPercent(GetEnergyShare() - EnergyBar.Percent);
        }

        /// <summary>
        /// nowEnergy / maxEnergy, or 0 when there is no capacity (no core on the board).
        /// </summary>
        private float GetEnergyShare()
        {
            // Example: now 3 and max 10 give 0.3; now 2 and max 0 give 0 here, even though
            // IsOverPower reports true for that case.
            return this._maxEnergy == 0 ? 0f : (float)this._nowEnergy / (float)this._maxEnergy;
        }

        /// <summary>
        /// Rebuilds the board as the default constructor does, seeds the core and cart, runs
        /// Initialization, and then sets box and tool transparency to 255 in every component.
        /// </summary>
        public void Reset()
        {

            _boxNumOfWidth = 7;
            _boxNumOfHeight = 7;
            this._boxes = new Box[_boxNumOfWidth, _boxNumOfHeight];

            for (int i = 0; i < _boxNumOfWidth; ++i)
            {
                for (int j = 0; j < _boxNumOfHeight; ++j)
                {
                    this._boxes[i, j] = new Box();
                }
            }

            this._toolList = new List<CollagingTool>();
            this._floatingToolList = new List<CollagingTool>();
            this._buffLightManager = new BuffLightManager();
            this._hint = null;
            this._maxEnergy = 0;
            this._nowEnergy = 0;
            //當復位時要把 核心與貨物做好
            ProduceRobot();
            // ProduceRobot leaves the last placed tool, the cart, in _hint even though it now sits
            // in _toolList, so the hand is emptied again here.
            this._hint = null;

            //復位一次就好
            this.Initialization();

            this.BoxTransparentVec4 = Vector4.One * 255;
            this.ToolTransparentVec4 = Vector4.One * 255;
        }

        /// <summary>
        /// Acts only while a tool is held: Drag moves the tool under the finger, and DragComplete
        /// drops it with PartialBrute placement and always empties the hand.
        /// </summary>
        public void Input(InputState input)
        {
            if (_hint != null)
            {
                //移動提示
                if (input.InputTouch == InputTouch.Drag)
                {
                    // Clears the marks at the hint's previous position before it moves; NoHint is
                    // written to every in-board cell it covers, whatever that cell's state.
                    JudgeHintInWhereBox(BoxHint.NoHint);
                    // Centres the shape's bounding box under the drag point, shifted a further 25
                    // pixels up and left; the position is only snapped to cells on placement.
                    _hint.X = (int)input.DragVec2.X - _hint.BoxNumOfWidth * Constant.BoxLength / 2 - 25;
                    _hint.Y = (int)input.DragVec2.Y - _hint.BoxNumOfHeight * Constant.BoxLength / 2 - 25;

                    if (!_showBlinkBox)
                    {
                        // Marks the cells that could accept the shape under the connection rules.
                        // This runs once per drag, so the marks reflect the board as it was when
                        // the drag began.
                        ShowCanConnectedBox(_hint);
                        _showBlinkBox = true;
                    }

                }
                //放下零件 
                if (input.InputTouch == InputTouch.DragComplete)
                {
                    // Every cell blinks again after the drop, replacing the per-cell reachability
                    // marks.
                    ShowAllBoxBlink();
                    _showBlinkBox = false;

                    Art.PickSound.Play();
                    JudgeHintInWhereBox(BoxHint.NoHint);
                    // PartialBrute skips the connection rules and removes the tools the shape
                    // overlaps. If any shape cell is off the board the call returns false without
                    // storing the tool anywhere, so emptying _hint below leaves that tool out of
                    // the square.
                    DetectAndAddHintToolToBoxes(PutIn.PartialBrute, false);
                    this._hint = null;
                }
            }


        }

        /// <summary>
        /// Picks up whatever lies under the first drag point, checking floating tools before the
        /// placed tool in that cell, which is then taken off the board. Returns the new hint, or
        /// null when nothing is there or X is -1.
        /// </summary>
        public CollagingTool InputForSelectingToolInBox(Point firstDragPoint)
        {
            if (firstDragPoint.X == -1)
                return null;
            // Floor division maps the touch pixel to the cell containing it, with no rounding:
            // (171, 98) gives cell (2, 1).
            Point boxIndex = new Point((firstDragPoint.X - 63) / 54, (firstDragPoint.Y - 44) / 54);


            //拖動搬運
            foreach (var item in this._floatingToolList)
            {
                // Adding 27, half of 54, rounds the tool's top-left pixel to the nearest cell, so
                // a floating tool resting off the grid still maps to a cell.
                int toolX = (item.X - 63 + 27) / 54;
                int toolY = (item.Y - 44 + 27) / 54;
                for (int i = 0; i < item.BoxNumOfWidth; ++i)
                {
                    for (int j = 0; j < item.BoxNumOfHeight; ++j)
                    {
                        Box box = item.ShapeBoxes[i, j];
                        if (box.Enable && (toolX + i) == boxIndex.X && (toolY + j) == boxIndex.Y)
                        {
                            this._hint = item;
                            // Removing from the list being enumerated is only valid because the
                            // method returns straight away, before the enumerator advances.
                            this._floatingToolList.Remove(item);
                            return this._hint;
                        }
                    }
                }
            }

            // ToolIndex is -1 for an empty cell, otherwise the position of the covering tool in
            // _toolList.
            int toolIndex = this._boxes[boxIndex.X, boxIndex.Y].ToolIndex;
            if (toolIndex != -1)
            {
                Art.PickSound.Play();
                // The tool is fetched before RemoveTheTool because that call deletes its entry and
                // renumbers the rest.
                CollagingTool tool = this._toolList[toolIndex];

                //Remove tool 之後一定要 計算 core
                RemoveTheTool(toolIndex);

                this._hint = tool;
                return this._hint;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Retries each floating tool under FullBrute rules, which place a tool only when
        /// IsToolCanPutInBox passes and never remove placed tools. Each candidate goes into _hint
        /// for the attempt, and the tool held before the loop is saved and restored afterwards.
        /// </summary>
        public void AddFloatingToolToTool()
        {
            CollagingTool heldHint = this._hint;
            int length = this._floatingToolList.Count;
            // Iterates from the end so that removing the current item leaves the indices still to
            // be visited unchanged.
            for (int i = length - 1; i >= 0; i--)
            {
                CollagingTool item = this._floatingToolList[i];
                this._hint = item;
                JudgeHintInWhereBox(BoxHint.NoHint);
                // Passing true for floating stops the call from adding the tool to the floating
                // list a second time and from calling back into this method.
                if (DetectAndAddHintToolToBoxes(PutIn.FullBrute, true))
                {
                    this._floatingToolList.Remove(item);
                }
                this._hint = null;
            }
            this._hint = heldHint;
        }

        /// <summary>
        /// Takes a placed tool off the board and sets its Enable back to true. It clears the tool's
        /// cells, closes the empty cells its connectors had opened and shifts later indices down.
        /// It then removes the tool from the list, retries floating tools and reruns connectivity.
        /// </summary>
        public void RemoveTheTool(int toolIndex)
        {

            _toolList[toolIndex].Enable = true;
            // Nearest-cell rounding of the tool's top-left pixel: X 171 gives (171 - 63 + 27) / 54
            // = 2.
            int x = (_toolList[toolIndex].X - 63 + 27) / 54;
            int y = (_toolList[toolIndex].Y - 44 + 27) / 54;
            for (int i = 0; i < _toolList[toolIndex].BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < _toolList[toolIndex].BoxNumOfHeight; ++j)
                {
                    Box shape = _toolList[toolIndex].ShapeBoxes[i, j];
                    if (shape.Enable)
                    {
                        //放置周圍的框框enable
                        EnableOrDisableConnectingBox(shape, x + i, y + j, false);
                        _boxes[x + i, y + j].Reset();
                        _boxes[x + i, y + j].Enable = false;
                    }
                }
            }
            // Renumbers the cells of tools after the removed one to match RemoveAt below: removing
            // index 1 from [A, B, C] changes C's cells from 2 to 1.
            for (int i = 0; i < _boxNumOfWidth; ++i)
            {
                for (int j = 0; j < _boxNumOfHeight; ++j)
                {
                    if (_boxes[i, j].ToolIndex > toolIndex)
                    {
                        _boxes[i, j].ToolIndex = _boxes[i, j].ToolIndex - 1;
                    }
                }
            }
            _toolList.RemoveAt(toolIndex);
            // Floating tools get a chance at the freed cells before connectivity is recomputed for
            // the board as a whole.
            this.AddFloatingToolToTool();
            CheckToolAllConnected();
        }

        /// <summary>
        /// Puts the tool in hand at the tap pixel as given, without snapping or centring.
        /// </summary>
        public void AddToolToHint(CollagingTool Tool, Point tapLocation)
        {
            _hint = Tool;
            _hint.X = tapLocation.X;
            _hint.Y = tapLocation.Y;
        }

        public bool IsToolInHand()
        {
            if (_hint == null)
                return false;
            else
                return true;
        }

        public void Close()
        {
        }
        /// <summary>
        /// Seeds the board with a core at pixel (183, 224) and a cart at (113, 264), both facing
        /// right and both placed under Normal rules. Snapping puts the core in cell (2, 3) at pixel
        /// (171, 206) and the cart in cell (1, 4) at pixel (117, 260).
        /// </summary>
        public void ProduceRobot()
        {
            _hint = new CollagingCore(Directs.Right);
            this._hint.X = 183;
            this._hint.Y = 224;
            this.ProduceBuff(-1, _hint);
            // The core goes first: with _toolList empty, placement disables every cell before
            // writing the core, and the connectivity pass that follows finds the core to start
            // from.
            DetectAndAddHintToolToBoxes(PutIn.Normal, false);

            _hint = new CollagingCart(Directs.Right);
            this._hint.X = 113;
            this._hint.Y = 264;
            this.ProduceBuff(-1, _hint);
            DetectAndAddHintToolToBoxes(PutIn.Normal, false);
        }

        /// <summary>
        /// Returns the cell one step away in a single direction, or null past the board edge; the
        /// four diagonal directions always give null.
        /// </summary>
        public Box MoveToDirect(Directs direct, int x, int y)
        {
            switch (direct)
            {
                case Directs.Down:
                    if (y + 1 >= this._boxNumOfHeight)
                        return null;
                    else
                        return this._boxes[x, y + 1];

                case Directs.Up:
                    if (y - 1 < 0)
                        return null;
                    else
                        return this._boxes[x, y - 1];

                case Directs.Right:
                    if (x + 1 >= this._boxNumOfWidth)
                        return null;
                    else
                        return this._boxes[x + 1, y];
                case Directs.Left:

                    if (x - 1 < 0)
                        return null;
                    else
                        return this._boxes[x - 1, y];
                case Directs.UpAndLeft:
                    break;
                case Directs.UpAndRight:
                    break;
                case Directs.DownAndLeft:
                    break;
                case Directs.DownAndRight:
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Pixel centre of the core's bounding rectangle; _core must not be null, which holds only
        /// after a connectivity pass has found a core tool.
        /// </summary>
        public Vector2 GetCorePosion()
        {
            return new Vector2(_core.X + _core.BoxNumOfWidth * Constant.BoxLength / 2,
                               _core.Y + _core.BoxNumOfHeight * Constant.BoxLength / 2);
        }

        /// <summary>
        /// Both values zero counts as not over power. Otherwise, use at or above capacity is: now
        /// 10 with max 10 gives true, and now 2 with max 0 gives true.
        /// </summary>
        public bool IsOverPower()
        {
            if (this._maxEnergy == 0 && this._nowEnergy == 0)
            {
                return false;
            }
            return (this._nowEnergy >= this._maxEnergy);
        }

        /// <summary>
        /// Applies the same three rules as IsToolCanPutInBox, but to a board cell given directly,
        /// and without the off-board check. Neighbours are looked up around cell (toolX, toolY) for
        /// every enabled shape cell. ShowCanConnectedBox uses the result to decide which cells
        /// blink during a drag.
        /// </summary>
        private bool IsToolCanConnectedBox(CollagingTool tool, int toolX, int toolY)
        {
            // A tool without the flag needs no link of that kind and starts out satisfied; the
            // loops below can only turn these flags from false to true.
            bool isConnectedHS = !tool.ActiveAnyConnectBeFeedback;
            bool isConnectedZ = !tool.ActiveAnyBeConnect;
            for (int i = 0; i < tool.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < tool.BoxNumOfHeight; ++j)
                {
                    #region fir for
                    if (tool.ShapeBoxes[i, j].Enable)
                    {
                        #region Hs
                        if (!isConnectedHS)
                        {
                            foreach (var item in tool.ShapeBoxes[i, j].ConnectDirect)
                            {
                                Box box = MoveToDirect(item, toolX, toolY);
                                if (box != null)
                                {
                                    // Until the board has both a placed tool and a core, any
                                    // in-board neighbour satisfies this rule.
                                    if (_toolList.Count != 0 && this._core != null)
                                    {
                                        if (box.Enable)
                                        {
                                            foreach (var item2 in box.BeConnectedDirect)
                                            {
                                                // Facing check: the loop in ExpendBuffForTool steps
                                                // through the direction values 1, 2, 4 and 8. Among
                                                // those, a sum of 5 pairs 1 with 4 and a sum of 10
                                                // pairs 2 with 8, so a connector matches only a
                                                // neighbour side that points back at it.
                                                if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                                {
                                                    isConnectedHS = true;
                                                    break;
                                                }
                                            }
                                            foreach (var item2 in box.AnyBeConnectedDirect)
                                            {
                                                if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                                {
                                                    isConnectedHS = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        isConnectedHS = true;
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Z
                        // The reverse link: one of this cell's AnyBeConnected directions must face
                        // an enabled cell whose connector points back.
                        if (!isConnectedZ)
                        {
                            foreach (var item in tool.ShapeBoxes[i, j].AnyBeConnectedDirect)
                            {
                                Box box = MoveToDirect(item, toolX, toolY);
                                if (box != null && box.Enable)
                                {
                                    foreach (var item2 in box.ConnectDirect)
                                    {
                                        if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                        {
                                            isConnectedZ = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region B
                        // Every BeConnected direction is required. Pointing off the board fails at
                        // once, and once any tool is placed the facing cell must be enabled and
                        // hold a connector pointing back.
                        if (tool.ShapeBoxes[i, j].BeConnectedDirect.Count != 0)
                        {
                            foreach (var item in tool.ShapeBoxes[i, j].BeConnectedDirect)
                            {
                                Box box = MoveToDirect(item, toolX, toolY);
                                if (box == null)
                                {
                                    return false;
                                }
                                else if (_toolList.Count != 0)
                                {
                                    if (!box.Enable)
                                        return false;
                                    bool isConnected = false;
                                    foreach (var item2 in box.ConnectDirect)
                                    {
                                        if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                        {
                                            isConnected = true;
                                        }
                                    }
                                    if (!isConnected) return false;
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
            }
            // Passes only when both flags are set; a B failure has already returned false.
            if (isConnectedHS)
                return isConnectedZ;
            return false;
        }

        /// <summary>
        /// Sets Blink on every cell; the drop uses this to end the drag's reachability highlight.
        /// </summary>
        private void ShowAllBoxBlink()
        {
            foreach (Box box in _boxes)
            {
                box.Blink = true;
            }
        }

        private void ShowCanConnectedBox(CollagingTool tool)
        {
            // The fixed 7 by 7 loop matches the board size built by the default constructor and
            // Reset.
            for (int i = 0; i < 7; ++i)
            {
                for (int j = 0; j < 7; ++j)
                {
                    if (IsToolCanConnectedBox(tool, i, j))
                    {
                        _boxes[i, j].Blink = true;
                    }
                    else
                    {
                        _boxes[i, j].Blink = false;
                    }
                }
            }
        }

        /// <summary>
        /// Red from 70 percent of capacity used, yellow from 50 percent, blue below that: now 6
        /// with max 10 gives 0.6, which is yellow.
        /// </summary>
        private Color GetEnergyColor()
        {
            float percent = ((float)this._nowEnergy / (float)_maxEnergy);
            if (percent >= 0.7f)
                return Color.Red;
            else if (percent >= 0.5f)
                return Color.Yellow;
            else
                return Color.Blue;
        }
        /// <summary>
        /// The filled width is the used share of 200 pixels: now 5 with max 10 gives 100.
        /// </summary>
        private Rectangle GetEnergyDrawBound()
        {
            return new Rectangle(130, 440, (int)(200f * this._nowEnergy / this._maxEnergy), 20);
        }

        private string GetEnergyText()
        {
            // Shows remaining energy over capacity: max 10 with now 3 gives "7/10".
            return (_maxEnergy - _nowEnergy).ToString() + "/" + _maxEnergy.ToString();
        }

        private Vector2 GetEnergyTextPosition()
        {
            return new Vector2(340, 440);
        }

        /// <summary>
        /// Marks every in-board cell under the hint as HintConnect, replacing the marks
        /// JudgeHintInWhereBox has just written.
        /// </summary>
        private void HintBoxAllTurnToEnable()
        {

            for (int i = 0; i < _hint.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < _hint.BoxNumOfHeight; ++j)
                {
                    if (_hint.ShapeBoxes[i, j].Enable)
                    {
                        // Subtracting the board origin and adding half a cell (27) makes the
                        // division below pick the nearest cell for this shape cell.
                        int x = _hint.X - 63 + 27 + Constant.BoxLength * i;
                        int y = _hint.Y - 44 + 27 + Constant.BoxLength * j;
                        if (IsInSideofBoxes(x, y))
                        {
                            _boxes[x / Constant.BoxLength, y / Constant.BoxLength].HintEnable = BoxHint.HintConnect;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a highlight mark on each in-board cell under the hint and reports whether every
        /// shape cell is on the board and, unless marks are being cleared, enabled. NoHint clears
        /// marks without judging. HintEnable also turns the marks into HintConnect when the
        /// placement rules pass.
        /// </summary>
        public bool JudgeHintInWhereBox(BoxHint hintenable)
        {
            bool isHintInSideofBoxes = true;

            for (int i = 0; i < _hint.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < _hint.BoxNumOfHeight; ++j)
                {
                    if (_hint.ShapeBoxes[i, j].Enable)
                    {
                        int x = _hint.X - 63 + 27 + Constant.BoxLength * i;
                        int y = _hint.Y - 44 + 27 + Constant.BoxLength * j;
                        if (IsInSideofBoxes(x, y))
                        {
                            // A disabled cell gets HintDisable and makes the result false, unless
                            // the call is only clearing marks.
                            if (_boxes[x / Constant.BoxLength, y / Constant.BoxLength].Enable || hintenable == BoxHint.NoHint)
                            {
                                _boxes[x / Constant.BoxLength, y / Constant.BoxLength].HintEnable = hintenable;
                            }
                            else
                            {
                                _boxes[x / Constant.BoxLength, y / Constant.BoxLength].HintEnable = BoxHint.HintDisable;
                                isHintInSideofBoxes = false;
                            }
                        }
                        else
                        {
                            isHintInSideofBoxes = false;
                        }
                    }
                }
            }

            // Passing the placement rules overrides the per-cell result and returns true.
            if (IsToolCanPutInBox(_hint) && hintenable == BoxHint.HintEnable)
            {
                HintBoxAllTurnToEnable();
                return true;
            }
            else
            {
                return isHintInSideofBoxes;
            }

        }

        public void ProduceBuff(int toolIndex, CollagingTool tool)
        {
        }

        /// <summary>
        /// Reports whether any enabled shape cell lands on an occupied cell. With remove set, each
        /// tool found is taken off the board; otherwise the incoming tool is marked disabled. A
        /// shape cell off the board returns false at once, but tools removed before that point stay
        /// removed.
        /// </summary>
        private bool HaveToolInTool(CollagingTool tool, bool remove)
        {
            bool isHaveTool = false;
            for (int i = 0; i < tool.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < tool.BoxNumOfHeight; ++j)
                {
                    if (tool.ShapeBoxes[i, j].Enable)
                    {
                        int x = tool.X - 63 + 27 + Constant.BoxLength * i;
                        int y = tool.Y - 44 + 27 + Constant.BoxLength * j;
                        // Pixel bounds after the origin shift: each value must lie strictly
                        // between 0 and the board's pixel size.
                        if (x >= Constant.BoxLength * _boxNumOfWidth || x <= 0 || y >= Constant.BoxLength * _boxNumOfHeight || y <= 0)
                        {
                            return false;
                        }
                        int toolIndex = -1;
                        if ((toolIndex = _boxes[x / Constant.BoxLength, y / Constant.BoxLength].ToolIndex) != -1)
                        {
                            isHaveTool = true;
                            if (remove)
                            {
                                // RemoveTheTool clears and renumbers cells during this loop, so
                                // later shape cells read the updated indices. Each call also
                                // retries floating tools and reruns connectivity.
                                RemoveTheTool(toolIndex);
                            }
                            else
                            {
                                tool.Enable = false;
                            }
                        }
                    }
                }
            }

            return isHaveTool;
        }

        /// <summary>
        /// Placement rules. Normal and PartialBrute place without IsToolCanPutInBox passing;
        /// FullBrute needs it to pass. A shape with any cell off the board is always rejected.
        /// Under Normal or FullBrute, overlapping an existing tool sends the hint to the floating
        /// list instead of placing it. Under PartialBrute, the overlapped tools are removed and
        /// the hint takes their place.
        /// </summary>
        public bool DetectAndAddHintToolToBoxes(PutIn putin, bool floating)
        {
            // Normal and PartialBrute skip IsToolCanPutInBox, so they are checked for off-board
            // cells here; FullBrute has already made this check inside IsToolCanPutInBox.
            if (IsToolCanPutInBox(_hint) || putin == PutIn.Normal || putin == PutIn.PartialBrute)
            {
                if (IsToolOutSide(_hint))
                    return false;
                // Snapping: X 190 gives (190 - 63 + 27) / 54 = 2, so X becomes 63 + 2 * 54 = 171,
                // the nearest cell origin.
                int x = _hint.X - 63 + 27;
                int y = _hint.Y - 44 + 27;
                //是為了避免快速移動時，提示Tool 與Box 沒有對齊~!
                _hint.X = 63 + (x / 54) * 54;
                _hint.Y = 44 + (y / 54) * 54;

                // Under Normal the overlapped tools are removed and the hint still floats; under
                // FullBrute they stay in place and only the hint is disabled.
                if (HaveToolInTool(_hint, putin == PutIn.Normal || putin == PutIn.PartialBrute) && putin != PutIn.PartialBrute)
                {
                    // A tool being retried from the floating list is already in it, so only a
                    // fresh drop adds it.
                    if (!floating)
                    {
                        _floatingToolList.Add(_hint);
                    }
                    _hint.Enable = false;
                    return false;
                }

                // The first tool on an empty board disables every cell first, so afterwards the
                // only enabled cells are the ones it covers or its connectors open.
                if (_toolList.Count == 0)
                {
                    for (int i = 0; i < this._boxNumOfWidth; ++i)
                    {
                        for (int j = 0; j < _boxNumOfHeight; ++j)
                        {
                            _boxes[i, j].Enable = false;
                        }
                    }
                }


                for (int i = 0; i < _hint.BoxNumOfWidth; ++i)
                {
                    for (int j = 0; j < _hint.BoxNumOfHeight; ++j)
                    {
                        if (_hint.ShapeBoxes[i, j].Enable)
                        {
                            x = _hint.X - 63 + 27 + Constant.BoxLength * i;
                            y = _hint.Y - 44 + 27 + Constant.BoxLength * j;
                            _boxes[x / Constant.BoxLength, y / Constant.BoxLength].Enable = true;
                            this._boxes[x / Constant.BoxLength, y / Constant.BoxLength].CanbeConnected = false;
                            // The new tool's index is the current count, written before the Add
                            // below so the cells and the list agree.
                            _boxes[x / Constant.BoxLength, y / Constant.BoxLength].ToolIndex = this._toolList.Count;
                            _boxes[x / Constant.BoxLength, y / Constant.BoxLength].Copy(_hint.ShapeBoxes[i, j]);
                            _boxes[x / Constant.BoxLength, y / Constant.BoxLength].HintEnable = BoxHint.NoHint;

                            //放置周圍的框框
                            EnableOrDisableConnectingBox(_hint.ShapeBoxes[i, j], x / Constant.BoxLength, y / Constant.BoxLength, true);
                        }
                    }
                }

                // The tool is added before the connectivity pass so the pass can reach it through
                // the indices just written.
                _toolList.Add(_hint);
                CheckToolAllConnected();

                // Only a fresh placement retries floating tools, which keeps AddFloatingToolToTool
                // from calling itself.
                if (!floating)
                {
                    this.AddFloatingToolToTool();
                }


                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Opens (able true) or closes (able false) the empty cells this cell's connectors point
        /// at, setting both Enable and CanbeConnected. Cells that hold a tool are left unchanged.
        /// </summary>
        private void EnableOrDisableConnectingBox(Box box, int x, int y, bool able)
        {
            if (box.ConnectDirect.Count != 0)
            {
                foreach (Directs direct in box.ConnectDirect)
                {
                    Box nextBox = MoveToDirect(direct, x, y);
                    if (nextBox != null && nextBox.ToolIndex == -1)
                    {
                        nextBox.Enable = able;
                        nextBox.CanbeConnected = able;
                    }
                }
            }
        }

        /// <summary>
        /// True when any enabled shape cell, rounded to its nearest cell, falls outside the board;
        /// pixels at or left of the shifted origin count as outside.
        /// </summary>
        private bool IsToolOutSide(CollagingTool tool)
        {
            for (int i = 0; i < tool.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < tool.BoxNumOfHeight; ++j)
                {
                    if (tool.ShapeBoxes[i, j].Enable)
                    {
                        int x = tool.X - 63 + 27 + Constant.BoxLength * i;
                        int y = tool.Y - 44 + 27 + Constant.BoxLength * j;
                        if (x / Constant.BoxLength >= _boxNumOfWidth || x <= 0 || y / Constant.BoxLength >= _boxNumOfHeight || y <= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Placement rules for a tool at its current pixel position, with each shape cell rounded
        /// to its nearest board cell. HS: a tool with ActiveAnyConnectBeFeedback needs at least one
        /// connector facing a side that points back. Z: a tool with ActiveAnyBeConnect needs at
        /// least one AnyBeConnected side facing a connector. B: once any tool is placed, every
        /// BeConnected side must face a connector. All three must hold.
        /// </summary>
        private bool IsToolCanPutInBox(CollagingTool tool)
        {
            bool isConnectedHS = !tool.ActiveAnyConnectBeFeedback;
            bool isConnectedZ = !tool.ActiveAnyBeConnect;

            if (IsToolOutSide(tool))
                return false;

            for (int i = 0; i < tool.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < tool.BoxNumOfHeight; ++j)
                {
                    #region First For
                    if (tool.ShapeBoxes[i, j].Enable)
                    {
                        // 現在好hinttool中的box位置
                        int x = tool.X - 63 + 27 + Constant.BoxLength * i;
                        int y = tool.Y - 44 + 27 + Constant.BoxLength * j;
                        #region HS
                        if (!isConnectedHS)
                        {
                            // 代表有連接的部分
                            foreach (var item in tool.ShapeBoxes[i, j].ConnectDirect)
                            {
                                Box box = MoveToDirect(item, x / Constant.BoxLength, y / Constant.BoxLength);
                                if (box != null)
                                {
                                    if (_toolList.Count != 0 && this._core != null)
                                    {
                                        if (box.Enable)
                                        {
                                            foreach (var item2 in box.BeConnectedDirect)
                                            {
                                                if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                                {
                                                    isConnectedHS = true;
                                                    break;
                                                }
                                            }
                                            foreach (var item2 in box.AnyBeConnectedDirect)
                                            {
                                                if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                                {
                                                    isConnectedHS = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        isConnectedHS = true;
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Z
                        if (!isConnectedZ)
                        {
                            foreach (var item in tool.ShapeBoxes[i, j].AnyBeConnectedDirect)
                            {
                                Box box = MoveToDirect(item, x / Constant.BoxLength, y / Constant.BoxLength);
                                if (box != null && box.Enable)
                                {
                                    foreach (var item2 in box.ConnectDirect)
                                    {
                                        if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                        {
                                            isConnectedZ = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region B
                        if (tool.ShapeBoxes[i, j].BeConnectedDirect.Count != 0)
                        {
                            foreach (var item in tool.ShapeBoxes[i, j].BeConnectedDirect)
                            {
                                Box box = MoveToDirect(item, x / Constant.BoxLength, y / Constant.BoxLength);
                                if (box == null)
                                {
                                    return false;
                                }
                                else if (_toolList.Count != 0)
                                {
                                    if (!box.Enable)
                                        return false;
                                    bool isConnected = false;
                                    foreach (var item2 in box.ConnectDirect)
                                    {
                                        if ((int)item2 + (int)item == 5 || (int)item2 + (int)item == 10)
                                        {
                                            isConnected = true;
                                        }
                                    }
                                    if (!isConnected) return false;
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
            }
            if (isConnectedHS)
                return isConnectedZ;
            return false;
        }

        /// <summary>
        /// Recomputes which tools are connected: it clears Visited, finds the core, floods outward
        /// from it, then disables whatever was not reached and rebuilds energy. With no core
        /// nothing is visited, so every tool is disabled and both totals become 0.
        /// </summary>
        private void CheckToolAllConnected()
        {
            _core = null;
            _core = InitialGraphTraversal();
            if (_core != null)
            {
                BFS(_core);
            }


            DisableUnVisitedTool();
        }

        /// <summary>
        /// Called only for tools reached from the core, so unconnected tools add neither capacity
        /// nor cost.
        /// </summary>
        private void AddToolUpdateEnergy(CollagingTool tool)
        {
            this._maxEnergy += tool.AddEnergyMax;
            this._nowEnergy += tool.CostEnergy;
        }

        /// <summary>
        /// Runs after the flood. Unreached tools are disabled and the empty cells their connectors
        /// face are opened; reached tools are enabled and counted into the new energy totals. The
        /// bar then animates to the new share if it exists.
        /// </summary>
        private void DisableUnVisitedTool()
        {
            this._maxEnergy = 0;
            this._nowEnergy = 0;
            foreach (var item in _toolList)
            {
                if (!item.Visited)
                {
                    // Plain division without the +27 rounding; for a tool whose X lies exactly on
                    // a cell origin, both forms give the same cell.
                    int toolX = (item.X - 63) / Constant.BoxLength;
                    int toolY = (item.Y - 44) / Constant.BoxLength;
                    item.Enable = false;
                    for (int i = 0; i < item.BoxNumOfWidth; ++i)
                        for (int j = 0; j < item.BoxNumOfHeight; ++j)
                        {
                            Box box = item.ShapeBoxes[i, j];
                            if (box.Enable)
                            {
                                this.EnableOrDisableConnectingBox(box, toolX + i, toolY + j, true);
                            }
                        }
                }
                else
                {
                    item.Enable = true;
                    this.AddToolUpdateEnergy(item);
                }
            }
            // The bar is null until Initialization, and this code runs during Reset's
            // ProduceRobot, before Initialization is called.
            if (this.EnergyBar != null)
            {
                this.EnergyBar.AnimateAddPercent(GetEnergyShare() - EnergyBar.Percent);
            }
        }

        private void AddBuff(CollagingTool tool, CollagingBuff buff)
        {
        }

        /// <summary>
        /// Offsets are measured from the shifted origin with strict bounds, so 0 and the full board
        /// size count as outside.
        /// </summary>
        private bool IsInSideofBoxes(int x, int y)
        {
            return x < Constant.BoxLength * _boxNumOfWidth && x > 0 && y < Constant.BoxLength * _boxNumOfHeight && y > 0;
        }

        /// <summary>
        /// Unlike the other checks, this tests every cell of the hint's bounding grid, enabled or
        /// not.
        /// </summary>
        private bool HintInSideofBoxes()
        {
            for (int i = 0; i < _hint.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < _hint.BoxNumOfHeight; ++j)
                {
                    int x = _hint.X - 63 + 27 + Constant.BoxLength * i;
                    int y = _hint.Y - 44 + 27 + Constant.BoxLength * j;
                    if (!IsInSideofBoxes(x, y))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Clears the Visit marks on the shape's own cells before a flood over that shape.
        /// </summary>
        private void InitialBoxGraphTraversal(CollagingTool tool)
        {
            for (int i = 0; i < tool.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < tool.BoxNumOfHeight; ++j)
                {
                    tool.ShapeBoxes[i, j].Visit = false;
                }
            }

        }

        private CollagingTool InitialGraphTraversal()
        {
            CollagingTool core = null;
            foreach (var tool in _toolList)
            {
                tool.Visited = false;
                // Only the first core found is used; Visited is still cleared on every tool.
                if (tool.Name == AllTools.Core && core == null)
                {
                    core = tool;
                }
            }
            // The hint is cleared too because ExpendBuffBFS can reach it through
            // BeOrNotBeConnectHint and marks it Visited.
            if (_hint != null)
            {
                _hint.Visited = false;
            }
            return core;
        }

        /// <summary>
        /// Floods the tool's own shape from its first enabled cell. It adds a buff light on each
        /// side of an enabled cell that faces off the shape or onto a disabled shape cell, unless
        /// that cell and side appear in connectBox. Lights go at (X + column, Y + row). The shape
        /// needs at least one enabled cell; with none, x and y stay -1 and indexing ShapeBoxes
        /// throws.
        /// </summary>
        public void ExpendBuffForTool(int toolIndex, CollagingBuff buff, int X, int Y, List<PointWithDirect> connectBox,CollagingTool tool)
        {
            this.InitialBoxGraphTraversal(tool);
            Queue<Point> queue = new Queue<Point>();

            #region find start point of tool
            int x = -1;
            int y = -1;
            // Scans column by column and starts at the first enabled cell found, so a shape with
            // an empty column 0 starts at the topmost enabled cell of column 1.
            for (int i = 0; i < tool.BoxNumOfWidth; i++)
            {
                if (x != -1)
                    break;
                for (int j = 0; j < tool.BoxNumOfHeight; j++)
                {
                    if (tool.ShapeBoxes[i, j].Enable)
                    {
                        x = i;
                        y = j;
                        break;
                    }
                }
            }
            #endregion
            tool.ShapeBoxes[x,y].Visit = true;
            queue.Enqueue(new Point(x, y));
            while (queue.Count > 0)
            {
                Point point = queue.Dequeue();
                // Steps direct through 1, 2, 4 and 8, converting each to a cell offset with
                // Tool.DirectToPoint.
                for (int direct = 1, i = 0; i < 4; direct *= 2, ++i)
                {
                    Directs _direct = (Directs)direct;
                    Point nextBox = Point.Zero;
                    nextBox.X = point.X + Tool.DirectToPoint(_direct).X;
                    nextBox.Y = point.Y + Tool.DirectToPoint(_direct).Y;
                    if (nextBox.X >= tool.BoxNumOfWidth || nextBox.X <0 || nextBox.Y >= tool.BoxNumOfHeight || nextBox.Y < 0)
                    {
                        // 是外面了  判斷是否要給 buff光流
                        bool light = true;
                        for (int k = 0; k < connectBox.Count;k++ )
                        {
                            PointWithDirect temp = connectBox[k];
                            // A listed cell and side is a join with another tool, so that side
                            // gets no light.
                            if (temp.Equals(new PointWithDirect(point.X, point.Y, _direct)))
                            {
                                light = false;
                            }
                        }
                        if (light)
                        {
                            this._buffLightManager.AddLightning(toolIndex, _direct, X + point.X, Y + point.Y, buff.Color);
                        }
                        continue;
                    }
                    Box box = tool.ShapeBoxes[nextBox.X, nextBox.Y];
                    if (!box.Enable)
                    {
                        bool light = true;
                        for (int k = 0; k < connectBox.Count; k++)
                        {
                            if (connectBox[k].Equals(new PointWithDirect(point.X, point.Y, _direct)))
                            {
                                light = false;
                            }
                        }
                        if (light)
                        {
                            this._buffLightManager.AddLightning(toolIndex, _direct, X + point.X, Y + point.Y, buff.Color);
                        }

                    }
                    else
                    {
                        // Marking a cell when it is queued stops it from being queued twice.
                        if (!box.Visit)
                        {
                            queue.Enqueue(nextBox);
                            box.Visit = true;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Spreads a buff breadth-first from a tool across connector links, one level per unit of
        /// buff.Strength, and can reach the held hint as well. Returns how many tools each level
        /// added. When toolIndex is not -1 the tool is taken from _toolList and its old lights are
        /// cleared. Only tools whose Visited is false are followed, so flags left set block the
        /// spread.
        /// </summary>
        private List<int> ExpendBuffBFS(int toolIndex, CollagingBuff buff, List<CollagingTool> bfs, CollagingTool tool)
        {
            if (toolIndex != -1)
            {
                tool = _toolList[toolIndex];
                this._buffLightManager.Clear(toolIndex);
            }

            int strength = buff.Strength;
            List<int> spots = new List<int>();

            // bfs doubles as the queue: count is the read position, and tools are appended as they
            // are found.
            bfs.Add(tool);
            tool.Visited = true;

            int count = 0;
            int addstrength = 0;
            // checkunitInDepth is the bfs position where the current level ends. Example with
            // strength 2: the start tool adds 2, so at count 1 strength drops to 1, the end moves
            // to 3 and spots gets 2. If those two add 1, at count 3 strength drops to 0 and spots
            // gets 1. The last tool adds nothing at strength 0, and at count 4 spots gets 0 and
            // the loop ends.
            int checkunitInDepth = 1;
            while (strength >= 0 && count < bfs.Count)
            {
                List<PointWithDirect> connectedBox = new List<PointWithDirect>();
                tool = bfs[count];

                int x = (tool.X - 63 + 27) / 54;
                int y = (tool.Y - 44 + 27) / 54;
                for (int i = 0; i < tool.BoxNumOfWidth; ++i)
                {
                    for (int j = 0; j < tool.BoxNumOfHeight; ++j)
                    {
                        if (tool.ShapeBoxes[i, j].Enable)
                        {
                            Box box = tool.ShapeBoxes[i, j];

                            #region BeConnect
                            // 檢查box中的 BeConnect狀況~`
                            if (tool.ShapeBoxes[i, j].BeConnectedDirect.Count != 0)
                            {
                                foreach (Directs direct in box.BeConnectedDirect)
                                {

                                    Box nextBox = MoveToDirect(direct, x + i, y + j);

                                    // BeOrNotBeConnectHint returns false when _hint is null, so
                                    // _hint.Visited is read only when a hint exists.
                                    if (this.BeOrNotBeConnectHint(x + i, y + j, direct, false) && this._hint.Visited)
                                    {
                                        connectedBox.Add(new PointWithDirect(i, j, direct));
                                    }
                                    else if (nextBox != null && nextBox.ToolIndex != -1 && _toolList[nextBox.ToolIndex].Visited)
                                    {
                                        connectedBox.Add(new PointWithDirect(i, j, direct));
                                    }
                                }
                            }
                            #endregion
                            #region ConnectTo
                            // 檢查box中的 ConnectTo狀況~`
                            if (tool.ShapeBoxes[i, j].ConnectDirect.Count != 0 && strength > 0)
                            {
                                foreach (Directs direct in box.ConnectDirect)
                                {
                                    Box nextBox = MoveToDirect(direct, x + i, y + j);
                                    // Links are followed only while strength is above 0, so the
                                    // last level records its incoming joins but spreads no
                                    // further.
                                    if (this.BeOrNotBeConnectHint(x + i, y + j, direct, true) && this._hint.Visited == false)
                                    {
                                        connectedBox.Add(new PointWithDirect(i, j, direct));
                                        bfs.Add(_hint);
                                        _hint.Visited = true;
                                        addstrength++;
                                    }
                                    else if (IsConnected(box, direct, nextBox, false) && this._toolList[nextBox.ToolIndex].Visited == false)
                                    {
                                        // IsConnected returns true only for a non-null neighbour
                                        // holding a tool, so indexing _toolList with its ToolIndex
                                        // stays in range here.
                                        connectedBox.Add(new PointWithDirect(i, j, direct));
                                        bfs.Add(_toolList[nextBox.ToolIndex]);
                                        _toolList[nextBox.ToolIndex].Visited = true;
                                        addstrength++;
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }




                count++;
                // At a level boundary one unit of strength is spent and the next boundary moves
                // past the tools this level added.
                if (count == checkunitInDepth)
                {
                    strength--;
                    checkunitInDepth += addstrength;
                    spots.Add(addstrength);
                    addstrength = 0;
                }
            }

            return spots;
        }

        /// <summary>
        /// Floods from the core over connector links. Each tool reached is marked Visited and its
        /// cells are enabled, and IsConnected opens the empty cells its connectors point at along
        /// the way.
        /// </summary>
        private void BFS(CollagingTool tool)
        {
            Queue<CollagingTool> queue = new Queue<CollagingTool>();
            queue.Enqueue(tool);

            while (queue.Count > 0)
            {
                tool = queue.Dequeue();

                int toolX = (tool.X - 63 + 27) / 54;
                int toolY = (tool.Y - 44 + 27) / 54;

                // Visited is set when a tool is dequeued, not when it is queued, so a tool reached
                // from two sides before its turn is processed again, setting the same flags.
                tool.Visited = true;
                for (int i = 0; i < tool.BoxNumOfWidth; i++)
                {
                    for (int j = 0; j < tool.BoxNumOfHeight; j++)
                    {
                        if (tool.ShapeBoxes[i, j].Enable)
                        {
                            _boxes[toolX + i, toolY + j].Enable = true;

                            if (tool.ShapeBoxes[i, j].ConnectDirect.Count != 0)
                            {
                                Box box = tool.ShapeBoxes[i, j];

                                foreach (Directs direct in box.ConnectDirect)
                                {
                                    Box nextBox = this.MoveToDirect(direct, toolX + i, toolY + j);

                                    // 需要判別的東西 是否到邊界
                                    if (IsConnected(box, direct, nextBox, true))
                                    {
                                        // IsConnected has just confirmed the neighbour holds an
                                        // unvisited tool, so this index is valid.
                                        queue.Enqueue(_toolList[nextBox.ToolIndex]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursive form of BFS with the same enabling and linking rules; Visited is set before
        /// recursing, so each tool is entered once.
        /// </summary>
        private void DFS(CollagingTool tool)
        {
            int x = (tool.X - 63 + 27) / 54;
            int y = (tool.Y - 44 + 27) / 54;

            tool.Visited = true;

            for (int i = 0; i < tool.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < tool.BoxNumOfHeight; ++j)
                {
                    if (tool.ShapeBoxes[i, j].Enable)
                    {
                        _boxes[x + i, y + j].Enable = true;
                        if (tool.ShapeBoxes[i, j].ConnectDirect.Count > 0)
                        {
                            Box box = tool.ShapeBoxes[i, j];

                            foreach (Directs direct in box.ConnectDirect)
                            {
                                Box nextBox = this.MoveToDirect(direct, x + i, y + j);
                                if (this.IsConnected(box, direct, nextBox, true))
                                {
                                    this.DFS(_toolList[nextBox.ToolIndex]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests whether a connector pointing in direct reaches an unvisited tool in nextBox. It
        /// does if that tool has ActiveAnyConnectBeFeedback, or if nextBox has an AnyBeConnected or
        /// BeConnected side facing back. With enableBox set, nextBox is enabled, and marked
        /// CanbeConnected when empty, whether or not a link is found. A null nextBox gives false.
        /// </summary>
        public bool IsConnected(Box box, Directs direct, Box nextBox, bool enableBox)
        {
            if (nextBox != null)
            {
                if (enableBox)
                    nextBox.Enable = true;
                if (enableBox && nextBox.ToolIndex == -1)
                    nextBox.CanbeConnected = true;
                if (nextBox.ToolIndex != -1)
                {

                    if (_toolList[nextBox.ToolIndex].ActiveAnyConnectBeFeedback && !_toolList[nextBox.ToolIndex].Visited)
                        return true;
                    foreach (Directs nextDirects in nextBox.AnyBeConnectedDirect)
                    {
                        if ((int)nextDirects + (int)direct == 5 || (int)nextDirects + (int)direct == 10)
                        {
                            if (!_toolList[nextBox.ToolIndex].Visited)
                            {
                                return true;
                            }
                        }
                    }
                    foreach (Directs nextDirects in nextBox.BeConnectedDirect)
                    {
                        if ((int)nextDirects + (int)direct == 5 || (int)nextDirects + (int)direct == 10)
                        {
                            if (!_toolList[nextBox.ToolIndex].Visited)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        // x,y 是box在box陣列中的位置index
        // direct 是box連接的方向
        public bool BeOrNotBeConnectHint(int x, int y, Directs direct, bool BeConnect)
        {
            // Checks that the cell one step from (x, y) in direct is covered by the held hint and
            // that the hint's cell there points back. BeConnect true reads its BeConnectedDirect,
            // false reads its ConnectDirect. Any hint cell off the board makes the result false.
            if (_hint == null)
                return false;
            // 尋找_hint中的所有 enable box
            for (int i = 0; i < _hint.BoxNumOfWidth; ++i)
            {
                for (int j = 0; j < _hint.BoxNumOfHeight; ++j)
                {
                    // Rounded board cell of hint shape cell (i, j), found the same way as in
                    // placement.
                    int hintX = (_hint.X - 63 + 27 + Constant.BoxLength * i) / Constant.BoxLength;
                    int hintY = (_hint.Y - 44 + 27 + Constant.BoxLength * j) / Constant.BoxLength;
                    if (!this.HintInSideofBoxes())
                    {
                        // 如果沒有在boxes中則不做判斷
                        return false;
                    }
                    if (x + Tool.DirectToPoint(direct).X == hintX && y + Tool.DirectToPoint(direct).Y == hintY)
                    {
                        List<Directs> connectDirectsList;
                        if (BeConnect)
                        {
                            connectDirectsList = this._hint.ShapeBoxes[i, j].BeConnectedDirect;
                        }
                        else
                        {
                            connectDirectsList = this._hint.ShapeBoxes[i, j].ConnectDirect;
                        }
                        foreach (var item in connectDirectsList)
                        {
                            if ((int)item + (int)direct == 5 || (int)item + (int)direct == 10)
                            {
                                return true;
                            }
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Draws the board, placed tools, floating tools, the held hint, the bar and the energy
        /// text in this order inside one batch, then the buff lights in a second, additive batch.
        /// </summary>
        public void Draw(spriteBatchInterface spriteBatch)
        {
            spriteBatch.Begin();
            for (int i = 0; i < _boxNumOfWidth; ++i)
            {
                for (int j = 0; j < _boxNumOfHeight; ++j)
                {
                    // Cell (i, j) is drawn at pixel (63 + 54i, 44 + 54j), the origin and step that
                    // the snapping in DetectAndAddHintToolToBoxes inverts.
                    this._boxes[i, j].Draw(spriteBatch, 63 + i * 54, 44 + j * 54);
                }
            }

            if (this._toolList.Count != 0)
            {
                foreach (var item in this._toolList)
                {
                    item.Draw(spriteBatch);
                }
            }

            foreach (var item in this._floatingToolList)
            {
                item.Draw(spriteBatch);
            }
            if (_hint != null)
            {
                _hint.Draw(spriteBatch);
            }

            // EnergyBar must exist here, so Initialization has to run before the first Draw.
            this.EnergyBar.Draw(spriteBatch);
            spriteBatch.DrawString(Art.GameFont, this.GetEnergyText(), this.GetEnergyTextPosition(), Color.White.Multiply(this._toolTransparentVec4));
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Texture, BlendState.Additive);
            _buffLightManager.Draw(spriteBatch);
            spriteBatch.End();


        }

        /// <summary>
        /// Advances the bar, the buff lights and every cell; it uses the bar created by
        /// Initialization.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            EnergyBar.Update(gameTime);
            _buffLightManager.Update(gameTime);

            for (int i = 0; i < _boxNumOfWidth; i++)
            {
                for (int j = 0; j < _boxNumOfHeight; j++)
                {
                    this._boxes[i, j].Update(gameTime);
                    // While no tool is placed, every cell is reset on each frame.
                    if (this._toolList.Count == 0)
                    {
                        this._boxes[i, j].Reset();
                    }
                }
            }
        }
    }
}
