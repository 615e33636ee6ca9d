/*
 * Defines the base for collage parts that fill a grid of boxes, and the concrete parts built on
 * it. Each part is laid out as in the default case of TurnBoxes. Its constructor builds the box
 * grid for the chosen facing, then runs three virtual hooks that close unused cells and record
 * connection sides, using TurnBoxes to map cells and TurnDirect to rotate sides into that facing.
 * Initialization supplies the texture that Draw renders, rotated to the facing and tinted red when
 * disabled. Energy cost, added energy capacity, attack and life are plain fields that each part
 * sets.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Zalvavo.CollageSquare;

namespace Zalvavo.Weapons
{
    public abstract class CollagingTool
    {
        /// <summary>
        /// The constructor overwrites this default. Setting Direct later only stores the value and
        /// leaves the footprint and boxes as they were built.
        /// </summary>
        protected Directs _direct = Directs.Up;
        protected Texture2D _shape;
        protected int _x;
        protected int _y;

        /// <summary>
        /// The footprint as passed to the constructor; the _boxNumOf pair below is the footprint
        /// after ChangeBoxWidthHeightByDirect, swapped for Up and Down.
        /// </summary>
        protected int _originBoxNumOfWidth;
        protected int _originBoxNumOfHeight;
        protected int _boxNumOfWidth;
        protected int _boxNumOfHeight;
        /// <summary>
        /// Indexed [column, row] in the rotated footprint. Every box starts enabled, and
        /// CloseUnnecessaryBoxes disables the cells a part does not cover.
        /// </summary>
        protected Box[,] _shapeboxes;

        protected bool _enable = true;
        protected bool _visited;
        /// <summary>
        /// Both flags are read-only from outside; only derived constructors set them, after the
        /// base constructor has run.
        /// </summary>
        protected bool _activeAnyConnectBeFeedback;
        protected bool _activeAnyBeConnect;
        protected AllTools _name;
        protected List<CollagingBuff> _buffs;
        /// <summary>
        /// _buffs starts empty. CollagingCross fills _expandBuffs with a buff whose source tool is
        /// the part itself.
        /// </summary>
        protected List<CollagingBuff> _expandBuffs;

        protected Vector4 _transparentVec4 = new Vector4(255);//full - 255 
        protected Vector2 _offsetPos = new Vector2(0);
        protected int _costEnergy;
        protected int _addEnergyMax;
        protected int _attackQuantized;
        protected int _lifeQuantized;

        //accessor
        public Texture2D Texture
        {
            get
            {
                return _shape;
            }

            set
            {
                _shape = value;
            }
        }

        public Vector2 OffsetPos
        {
            get
            {
                return _offsetPos;
            }

            set
            {
                _offsetPos = value;
            }
        }

        public Vector4 TransparentVec4
        {
            get
            {
                return _transparentVec4;
            }

            set
            {
                _transparentVec4 = value;
            }
        }

        public int AttackQuantized
        {
            get
            {
                return _attackQuantized;
            }

            set
            {
                _attackQuantized = value;
            }
        }

        public int LifeQuantized
        {
            get
            {
                return _lifeQuantized;
            }

            set
            {
                _lifeQuantized = value;
            }
        }

        public int AddEnergyMax
        {
            get
            {
                return _addEnergyMax;
            }

            set
            {
                _addEnergyMax = value;
            }
        }

        public int CostEnergy
        {
            get
            {
                return _costEnergy;
            }

            set
            {
                _costEnergy = value;
            }
        }

        public int BoxNumOfWidth
        {
            get
            {
                return _boxNumOfWidth;
            }

            set
            {
                _boxNumOfWidth = value;
            }
        }

        public int BoxNumOfHeight
        {
            get
            {
                return _boxNumOfHeight;
            }

            set
            {
                _boxNumOfHeight = value;
            }
        }

        public int X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }

        public int Y
        {
            get
            {
                return _y;
            }

            set
            {
                _y = value;
            }
        }

        public Directs Direct
        {
            get
            {
                return _direct;
            }

            set
            {
                _direct = value;
            }
        }

        public Box[,] ShapeBoxes
        {
            get
            {
                return _shapeboxes;
            }

            set
            {
                _shapeboxes = value;
            }
        }

        public bool Enable
        {
            get
            {
                return _enable;
            }

            set
            {
                _enable = value;
            }
        }

        public bool Visited
        {
            get
            {
                return _visited;
            }

            set
            {
                _visited = value;
            }
        }

        public bool ActiveAnyConnectBeFeedback
        {
            get
            {
                return _activeAnyConnectBeFeedback;
            }
        }

        public bool ActiveAnyBeConnect
        {
            get
            {
                return _activeAnyBeConnect;
            }
        }

        public AllTools Name
        {
            get
            {
                return _name;
            }
        }


        public List<CollagingBuff> Buffs
        {
            get
            {
                return _buffs;
            }
        }

        public List<CollagingBuff> ExpandBuffs
        {
            get
            {
                return _expandBuffs;
            }
        }


        /// <summary>
        /// Order matters here. InitialBox sets the rotated footprint and allocates the boxes, and
        /// both lists exist, before the hooks touch them. The hooks are virtual calls from the base
        /// constructor, so overrides run before the derived constructor body. They can rely on
        /// _direct, the footprint and _shapeboxes, but not on fields the derived constructor sets.
        /// </summary>
        public CollagingTool(Directs direct, int boxNumOfWidth, int boxNumOfHeight)
        {
            _costEnergy = 0;
            _addEnergyMax = 0;
            _enable = true;
            _originBoxNumOfWidth = boxNumOfWidth;
            _originBoxNumOfHeight = boxNumOfHeight;
            _boxNumOfWidth = boxNumOfWidth;
            _boxNumOfHeight = boxNumOfHeight;
            _direct = direct;

            _activeAnyConnectBeFeedback = false;
            _activeAnyBeConnect = false;
            InitialBox();

            _buffs = new List<CollagingBuff>();
            _expandBuffs = new List<CollagingBuff>();
            CloseUnnecessaryBoxes();
            AddConnectDirect();
            AddBeConnectedDirect();
        }

        /// <summary>
        /// Empty here; each part assigns _shape in its override. The constructor does not call it,
        /// so it or the Texture setter has to run before Draw.
        /// </summary>
        public virtual void Initialization()
        {

        }

        /// <summary>
        /// The original sizes are taken as the Right and Left footprint, and Up and Down swap them,
        /// so a 3x1 Cart facing Up becomes 1 wide and 3 high. Each call starts again from the
        /// original sizes, so repeated calls give the same result.
        /// </summary>
        public void ChangeBoxWidthHeightByDirect() //下面两个是特别改正box可能导致错误
        {
            if (_direct == Directs.Up || _direct == Directs.Down)
            {
                _boxNumOfWidth = _originBoxNumOfHeight;
                _boxNumOfHeight = _originBoxNumOfWidth;
            }
            else
            {
                _boxNumOfWidth = _originBoxNumOfWidth;
                _boxNumOfHeight = _originBoxNumOfHeight;
            }
        }

        public void InitialBox()
        {

            ChangeBoxWidthHeightByDirect();
            // This reallocates every box and drops closed cells and connection sides, so the hooks
            // have to run again after a call.
            _shapeboxes = new Box[_boxNumOfWidth, _boxNumOfHeight];
           
            for (var i = 0; i < _boxNumOfWidth; i++)
            {
                for (var j = 0; j < _boxNumOfHeight; j++)
                {
                    _shapeboxes[i, j] = new Box();
                    _shapeboxes[i, j].Enable = true;
                }
            }
        }

        /// <summary>
        /// Maps a cell (x, y) of the default layout to the stored box for the current facing. A 3x1
        /// Cart facing Up has a 1x3 grid, and (1, 0) maps to [0, 3 - 1 - 1] = [0, 1]. Facing Down
        /// it maps to [1 - 0 - 1, 1] = [0, 1]. Facing Left the grid stays 3x1 and (1, 0) maps to [3
        /// - 1 - 1, 1 - 0 - 1] = [1, 0]. An x or y outside the part throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Box TurnBoxes(int x, int y)//同样，因为基本元件都是假定不旋转（往上）画出来
        {
            switch (_direct)
            {
                case Directs.Up:
                    return _shapeboxes[y, _boxNumOfHeight - x - 1];
                case Directs.Down:
                    return _shapeboxes[_boxNumOfWidth - y - 1, x];
                case Directs.Left:
                    return _shapeboxes[_boxNumOfWidth - x - 1, _boxNumOfHeight - y - 1];
                default:
                    return _shapeboxes[x, y];
            }
        }

        /// <summary>
        /// Rotates a side by the part's facing. The numeric value is shifted left 3, 2, 1 or 0
        /// places for Up, Left, Down and the default, and anything over 8 is divided by 16, which
        /// wraps a single bit within four positions. On an Up part 2 becomes 16 and then 1, and 8
        /// becomes 64 and then 4.
        /// </summary>
        protected Directs TurnDirect(Directs direct) //这两个方法来说，我暂时没有找到新的合理的方法，这种web方式，不能向atom一样计算相加。
        {

            var num = (int)direct;
            switch (_direct)
            {
                case Directs.Up:
                    num <<= 3;
                    break;
                case Directs.Left:
                    num <<= 2;
                    break;
                case Directs.Down:
                    num <<= 1;
                    break;
                default:
                    break;
            }

            if (num > 8) num = num / 16;
            direct = (Directs)num;
            return direct;
        }

        /// <summary>
        /// Adds half the footprint to the position, and for Up and Down swaps the rectangle's width
        /// and height back, so the texture is sized in its unrotated shape before Draw rotates it.
        /// A Cart facing Up has w = 54 and h = 162, which gives a 162 by 54 rectangle at (x + 27, y
        /// + 81).
        /// </summary>
        private Rectangle DrawBound(int x, int y, int w, int h, int errX, int errY, Directs direct)
        {
            Vector2 xxyy = new Vector2(w / 2, h / 2);
            if (direct.Equals(Directs.Up) || direct.Equals(Directs.Down))
            {
                return new Rectangle((int)(x + xxyy.X + errX), (int)(y + xxyy.Y + errY), h, w);
            }
            else
            {
                return new Rectangle((int)(x + xxyy.X + errX), (int)(y + xxyy.Y + errY), w, h);
            }
        }

        /// <summary>
        /// Each box is 54 pixels, and OffsetPos is added to X and Y, so moving OffsetPos moves the
        /// drawn part without changing its grid position.
        /// </summary>
        protected virtual Rectangle GetDrawBounds()
        {
            //basic game square is 54 x 54, in pixel
            return DrawBound((int)(_offsetPos.X + _x), (int)(_offsetPos.Y + _y), 54 * _boxNumOfWidth, 54 * _boxNumOfHeight, 0, 0, _direct);
        }

        /// <summary>
        /// The base constructor calls this once; overrides disable cells through TurnBoxes so the
        /// closed cells follow the facing.
        /// </summary>
        public virtual void CloseUnnecessaryBoxes() //为了下面的图片正确旋转
        {

        }

        /// <summary>
        /// The base versions only restore the footprint. Overrides call them first, then add sides
        /// to boxes through TurnBoxes and TurnDirect.
        /// </summary>
        public virtual void AddConnectDirect()
        {
            ChangeBoxWidthHeightByDirect();
        }

        public virtual void AddBeConnectedDirect()
        {
            ChangeBoxWidthHeightByDirect();
        }

        /// <summary>
        /// Only enabled boxes are cleared; closed boxes are skipped.
        /// </summary>
        public virtual void CleanConnectedDirect() //为备份工程清空最外层元件的箱子
        {
            for (var i = 0; i < _boxNumOfWidth; i++)
            {
                for (var j = 0; j < _boxNumOfHeight; j++)
                {
                    if (_shapeboxes[i, j].Enable == true)
                        _shapeboxes[i, j].CleanConnectDirect();
                }
            }
        }

        public virtual void CleanBeConnectedDirect()
        {
            for (var i = 0; i < _boxNumOfWidth; i++)
            {
                for (var j = 0; j < _boxNumOfHeight; j++)
                {
                    if (_shapeboxes[i, j].Enable == true)
                        _shapeboxes[i, j].CleanBeConnectDirect();
                }
            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            // Tool.DirectToDegree gives degrees, which are converted to radians for the sprite
            // batch.
            var num = Tool.DirectToDegree(_direct);//顺时针

            // Enabled parts use a white tint and disabled ones a red tint, both multiplied by
            // TransparentVec4.
            if (_enable)
            {
                spriteBatch.Draw(_shape, GetDrawBounds(), null, Color.White.Multiply(_transparentVec4),
                                          MathHelper.ToRadians(num), Extensions.Central(_shape), SpriteEffects.None, 0f);
            }
            else
            {
                spriteBatch.Draw(_shape, GetDrawBounds(), null, Color.Red.Multiply(_transparentVec4),
                                          MathHelper.ToRadians(num), Extensions.Central(_shape), SpriteEffects.None, 0f);
            }

        }
    }

    /// <summary>
    /// A 1x1 part whose only link is one be-connected side, Right in the default layout, rotated
    /// with the facing.
    /// </summary>
    public class CollagingAccelationDevice : CollagingTool
    {
        public CollagingAccelationDevice(Directs direct) : base(direct, 1, 1)
        {
            _attackQuantized = 0;
            _lifeQuantized = 50;
            _name = AllTools.AccelationDevice;
            _activeAnyBeConnect = false;
            _costEnergy = 35;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_AccelationDevice;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
            TurnBoxes(0, 0).BeConnectedDirect.Add(TurnDirect(Directs.Right));
        }
    }

    /// <summary>
    /// A 3x1 part; only the middle cell (1, 0) accepts a connection, on its Up side before
    /// rotation.
    /// </summary>
    public class CollagingCart : CollagingTool
    {

        public CollagingCart(Directs direct) : base(direct, 3, 1)
        {
            _attackQuantized = 0;
            _lifeQuantized = 100;
            _name = AllTools.Cart;
            _activeAnyConnectBeFeedback = false;
            _costEnergy = 30;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_Cart;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
            TurnBoxes(1, 0).BeConnectedDirect.Add(TurnDirect(Directs.Up));
        }
    }

    /// <summary>
    /// A 2x2 part; only cell (1, 1) accepts a connection, on its Down side before rotation.
    /// </summary>
    public class CollagingChaseMissile : CollagingTool
    {
        public CollagingChaseMissile(Directs direct) : base(direct, 2, 2)
        {
            _attackQuantized = 250;
            _lifeQuantized = 150;
            _name = AllTools.ChaseMissile;
            _activeAnyConnectBeFeedback = false;
            _costEnergy = 85;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_ChaseMissile;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
            TurnBoxes(1, 1).BeConnectedDirect.Add(TurnDirect(Directs.Down));
        }
    }

    /// <summary>
    /// A 1x1 part that costs nothing, adds 150 energy capacity, connects out on its Down and Left
    /// sides and sets the feedback flag.
    /// </summary>
    public class CollagingCore : CollagingTool
    {

        public CollagingCore(Directs direct) : base(direct, 1, 1)
        {
            _attackQuantized = 0;
            _lifeQuantized = 50;
            _name = AllTools.Core;
            _activeAnyConnectBeFeedback = true;
            _costEnergy = 0;
            _addEnergyMax = 150;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_Core;
        }

        public override void CloseUnnecessaryBoxes()
        {

        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Down));
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Left));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
        }
    }

    /// <summary>
    /// A 3x3 part. The middle cells of two opposite edges connect out on Up and Down, the (2, 1)
    /// cell on Right and Left, and (0, 1) accepts a connection on Left; the center cell gets no
    /// sides.
    /// </summary>
    public class CollagingCross : CollagingTool
    {

        public CollagingCross(Directs direct) : base(direct, 3, 3)
        {
            _attackQuantized = 0;
            _name = AllTools.Cross;
            _activeAnyConnectBeFeedback = false;
            // The expand buff has strength 1, is light green and has the Cross as its source.
            // _expandBuffs already exists because the base constructor created it.
            _expandBuffs.Add(new CollagingBuff(1, Color.LightGreen,this));
            _addEnergyMax = 5;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_Cross;
        }

        public override void CloseUnnecessaryBoxes()
        {
            // In a square 3x3 grid every facing sends corners to corners (Up maps (2, 0) to [0,
            // 0]), so the four closed cells always form the corners and leave a plus of five
            // cells.
            TurnBoxes(0, 0).Enable = false;
            TurnBoxes(2, 0).Enable = false;
            TurnBoxes(0, 2).Enable = false;
            TurnBoxes(2, 2).Enable = false;
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();

            TurnBoxes(1, 0).ConnectDirect.Add(TurnDirect(Directs.Up));
            TurnBoxes(1, 0).ConnectDirect.Add(TurnDirect(Directs.Down));

            TurnBoxes(1, 2).ConnectDirect.Add(TurnDirect(Directs.Up));
            TurnBoxes(1, 2).ConnectDirect.Add(TurnDirect(Directs.Down));

            TurnBoxes(2, 1).ConnectDirect.Add(TurnDirect(Directs.Right));
            TurnBoxes(2, 1).ConnectDirect.Add(TurnDirect(Directs.Left));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
            TurnBoxes(0, 1).BeConnectedDirect.Add(TurnDirect(Directs.Left));
        }
    }

    /// <summary>
    /// A 2x2 part with cell (0, 0) closed. It takes input on the Left side of (0, 1) and connects
    /// out on the Up side of (1, 0).
    /// </summary>
    public class CollagingDirectAdapter : CollagingTool
    {
        public CollagingDirectAdapter(Directs direct) : base(direct, 2, 2)
        {
            _attackQuantized = 0;
            _name = AllTools.DirectAdapter;
            _activeAnyConnectBeFeedback = false;
            _costEnergy = 7;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_DirectAdapter;
        }

        public override void CloseUnnecessaryBoxes()
        {
            TurnBoxes(0, 0).Enable = false;
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
           
            TurnBoxes(1, 0).ConnectDirect.Add(TurnDirect(Directs.Up));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
            TurnBoxes(0, 1).BeConnectedDirect.Add(TurnDirect(Directs.Left));
        }
    }

    /// <summary>
    /// A 2x1 part whose cell (0, 0) lists Left and Down as any-be-connected sides, together with
    /// _activeAnyBeConnect. These sides are added in the AddConnectDirect hook, not in
    /// AddBeConnectedDirect.
    /// </summary>
    public class CollagingDoubleBarrel : CollagingTool
    {
        public CollagingDoubleBarrel(Directs direct) : base(direct, 2, 1)
        {
            _attackQuantized = 10;
            _lifeQuantized = 100;
            _name = AllTools.DoubleBarrel;
            _activeAnyConnectBeFeedback = false;
            _activeAnyBeConnect = true;
            _costEnergy = 40;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_DoubleBarrel;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
        }
    }

    /// <summary>
    /// Unlike the other barrels, it uses a plain be-connected side on the Left of (0, 0) and leaves
    /// _activeAnyBeConnect at the base value false.
    /// </summary>
    public class CollagingDrillBarrel : CollagingTool
    {
        public CollagingDrillBarrel(Directs direct) : base(direct, 2, 1)
        {
            _attackQuantized = 50;
            _lifeQuantized = 200;
            _name = AllTools.DrillBarrel;
            _activeAnyConnectBeFeedback = false;
            _costEnergy = 85;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_DrillBarrel;
        }

        public override void CloseUnnecessaryBoxes()
        {

        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
            TurnBoxes(0, 0).BeConnectedDirect.Add(TurnDirect(Directs.Left));
        }
    }

    /// <summary>
    /// Same link layout as CollagingDoubleBarrel, with attack 70 and cost 60.
    /// </summary>
    public class CollagingFlamegun : CollagingTool
    {
        public CollagingFlamegun(Directs direct) : base(direct, 2, 1)
        {
            _attackQuantized = 70;
            _lifeQuantized = 100;
            _name = AllTools.Flamegun;
            _activeAnyConnectBeFeedback = false;
            _activeAnyBeConnect = true;
            _costEnergy = 60;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_Flamegun;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
        }
    }

    /// <summary>
    /// A 1x1 part that adds 100 energy capacity for a cost of 10. Its single cell gets all four
    /// sides as connect sides and as any-be-connected sides.
    /// </summary>
    public class CollagingGenerator : CollagingTool
    {
        public CollagingGenerator(Directs direct) : base(direct, 1, 1)
        {
            _attackQuantized = 0;
            _lifeQuantized = 100;
            _name = AllTools.Generator;
            _activeAnyBeConnect = true;
            _addEnergyMax = 100;
            _costEnergy = 10;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_Generator;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
            // For a 1x1 grid TurnBoxes(0, 0) resolves to [0, 0] in every facing, so only the side
            // values are rotated.
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Up));
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Right));
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Down));
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Left));

            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Up));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Right));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();

        }
    }

    /// <summary>
    /// Same four-sided links as CollagingGenerator, with cost 5 and no added energy capacity.
    /// </summary>
    public class CollagingIron : CollagingTool
    {
        public CollagingIron(Directs direct) : base(direct, 1, 1)
        {
            _attackQuantized = 0;
            _lifeQuantized = 100;
            _name = AllTools.Iron;
            _activeAnyBeConnect = true;
            _costEnergy = 5;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_Iron;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Up));
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Right));
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Down));
            TurnBoxes(0, 0).ConnectDirect.Add(TurnDirect(Directs.Left));

            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Up));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Right));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();

        }
    }

    /// <summary>
    /// Same links as CollagingDoubleBarrel, with attack 15 and cost 30.
    /// </summary>
    public class CollagingMonoBarrel : CollagingTool
    {
        public CollagingMonoBarrel(Directs direct) : base(direct, 2, 1)
        {
            _attackQuantized = 15;
            _lifeQuantized = 100;
            _name = AllTools.MonoBarrel;
            _activeAnyConnectBeFeedback = false;
            _activeAnyBeConnect = true;
            _costEnergy = 30;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_MonoBarrel;
        }

        public override void CloseUnnecessaryBoxes()
        {
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
            TurnBoxes(0, 0).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
        }
    }

    /// <summary>
    /// A 2x2 part with (0, 0) closed; Left and Down any-be-connected sides sit on cell (0, 1), and
    /// they are added in the AddConnectDirect hook.
    /// </summary>
    public class CollagingMortar : CollagingTool
    {
        public CollagingMortar(Directs direct) : base(direct, 2, 2)
        {
            _attackQuantized = 100;
            _name = AllTools.Mortar;
            _activeAnyConnectBeFeedback = false;
            _costEnergy = 55;
            _lifeQuantized = 150;
            _activeAnyBeConnect = true;
        }

        public override void Initialization()
        {
            _shape = Art.CollagingTool_Mortar;
        }

        public override void CloseUnnecessaryBoxes()
        {
            TurnBoxes(0, 0).Enable = false;
        }

        public override void AddConnectDirect()
        {
            base.AddConnectDirect();
            TurnBoxes(0, 1).AnyBeConnectedDirect.Add(TurnDirect(Directs.Left));
            TurnBoxes(0, 1).AnyBeConnectedDirect.Add(TurnDirect(Directs.Down));
        }

        public override void AddBeConnectedDirect()
        {
            base.AddBeConnectedDirect();
        }
    }
}
