/*
 * A touch screen where the player fits tools onto the selected robot's body. The tools are picked
 * from a tabbed list, placed into a grid of 54-pixel cells, and turned a quarter step at a time.
 * SetPlayerInformation copies each robot's Square into _squares, and LoadContent then runs
 * Initializaiton to build the bars, buttons, hints and transition effects. After that, HandleInput
 * sends touches to the buttons, the tab bars, the weapon list or the selected square, and Update
 * recounts the tools in use and follows the robot tab selection. Confirm, Composite and the Back
 * button each write the working squares back to the player's robots before loading the next
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using Zalvavo.Weapons;
using Zalvavo.GamePlayer;
using Zalvavo.CollageSquare;

namespace Zalvavo
{
    /// <summary>
    /// Keeps one working Square per robot and the layout and animation state of every on-screen
    /// element. SetPlayerInformation must run before LoadContent, because InitialBar reads
    /// _player.Robots and InitialTransitionOn indexes _squares.
    /// </summary>
    class RobotStateScreen : GameScreen
    {
        /// <summary>
        /// Builds a CollagingTool from a tool enum and a direction. It is used for both dragged and
        /// tapped list slots.
        /// </summary>
        CollagingToolFactory _factory;

        /// <summary>
        /// Taken from ScreenManager.Content in LoadContent, and unloaded and disposed in
        /// UnloadContent.
        /// </summary>
        ContentManager content;

        /// <summary>
        /// Tabs for the tool lists. Its NowSelectedIndex picks which row of _weapons,
        /// _numberOfTools and _weaponDirects the list area uses.
        /// </summary>
        ChoseSideBar _choseSideBar;
        /// <summary>
        /// One tab per robot. Update copies its NowSelectedIndex into _player.SelectRobotIndex
        /// every frame, and pressing a tab starts the square fade-in.
        /// </summary>
        ChoseSideBar _playerSideBar;
        /// <summary>
        /// Direction given to the next tool made from each list slot, indexed [list, slot]. All
        /// start as Right, and a tap on a slot advances that slot's direction.
        /// </summary>
        Directs[,] _weaponDirects;

        /// <summary>
        /// Show the shown tool's attack, life and energy as fractions of the fixed maxima used in
        /// ShowToolInformation.
        /// </summary>
        ProgressBar _PB_attackQuatify;
        ProgressBar _PB_lifeQuatify;
        ProgressBar _PB_energyQuatify;

        /// <summary>
        /// Animated by effect 0 of both screen transitions, along with _frameColor.
        /// </summary>
        Rectangle _frameRectangle = new Rectangle(0, 0, 800, 480);
        Color _frameColor = Color.White;

        /// <summary>
        /// Set by Update while the confirm button is pressed. While it is true, HandleInput returns
        /// once the two buttons have handled input.
        /// </summary>
        bool _focus;

        CommonButton _confirmButton;
        CommonButton _backButton;
        CommonButton _CSButton;

        /// <summary>
        /// Text drawn under the list, set by ShowToolInformation.
        /// </summary>
        string _toolName = "";

        /// <summary>
        /// The tool whose stats are shown and whose list slot gets the blinking select hint.
        /// HintUpdate also reads it; it starts as a Core facing Right.
        /// </summary>
        CollagingTool _tool;
        /// <summary>
        /// Working copies in the same order as _player.Robots, so index i here is written back to
        /// robot i.
        /// </summary>
        List<Square> _squares = new List<Square>();

        Point _firstDragPoint = new Point(-1, -1);

        /// <summary>
        /// Counts of each tool, indexed [list][slot], that are in the selected robot's square.
        /// Subtracting it from the player's owned count gives how many of that tool can still be
        /// placed.
        /// </summary>
        List<List<int>> _numberOfTools = new List<List<int>>();

        /// <summary>
        /// Blinking overlay drawn over the list slot that holds _tool.
        /// </summary>
        AnimationObject _selectHint;
        /// <summary>
        /// Number of guide hints fired during guide step 2. The stages run 0 to 3 in HintUpdate,
        /// and a leaving handler moves it from 3 to 4.
        /// </summary>
        int _triggerHint = 0;
        Microsoft.Xna.Framework.Graphics.Texture2D backgroundTexture;

        /// <summary>
        /// Per-slot layout arrays for up to 30 list slots. The screen transitions move and fade
        /// them.
        /// </summary>
        Rectangle[] _weaponDrawBounds = new Rectangle[30];
        Rectangle[] _weaponHitBounds = new Rectangle[30];
        Vector4[] _weaponTransparentVec4 = new Vector4[30];
        Vector2[] _numberPos = new Vector2[30];

        /// <summary>
        /// Tool textures indexed [list][slot]. The inner count bounds the list loops.
        /// </summary>
        List<List<Texture2D>> _weapons;

        /// <summary>
        /// TranOn while the selected robot's square is fading in after a tab press, and None once
        /// _transition reports it has finished.
        /// </summary>
        TransitionState _squareTransitionState;

        /// <summary>
        /// Holds one effect, at index 0, used only for the square fade-in.
        /// </summary>
        TransitionContainer _transition = new TransitionContainer();

        /// <summary>
        /// Enables tap, double tap and horizontal drag, sizes _numberOfTools from ToolInformation
        /// with zero counts, and lays out the four-column slot grid.
        /// </summary>
        public RobotStateScreen()
        {
            this.EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.HorizontalDrag;
            _factory = new CollagingToolFactory();

            _weaponDirects = new Directs[30, 30];
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 30; j++)
                {
                    _weaponDirects[i, j] = Directs.Right;
                }
            }

            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                _numberOfTools.Add(new List<int>());
                for (int j = 0; j < ToolInformation.NumberOfToolInToolList[i]; j++)
                {
                    _numberOfTools[i].Add(0);
                }
            }

            // Slot i sits in column i % 4 and row i / 4 of 67-pixel cells starting at (466,54).
            // For i = 5 the hit box is (533,121,67,67). Draw uses the texture centre as origin, so
            // the draw box starts 33 pixels further in to put the sprite's centre in the middle of
            // the cell.
            for (int i = 0; i < 30; i++)
            {
                _weaponDrawBounds[i] = new Rectangle(33 + 67 * (i % 4) + 466, 33 + 67 * (i / 4) + 54, 67, 67);
                _weaponHitBounds[i] = new Rectangle(67 * (i % 4) + 466, 67 * (i / 4) + 54, 67, 67);
                _weaponTransparentVec4[i] = new Vector4(255, 255, 255, 255);
                _numberPos[i] = new Vector2(35 + 67 * (i % 4) + 466, 35 + 67 * (i / 4) + 54);
            }
        }

        /// <summary>
        /// Puts every animated element at its starting state: fully transparent and, for the tabs
        /// and buttons, offset from their resting positions. The transition effects then bring each
        /// one in. It must run after InitialBar and after the buttons exist.
        /// </summary>
        public override void InitialTransitionOn()
        {
            for (int i = 0; i < 30; i++)
            {
                _weaponDrawBounds[i].X += 0;
                _weaponHitBounds[i].X += 0;
                _numberPos[i].X += 0.0f;
                _weaponTransparentVec4[i] = new Vector4(0, 0, 0, 0);
            }

            // _player.SelectRobotIndex must be a valid index into _squares at this point.
            _squares[_player.SelectRobotIndex].BoxTransparentVec4 = new Vector4(0, 0, 0, 0);
            _squares[_player.SelectRobotIndex].BoxOffsetPos = new Vector2(0, 0);
            _squares[_player.SelectRobotIndex].ToolTransparentVec4 = new Vector4(0, 0, 0, 0);
            _squares[_player.SelectRobotIndex].ToolOffsetPos = new Vector2(0, 0);
            _squares[_player.SelectRobotIndex].EnergyBar.MaskVec4 = new Vector4(0, 0, 0, 0);

            _frameRectangle = new Rectangle(0, 0, 800, 480);
            _frameColor = new Color(0, 0, 0, 0);

            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                // Starts 150 pixels right of the x of 743 set in InitialBar. 150 is the size of
                // the offset TransitionOn effect 3 carries.
                _choseSideBar.SetSmallMenuPosition(i, new Vector2(893, 54 + i * 57));
                _choseSideBar.SetSmallMenuTexture(i, ToolInformation.CreateToolSideBarList(i));
                _choseSideBar.SetSmallMenuIcon(i, ToolInformation.CreateToolIconList(i));
                _choseSideBar.SetSmallMaskVec4(i, new Vector4(0, 0, 0, 0));
            }
            // Tool tabs show their icons, while robot tabs show text.
            _choseSideBar.IsShowIcon = true;

            for (int i = 0; i < _player.Robots.Count; i++)
            {
                // Tab 0 starts 150 pixels left of InitialBar's x of 63, matching the +150 offset
                // of TransitionOn effect 2.
                _playerSideBar.SetSmallMenuPosition(i, new Vector2(-87 + i * 74, 12));
                _playerSideBar.SetSmallMenuTexture(i, Art.RobotList);
                // Each robot tab is labelled with its index.
                _playerSideBar.SetSmallMenuString(i, i.ToString());
                _playerSideBar.SetSmallMaskVec4(i, new Vector4(0, 0, 0, 0));
            }
            _playerSideBar.IsShowText = true;

            // The buttons start 300 pixels right of the 689 set in Initializaiton, the size of
            // TransitionOn effect 5's offset.
            _confirmButton.Position = new Vector2(989, 376);
            _confirmButton.Color = new Color(0, 0, 0, 0);

            _backButton.Position = new Vector2(989, 303);
            _backButton.Color = new Color(0, 0, 0, 0);

            _CSButton.Color = new Color(0, 0, 0, 0);

            _PB_attackQuatify.MaskVec4 = Vector4.Zero;
            _PB_lifeQuatify.MaskVec4 = Vector4.Zero;
            _PB_energyQuatify.MaskVec4 = Vector4.Zero;
        }

        /// <summary>
        /// Every call appends one Square per robot, built with the flag true, so _squares lines up
        /// with _player.Robots only if this runs once.
        /// </summary>
        public override void SetPlayerInformation(Player player)
        {
            _player = player;

            foreach (var item in _player.Robots)
            {
                _squares.Add(new Square(item.Square, true));
            }
        }

        /// <summary>
        /// Loads the shared art only when the screen manager marks it as unloaded, then clears that
        /// flag so a later screen will not load it again.
        /// </summary>
        public override void LoadContent()
        {
            content = ScreenManager.Content;
            if (this.ScreenManager.IsUnloaded)
            {
                Art.MainScreenLoad(content);
                Art.RobotStateLoad(content);
                Art.CompositeScreenLoad(content);
                this.ScreenManager.IsUnloaded = false;
            }

            Initializaiton();
        }

        /// <summary>
        /// The steps run in an order that later steps depend on. InitialBar must come before
        /// InitialTransitionOn, and _weapons and _confirmButton must exist before InitialHintRegion
        /// points hints at them.
        /// </summary>
        public void Initializaiton()
        {
            MediaPlayer.Play(Art.CollageBGM);
            
            InitialBar();

            foreach (var item in _squares)
            {
                item.Initialization();
            }

            _weapons = Art.Weapons;

            _confirmButton = new CommonButton("Confirm", Art.OkButton, Art.ClickButtonSound);
            _backButton = new CommonButton("Back", Art.RS_TrashButton, Art.ClickButtonSound);

            // Confirm leaves to the main screen, and Back clears the selected square.
            _confirmButton.EventHandler += new CommonButton.ButtonEvent(EnterMainScreen);
            _backButton.EventHandler += new CommonButton.ButtonEvent(ResetSquare);
            _confirmButton.Position = new Vector2(689, 376);
            _backButton.Position = new Vector2(689, 303);

            _CSButton = new CommonButton( "Composite", Art.RS_CSButton, Art.ClickButtonSound);
            _CSButton.Position = new Vector2(0, 0);
            _CSButton.EventHandler += new CommonButton.ButtonEvent(EnterCSScreen);

            _selectHint = new AnimationObject(Rectangle.Empty, 0.0f, Art.SelectHint, false, 0.0f, Color.Transparent, 1, 1, true);
            _selectHint.Blink = true;
            _selectHint.BlinkColor1 = new Color(180, 180, 180, 255);
            _selectHint.BlinkColor2 = new Color(255, 255, 255, 255);
            _selectHint.BlinkTime = 1000.0f;
            // Gives _tool a starting value so that Draw and HintUpdate have a tool to read before
            // the player picks one.
            AllTools allTools = AllTools.Core;
            _tool = _factory.Produce(allTools, Directs.Right);
            InitialHintRegion();
            InitialTransitionOn();

            // The order of adding sets each effect's index. UpdateScreenTransitionOn uses 0 for
            // the frame and Composite button, 1 for the list slots, 2 for the robot tabs, 3 for
            // the tool tabs, 4 for the square and bars, and 5 for Confirm and Back.
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 300.0f, 800.0f));
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 700.0f, 1500.0f));

            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(150, 0), 900.0f, 1200.0f));
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(-150, 0), 900.0f, 1200.0f));

            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 1150.0f, 2500.0f));
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(-300, 0), 1300.0f, 1500.0f));

            // Indexed the same way as TransitionOn by UpdateScreenTransitionOff.
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 0.0f, 500.0f));
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 400.0f, 1200.0f));

            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(-150, 0), 600.0f, 900.0f));
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(150, 0), 600.0f, 900.0f));

            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 400.0f, 1200.0f));
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(300, 0), 1000.0f, 1200.0f));

            // Effect 0 of _transition, read by UpdateSquareTransition.
            _transition.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 0.0f, 1000.0f));
            
        }

        /// <summary>
        /// Creates the two tab bars, one tab per tool list and one per robot, and the three stat
        /// bars. It also sets each tab's resting position and art.
        /// </summary>
        private void InitialBar()
        {
            _choseSideBar = new ChoseSideBar(ChoseAnimation.None, ToolInformation.ToolListNumber,
                370, 320, 32, 64, 0.1f, 5.0f, new Vector2(420, 0), true);

            _playerSideBar = new ChoseSideBar(ChoseAnimation.None, _player.Robots.Count,
                370, 320, 74, 32, 0.1f, 5.0f, new Vector2(420, 0), true);
            // A press on a robot tab restarts the square fade-in for that tab's index.
            _playerSideBar.PressHandler += new ChoseSideBar.ChooseBarPress(InitialSquareTransition);

            // Stacked with life at y 372, attack at 392 and energy at 415, each 150 by 12 pixels.
            _PB_attackQuatify = new ProgressBar(Art.Quantize_ProgressBarInner,
                Art.Quantize_ProgressBarMask, new Rectangle(524, 392, 150, 12));
            _PB_energyQuatify = new ProgressBar(Art.Quantize_ProgressBarInner,
                Art.Quantize_ProgressBarMask, new Rectangle(524, 415, 150, 12));
            _PB_lifeQuatify = new ProgressBar(Art.Quantize_ProgressBarInner,
                Art.Quantize_ProgressBarMask, new Rectangle(524, 372, 150, 12));

            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                _choseSideBar.SetSmallMenuPosition(i, new Vector2(743, 54 + i * 57));
                _choseSideBar.SetSmallMenuTexture(i, ToolInformation.CreateToolSideBarList(i));
            }

            for (int i = 0; i < _player.Robots.Count; i++)
            {
                _playerSideBar.SetSmallMenuPosition(i, new Vector2(63 + i * 67, 28));
                _playerSideBar.SetSmallMenuTexture(i, Art.RobotList);
            }
            _playerSideBar.Direct = Directs.Right;
        }

        /// <summary>
        /// Clears all hints, and returns with none queued when GuideStep is -1. At guide step 2 it
        /// queues four hint regions in order. HintUpdate and the two leaving handlers advance
        /// through them with TriggerNext, counting in _triggerHint.
        /// </summary>
        public void InitialHintRegion()
        {
            HintManager.ResetHints();
            if (_player.GuideStep == -1)
                return;

            List<string> hints = new List<string>();

            if (_player.GuideStep == 2)
            {
                hints.Add("Here you can assemble your body");
                hints.Add("The left area show my current body");
                hints.Add("the top right area show all tools");
                hints.Add("the bottom right area show the tool's Info");
                hints.Add("Now ,try to touch the tab to select monoBarrel. ");

                // First hint: points at tool tab 1 at its resting position.
                HintRegion hr = new HintRegion(Art.HintRegion, Art.Girl, hints,
                    ToolInformation.CreateToolSideBarList(1), new Vector2(743, 111), Directs.Right);

                HintManager.CreateHintRegion(hr);

                hints = new List<string>();
                hints.Add("Right, try to drag the monobarrel to the right of my brain. ");

                // Second hint: points at list slot 0 of list 1.
                hr = new HintRegion(Art.HintRegion, Art.Girl, hints,
                    _weapons[1][0], _weaponDrawBounds[0], _weapons[1][0].Central(), Directs.Down);

                HintManager.CreateHintRegion(hr);

                hints = new List<string>();

                hints.Add("Ok, but is not my brain's direct is not idea.");
                hints.Add("Try to touch my brain and rotation to idea direct. ");

                // Third hint: points at the box, asking for it to be turned.
                hr = new HintRegion(Art.HintRegion, Art.Girl, hints,
                    Art.Box, new Vector2(171,206), Directs.Down);

                HintManager.CreateHintRegion(hr);

                hints = new List<string>();

                hints.Add("Nice, now return the main screen. ");

                // Fourth hint: points at the confirm button. EnterMainScreen or EnterCSScreen fire
                // it.
                hr = new HintRegion(Art.HintRegion, Art.Girl, hints,
                    _confirmButton, Directs.Right);

                HintManager.CreateHintRegion(hr);
            }
        }

        public override void UnloadContent()
        {
            content.Unload();
            content.Dispose();
        }

        /// <summary>
        /// Gives the bounds of a slot in a five-column grid. For i = 7, in column 2 and row 1, the
        /// draw box is (625,146,50,50) and the hit box is (590,111,60,60).
        /// </summary>
        protected virtual Rectangle GetWeaponHitBoundsInWeaponListArea(RectangleState state, int i)
        {
            if (state == RectangleState.DrawBounds)
            {
                return new Rectangle(25 + 67 * (i % 5) + 466, 25 + 67 * (i / 5) + 54, 50, 50);
            }
            else
            {
                return new Rectangle(67 * (i % 5) + 466 - 10, 67 * (i / 5) + 54 - 10, 60, 60);
            }
        }

        /// <summary>
        /// Five-column number position. For i = 7 it is (635,156).
        /// </summary>
        private Vector2 GetNumberStringPosition(int i)
        {
            return new Vector2(35 + 67 * (i % 5) + 466, 35 + 67 * (i / 5) + 54);
        }

        /// <summary>
        /// The selected square's grid in screen space, from (63,44) with 54-pixel cells. A box 5
        /// cells wide and 4 high gives 270 by 216 pixels.
        /// </summary>
        protected virtual Rectangle SquareHitBounds()
        {
            return new Rectangle(63, 44,
                _squares[_player.SelectRobotIndex].BoxNumOfWidth * 54, _squares[_player.SelectRobotIndex].BoxNumOfHeight * 54);
        }

        public override void HandleInput(InputState input)
        {
            // Each button handles input only while the other is not pressed, so only one can be
            // pressed at a time.
            if (!_backButton.IsPress)
            {
                _confirmButton.HandleInput(input);
            }
            if (!_confirmButton.IsPress)
            {
                _backButton.HandleInput(input);
            }
            if (_focus)
            {
                return;
            }

            HintManager.Input(input);
            _CSButton.HandleInput(input);

            PlayerIndex playerIndex;
            // The Back button writes every working square back to its robot and loads the main
            // screen. The method then carries on for this frame.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex))
            {
                int i = 0;
                foreach (var sq in _squares)
                {
                    sq.Close();
                    _player.Robots[i].Square = new Square(sq, false);
                    i++;
                }

                OnCancel(playerIndex);
            }
            Vector2 dragVec2 = input.FirstTouchVec2;
            Point dragPoint = dragVec2.ToPoint();

            // With no tool in hand, touches select or turn tools. Otherwise the selected square
            // gets all the input.
            if (!_squares[_player.SelectRobotIndex].IsToolInHand())
            {

                if (input.InputTouch == InputTouch.Drag)
                {
                    // A drag inside the grid picks up the tool under the touch, if there is one,
                    // and shows its stats.
                    if (SquareHitBounds().Contains(dragPoint))
                    {
                        CollagingTool prepareHandleTool;
                        prepareHandleTool = _squares[_player.SelectRobotIndex].InputForSelectingToolInBox(input.FirstTouchVec2.ToPoint());
                        if (prepareHandleTool != null)
                        {
                            _tool = prepareHandleTool;

                            ShowToolInformation(_tool);
                        }
                    }

                    // -1 means no tool tab is selected, so the list is skipped.
                    if (_choseSideBar.NowSelectedIndex != -1)
                    {
                        for (int i = 0; i < _weapons[_choseSideBar.NowSelectedIndex].Count; i++)
                        {
                            // A slot can be dragged only if the player owns more of that tool than
                            // are in the square and the square is not over power. For example,
                            // owning 3 with 2 placed leaves 1.
                            if (_weaponHitBounds[i].Contains(dragPoint) && _player.GetNumberOfTool(_choseSideBar.NowSelectedIndex, i) -
                                _numberOfTools[_choseSideBar.NowSelectedIndex][i] > 0 &&
                                !_squares[_player.SelectRobotIndex].IsOverPower())
                            {
                                Art.PickSound.Play();
                                _tool = _factory.Produce(ToolInformation.GetToolEnumNumber(_choseSideBar.NowSelectedIndex, i),
                                    _weaponDirects[_choseSideBar.NowSelectedIndex, i]);

                                ShowToolInformation(_tool);

                                // Hands the new tool to the selected square at the drag position.
                                _squares[_player.SelectRobotIndex].AddToolToHint(_tool, input.DragVec2.ToPoint());
                            }
                        }
                    }
                }
                else if (input.InputTouch == InputTouch.Tap)
                {
                    // A tap on a placed tool turns it a quarter step around the centre of the
                    // tapped cell.
                    if (SquareHitBounds().Contains(dragPoint))
                    {
                        CollagingTool prepareDirectTool;
                        prepareDirectTool = _squares[_player.SelectRobotIndex].InputForSelectingToolInBox(dragPoint);
                        if (prepareDirectTool != null)
                        {
                            Art.PickSound.Play();
                            // Snaps the tap to its cell's centre, measured from the grid origin. A
                            // tap at (150,100) gives (81,81), since (150-63)/54 and (100-44)/54
                            // are both 1 in integer division.
                            dragPoint.X = (dragPoint.X - 63) / 54 * 54 + 27;
                            dragPoint.Y = (dragPoint.Y - 44) / 54 * 54 + 27;
                            Vector2 dragVec = new Vector2(dragPoint.X, dragPoint.Y);
                            // posVec is the tool's half size in pixels, and oldPosVec is its
                            // current centre relative to the grid origin.
                            Vector2 posVec = new Vector2(
                                            prepareDirectTool.BoxNumOfWidth * 54 / 2,
                                            prepareDirectTool.BoxNumOfHeight * 54 / 2);

                            Vector2 oldPosVec = new Vector2(
                                            prepareDirectTool.X - 63 + prepareDirectTool.BoxNumOfWidth * 54 / 2,
                                            prepareDirectTool.Y - 44 + prepareDirectTool.BoxNumOfHeight * 54 / 2);

                            // Turns the tool's centre about the tapped cell's centre and swaps the
                            // half extents by turning them and taking absolute values. For a 3 by
                            // 1 tool at (63,98) tapped on its middle cell, the centre (81,81)
                            // equals the tap point. The half extents (81,27) become (27,81), so
                            // the new top-left is (117,44) and the tool stands upright over the
                            // same cell.
                            Vector2 revolveVec = oldPosVec - dragVec;
                            revolveVec = Extensions.Rotate(revolveVec, 90.0f);
                            posVec = Extensions.Rotate(posVec, 90.0f);
                            posVec.X = System.Math.Abs(posVec.X);
                            posVec.Y = System.Math.Abs(posVec.Y);
                            Vector2 newPosVec = dragVec + revolveVec;

                            // The direction changes and the tool's boxes and connections are
                            // rebuilt before it is moved, so the new position uses the turned
                            // layout.
                            prepareDirectTool.Direct = Tool.NextDirect(prepareDirectTool.Direct);

                            prepareDirectTool.InitialBox();
                            prepareDirectTool.CloseUnnecessaryBoxes();
                            prepareDirectTool.AddConnectDirect();
                            prepareDirectTool.AddBeConnectedDirect();

                            // Converts back from grid-relative coordinates to screen coordinates
                            // by adding the origin (63,44).
                            prepareDirectTool.X = (int)(newPosVec.X - posVec.X + 63f);
                            prepareDirectTool.Y = (int)(newPosVec.Y - posVec.Y + 44f);

                            // Puts the turned tool back into the square's boxes, then clears the
                            // square's Hint.
                            _squares[_player.SelectRobotIndex].JudgeHintInWhereBox(BoxHint.NoHint);
                            _squares[_player.SelectRobotIndex].DetectAndAddHintToolToBoxes(PutIn.FullBrute, false);
                            _squares[_player.SelectRobotIndex].Hint = null;

                            _tool = prepareDirectTool;

                            ShowToolInformation(_tool);
                        }
                    }

                    // A tap on a list slot that has stock shows that tool's stats using the slot's
                    // current direction. It then advances the slot's direction so the next tool
                    // made from it is turned.
                    for (int i = 0; i < _weapons[_choseSideBar.NowSelectedIndex].Count; i++)
                    {
                        if (_weaponHitBounds[i].Contains(dragPoint) && _player.GetNumberOfTool(_choseSideBar.NowSelectedIndex, i) -
                            _numberOfTools[_choseSideBar.NowSelectedIndex][i] > 0)
                        {
                            _tool = _factory.Produce(ToolInformation.GetToolEnumNumber(_choseSideBar.NowSelectedIndex, i),
                                _weaponDirects[_choseSideBar.NowSelectedIndex, i]);

                            ShowToolInformation(_tool);

                            _weaponDirects[_choseSideBar.NowSelectedIndex, i] =
                                Tool.NextDirect(_weaponDirects[_choseSideBar.NowSelectedIndex, i]);
                        }
                    }
                }

                // The tab bars get gestures only while no tool is in hand.
                foreach (GestureSample gesture in input.Gestures)
                {
                    _choseSideBar.Input(gesture);
                    _playerSideBar.Input(gesture);
                }
            }
            else
            {
                _squares[_player.SelectRobotIndex].Input(input);
            }
        }

        protected virtual void OnSelect(PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// Loads the main screen. The Back button branch writes the squares back before calling
        /// this.
        /// </summary>
        public virtual void OnCancel(PlayerIndex playerIndex)
        {
            LoadingScreen.Load(this.ScreenManager, false, null, false, new MainScreen());
        }

        /// <summary>
        /// Event-handler form that forwards to the overload taking a PlayerIndex.
        /// </summary>
        public void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Writes each working square back to its robot, then loads the composite screen. At guide
        /// step 2 with three hints done, it fires the last hint and moves to step 3. Step 5 moves
        /// to 6.
        /// </summary>
        public void EnterCSScreen(string name)
        {
            int i = 0;
            foreach (var sq in _squares)
            {
                sq.Close();
                _player.Robots[i].Square = new Square(sq, false);
                i++;
            }

            // A step that goes from 2 to 3 here does not meet the step-5 check, so one call
            // advances GuideStep at most once.
            if (_player.GuideStep == 2 && _triggerHint == 3)
            {
                HintManager.TriggerNext();
                _triggerHint++;
                _player.GuideStep++;
            }
            if (_player.GuideStep == 5)
            {
                _player.GuideStep++;
            }
            LoadingScreen.Load(this.ScreenManager, false, null, false, new CompositeScreen());
        }

        /// <summary>
        /// Same write-back and guide advance as EnterCSScreen, but the destination is the main
        /// screen.
        /// </summary>
        public void EnterMainScreen(string name)
        {
            int i = 0;
            foreach (var sq in _squares)
            {
                sq.Close();
                _player.Robots[i].Square = new Square(sq, false);
                i++;
            }

            if (_player.GuideStep == 2 && _triggerHint == 3)
            {
                HintManager.TriggerNext();
                _triggerHint++;
                _player.GuideStep++;
            }
            if (_player.GuideStep == 5)
            {
                _player.GuideStep++;
            }
            LoadingScreen.Load(this.ScreenManager, false, null, false, new MainScreen());
        }

        /// <summary>
        /// Clears the selected robot's square. The button name is not used.
        /// </summary>
        public void ResetSquare(string name)
        {
            _squares[_player.SelectRobotIndex].Reset();
        }

        /// <summary>
        /// Applies _transition effect 0 to the selected square's box and tool alpha and offset.
        /// Update calls it each frame while _squareTransitionState is TranOn.
        /// </summary>
        private void UpdateSquareTransition()
        {
            _squares[_player.SelectRobotIndex].BoxTransparentVec4 = _transition.TranstionEffects[0].TranOnWhiteColor(_squares[_player.SelectRobotIndex].BoxTransparentVec4);
            _squares[_player.SelectRobotIndex].BoxOffsetPos = _transition.TranstionEffects[0].TranPos(_squares[_player.SelectRobotIndex].BoxOffsetPos);
            _squares[_player.SelectRobotIndex].ToolTransparentVec4 = _transition.TranstionEffects[0].TranOnWhiteColor(_squares[_player.SelectRobotIndex].ToolTransparentVec4);
            _squares[_player.SelectRobotIndex].ToolOffsetPos = _transition.TranstionEffects[0].TranPos(_squares[_player.SelectRobotIndex].ToolOffsetPos);
        }

        /// <summary>
        /// Takes the pressed tab index, makes that square transparent with no offset, and restarts
        /// _transition. Update then fades in the square at SelectRobotIndex, which it takes from
        /// the same tab bar.
        /// </summary>
        private void InitialSquareTransition(int index)
        {
            _squares[index].BoxTransparentVec4 = Vector4.Zero;
            _squares[index].BoxOffsetPos = Vector2.Zero;
            _squares[index].ToolTransparentVec4 = Vector4.Zero;
            _squares[index].ToolOffsetPos = Vector2.Zero;

            _squareTransitionState = TransitionState.TranOn;
            _transition.Reset();
            _transition.Start();
        }

        /// <summary>
        /// Runs during the opening transition. Each element group follows the effect whose index
        /// was set by the adding order in Initializaiton.
        /// </summary>
        protected override void UpdateScreenTransitionOn()
        {
            _frameRectangle = TransitionOn.TranstionEffects[0].TranRect(_frameRectangle);
            _frameColor = TransitionOn.TranstionEffects[0].TranOnWhiteColor(_frameColor);

            // Takes the frame's freshly updated colour, so the Composite button fades exactly with
            // the frame.
            _CSButton.Color = TransitionOn.TranstionEffects[0].TranOnWhiteColor(_frameColor);

            for (int i = 0; i < 30; i++)
            {
                _weaponDrawBounds[i] = TransitionOn.TranstionEffects[1].TranRect(_weaponDrawBounds[i]);
                _weaponHitBounds[i] = TransitionOn.TranstionEffects[1].TranRect(_weaponHitBounds[i]);
                _weaponTransparentVec4[i] = TransitionOn.TranstionEffects[1].TranOnWhiteColor(_weaponTransparentVec4[i]);
                _numberPos[i] = TransitionOn.TranstionEffects[1].TranPos(_numberPos[i]);
            }

            for (int i = 0; i < _player.Robots.Count; i++)
            {
                Vector2 vec = _playerSideBar.GetSmallMenuPosition(i);
                vec = TransitionOn.TranstionEffects[2].TranPos(vec);
                _playerSideBar.SetSmallMenuPosition(i, vec);
                Vector4 color = _playerSideBar.GetSmallMaskVec4(i);
                color = TransitionOn.TranstionEffects[2].TranOnWhiteColor(color);
                _playerSideBar.SetSmallMaskVec4(i, color);
            }

            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                Vector2 vec = _choseSideBar.GetSmallMenuPosition(i);
                vec = TransitionOn.TranstionEffects[3].TranPos(vec);
                _choseSideBar.SetSmallMenuPosition(i, vec);
                Vector4 color = _choseSideBar.GetSmallMaskVec4(i);
                color = TransitionOn.TranstionEffects[3].TranOnWhiteColor(color);
                _choseSideBar.SetSmallMaskVec4(i, color);
            }

            _squares[_player.SelectRobotIndex].BoxTransparentVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_squares[_player.SelectRobotIndex].BoxTransparentVec4); 
            _squares[_player.SelectRobotIndex].BoxOffsetPos = TransitionOn.TranstionEffects[4].TranPos(_squares[_player.SelectRobotIndex].BoxOffsetPos);
            _squares[_player.SelectRobotIndex].ToolTransparentVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_squares[_player.SelectRobotIndex].ToolTransparentVec4);
            _squares[_player.SelectRobotIndex].ToolOffsetPos = TransitionOn.TranstionEffects[4].TranPos(_squares[_player.SelectRobotIndex].ToolOffsetPos);
            _squares[_player.SelectRobotIndex].EnergyBar.MaskVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_squares[_player.SelectRobotIndex].EnergyBar.MaskVec4);
            _PB_attackQuatify.MaskVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_PB_attackQuatify.MaskVec4);
            _PB_lifeQuatify.MaskVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_PB_lifeQuatify.MaskVec4);
            _PB_energyQuatify.MaskVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_PB_energyQuatify.MaskVec4);

            _confirmButton.Position = TransitionOn.TranstionEffects[5].TranPos(_confirmButton.Position);
            _confirmButton.Color = TransitionOn.TranstionEffects[5].TranOnWhiteColor(_confirmButton.Color);
            _backButton.Position = TransitionOn.TranstionEffects[5].TranPos(_backButton.Position);
            _backButton.Color = TransitionOn.TranstionEffects[5].TranOnWhiteColor(_backButton.Color);
        }

        /// <summary>
        /// Mirrors the opening transition using the closing effects and TranOffColor. The Composite
        /// button here fades from its own colour.
        /// </summary>
        protected override void UpdateScreenTransitionOff()
        {
            _frameRectangle = TransitionOff.TranstionEffects[0].TranRect(_frameRectangle);
            _frameColor = TransitionOff.TranstionEffects[0].TranOffColor(_frameColor);

            _CSButton.Color = TransitionOff.TranstionEffects[0].TranOffColor(_CSButton.Color);

            for (int i = 0; i < 30; i++)
            {
                _weaponDrawBounds[i] = TransitionOff.TranstionEffects[1].TranRect(_weaponDrawBounds[i]);
                _weaponHitBounds[i] = TransitionOff.TranstionEffects[1].TranRect(_weaponHitBounds[i]);
                _weaponTransparentVec4[i] = TransitionOff.TranstionEffects[1].TranOffColor(_weaponTransparentVec4[i]);
                _numberPos[i] = TransitionOff.TranstionEffects[1].TranPos(_numberPos[i]);
            }

            for (int i = 0; i < _player.Robots.Count; i++)
            {
                Vector2 vec = _playerSideBar.GetSmallMenuPosition(i);
                vec = TransitionOff.TranstionEffects[2].TranPos(vec);
                _playerSideBar.SetSmallMenuPosition(i, vec);
                Vector4 color = _playerSideBar.GetSmallMaskVec4(i);
                color = TransitionOff.TranstionEffects[2].TranOffColor(color);
                _playerSideBar.SetSmallMaskVec4(i, color);
            }

            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                Vector2 vec = _choseSideBar.GetSmallMenuPosition(i);
                vec = TransitionOff.TranstionEffects[3].TranPos(vec);
                _choseSideBar.SetSmallMenuPosition(i, vec);
                Vector4 color = _choseSideBar.GetSmallMaskVec4(i);
                color = TransitionOff.TranstionEffects[3].TranOffColor(color);
                _choseSideBar.SetSmallMaskVec4(i, color);
            }

            _squares[_player.SelectRobotIndex].BoxTransparentVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_squares[_player.SelectRobotIndex].BoxTransparentVec4); 
            _squares[_player.SelectRobotIndex].BoxOffsetPos = TransitionOff.TranstionEffects[4].TranPos(_squares[_player.SelectRobotIndex].BoxOffsetPos);
            _squares[_player.SelectRobotIndex].ToolTransparentVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_squares[_player.SelectRobotIndex].ToolTransparentVec4);
            _squares[_player.SelectRobotIndex].ToolOffsetPos = TransitionOff.TranstionEffects[4].TranPos(_squares[_player.SelectRobotIndex].ToolOffsetPos);
            _squares[_player.SelectRobotIndex].EnergyBar.MaskVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_squares[_player.SelectRobotIndex].EnergyBar.MaskVec4);
            _PB_attackQuatify.MaskVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_PB_attackQuatify.MaskVec4);
            _PB_lifeQuatify.MaskVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_PB_lifeQuatify.MaskVec4);
            _PB_energyQuatify.MaskVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_PB_energyQuatify.MaskVec4);

            _confirmButton.Position = TransitionOff.TranstionEffects[5].TranPos(_confirmButton.Position);
            _confirmButton.Color = TransitionOff.TranstionEffects[5].TranOffColor(_confirmButton.Color);
            _backButton.Position = TransitionOff.TranstionEffects[5].TranPos(_backButton.Position);
            _backButton.Color = TransitionOff.TranstionEffects[5].TranOffColor(_backButton.Color);
        }

        private void FocusScreen(string name)
        {
        }
        
        /// <summary>
        /// Rebuilds the counts from scratch each frame for the selected robot. It adds placed
        /// tools, floating tools and the tool held as Hint. For example, two MonoBarrels placed
        /// plus one being dragged counts 3.
        /// </summary>
        private void SettleNumberOfToolsInSquare()
        {
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {                
                for (int j = 0; j < ToolInformation.NumberOfToolInToolList[i]; j++)
	            {
		            _numberOfTools[i][j] = 0;
	            }
            }
            
            for (int k = 0; k < _squares[_player.SelectRobotIndex].ToolList.Count; k++)
            {
                int i = ToolInformation.GetToolListNumber(_squares[_player.SelectRobotIndex].ToolList[k].Name);
                int j = ToolInformation.GetNumberInToolList(_squares[_player.SelectRobotIndex].ToolList[k].Name);
                _numberOfTools[i][j]++;
            }

            for (int k = 0; k < _squares[_player.SelectRobotIndex].FloatingToolList.Count; k++)
            {
                int i = ToolInformation.GetToolListNumber(_squares[_player.SelectRobotIndex].FloatingToolList[k].Name);
                int j = ToolInformation.GetNumberInToolList(_squares[_player.SelectRobotIndex].FloatingToolList[k].Name);
                _numberOfTools[i][j]++;
            }

            if (_squares[_player.SelectRobotIndex].Hint != null)
            {
                int i = ToolInformation.GetToolListNumber(_squares[_player.SelectRobotIndex].Hint.Name);
                int j = ToolInformation.GetNumberInToolList(_squares[_player.SelectRobotIndex].Hint.Name);
                _numberOfTools[i][j]++;
            }
        }

        /// <summary>
        /// Animates each bar by the gap between its target and its current percent, so it settles
        /// on the target. An attack of 150 gives a target of 0.5, so from 0.2 the bar adds 0.3.
        /// </summary>
        public void ShowToolInformation(CollagingTool tool)
        {
            _PB_attackQuatify.AnimateAddPercent(tool.AttackQuantized / 300f - _PB_attackQuatify.Percent);
            _PB_energyQuatify.AnimateAddPercent(tool.CostEnergy / 200f - _PB_energyQuatify.Percent);
            _PB_lifeQuatify.AnimateAddPercent(tool.LifeQuantized / 500f - _PB_lifeQuatify.Percent);

            _toolName = tool.Name.ToString();
        }

        public override void Serialize(Stream stream)
        {
        }

        public override void Deserialize(Stream stream)
        {
        }
        
        /// <summary>
        /// Always passes false for coveredByOtherScreen. The robot index is copied from the tab bar
        /// before the recount, so counts and drawing follow the newly selected robot in the same
        /// frame.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
            _squares[_player.SelectRobotIndex].Update(gameTime);

            _choseSideBar.Update();
            _playerSideBar.Update();
            _player.SelectRobotIndex = _playerSideBar.NowSelectedIndex;

            SettleNumberOfToolsInSquare();

            // Read by the next HandleInput to skip everything after the buttons while Confirm is
            // pressed.
            if (_confirmButton.IsPress)
                _focus = true;
            else
                _focus = false;
            

            _PB_attackQuatify.Update(gameTime);
            _PB_lifeQuatify.Update(gameTime);
            _PB_energyQuatify.Update(gameTime);

            GraphicsDevice device = ScreenManager.GraphicsDevice;

            
            // The fade-in stops once TranstionUpdate reports that the effect has finished.
            if (_squareTransitionState == TransitionState.TranOn)
            {
                UpdateSquareTransition();
                if (_transition.TranstionUpdate(gameTime))
                    _squareTransitionState = TransitionState.None;
            }

            // Guide hints advance and update only while the screen is Active, not during its
            // transitions.
            if (ScreenState == ScreenState.Active)
            {
                HintManager.Update(gameTime);
                HintUpdate();
            }

            _selectHint.Update(gameTime);
        }

        /// <summary>
        /// Moves the step-2 guide forward when the player does what the current hint asks. Each
        /// stage requires _triggerHint to match it, and the early returns let at most one stage
        /// fire per frame.
        /// </summary>
        private void HintUpdate()
        {
            if (_player.GuideStep == 2)
            {
                // Stage 0: the tool tab at index 1 has been selected.
                if (_choseSideBar.NowSelectedIndex == 1 && _triggerHint == 0)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    return;
                }

                // Stage 1: _tool is a MonoBarrel whose top-left is at (225,206), which is 162
                // pixels right of and below the grid origin: column 3, row 3 of 54-pixel cells.
                if (_tool.Name == AllTools.MonoBarrel && _tool.X == 225 && _tool.Y == 206 && _triggerHint == 1)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    return;
                }

                // Stage 2 is met either when the shown tool is a Core facing Up, or, below, when
                // the square's Core faces Up.
                if (_tool.Name == AllTools.Core && _tool.Direct == Directs.Up && _triggerHint == 2)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    return;
                }

                if (_squares[_player.SelectRobotIndex].Core != null && _triggerHint == 2
                    && _squares[_player.SelectRobotIndex].Core.Direct == Directs.Up)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                }
            }
        }

        /// <summary>
        /// Draws the frame, tabs, list slots, stats and buttons in one Begin/End pair. The square
        /// is drawn after End, and hints are drawn last and only while Active.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice device = ScreenManager.GraphicsDevice;
            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;
            SpriteFont font = ScreenManager.Font;

            spriteBatch.Begin();
            
            spriteBatch.Draw(Art.RS_Frame, _frameRectangle, _frameColor);
            _choseSideBar.Draw(spriteBatch);
            _playerSideBar.Draw(spriteBatch);

            // List and slot of _tool, used to place the select hint.
            int selectND = ToolInformation.GetToolListNumber(_tool.Name);
            int selectNS = ToolInformation.GetNumberInToolList(_tool.Name);
            for (int i = 0; i < _weapons[_choseSideBar.NowSelectedIndex].Count; i++)
            {
                // Stock left for this slot: owned minus placed in the selected square.
                int number = _player.GetNumberOfTool(_choseSideBar.NowSelectedIndex, i) -
                    _numberOfTools[_choseSideBar.NowSelectedIndex][i];
                // Slots with stock are drawn white while the square is not over power, and gray
                // otherwise. Each is turned to its slot's direction about the texture centre and
                // fades with its slot's alpha.
                if (number > 0 && !_squares[_player.SelectRobotIndex].IsOverPower())
                {
                    float tmpRotationAngle = Tool.DirectToDegree(_weaponDirects[_choseSideBar.NowSelectedIndex, i]);
                    spriteBatch.Draw(_weapons[_choseSideBar.NowSelectedIndex][i], _weaponDrawBounds[i],
                        null, Color.White.Multiply(_weaponTransparentVec4[i]), MathHelper.ToRadians(tmpRotationAngle),
                        new Vector2(_weapons[_choseSideBar.NowSelectedIndex][i].Width / 2,
                        _weapons[_choseSideBar.NowSelectedIndex][i].Height / 2),
                       SpriteEffects.None, 0.6f);
                }
                else
                {
                    float tmpRotationAngle = Tool.DirectToDegree(_weaponDirects[_choseSideBar.NowSelectedIndex, i]);
                    spriteBatch.Draw(_weapons[_choseSideBar.NowSelectedIndex][i], _weaponDrawBounds[i],
                        null, Color.Gray.Multiply(_weaponTransparentVec4[i]), MathHelper.ToRadians(tmpRotationAngle),
                        new Vector2(_weapons[_choseSideBar.NowSelectedIndex][i].Width / 2,
                        _weapons[_choseSideBar.NowSelectedIndex][i].Height / 2),
                       SpriteEffects.None, 0.6f);
                }
                // The hint is drawn only when _tool's list is the one shown and the slot matches.
                if (_choseSideBar.NowSelectedIndex == selectND && selectNS == i)
                {
                    _selectHint.MaskColor = new Color(_weaponTransparentVec4[i]);
                    _selectHint.Rect = _weaponDrawBounds[i];
                    _selectHint.Draw(spriteBatch);
                }
                // The stock count is drawn in red and fades with the slot.
                spriteBatch.DrawString(font, number.ToString(), _numberPos[i],
                    Color.Red.Multiply(_weaponTransparentVec4[i]));
            }

            // Tool name, drawn half transparent.
            spriteBatch.DrawString(Art.GameFont, _toolName, new Vector2(473f, 340f), new Color(255, 255, 255, 126));
            _PB_attackQuatify.Draw(spriteBatch);
            _PB_lifeQuatify.Draw(spriteBatch);
            _PB_energyQuatify.Draw(spriteBatch);
            _confirmButton.Draw(spriteBatch);
            _backButton.Draw(spriteBatch);
            _CSButton.Draw(spriteBatch);
            spriteBatch.End();
            _squares[_player.SelectRobotIndex].Draw(spriteBatch);
            
            if (ScreenState == ScreenState.Active)
            {
                HintManager.Draw(spriteBatch);
            }
        }
    }
}
