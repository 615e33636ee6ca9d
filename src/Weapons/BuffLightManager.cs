/*
 * Keeps the lightning bolts drawn along buff links, with one list per weapon plus a pending hint
 * list, and defines the CollagingBuff and GameBuff data types. AddLightning builds a bolt from a
 * grid cell and a side, and adds it to a weapon's list or, for index -1, to the hints.
 * AddHintToList turns the current hints into a new weapon entry, so weapon indexes follow the
 * order of those calls. Update and Draw walk every weapon list and then the hints.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Zalvavo.Weapons
{
    public  class BuffLightManager
    {
        /// <summary>
        /// The outer index is the weapon index, and the inner list holds that weapon's bolts; an
        /// entry is identified only by its position.
        /// </summary>
        List<List<LightningBolt>> _lightningList;

        List<LightningBolt> _lightningHint;

        public BuffLightManager()
        {
            _lightningList = new List<List<LightningBolt>>();
     
            _lightningHint = new List<LightningBolt>();
        }

        //拷贝构造
        public BuffLightManager(BuffLightManager buffLightManager)
        {

            _lightningList = new List<List<LightningBolt>>();
            foreach (var list in buffLightManager._lightningList)
            {
                // Each inner list is copied, so adding to or clearing the copy leaves the source
                // alone, but both managers share the same LightningBolt objects.
                _lightningList.Add(new List<LightningBolt>(list) );
            }
            _lightningHint = new List<LightningBolt>(buffLightManager._lightningHint);
        }

        public void Remove(int weaponIndex)
        {
            // RemoveAt shifts every later weapon down one index, so any index above weaponIndex
            // held elsewhere now names a different list.
            _lightningList.RemoveAt(weaponIndex);
        }

        //index为武器的id
        public void Clear(int weaponIndex)
        {
            // Empties the bolts but keeps the slot, so the other weapon indexes stay valid.
            _lightningList[weaponIndex].Clear();
        }

        public void ClearHint()
        {
            _lightningHint.Clear();
        }

        //加上武器index
        public void AddHintToList()
        {
            // The new entry's index equals the outer count before this call; a copy is stored so
            // the following Clear does not empty it.
            _lightningList.Add(new List<LightningBolt>(_lightningHint));

            //清空备份
            _lightningHint.Clear();
        }

        //index为该Buff的武器Id, 若对于hint选择-1
        public void AddLightning(int weaponIndex, Directs direct, int i, int j,Color color)//index 为武器，而非Buff格子
        {
            //true 为hint
            bool isHint = (weaponIndex == -1) ? true : false;

            //计算坐标
            LightningBolt lightningBolt = null;

            // Cells are 54 pixels with a 5 pixel inset from each edge, and 63 and 44 are added to
            // x and y. For cell (0, 0) a Right bolt is vertical at x = 54 - 5 + 63 = 112, from y =
            // 49 to y = 93; Left uses the near edge, x = 68.
            if (direct == Directs.Right)
            {
                var x = (i + 1) * 54 - 5 + 63;

                var y1 = j * 54 + 5 + 44;

                var y2 = ((j+1) * 54 - 5 + 44);

                lightningBolt = new LightningBolt(new Vector2(x, y1), new Vector2(x, y2), color);

            }
            else if (direct == Directs.Up)
            {
                // Up and Down give horizontal bolts, from x = 68 to x = 112 for column 0, at y =
                // j*54 + 49 for Up and y = (j+1)*54 + 39 for Down.
                var y = (j) * 54 + 5 + 44;

                var x1 = i * 54 + 5 + 63;

                var x2 = (i + 1) * 54 - 5 + 63;

                lightningBolt = new LightningBolt(new Vector2(x1, y), new Vector2(x2, y), color);
            }
            else if (direct == Directs.Left)
            {
                var x = i * 54 + 5 + 63;

                var y1 = j * 54 + 5 + 44;

                var y2 = ((j + 1) * 54 - 5 + 44);

                lightningBolt = new LightningBolt(new Vector2(x, y1), new Vector2(x, y2), color);

            }
            else if (direct == Directs.Down)
            {
                var y = ((j +1)* 54 - 5 + 44);

                var x1 = i * 54 + 5 + 63;

                var x2 = (i + 1) * 54 - 5 + 63;

                lightningBolt = new LightningBolt(new Vector2(x1, y), new Vector2(x2, y), color);
            }


            // A weapon index other than -1 must already have a list from AddHintToList, or the
            // indexer throws.
            if (isHint)
                _lightningHint.Add(lightningBolt);
            else
                _lightningList[weaponIndex].Add(lightningBolt);
        }


        public void Update(GameTime gameTime)
        {
            for(int i = 0; i < _lightningList.Count; i++)
            {
                foreach (var l in _lightningList[i])
                {
                    l.Update(gameTime);
                }
            }

            foreach (var l in _lightningHint)
            {
                l.Update(gameTime);
            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            for (int i = 0; i < _lightningList.Count; i++)
            {
                foreach (LightningBolt l in _lightningList[i])
                {
                    l.Draw(spriteBatch);
                }
            }

            // Hints are updated and drawn after every weapon's bolts.
            foreach (var l in _lightningHint)
            {
                l.Draw(spriteBatch);
            }
        }
    }

    /// <summary>
    /// Buff held by a tool while parts are assembled. Name starts as AllBuffs.Buff, Strength is
    /// fixed at construction, and only color, enable flag and name can change later.
    /// </summary>
    public  class CollagingBuff
    {
        protected bool _enable;
        protected int _strength;
        private AllBuffs _name;
        private Color _color;
        private CollagingTool _sourceTool;//buff来源，用于备份系统移动buff创造新备份体 

        public Color Color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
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

        public int Strength
        {
            get
            {
                return _strength;
            }
        }

        public AllBuffs Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public CollagingBuff( int strength, Color color,CollagingTool tool)
        {
            _color = color;
            _strength = strength;
            _name = AllBuffs.Buff;
            _sourceTool = tool;
        }

        public CollagingTool GetSourceTool()
        {
            return _sourceTool;
        }
    }

    /// <summary>
    /// In-game counterpart of CollagingBuff with no source tool, but with its own AnimationObject
    /// that draws the electric buff art into a rectangle given at draw time.
    /// </summary>
    public  class GameBuff
    {
        protected bool _enable;
        protected int _strength;
        private AllBuffs _name;
        private Color _color;
        /// <summary>
        /// The field initializer creates it before the constructor configures it; the Animation
        /// setter can swap in another object.
        /// </summary>
        private AnimationObject _animation = new AnimationObject();

        public Color Color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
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

        public int Strength
        {
            get
            {
                return _strength;
            }
        }

        public AllBuffs Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public AnimationObject Animation
        {
            get
            {
                return _animation;
            }

            set
            {
                _animation = value;
            }
        }

        public GameBuff( int strength, Color color)
        {
            _color = color;
            _strength = strength;
            _name = AllBuffs.Buff;

            _animation.Texture = Art.ElectricBuff;
            _animation.SetRectangle(6, 1);
            _animation.FrameTime = 30f;
            _animation.DrawOn = AnimationDrawOn.Rect;
        }

        public virtual void Draw(spriteBatchInterface spriteBatch, Rectangle rect)
        {
            // Rect is overwritten on every Draw, so one buff can be drawn into a different box
            // each call.
            _animation.Rect = rect;
            _animation.Draw(spriteBatch);
        }
    }
}
