/*
 * Runs the screen where the player turns collected materials into tools. Initializaiton builds the
 * side bars, buttons, grid geometry and transition effects, and it must run after
 * SetPlayerInformation because the tutorial hints read the player. The tool carousel, the category
 * tabs and the tools/materials tab choose what the grid shows and which tool sits in _tool.
 * ShowInformation turns that tool's material list into up to four (material, count) pairs, which
 * Draw then checks against the player's stock to enable the composite button. Composite adds the
 * tool, spends the materials and starts two chained animations, which Update plays through while
 * _focus blocks most input.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using Zalvavo.Weapons;
using Zalvavo.GamePlayer;

#endregion
namespace Zalvavo
{
    /// <summary>
    /// The composite screen, where tools are made from materials.
    /// </summary>
    public class CompositeScreen : GameScreen
    {
        #region Fields
       
        /// <summary>
        /// Builds CollagingTool instances from an AllTools value and a facing. It supplies both the
        /// displayed tool and the textures of the 16 carousel entries.
        /// </summary>
        private CollagingToolFactory _factory;

        /// <summary>
        /// Tool currently shown and made by Composite. Update replaces it whenever the carousel
        /// index stops matching its Name.
        /// </summary>
        private CollagingTool _tool;

        /// <summary>
        /// The ScreenManager's content manager, captured in LoadContent.
        /// </summary>
        private ContentManager _content;

        /// <summary>
        /// Vertical category tabs. NowSelectedIndex picks which row of _weapons or _materials fills
        /// the grid, and it is also the column argument for the player's count lookups.
        /// </summary>
        private ChoseSideBar _choseWeaponSideBar;

        /// <summary>
        /// Two tabs: index 0 fills the grid with tools and index 1 with materials. HandleInput,
        /// Update and Draw all branch on this index.
        /// </summary>
        private ChoseSideBar _choseMaterialSideBar;

        /// <summary>
        /// Swipeable 16-entry tool carousel. Its main index, cast to AllTools, decides which tool
        /// _tool holds.
        /// </summary>
        private SideBar _choseToolSideBar;

        /// <summary>
        /// Makes the current tool. Draw recomputes its Enable flag every frame from the material
        /// counts.
        /// </summary>
        private CommonButton _compositeButton;

        /// <summary>
        /// Attack bar. ShowInformation scales it against 300, the life bar against 500 and the
        /// energy bar against 200.
        /// </summary>
        private ProgressBar _PB_attackQuatify;

        private ProgressBar _PB_lifeQuatify;

        private ProgressBar _PB_energyQuatify;

        /// <summary>
        /// Frame bounds, moved by transition effect 0.
        /// </summary>
        private Rectangle _frameRectangle = new Rectangle(0, 0, 800, 480);

        /// <summary>
        /// Frame tint. InitialTransitionOn starts it fully transparent and the transition fades it
        /// in.
        /// </summary>
        private Color _frameColor = Color.White;

        /// <summary>
        /// While true, HandleInput stops after the back button. Composite sets it and Update clears
        /// it when the second animation ends.
        /// </summary>
        private bool _focus = false;

        /// <summary>
        /// True while the composite animations play. Update then steps them, and Draw fades the
        /// screen and draws them on top.
        /// </summary>
        private bool _compositng = false;

        private CommonButton _backButton;

        /// <summary>
        /// Opens RobotStateScreen.
        /// </summary>
        private CommonButton _RSButton;

        /// <summary>
        /// Tool name text drawn in the info area while _isShowTool is true.
        /// </summary>
        private string _toolName = "";

        /// <summary>
        /// Draw boxes of the 30 grid cells, shifted 33 pixels from the hit boxes. The sprites are
        /// drawn with their texture centre as origin, so each image lands roughly centred on its
        /// cell.
        /// </summary>
        private Rectangle[] _weaponDrawBounds = new Rectangle[30];

        /// <summary>
        /// Tap areas of the grid cells: 67-pixel squares in four columns starting at (466, 54).
        /// </summary>
        private Rectangle[] _weaponHitBounds = new Rectangle[30];

        /// <summary>
        /// Per-cell colour multiplier for grid sprites and count text. Effect 1 fades it in and
        /// out.
        /// </summary>
        private Vector4[] _weaponTransparentVec4 = new Vector4[30];

        /// <summary>
        /// Colour multipliers for the four required-material slots. Slot 0 also tints the info-area
        /// text.
        /// </summary>
        private Vector4[] _materialTransparentVec4 = new Vector4[4];

        /// <summary>
        /// Centres of the up to four required-material icons, 85 pixels apart.
        /// </summary>
        private Vector2[] _materialPos = new Vector2[4];

        /// <summary>
        /// Number of filled entries in _toolMaterials and _toolMaterialNumber, from 0 to 4. Draw
        /// and Composite loop only this far.
        /// </summary>
        private int _toolMaterialCount = 0;

        /// <summary>
        /// Tap areas over the material icons, 60 pixels square and centred on _materialPos.
        /// </summary>
        private Rectangle[] _materialHitBounds = new Rectangle[4];

        /// <summary>
        /// Set when the shown tool's material list is empty. Draw then disables the composite
        /// button.
        /// </summary>
        private bool _notoolMaterial = false;

        /// <summary>
        /// Positions of the owned-count text for each grid cell, 2 pixels past the draw box corner.
        /// </summary>
        private Vector2[] _numberPos = new Vector2[30];

        /// <summary>
        /// Positions of the "needed  owned" text under each material icon.
        /// </summary>
        private Vector2[] _numberPosOfmaterial = new Vector2[4];

        /// <summary>
        /// First composite animation, 6 by 3 frames. When it ends, Update starts the second one.
        /// </summary>
        private AnimationObject _compisteAnimation;

        /// <summary>
        /// Second composite animation, 4 by 1 frames, drawn only after the first has ended.
        /// </summary>
        private AnimationObject _compisteAnimation2;

        /// <summary>
        /// Distinct materials the shown tool needs. Each entry is paired by index with the count in
        /// _toolMaterialNumber.
        /// </summary>
        private AllMaterials[] _toolMaterials = new AllMaterials[4];

        /// <summary>
        /// How many of the matching _toolMaterials entry the tool consumes.
        /// </summary>
        private int[] _toolMaterialNumber = new int[4];

        /// <summary>
        /// True shows tool name and bars; false shows _materialName instead and moves the grid
        /// highlight to that material.
        /// </summary>
        private bool _isShowTool = true;

        /// <summary>
        /// Material whose name is shown, and whose grid cell is highlighted, while _isShowTool is
        /// false.
        /// </summary>
        private AllMaterials _materialName;

        private TransitionContainer _transition = new TransitionContainer();

        /// <summary>
        /// Blinking marker that Draw places over the grid cell of the selected tool or material.
        /// </summary>
        private AnimationObject _selectHint;
        /// <summary>
        /// Progress within the current tutorial step. It counts hints advanced on this screen; each
        /// handler acts only at its expected value and then increments it.
        /// </summary>
        private int _triggerHint = 0;

        /// <summary>
        /// Tool textures indexed [category][position], parallel to the category tabs.
        /// </summary>
        private List<List<Texture2D>> _weapons;

        /// <summary>
        /// Material textures indexed [category][position].
        /// </summary>
        private List<List<Texture2D>> _materials;
        #endregion

        #region Initialization

        /// <summary>
        /// Enables the gestures HandleInput reads and precomputes the 30-cell grid. For i = 5
        /// (column 1, row 1), the hit box starts at (533, 121) and the draw box at (566, 154).
        /// </summary>
        public CompositeScreen()
        {
            EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.FreeDrag | GestureType.DragComplete;
            _factory = new CollagingToolFactory();
            //合成面板上位置的预处理
            for (int i = 0; i < 30; i++)
            {
                //一共30个武器，摆放在4列的网格上，大小为67左右
                _weaponDrawBounds[i] = new Rectangle(33 + 67 * (i % 4) + 466, 33 + 67 * (i / 4) + 54, 67, 67);
                // Row is i / 4, so 30 cells fill seven full rows of four plus two cells in an
                // eighth row.
                _weaponHitBounds[i] = new Rectangle(67 * (i % 4) + 466, 67 * (i / 4) + 54, 67, 67);
                // Grid starts opaque here, but InitialTransitionOn zeroes it before the screen
                // shows.
                _weaponTransparentVec4[i] = new Vector4(255, 255, 255, 255);
                _numberPos[i] = new Vector2(35 + 67 * (i % 4) + 466, 35 + 67 * (i / 4) + 54);
            }
        }

        /// <summary>
        /// Puts every animated element at the starting state expected by the TransitionOn effects:
        /// transparent and offset from its resting place. It dereferences the side bars and
        /// buttons, so it can run only after InitialBar and the button creation in Initializaiton.
        /// </summary>
        public override void InitialTransitionOn()
        {
            for (int i = 0; i < 30; i++)
            {
                _weaponDrawBounds[i].X += 0;
                _weaponHitBounds[i].X += 0;
                _numberPos[i].X += 0;
                // Grid sprites start invisible until effect 1 fades them in.
                _weaponTransparentVec4[i] = new Vector4(0, 0, 0, 0);
            }

            //框架的位置
            _frameRectangle = new Rectangle(0, 0, 800, 480);
            // Frame starts transparent; effect 0 fades it toward white.
            _frameColor = new Color(0, 0, 0, 0);

            // Category tabs start at X 893, 150 right of the 743 set in InitialBar, matching the
            // (-150, 0) offset of TransitionOn effect 3.
            int tempX = 893;
            int tempY = 54;
            //可选择武器栏的位置初始化
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                // Same 57-pixel vertical spacing as InitialBar, so only X differs from the resting
                // layout.
                _choseWeaponSideBar.SetSmallMenuPosition(i, new Vector2(tempX, tempY));
                _choseWeaponSideBar.SetSmallMaskVec4(i, new Vector4(0, 0, 0, 0));
                tempY += 57;
            }

            tempX = 466;
            // Material tabs start above their resting Y of 20; effect 2 carries a (0, 150) offset.
            tempY = -131;
            for (int i = 0; i < 2; i++)
            {
                _choseMaterialSideBar.SetSmallMenuPosition(i, new Vector2(tempX, tempY));
                _choseMaterialSideBar.SetSmallMaskVec4(i, new Vector4(0, 0, 0, 0));
                tempX += 60;
            }
            _choseToolSideBar.SetColor(new Color(0, 0, 0, 0));
            _compositeButton.Color = new Color(0, 0, 0, 0);
            _RSButton.Color = new Color(0, 0, 0, 0);
            // Back button starts 300 right of the 689 set in Initializaiton, matching effect 5's
            // (-300, 0) offset.
            _backButton.Position = new Vector2(989, 303);
            _backButton.Color = new Color(0, 0, 0, 0);
            // Progress bars start masked out and are revealed by effect 4.
            _PB_attackQuatify.MaskVec4 = Vector4.Zero;
            _PB_lifeQuatify.MaskVec4 = Vector4.Zero;
            _PB_energyQuatify.MaskVec4 = Vector4.Zero;
        }

        /// <summary>
        /// Must be called before LoadContent, because Initializaiton, the hint setup and every
        /// tutorial check read _player.
        /// </summary>
        public override void SetPlayerInformation(Player player)
        {
            this._player = player;
        }


        /// <summary>
        /// Loads shared art only when the screen manager reports it was unloaded, then clears that
        /// flag so the next screen does not reload it.
        /// </summary>
        public override void LoadContent()
        {
            _content = ScreenManager.Content;
            if (ScreenManager.IsUnloaded)
            {
                Art.MainScreenLoad(_content);
                Art.RobotStateLoad(_content);
                Art.CompositeScreenLoad(_content);
                ScreenManager.IsUnloaded = false;
            }
            // All screen construction happens here, after the art it needs is loaded.
            Initializaiton();


        }

        /// <summary>
        /// Builds the screen in a required order. InitialBar must come before the carousel index is
        /// read. _weapons and the buttons must exist before InitialHintRegion, because hints point
        /// at them. All of these must exist before InitialTransitionOn repositions them.
        /// </summary>
        public void Initializaiton()
        {
            MediaPlayer.Play(Art.CollageBGM);
            // Placeholder tool so _tool is never null; it is replaced from the carousel a few
            // lines below.
            _tool = _factory.Produce(AllTools.Core, Directs.Right);

            InitialBar();
            #region 合成动画

            // Both animations are created with their last argument false and stay idle until
            // Composite starts the first.
            _compisteAnimation = new AnimationObject(new Vector2(122, 0), 0f,Art.CS_CompositeAnimation, false, 30f, Color.White);
            _compisteAnimation2 = new AnimationObject(new Vector2(255, 166), 0f,Art.CS_CompositeAnimation2, false, 60, Color.White);
            _compisteAnimation.SetRectangle(6, 3);
            _compisteAnimation2.SetRectangle(4, 1);
            // Origin at frame centre, so (255, 166) is where the second animation is centred.
            _compisteAnimation2.Origin = new Vector2(_compisteAnimation2.FrameRectangle[0].Width / 2, _compisteAnimation2.FrameRectangle[0].Height / 2);
            //合成动画
            #endregion

            AllTools tempName = (AllTools)_choseToolSideBar.GetNowMainMenuIndex();
            // The carousel index is cast straight to AllTools. This works because InitialBar
            // filled carousel entry i with the texture of (AllTools)i.
            _tool = _factory.Produce(tempName, Directs.Right);
            // Fills the bars and the material slots for the initial tool.
            ShowInformation(_tool);

            _weapons = Art.Weapons;
            _materials = Art.WareHouse_Materials;
            _backButton = new CommonButton("Back", Art.OkButton, Art.ClickButtonSound);
            // Pressing back runs the tutorial bookkeeping in EnterMainScreen before leaving.
            _backButton.EventHandler += new CommonButton.ButtonEvent(EnterMainScreen);
            _backButton.Position =  new Vector2(689, 303);
            _compositeButton = new CommonButton("Composite", Art.CS_CompositeButton, Art.ClickButtonSound);
            _compositeButton.Position =  new Vector2(144, 257);
            // Start state of the composite button; Draw overwrites Enable each frame.
            _compositeButton.OpenButtonEnable();
            _compositeButton.EventHandler += new CommonButton.ButtonEvent(Composite);

            _RSButton = new CommonButton("Composite", Art.CS_RSButton, Art.ClickButtonSound);
            _RSButton.Position = new Vector2(0,0);
            // The RS button shares the tutorial bookkeeping but goes to the robot state screen.
            _RSButton.EventHandler += new CommonButton.ButtonEvent(EnterRSScreen);
            //这个位置是用来画面板上敌人材料位置的
            _materialPos[0] = new Vector2(130, 350);
            // Four material icon centres along Y 350, 85 pixels apart starting at X 130.
            _materialPos[1] = new Vector2(215, 350);
            _materialPos[2] = new Vector2(300, 350);
            _materialPos[3] = new Vector2(385, 350);

            _numberPosOfmaterial[0] = new Vector2(130, 400);
            _numberPosOfmaterial[1] = new Vector2(213, 400);
            _numberPosOfmaterial[2] = new Vector2(300, 400);
            _numberPosOfmaterial[3] = new Vector2(380, 400);

            // Each hit box spans 30 pixels on every side of its icon centre. For slot 0 that is
            // 100–160 by 320–380 around (130, 350).
            _materialHitBounds[0] = new Rectangle(100, 320, 60, 60);
            _materialHitBounds[1] = new Rectangle(185, 320, 60, 60);
            _materialHitBounds[2] = new Rectangle(270, 320, 60, 60);
            _materialHitBounds[3] = new Rectangle(355, 320, 60, 60);
            // Hints are built after the buttons exist, because they anchor to _compositeButton and
            // _backButton.
            InitialHintRegion();
            InitialTransitionOn();
            // Effect order sets the indexes the transition updates read: 0 frame, 1 grid and
            // material slots, 2 material tabs, 3 category tabs, 4 progress bars, 5 buttons. Adding
            // or reordering effects breaks that mapping.
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 300, 800));//frame
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 700, 1500));//武器盘
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(0, 150), 900, 1200));//武器材料
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(-150, 0), 900, 1200));//武器合成方式
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 1150, 2500));//进度条
            TransitionOn.AddTranstionEffect(new DropDownTransition(new Vector2(-300, 0), 1300, 1500));//路
            // TransitionOff uses the same index mapping, with offsets reversed so elements leave
            // the way they came in.
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 0, 500)); //frame
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 400, 1200));//武器盘
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(0, -150), 600, 900));//武器材料
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(150, 0), 600, 900));//武器合成方式
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 400, 1200));//质量栏
            TransitionOff.AddTranstionEffect(new DropDownTransition(new Vector2(300, 0), 1000, 1200));//路
            _transition.AddTranstionEffect(new DropDownTransition(new Vector2(0, 0), 0, 1000));
            // The marker starts with an empty rectangle; Draw assigns the highlighted cell's
            // bounds before each draw.
            _selectHint = new AnimationObject(Rectangle.Empty , 0, Art.SelectHint, false, 0f, Color.Transparent, 1, 1, true);
            _selectHint.Blink = true;
            _selectHint.BlinkColor1 = new Color(180, 180, 180, 255);
            _selectHint.BlinkColor2 = Color.White;
            _selectHint.BlinkTime = 1000;
        }
        //需要的初始化按钮
        private void InitialBar()
        {
            // Creates one category tab per ToolInformation list. Both the tab loop below and the
            // transition loops use ToolListNumber as the count.
            _choseWeaponSideBar = new ChoseSideBar(ChoseAnimation.None, ToolInformation.ToolListNumber, 0, 0, 32, 64, 0.1f, 5f, new Vector2(420, 0), true);

            _choseMaterialSideBar = new ChoseSideBar(ChoseAnimation.None, 2, 0 , 0, 74, 32, 0.1f, 5f, new Vector2(420, 0), true);
            // The carousel has 16 entries, one per AllTools value from 0 to 15.
            _choseToolSideBar = new SideBar(16, 0);
            _choseToolSideBar.IsLoopTexture = true;
            _choseToolSideBar.SetMenuTexture(0, Art.CS_ToolRegion);

            _choseToolSideBar.SetMainRectangle(new Rectangle(144, 80, Art.CS_ToolRegion.Width, Art.CS_ToolRegion.Height));
            for (int i = 0; i < 16; i++)
            {
                // Each entry is a freshly produced tool's texture, so carousel order equals
                // AllTools order.
                _choseToolSideBar.MenuTexture2[i] = _factory.Produce((AllTools)i, Directs.Right).Texture;
            }

            // All three bars are 150 by 12. Life sits at Y 372, attack at 392 and energy at 415,
            // matching the HP, ATK and COST labels drawn in Draw.
            _PB_attackQuatify = new ProgressBar(Art.Quantize_ProgressBarInner, Art.Quantize_ProgressBarMask, new Rectangle(524, 392, 150, 12));
            _PB_energyQuatify = new ProgressBar(Art.Quantize_ProgressBarInner, Art.Quantize_ProgressBarMask, new Rectangle(524, 415, 150, 12));
            _PB_lifeQuatify = new ProgressBar(Art.Quantize_ProgressBarInner, Art.Quantize_ProgressBarMask, new Rectangle(524, 372, 150, 12));



            int tempX = 743;
            int tempY = 54;
            // Tabs stack downward from Y 54 in 57-pixel steps, each with its list texture and
            // icon.
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                _choseWeaponSideBar.SetSmallMenuPosition(i, new Vector2(tempX, tempY));
                _choseWeaponSideBar.SetSmallMenuTexture(i, ToolInformation.CreateToolSideBarList(i));
                _choseWeaponSideBar.SetSmallMenuIcon(i, ToolInformation.CreateToolIconList(i));
                tempY += 57;
            }
            _choseWeaponSideBar.IsShowIcon = true;//显示武器栏上武器的小图标

            tempX = 466;
            tempY = 20;
            // Two material tabs side by side at Y 20, 60 pixels apart.
            for (int i = 0; i < 2; i++)
            {
                _choseMaterialSideBar.SetSmallMenuPosition(i, new Vector2(tempX, tempY));

                tempX += 60;
            }
            // Tab 0 is the tool list and tab 1 the material list, matching the index checks
            // elsewhere.
            _choseMaterialSideBar.SetSmallMenuTexture(0, Art.CS_ToolList1);
            _choseMaterialSideBar.SetSmallMenuTexture(1, Art.CS_ToolList2);
            _choseMaterialSideBar.SetSmallMenuIcon(0, Art.RS_ToolListIcon[0]);
            _choseMaterialSideBar.SetSmallMenuIcon(1, Art.CS_MaterialListIcon[0]);//材料的icon

            _choseMaterialSideBar.IsShowIcon = true;
            
        }

        /// <summary>
        /// Rebuilds the tutorial hint queue for the player's guide step; step -1 means no tutorial.
        /// Steps 1, 4 and 7 queue regions in the order HintManager.TriggerNext walks them, and
        /// _triggerHint counts how many have been passed. Other steps queue nothing.
        /// </summary>
        public void InitialHintRegion()
        {
            HintManager.ResetHints();
            if (_player.GuideStep == -1)
                return;
            List<string> s = new List<string>();
            if (_player.GuideStep == 1)
            {
                s.Add("Here you can make weapons with materials.");
                s.Add("the left area show the tool and the materials for assembling the tool.");
                s.Add("the top right area show all tools ,and all materials.");
                s.Add("the bottom right area show the tool's Info. ");
                // Intro region with no anchor. IsTouchDead is set on it.
                HintRegion temp = new HintRegion(Art.HintRegion, Art.Girl, s);
                temp.IsTouchDead = true;
                HintManager.CreateHintRegion(temp);
                s.Add("Now, try to swipe left the area to select monobarrel. ");
                // Points left at the tool carousel bounds, asking the player to swipe to
                // MonoBarrel.
                temp = new HintRegion(Art.HintRegion, Art.Girl, s, Art.CS_ToolRegion , new Rectangle( 144, 80, Art.CS_ToolRegion.Width, Art.CS_ToolRegion.Height) , Directs.Left);
                HintManager.CreateHintRegion(temp);
                s = new List<string>();
                s.Add("Right, try to touch the button to make weapon! ");
                temp = new HintRegion(Art.HintRegion, Art.Girl, s, _compositeButton, Directs.Down);
                HintManager.CreateHintRegion(temp);
                s = new List<string>();
                s.Add("Ok, return the main screen! ");
                temp = new HintRegion(Art.HintRegion, Art.Girl, s, _backButton, Directs.Right);
                HintManager.CreateHintRegion(temp);
                return;
            }
            if (_player.GuideStep == 4)
            {
                s.Add("Try to touch the tab to select shotRopeDevice.");
                // Points at category tab 2, whose selection HintUpdate watches.
                HintRegion temp = new HintRegion(Art.HintRegion, Art.Girl, s, ToolInformation.CreateToolSideBarList(2), new Vector2(743, 150), Directs.Right);
                HintManager.CreateHintRegion(temp);
                s = new List<string>();
                s.Add("Right, try to touch the ShotRopeDevice");
                // Points at grid cell 0, where category 2's first item is drawn.
                temp = new HintRegion(Art.HintRegion, Art.Girl, s, _weapons[2][0] , _weaponDrawBounds[0], _weapons[2][0].Central() , Directs.Down);
                HintManager.CreateHintRegion(temp);
                s = new List<string>();
                s.Add("Right, try to touch the button to make weapon! ");
                temp = new HintRegion(Art.HintRegion, Art.Girl, s, _compositeButton, Directs.Down);
                HintManager.CreateHintRegion(temp);
                s = new List<string>();
                s.Add("Ok, return the main screen! ");
                temp = new HintRegion(Art.HintRegion, Art.Girl, s, _backButton, Directs.Right);
                HintManager.CreateHintRegion(temp);
                return;

            }

            // Step 7 has only two text regions, advanced by Composite and then by leaving the
            // screen.
            if (_player.GuideStep == 7)
            {
                s.Add("Try to make a 'Generator'.");
                HintRegion temp = new HintRegion(Art.HintRegion, Art.Girl, s);
                HintManager.CreateHintRegion(temp);
                s = new List<string>();
                s.Add("OK ,now you can use it to increase your energy.");
                temp = new HintRegion(Art.HintRegion, Art.Girl, s);
                HintManager.CreateHintRegion(temp);
            }
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Releases everything loaded through _content.
        /// </summary>
        public override void UnloadContent()
        {
            _content.Unload();
            _content.Dispose();
        }

        /// <summary>
        /// Cell geometry for a five-column layout. Draw boxes are 50 wide and offset 25; hit boxes
        /// are 60 wide and offset -10. For i = 6 that gives a draw box at (558, 146) and a hit box
        /// at (523, 111).
        /// </summary>
        protected virtual Rectangle GetWeaponHitBoundsInWeaponListArea(RectangleState state, int i)
        {
            if (state == RectangleState.Draw)
            {
                return new Rectangle(25 + 67 * (i % 5) + 466, 25 + 67 * (i / 5) + 54, 50, 50);
            }
            else
            {
                return new Rectangle(67 * (i % 5) + 466 - 10, 67 * (i / 5) + 54 - 10, 60, 60);
            }
        }

        /// <summary>
        /// Count-text position in the same five-column layout. For i = 7 this is (635, 156).
        /// </summary>
        private Vector2 GetNumberStringPosition(int i)
        {
            return new Vector2(35 + 67 * (i % 5) + 466, 35 + 67 * (i / 5) + 54);
        }
        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // The back button is polled before the _focus check, so it still works during the
            // composite animation.
            _backButton.HandleInput(input);
            if (_focus)
                return;
            // Hints and the other buttons get input only when no composite is running.
            HintManager.Input(input);
            _compositeButton.HandleInput(input);
            _RSButton.HandleInput(input);
            PlayerIndex playerIndex;

            // Hardware Back goes to the main screen through OnCancel, which does not touch the
            // tutorial counters.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }

            foreach (GestureSample gesture in input.Gestures)
            {
                // Gesture coordinates are truncated to whole pixels for the Contains tests.
                Point position = new Point((int)gesture.Position.X, (int)gesture.Position.Y);
                // The carousel sees every gesture, including drags, before tap handling.
                _choseToolSideBar.Input(gesture);
                if (gesture.GestureType == GestureType.Tap)
                {
                    //点击了右边的几件武器或材料
                    if (_choseMaterialSideBar.NowSelectedIndex == 0)//显示的是武器
                    {
                        // In tool view, a tapped cell n in the current category is mapped to its
                        // AllTools value. The carousel index is moved to it, and Update reads that
                        // index back through GetNowMainMenuIndex.
                        for (int n = 0; n < _weapons[_choseWeaponSideBar.NowSelectedIndex].Count; n++)
                        {
                            if (_weaponHitBounds[n].Contains(position))
                            {
                                _choseToolSideBar.SetNowSelectIndex((int)ToolInformation.GetToolEnumNumber(_choseWeaponSideBar.NowSelectedIndex, n));
                            }
                        }
                    }
                    else//显示的是材料
                    {
                        // In material view, the loop also stops at the 30 available hit boxes.
                        for (int n = 0; n < _materials[_choseWeaponSideBar.NowSelectedIndex].Count && n < _weaponHitBounds.Length; n++)
                        {
                            if (_weaponHitBounds[n].Contains(position))
                            {
                                // A tapped material only switches the info area to its name; the
                                // carousel and _tool stay unchanged.
                                AllMaterials temp = MaterialInformation.GetMaterialEnumNumber(_choseWeaponSideBar.NowSelectedIndex, n);
                                ShowInformation(temp);
                            }
                        }
                    }

                    //左下角显示选择的材料
                    for (int n = 0; n < 4; n++)
                    {
                        // Tapping a required-material icon shows that material's name.
                        if (_materialHitBounds[n].Contains(position))
                        {
                            ShowInformation(_toolMaterials[n]);
                        }
                    }
                }

                //和滚动条相关的事件
                _choseWeaponSideBar.Input(gesture);
                // The tab bars get the gesture after the grid check, so a tap that changes the
                // category is tested against the previous category.
                _choseMaterialSideBar.Input(gesture);
            }
        }

        /// <summary>
        /// 点击选择的事件
        /// </summary>
        /// <param name="playerIndex"></param>
        protected virtual void OnSelect(PlayerIndex playerIndex)
        {
        }

        /// <summary>
        /// Leaves for the main screen with no tutorial progress.
        /// </summary>
        public virtual void OnCancel(PlayerIndex playerIndex)
        {
            LoadingScreen.Load(ScreenManager, false, null, false, new MainScreen());
        }

        /// <summary>
        /// If the current tutorial step has reached its last hint (counter 2 for step 1, 3 for step
        /// 4, 1 for step 7), it advances the hint and moves GuideStep on to 2, 5 or 8. It then
        /// always loads the main screen.
        /// </summary>
        public void EnterMainScreen(string name)
        {
            if (_player.GuideStep == 1 )
            {
                if (_triggerHint == 2)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    _player.GuideStep = 2;
                }
            }
            else if(_player.GuideStep == 4)
            {
                if (_triggerHint == 3)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    _player.GuideStep = 5;
                }
            }
            else if (_player.GuideStep == 7)
            {
                if (_triggerHint == 1)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    _player.GuideStep = 8;
                }
            }
            // Runs whether or not the tutorial advanced.
            LoadingScreen.Load(ScreenManager, false, null, false, new MainScreen());
        }

        /// <summary>
        /// Same tutorial bookkeeping as EnterMainScreen, but opens RobotStateScreen.
        /// </summary>
        public void EnterRSScreen(string name)
        {
            if (_player.GuideStep == 1)
            {
                if (_triggerHint == 2)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    _player.GuideStep = 2;
                }
            }
            else if (_player.GuideStep == 4)
            {
                if (_triggerHint == 3)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    _player.GuideStep = 5;
                }
            }
            else if (_player.GuideStep == 7)
            {
                if (_triggerHint == 1)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                    _player.GuideStep = 8;
                }
            }
            LoadingScreen.Load(ScreenManager, false, null, false, new RobotStateScreen());
        }
        /// <summary>
        /// During tutorial steps 1, 4 and 7 it returns without doing anything unless the expected
        /// tool is selected and the counter is at the crafting hint. This method does not check
        /// material counts itself; Draw clears the button's Enable flag when any is short.
        /// </summary>
        public void Composite(string name)
        {
            if(_player.GuideStep == 1)
            {
                // Step 1 expects MonoBarrel after HintUpdate has moved the counter to 1.
                if (_triggerHint == 1 && _tool.Name == AllTools.MonoBarrel)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                }
                else
                    return;
            }

            if (_player.GuideStep == 4)
            {
                // Step 4 expects ShotRopeDevice after both HintUpdate triggers (counter 2).
                if (_triggerHint == 2 && _tool.Name == AllTools.ShotRopeDevice)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                }
                else
                    return;
            }
            if(_player .GuideStep == 7)
            {
                if (_triggerHint == 0 && _tool.Name == AllTools.Generator)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                }
                else
                    return;
            }

            // Blocks input until Update sees the second animation finish.
            _focus = true;
            _compositng = true;
            // Adds the tool first, then subtracts each of the _toolMaterialCount material groups
            // in its needed quantity.
            _player.AddTool(_tool.Name);
            for (int i = 0; i < _toolMaterialCount; i++)
            {
                _player.CostMaterial(_toolMaterials[i], _toolMaterialNumber[i]);
            }

            // Only the first animation starts. The second stays paused until Update sees the first
            // one's End.
            _compisteAnimation.Start();
            _compisteAnimation2.Pause();
        }


        /// <summary>
        /// Each frame of TransitionOn moves and fades every element with the effect at its index
        /// from Initializaiton's list. Frame and carousel use 0, the grid and material slots 1, the
        /// material tabs 2, the category tabs 3, the bars 4 and the buttons 5.
        /// </summary>
        protected override void UpdateScreenTransitionOn()
        {
            _frameRectangle = TransitionOn.TranstionEffects[0].TranRect(_frameRectangle);
            _frameColor = TransitionOn.TranstionEffects[0].TranOnWhiteColor(_frameColor);
            // The RS button takes its colour from the frame's transition colour instead of its
            // own.
            _RSButton.Color = TransitionOn.TranstionEffects[0].TranOnWhiteColor(_frameColor);
            _choseToolSideBar.MainColor = TransitionOn.TranstionEffects[0].TranOnWhiteColor(_choseToolSideBar.MainColor);
            for (int i = 0; i < 30; i++)
            {
                _weaponDrawBounds[i] = TransitionOn.TranstionEffects[1].TranRect(_weaponDrawBounds[i]);
                _weaponHitBounds[i] = TransitionOn.TranstionEffects[1].TranRect(_weaponHitBounds[i]);
                _weaponTransparentVec4[i] = TransitionOn.TranstionEffects[1].TranOnWhiteColor(_weaponTransparentVec4[i]);
                _numberPos[i] = TransitionOn.TranstionEffects[1].TranPos(_numberPos[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                // Material slots fade with the grid effect but are never moved.
                _materialTransparentVec4[i] = TransitionOn.TranstionEffects[1].TranOnWhiteColor(_materialTransparentVec4[i]);
            }
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                // Side bar positions are read, transformed and written back per tab, because the
                // bar exposes them only through getters and setters.
                Vector2 temp = _choseWeaponSideBar.GetSmallMenuPosition(i);
                temp = TransitionOn.TranstionEffects[3].TranPos(temp);
                _choseWeaponSideBar.SetSmallMenuPosition(i, temp);
                Vector4 temp2 = _choseWeaponSideBar.GetSmallMaskVec4(i);
                temp2 = TransitionOn.TranstionEffects[3].TranOnWhiteColor(temp2);
                _choseWeaponSideBar.SetSmallMaskVec4(i, temp2);
            }
            for (int i = 0; i < 2; i++)
            {
                Vector2 temp = _choseMaterialSideBar.GetSmallMenuPosition(i);
                temp = TransitionOn.TranstionEffects[2].TranPos(temp);
                _choseMaterialSideBar.SetSmallMenuPosition(i, temp);
                Vector4 temp2 = _choseMaterialSideBar.GetSmallMaskVec4(i);
                temp2 = TransitionOn.TranstionEffects[2].TranOnWhiteColor(temp2);
                _choseMaterialSideBar.SetSmallMaskVec4(i, temp2);
            }
            _PB_attackQuatify.MaskVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_PB_attackQuatify.MaskVec4);
            _PB_lifeQuatify.MaskVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_PB_lifeQuatify.MaskVec4);
            _PB_energyQuatify.MaskVec4 = TransitionOn.TranstionEffects[4].TranOnWhiteColor(_PB_energyQuatify.MaskVec4);
            _compositeButton.Color = TransitionOn.TranstionEffects[5].TranOnWhiteColor(_compositeButton.Color);
            _backButton.Position = TransitionOn.TranstionEffects[5].TranPos(_backButton.Position);
            _backButton.Color = TransitionOn.TranstionEffects[5].TranOnWhiteColor(_backButton.Color);
        }

        /// <summary>
        /// Mirror of UpdateScreenTransitionOn using the TransitionOff effects, mostly with
        /// TranOffColor so elements fade out.
        /// </summary>
        protected override void UpdateScreenTransitionOff()
        {
            _frameRectangle = TransitionOff.TranstionEffects[0].TranRect(_frameRectangle);
            _frameColor = TransitionOff.TranstionEffects[0].TranOffColor(_frameColor);
            _RSButton.Color = TransitionOff.TranstionEffects[0].TranOnWhiteColor(_frameColor);
            _choseToolSideBar.MainColor = TransitionOff.TranstionEffects[0].TranOffColor(_choseToolSideBar.MainColor);
            for (int i = 0; i < 30; i++)
            {
                _weaponDrawBounds[i] = TransitionOff.TranstionEffects[1].TranRect(_weaponDrawBounds[i]);
                _weaponHitBounds[i] = TransitionOff.TranstionEffects[1].TranRect(_weaponHitBounds[i]);
                _weaponTransparentVec4[i] = TransitionOff.TranstionEffects[1].TranOffColor(_weaponTransparentVec4[i]);
                _numberPos[i] = TransitionOff.TranstionEffects[1].TranPos(_numberPos[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                _materialTransparentVec4[i] = TransitionOff.TranstionEffects[1].TranOffColor(_materialTransparentVec4[i]);
            }
            for (int i = 0; i < ToolInformation.ToolListNumber; i++)
            {
                Vector2 temp = _choseWeaponSideBar.GetSmallMenuPosition(i);
                temp = TransitionOff.TranstionEffects[3].TranPos(temp);
                _choseWeaponSideBar.SetSmallMenuPosition(i, temp);
                Vector4 temp2 = _choseWeaponSideBar.GetSmallMaskVec4(i);
                temp2 = TransitionOff.TranstionEffects[3].TranOffColor(temp2);
                _choseWeaponSideBar.SetSmallMaskVec4(i, temp2);
            }
            for (int i = 0; i < 2; i++)
            {
                Vector2 temp = _choseMaterialSideBar.GetSmallMenuPosition(i);
                temp = TransitionOff.TranstionEffects[2].TranPos(temp);
                _choseMaterialSideBar.SetSmallMenuPosition(i, temp);
                Vector4 temp2 = _choseMaterialSideBar.GetSmallMaskVec4(i);
                temp2 = TransitionOff.TranstionEffects[2].TranOffColor(temp2);
                _choseMaterialSideBar.SetSmallMaskVec4(i, temp2);
            }
            _PB_attackQuatify.MaskVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_PB_attackQuatify.MaskVec4);
            _PB_lifeQuatify.MaskVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_PB_lifeQuatify.MaskVec4);
            _PB_energyQuatify.MaskVec4 = TransitionOff.TranstionEffects[4].TranOffColor(_PB_energyQuatify.MaskVec4);
            _backButton.Position = TransitionOff.TranstionEffects[5].TranPos(_backButton.Position);
            _backButton.Color = TransitionOff.TranstionEffects[5].TranOffColor(_backButton.Color);
            _compositeButton.Color = TransitionOff.TranstionEffects[5].TranOffColor(_compositeButton.Color);
        }

        /// <summary>
        /// Loads a tool into the info area. It retargets the three bars and turns the tool's
        /// material list into at most four (material, count) pairs for the slots.
        /// </summary>
        public void ShowInformation(CollagingTool tool)
        {
            //显示工具的信息（工具上方的信息）
            _PB_attackQuatify.AnimateAddPercent(tool.AttackQuantized / 300f - _PB_attackQuatify.Percent);
            // Each bar is given the difference between the target and its current Percent, so it
            // ends at value / max. A tool with CostEnergy 100 moves the energy bar to 0.5 from
            // wherever it was.
            _PB_energyQuatify.AnimateAddPercent(tool.CostEnergy / 200f - _PB_energyQuatify.Percent);
            _PB_lifeQuatify.AnimateAddPercent(tool.LifeQuantized / 500f - _PB_lifeQuatify.Percent);
            // The enum name itself is the displayed text.
            _toolName = tool.Name.ToString();
            //显示需要的工具
            List<AllMaterials> m = ToolInformation.GetMaterialsListFromTool(tool.Name);
            // Counts runs of equal adjacent entries. For m = [A, A, B], i = 0 counts 1 with no
            // flush, i = 1 reaches 2 and stores (A, 2), and i = 2 stores (B, 1), so the count is
            // 2. Equal materials that are not adjacent become separate groups.
            int tempNumber = 0, tempNameNumber = 0;
            if (m.Count != 0)
            {
                _toolMaterials.Initialize();
                _toolMaterialNumber.Initialize();
                for (int i = 0; i < m.Count; i++)
                {
                    tempNumber++;
                    // A group ends at the last element or where the next element differs.
                    if (i + 1 == m.Count || m[i] != m[i + 1])
                    {
                        // Groups after the fourth are not stored.
                        if (tempNameNumber < 4)
                        {
                            _toolMaterials[tempNameNumber] = m[i];
                            _toolMaterialNumber[tempNameNumber] = tempNumber;
                            tempNameNumber++;
                            tempNumber = 0;
                            _notoolMaterial = false;
                        }
                    }
                }
                // Written only when the list is non-empty; an empty list instead sets
                // _notoolMaterial and leaves the old count.
                _toolMaterialCount = tempNameNumber;
            }
            else
                _notoolMaterial = true;
            // Switches the info area and the grid highlight back to tool mode.
            _isShowTool = true;
        }

        /// <summary>
        /// Switches the info area to a material name. The required-material slots keep showing the
        /// current tool's needs.
        /// </summary>
        public void ShowInformation(AllMaterials m)
        {
            _isShowTool = false;
            _materialName = m;
        }

        /// <summary>
        /// Nothing is written; the screen saves no state.
        /// </summary>
        public override void Serialize(Stream stream)
        {
        }

        /// <summary>
        /// Nothing is read back.
        /// </summary>
        public override void Deserialize(Stream stream)
        {
        }

        /// <summary>
        /// Updates the screen. This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        /// </summary>
        public override void Update(GameTime gameTime,
                                    bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen so the base class never starts transitioning
            // off because of another screen.
            base.Update(gameTime, otherScreenHasFocus, false);
            _selectHint.Update(gameTime);
            _choseToolSideBar.Update();
            _choseWeaponSideBar.Update();
            _choseMaterialSideBar.Update();
            _PB_attackQuatify.Update(gameTime);
            _PB_lifeQuatify.Update(gameTime);
            _PB_energyQuatify.Update(gameTime);

            // Tab icons are reassigned every frame to match the tools/materials tab, so switching
            // tabs takes effect on the next update.
            if (_choseMaterialSideBar.NowSelectedIndex == 0)//显示的是工具的icon
            {
                for (int i = 0; i < ToolInformation.ToolListNumber; i++)
                {
                    _choseWeaponSideBar.SetSmallMenuIcon(i, ToolInformation.CreateToolIconList(i));
                }

            }
            else//显示的是所有的材料
            {
                for (int i = 0; i < ToolInformation.ToolListNumber; i++)
                {
                    _choseWeaponSideBar.SetSmallMenuIcon(i, MaterialInformation.CreateMaterialIconList(i));
                }
            }


            #region  侧边栏的几个事件
            //点击了侧边栏的菜单（左右两边）
            if (_choseToolSideBar.MagzenedDistance != -1)
            {
                // The carousel index is re-read and checked for -1 before it is cast to AllTools.
                int tempIndex = _choseToolSideBar.GetNowMainMenuIndex();//得到选择的工具的index
                if (tempIndex != -1)
                {
                    AllTools tempName = (AllTools)_choseToolSideBar.GetNowMainMenuIndex();
                    // Rebuilding only on change keeps the bars from restarting their animation
                    // every frame.
                    if (_tool.Name != tempName)
                    {
                        _tool = _factory.Produce(tempName, Directs.Right);//中间主菜单显示选择的东西
                        //工具栏的文字描述都在这个里面进行了
                        ShowInformation(_tool);
                    }
                }
            }
            #endregion
            // While compositing, the tool is centred in the carousel region so Draw can show it
            // over the darkened screen.
            if (_compositng)
            {
                // Centring example: with a region 200 wide and a texture 60 wide, X = 144 + 100 -
                // 30 = 214.
                _tool.X = 144 + Art.CS_ToolRegion.Width / 2 - _tool.Texture.Width / 2;
                _tool.Y = 80 + Art.CS_ToolRegion.Height / 2 - _tool.Texture.Height / 2;
                // The second animation's End is checked first. When it ends, both animations reset
                // and input returns; when only the first has ended, the second starts.
                if (_compisteAnimation2.End)
                {
                    _compositng = false;
                    _focus = false;
                    _compisteAnimation2.Reset();
                    _compisteAnimation2.Pause();
                    _compisteAnimation.Reset();
                    _compisteAnimation.Pause();
                }
                else if (_compisteAnimation.End)
                {
                    _compisteAnimation2.Start();
                }
                _compisteAnimation.Update(gameTime);
                _compisteAnimation2.Update(gameTime);
            }
            GraphicsDevice g = this.ScreenManager.GraphicsDevice;
            // Tutorial hints update and check progress only while this screen is active, not
            // during transitions.
            if(ScreenState == ScreenState.Active)
            {
                HintManager.Update(gameTime);
                HintUpdate();
            }
        }

        /// <summary>
        /// Advances tutorial hints triggered by selection rather than buttons. Step 1 advances once
        /// when MonoBarrel is selected. Step 4 advances when category tab 2 is chosen and again
        /// when ShotRopeDevice is selected.
        /// </summary>
        private void HintUpdate()
        {
            if (_player.GuideStep == 1)
            {
                if (_tool.Name == AllTools.MonoBarrel && _triggerHint == 0)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                }
            }
            else if (_player.GuideStep == 4)
            {
                if (_choseWeaponSideBar.NowSelectedIndex == 2 && _triggerHint == 0)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                }
                else if (_tool.Name == AllTools.ShotRopeDevice && _triggerHint == 1)
                {
                    HintManager.TriggerNext();
                    _triggerHint++;
                }
            }

        }
        /// <summary>
        /// 画图
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Draws in one batch: frame, side bars, the grid for the active tab, the
            // required-material slots and the info area. Hints and the composite overlay follow in
            // later passes.
            GraphicsDevice g = this.ScreenManager.GraphicsDevice;
            spriteBatchInterface sbi = this.ScreenManager.spriteBatchInterface;
            SpriteFont font = this.ScreenManager.Font;
            sbi.Begin();

            sbi.Draw(Art.CS_Frame, _frameRectangle, _frameColor);

            _choseWeaponSideBar.Draw(sbi);
            _choseToolSideBar.Draw(sbi);
            _choseMaterialSideBar.Draw(sbi);

            //显示的是工具时
            if (_choseMaterialSideBar.NowSelectedIndex == 0)
            {
                // Category and position of the current tool, used to place the highlight on its
                // grid cell.
                int listColumn = ToolInformation.GetToolListNumber(_tool.Name);
                int listRow = ToolInformation.GetNumberInToolList(_tool.Name);

                //这个是显示武器（目前武器最多30个）
                for (int i = 0; i < _weapons[_choseWeaponSideBar.NowSelectedIndex].Count; i++)
                {

                    // Owned count for each cell. Items the player has none of are drawn gray but
                    // still shown.
                    int count = _player.GetNumberOfTool(_choseWeaponSideBar.NowSelectedIndex, i);
                    if (count > 0)
                    {
                        sbi.Draw(_weapons[_choseWeaponSideBar.NowSelectedIndex][i],
                            _weaponDrawBounds[i], null, Color.White.Multiply(_weaponTransparentVec4[i]), MathHelper.ToRadians(0),
                            new Vector2(_weapons[_choseWeaponSideBar.NowSelectedIndex][i].Width / 2, _weapons[_choseWeaponSideBar.NowSelectedIndex][i].Height / 2),
                            SpriteEffects.None, 0.6f);
                    }
                    else
                    {
                        sbi.Draw(_weapons[_choseWeaponSideBar.NowSelectedIndex][i],
                            _weaponDrawBounds[i], null, Color.Gray.Multiply(_weaponTransparentVec4[i]), MathHelper.ToRadians(0),
                            new Vector2(_weapons[_choseWeaponSideBar.NowSelectedIndex][i].Width / 2, _weapons[_choseWeaponSideBar.NowSelectedIndex][i].Height / 2),
                            SpriteEffects.None, 0.6f);
                    }
                    // The highlight appears only when the grid shows the current tool's category
                    // and the info area is in tool mode.
                    if (_choseWeaponSideBar.NowSelectedIndex == listColumn && listRow == i && _isShowTool)
                    {
                        _selectHint.MaskColor = new Color(_weaponTransparentVec4[i]);

                        _selectHint.Rect = _weaponDrawBounds[i];
                        _selectHint.Draw(sbi);
                    }
                    // The owned count is drawn on every cell, zero included.
                    sbi.DrawString(font, count.ToString(), _numberPos[i], Color.Red.Multiply(_weaponTransparentVec4[i]));

                }
            }
            else//显示的是所有的材料
            {
                // Category and position of the shown material, used to highlight its cell in
                // material view.
                int listColumn = MaterialInformation.GetMaterialListNumber(_materialName);
                int listRow = MaterialInformation.GetNumberInMaterialList(_materialName);

                //这个是显示材料
                for (int i = 0; i < _materials[_choseWeaponSideBar.NowSelectedIndex].Count; i++)
                {

                    // Material cells reuse the weapon grid's bounds, colours and number positions.
                    int count = _player.GetNumberOfMaterial(_choseWeaponSideBar.NowSelectedIndex, i);
                    if (count > 0)
                    {
                        sbi.Draw(_materials[_choseWeaponSideBar.NowSelectedIndex][i],
                            _weaponDrawBounds[i], null, Color.White.Multiply(_weaponTransparentVec4[i]), MathHelper.ToRadians(0),
                            new Vector2(_materials[_choseWeaponSideBar.NowSelectedIndex][i].Width / 2, _materials[_choseWeaponSideBar.NowSelectedIndex][i].Height / 2),
                            SpriteEffects.None, 0.6f);
                    }
                    else
                    {
                        sbi.Draw(_materials[_choseWeaponSideBar.NowSelectedIndex][i],
                            _weaponDrawBounds[i], null, Color.Gray.Multiply(_weaponTransparentVec4[i]), MathHelper.ToRadians(0),
                            new Vector2(_materials[_choseWeaponSideBar.NowSelectedIndex][i].Width / 2, _materials[_choseWeaponSideBar.NowSelectedIndex][i].Height / 2),
                            SpriteEffects.None, 0.6f);

                    }
                    // Material highlight needs the info area in material mode, the reverse of the
                    // tool case.
                    if (_choseWeaponSideBar.NowSelectedIndex == listColumn && listRow == i && !_isShowTool)
                    {
                        _selectHint.MaskColor = new Color(_weaponTransparentVec4[i]);

                        _selectHint.Rect = _weaponDrawBounds[i];
                        _selectHint.Draw(sbi);
                    }
                        sbi.DrawString(font, count.ToString(), _numberPos[i], Color.Red.Multiply(_weaponTransparentVec4[i]));
                }

            }

            // Enable is reset to true every frame and cleared below when any requirement fails, so
            // it always reflects the current stock.
            _compositeButton.Enable = true;

            //合成的时候需要消耗材料（显示需要消耗的材料及数量）
            if (!_notoolMaterial)
            {

                for (int i = 0; i < _toolMaterialCount; i++)
                {
                    int listColumn = MaterialInformation.GetMaterialListNumber(_toolMaterials[i]);
                    int listRow = MaterialInformation.GetNumberInMaterialList(_toolMaterials[i]);

                    // Player stock for this required material, looked up by its category and
                    // position.
                    int Number = _player.GetNumberOfMaterial(listColumn, listRow);

                    // Enough stock draws the icon normally with green-yellow text; a shortfall
                    // grays it, shows red text and disables the button.
                    if (Number >= _toolMaterialNumber[i])
                    {
                        sbi.Draw(_materials[listColumn][listRow],
                            _materialPos[i], null, Color.White.Multiply(_materialTransparentVec4[i]), MathHelper.ToRadians(0),
                            new Vector2(_materials[listColumn][listRow].Width / 2, _materials[listColumn][listRow].Height / 2),
                            1f, SpriteEffects.None, 0.6f);
                        // Text reads needed then owned: needing 3 with 5 in stock shows "3  5".
                        string txt = _toolMaterialNumber[i].ToString() + "  " + Number.ToString() ;
                        sbi.DrawString(Art.GameFont, txt, _numberPosOfmaterial[i], Color.GreenYellow.Multiply(_materialTransparentVec4[i]), 0f, Art.GameFont.MeasureString(txt) / 2, 1f, SpriteEffects.None, 0f);
                    }
                    else
                    {
                        // A single short material disables the button for this frame.
                        _compositeButton.Enable = false;
                        sbi.Draw(_materials[listColumn][listRow],
                            _materialPos[i], null, Color.Gray.Multiply(_materialTransparentVec4[i]), MathHelper.ToRadians(0),
                            new Vector2(_materials[listColumn][listRow].Width / 2, _materials[listColumn][listRow].Height / 2),
                            1f, SpriteEffects.None, 0.6f);
                        string txt = _toolMaterialNumber[i].ToString() + "  " + Number.ToString();
                        sbi.DrawString(Art.GameFont, txt, _numberPosOfmaterial[i], Color.Red.Multiply(_materialTransparentVec4[i]), 0f, Art.GameFont.MeasureString(txt) / 2, 1f, SpriteEffects.None, 0f);
                    }
                }
            }
            else
                _compositeButton.Enable = false;
            //显示的是工具时
            if (_isShowTool)
            {
                // Tool mode shows name, bars and labels, all tinted by material slot 0's fade.
                sbi.DrawString(Art.GameFont, _toolName, new Vector2(473, 340), new Color(255, 255, 255, 126).Multiply(_materialTransparentVec4[0]));
                _PB_attackQuatify.Draw(sbi);
                _PB_lifeQuatify.Draw(sbi);
                _PB_energyQuatify.Draw(sbi);
                // The HP, ATK and COST labels sit beside the life, attack and energy bars placed
                // in InitialBar.
                sbi.DrawString(Art.GameFont, "HP", new Vector2(476, 368), new Color(127, 127, 127, 126).Multiply(_materialTransparentVec4[0]), 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0f);
                sbi.DrawString(Art.GameFont, "ATK", new Vector2(476, 392), new Color(127, 127, 127, 126).Multiply(_materialTransparentVec4[0]), 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0f);
                sbi.DrawString(Art.GameFont, "COST", new Vector2(476, 417), new Color(127, 127, 127, 126).Multiply(_materialTransparentVec4[0]), 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0f);
            }
            else
            {
                // Material mode shows only the material's enum name.
                sbi.DrawString(Art.GameFont, _materialName.ToString(), new Vector2(473, 340), new Color(255, 255, 255, 126).Multiply(_materialTransparentVec4[0]));
            }
            _backButton.Draw(sbi);
            _compositeButton.Draw(sbi);
            _RSButton.Draw(sbi);

            sbi.End();
            // Hints are drawn after the main batch ends, so they appear above the screen, and only
            // while it is active.
            if(ScreenState == ScreenState.Active)
            {
                HintManager.Draw(sbi);
            }

            // The composite overlay darkens the finished frame by half, then draws the animations
            // and the tool in a separate batch above it.
            if (_compositng)
            {
                ScreenManager.FadeBackBufferToBlack(0.5f);
                sbi.Begin();
                // The second animation is drawn only once the first has ended, matching when
                // Update starts it.
                if (_compisteAnimation.End)
                {
                    _compisteAnimation2.Draw(sbi);
                }
                _compisteAnimation.Draw(sbi);
                _tool.Draw(sbi);
                sbi.End();
            }
        }

        #endregion
    }
}
