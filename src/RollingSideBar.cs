/*
 * Runs a ring of menu items in which only the selected item can be dragged horizontally, with
 * indices wrapping from the last item back to 0. Input turns touch gestures into drag state and
 * moves the selected item. Update runs each tick. It springs a released item back to its origin,
 * or, once the item is dragged past LeftPosition, shifts each other item one slot in a chain while
 * the dragged item glides to its predecessor's slot. _menuOriginPosition holds resting slots and
 * _menuPosition current positions; Input is ignored while the chain runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;

namespace Zalvavo
{
    public class RollingSideBar
    {
        #region Field

        /// <summary>
        /// Arrays hold 105 entries, so _nowMenuNumber must not exceed 105.
        /// </summary>
        private Texture2D[] _menuTexture = new Texture2D[105];
        private string[] _menuTextureUrl=new string[105];

        private Vector2[] _menuPosition = new Vector2[105];
        private Vector2[] _menuOriginPosition = new Vector2[105];
        private Vector2 _rightMenuPosition=new Vector2();
        private Vector2 _leftMenuPosition=new Vector2();
        private Vector2 _fixMenuPosition=new Vector2();

        private Color[] _menuColor = new Color[105];
        private Rectangle[] _menuRectangle = new Rectangle[105];
        private float[] _magzenedRecordX = new float[105];
        private int _nowMenuNumber;
        private int _nowSelectedIndex;
        /// <summary>
        /// _moveIndex is the item moving in the current chain step; _moveRecordIndex is the dragged
        /// item travelling to its predecessor's slot.
        /// </summary>
        private int _moveIndex=-1;
        private int _menuWidth;
        private int _menuHeight; 

        private float _magzened_err = 5;
        private float _magzened_acc = 0.07f;
        private float _magzenedOffset = 1;
        private float _magzenedFinalOffset = 1;

        private int _moveRecordIndex = -1;
        /// <summary>
        /// X of -1 means no drag has begun since the last DragComplete or finished rotation.
        /// </summary>
        private Point _firstDragPoint=new Point(-1,-1);

        private bool _returnMove;
        private bool _work;
        private Vector2 _moveRecordDistance;
        private Vector2 _finallyMoveRecordDistance;
        private Vector2 _recordPosition;
        private Rectangle _hitBounds;
        private float[] _menuScaleCoeffcient = new float[105];

        private float _magzenedDistance = -1;
        private bool _nowDrag;

        #endregion

        #region Property
        public int NowSelectedIndex { get { return _nowSelectedIndex; } set { _nowSelectedIndex = value; } }
        public float Magzened_Err { get { return _magzened_err; } set { _magzened_err = value; } }
        public float Magzened_Acc { get { return _magzened_acc; } set { _magzened_acc = value; } }
        public int NowMenuNumber { get { return _nowMenuNumber; } set { _nowMenuNumber = value; } }
        public bool NowDrag { get { return _nowDrag; } set { _nowDrag = value; } }
        public Vector2 RightPosition { get { return _rightMenuPosition; } set { _rightMenuPosition = value; } }
        public Vector2 LeftPosition { get { return _leftMenuPosition; } set { _leftMenuPosition = value; } }
        public Vector2 FixPosition { get { return _fixMenuPosition; } set { _fixMenuPosition = value; } }


        #endregion

        #region Constructor

        public RollingSideBar(int nowMenuNumber, Vector2 left, Vector2 fix, Vector2 right, int menuWidth, int menuHeight, float acc,float err)
        {
            _nowMenuNumber = nowMenuNumber;
            _menuWidth = menuWidth;
            _menuHeight = menuHeight;
            _fixMenuPosition = fix;
            _rightMenuPosition =  right;
            _leftMenuPosition = left;
            _magzened_err = err;
            _magzened_acc = acc;

            _work = false;
            _returnMove = false;
            _magzenedOffset = 1;
            _magzenedDistance = -1;
            _nowSelectedIndex = 0;
        }

        /// <summary>
        /// Leaves _nowMenuNumber at 0, so NowMenuNumber must be set before Prev, Next, Update or
        /// Draw, which use it as a modulus.
        /// </summary>
        public RollingSideBar(int index)
        {
            _magzenedOffset = 1;
            _magzenedDistance = -1;
            _nowSelectedIndex = index;
        }

        #endregion

        #region Method

        /// <summary>
        /// Needs SetMenuTextureUrl for every index below _nowMenuNumber first.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            for (int i = 0; i < _nowMenuNumber; i++)
            {
                _menuTexture[i] = content.Load<Texture2D>(_menuTextureUrl[i]);
            }
        }

        public void Input(GestureSample gesture)
        {
            if (_work)
            {
                return;
            }

            Point vecPoint = new Point((int)gesture.Position.X, (int)gesture.Position.Y);
            Vector2 deltaDistnace = gesture.Delta;
            if (gesture.GestureType == GestureType.FreeDrag)
            {
                // The first FreeDrag point decides whether the drag grabs the selected item; the
                // sample that starts dragging moves nothing, later ones add their X delta.
                if (_firstDragPoint.X == -1)
                {
                    _firstDragPoint = vecPoint;
                }
                if (_nowDrag)
                {
                    _menuPosition[NowSelectedIndex].X += deltaDistnace.X;
                }
                else if(_firstDragPoint.X!=-1)
                {

                    if (GetHitBoundRectangle(_nowSelectedIndex).Contains(_firstDragPoint))
                    {
                        _nowDrag = true;
                    }
                }
            }
            else if (gesture.GestureType == GestureType.DragComplete)
            {
                _nowDrag = false;
                _firstDragPoint.X = -1;
            }
        }

        public void SetMenuTexture(int index,Texture2D texture)
        {
            _menuTexture[index] = texture;
        }

        public void SetMenuTextureUrl(int index,string url)
        {
            _menuTextureUrl[index] = url;
        }

        public void SetRectangle(int index, Rectangle rect)
        {
            _menuRectangle[index] = rect;
        }

        public void SetColor(int index, Color color)
        {
            _menuColor[index] = color;
        }

        public void SetMenuPosition(int index,Vector2 vec)
        {
            // Sets both slot and position, so the item starts at rest.
            _menuOriginPosition[index] = _menuPosition[index] = vec;
        }

        public Vector2 GetMenuPosition(int index)
        {
            return _menuPosition[index];
        }

        public Rectangle GetDrawBound(int index)
        {
            int globalX = (int)_menuPosition[index].X;
            int globalY = (int)_menuPosition[index].Y;
            Rectangle tmp = new Rectangle(globalX, globalY, _menuWidth, _menuHeight);
            return tmp;
        }

        private Rectangle GetHitBoundRectangle(int index)
        {
            int globalX = (int)_menuPosition[index].X;
            int globalY = (int)_menuPosition[index].Y;
            return new Rectangle(globalX, globalY, _menuWidth, _menuHeight);
        }

        private int Prev(int index)
        {
            // Adding _nowMenuNumber keeps the result non-negative: with 5 items, Prev(0) is 4.
            return (index - 1 + _nowMenuNumber) % _nowMenuNumber;
        }

        private int Next(int index)
        {
            return (index + 1) % _nowMenuNumber;
        }

        public void Update()
        {
            if (_work)
            {
                // _magzenedOffset runs from 1 to 0 for each chain step, while _magzenedFinalOffset
                // falls n - 1 times slower, so the dragged item's glide spans the whole chain:
                // with 3 items and acc 0.07 a step takes 15 ticks and the glide about twice that.
                _magzenedOffset -= _magzened_acc;
                _magzenedFinalOffset -= _magzened_acc / (_nowMenuNumber - 1);

                float tmpMagzened;
                if (_magzenedOffset <= 0)
                {
                    tmpMagzened = 1;
                }
                else
                {
                    // 1 - sqrt(offset) turns the falling offset into a progress factor from 0 to 1
                    // that starts slowly and speeds up near the end.
                    tmpMagzened = 1 - (float)Math.Sqrt(_magzenedOffset);
                }
                float tmpFinallyMagzened;
                if (_magzenedFinalOffset <= 0)
                {
                    tmpFinallyMagzened = 1;
                }
                else
                {
                    tmpFinallyMagzened = 1 - (float)Math.Sqrt(_magzenedFinalOffset);
                }
                // Positions are recomputed from origin plus factor times distance, not
                // accumulated, so each tick depends only on the current factor.
                _menuPosition[_moveIndex] = _menuOriginPosition[_moveIndex] + (tmpMagzened) * _moveRecordDistance;
                _menuPosition[_moveRecordIndex] = _menuOriginPosition[_moveRecordIndex] + (tmpFinallyMagzened) * _finallyMoveRecordDistance;

                if (_magzenedOffset < 0.001f)
                {
                    // With 3 items and item 0 dragged: item 1 moves to slot 0, then item 2 to slot
                    // 1; the next index is then 0, the dragged item, so the rotation ends.
                    int nextIndex = (_moveIndex + 1) % _nowMenuNumber;
                    if (nextIndex == _moveRecordIndex)//移动完成
                    {
                        for (int i = 0; i < _nowMenuNumber; i++)
                        {
                            // Committing current positions as origins makes the rotated layout the
                            // resting layout for later spring-backs.
                            _menuOriginPosition[i] = _menuPosition[i];
                        }
                        _work = false;
                        _nowDrag = false;
                        _firstDragPoint.X = -1;
                    }
                    else//进行下一步移动
                    {
                        _magzenedOffset = 1;
                        // The next item heads for the origin of the item that just moved, since
                        // origins are not committed until the end.
                        _moveRecordDistance = _menuOriginPosition[_moveIndex] - _menuPosition[nextIndex];
                        _moveIndex = nextIndex;
                    }
                }
            }
            else if (_returnMove)
            {
                _magzenedOffset -= _magzened_acc;
                float tmpMagzened;
                if (_magzenedOffset <= 0)
                {
                    tmpMagzened = 1;
                }
                else
                {
                    tmpMagzened = 1 - (float)Math.Sqrt(_magzenedOffset);
                }
                _menuPosition[_nowSelectedIndex] = _recordPosition + tmpMagzened * _moveRecordDistance;

                if (_magzenedOffset < 0.0001f)
                {
                    _returnMove = false;
                }
            }
            else if (!_nowDrag)
            {
                // A released item farther than _magzened_err from its origin by Distantce starts
                // the spring-back; nearer, it stays put.
                if (_menuPosition[_nowSelectedIndex].Distantce(_menuOriginPosition[_nowSelectedIndex]) > _magzened_err)
                {
                    _returnMove = true;
                    _magzenedOffset = 1;
                    _recordPosition = _menuPosition[_nowSelectedIndex];
                    _moveRecordDistance = _menuOriginPosition[_nowSelectedIndex] - _menuPosition[_nowSelectedIndex];
                }
            }
            else
            {
                // Crossing LeftPosition starts the rotation only while still dragging; an earlier
                // release springs back instead.
                if (_menuPosition[_nowSelectedIndex].X < _leftMenuPosition.X)
                {
                    _work = true;
                    _moveIndex = Next(_nowSelectedIndex);
                    int tmp = Prev(_nowSelectedIndex);
                    // Distances use current positions, and the dragged item's origin becomes where
                    // it is now, so its glide starts from the release point.
                    _moveRecordDistance = _menuOriginPosition[_nowSelectedIndex] - _menuPosition[_moveIndex];
                    _finallyMoveRecordDistance = _menuOriginPosition[tmp] - _menuPosition[_nowSelectedIndex];
                    _menuOriginPosition[_nowSelectedIndex] = _menuPosition[_nowSelectedIndex];
                    _magzenedOffset = 1;
                    _magzenedFinalOffset = 1;
                    _moveRecordIndex = _nowSelectedIndex;
                    // Selection moves to the item sliding into the dragged item's old slot.
                    _nowSelectedIndex = Next(_nowSelectedIndex);
                }
            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {

            // Starts at the selected item's predecessor and walks backward, so the selected item
            // is drawn last, on top: with 3 items and selection 0 the order is 2, 1, 0.
            int drawIndex = (_nowSelectedIndex - 1 + _nowMenuNumber) % _nowMenuNumber;
            int k = drawIndex;
            for (int i = 0; i < _nowMenuNumber; i++)
            {
                spriteBatch.Draw(_menuTexture[k], GetDrawBound(k), _menuColor[k]);
                k = Prev(k);
            }
        }
        #endregion
    }
}
