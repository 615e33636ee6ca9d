/*
 * Lays out a strip of menu items spaced two thirds of a main width apart, moves them all together
 * while dragged, and snaps the selected item onto FixPosition once the drag ends. SetMainRectangle
 * must run first, as it sets the layout, hit area and reference positions the other methods read.
 * Update reselects when the selected item passes LeftPosition or RightPosition, then eases every
 * item by the same distance until the selected one is within _magzened_err of FixPosition. Drawing
 * narrows and tilts items by their distance from FixPosition.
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
    public class SideBar
    {
        #region Field

        private Texture2D[] _menuTexture = new Texture2D[105];
        private Texture2D[] _menuTexture2 = new Texture2D[105];
        private Vector2[] _menuPosition = new Vector2[105];
        private Vector2 _rightMenuPosition;
        private Vector2 _leftMenuPosition;
        private Vector2 _fixMenuPosition;
        private Color _mainColor = Color.White;
        private Rectangle _mainRectangle;
        private Rectangle _hitBounds;
        private float[] _magzenedRecordX = new float[105];
        private int _nowMenuNumber;
        private int _nowSelectedIndex;
        /// <summary>
        /// _magzenedOffset falls from 1 by _magzened_acc per snap tick; _magzenedDistance of -1
        /// means the snap distance and start X values are not yet captured.
        /// </summary>
        private float _magzenedOffset;
        private float _magzenedDistance;
        private float _magzened_err = 10;
        private float _magzened_acc = 0.04f;
        /// <summary>
        /// Set by SetNowSelectIndex so Update leaves the selection alone until the chosen item
        /// arrives.
        /// </summary>
        private bool _isDiectlySelect;
        private bool _nowDrag;
        private bool _isLoopTexture;
        #endregion

        #region Property

        public float MagzenedDistance { get { return _magzenedDistance; } }
        public bool IsDiectlySelect { get { return _isDiectlySelect; } }
        public Color MainColor { get { return _mainColor; } set { _mainColor = value; } }
        public bool IsLoopTexture { get { return _isLoopTexture; } set { _isLoopTexture = value; } }
        public int NowSelectedIndex { get { return _nowSelectedIndex; } set { _nowSelectedIndex = value; } }
        public float Magzened_Err { get { return _magzened_err; } set { _magzened_err = value; } }
        public float Magzened_Acc { get { return _magzened_acc; } set { _magzened_acc = value; } }
        public int NowMenuNumber { get { return _nowMenuNumber; } set { _nowMenuNumber = value; } }
        public bool NowDrag { get { return _nowDrag; } }
        public Vector2 RightPosition { get { return _rightMenuPosition; } set { _rightMenuPosition = value; } }
        public Vector2 LeftPosition { get { return _leftMenuPosition; } set { _leftMenuPosition = value; } }
        public Vector2 FixPosition { get { return _fixMenuPosition; } set { _fixMenuPosition = value; } }
        public Texture2D[] MenuTexture2 { get { return _menuTexture2; } set { _menuTexture2 = value; } }

        #endregion

        #region Constructor

        public SideBar(int number)
        {
            _magzenedOffset = 1;
            _magzenedDistance = -1;
            _nowSelectedIndex = 0;
            _nowMenuNumber = number;
        }

        public SideBar(int number,int index)
        {
            _magzenedOffset = 1;
            _magzenedDistance = -1;
            _nowMenuNumber = number;
            _nowSelectedIndex = index;
        }

        #endregion

        #region Method

        /// <summary>
        /// A drag starts only when a FreeDrag sample lands in _hitBounds; that sample moves
        /// nothing, later ones shift every item by the same X delta.
        /// </summary>
        public void Input(GestureSample gesture)
        {
            Point vecPoint = new Point((int)gesture.Position.X, (int)gesture.Position.Y);
            if (gesture.GestureType == GestureType.FreeDrag)
            {
                if(_nowDrag)
                {
                    Vector2 deltaDistnace=gesture.Delta;
                    for (int i = 0; i < _nowMenuNumber; i++)
                    {
                        Vector2 tmp = _menuPosition[i];
                        tmp.X += deltaDistnace.X;
                        _menuPosition[i] = tmp;
                    }   
                }
                else if(_hitBounds.Contains(vecPoint))
                {
                    _nowDrag = true;
                }
            }
            else if (gesture.GestureType == GestureType.DragComplete)
            {
                _nowDrag = false;
            }
        }

        public void SetMenuTexture(int index, Texture2D texture)
        {
            _menuTexture[index] = texture;
        }

        public void SetMainRectangle(Rectangle rect)
        {
            _mainRectangle = rect;
            // With width 300 the hit area starts 200 left of rect.X and is 450 wide, items sit 200
            // apart, and LeftPosition and RightPosition lie 100 either side of FixPosition.
            _hitBounds = new Rectangle(rect.X -rect.Width*2/3 , rect.Y, rect.Width * 3 / 2, rect.Height);
            int xLoc = rect.X;
            int yLoc = rect.Y;
            for (int i = 0; i < _nowMenuNumber; i++)
            {
                _menuPosition[i] = new Vector2(xLoc, yLoc);
                xLoc += rect.Width * 2 / 3;
            }
            _fixMenuPosition = new Vector2(rect.X, rect.Y);
            _rightMenuPosition = new Vector2(rect.X + rect.Width / 3, rect.Y);
            _leftMenuPosition = new Vector2(rect.X - rect.Width / 3, rect.Y);
        }

        public void SetColor(Color color)
        {
            _mainColor =color;
        }

        public void SetMenuPosition(int index, Vector2 vec)
        {
            _menuPosition[index] = vec;
        }

        public void SetHitBounds(int x,int y,int width,int height)
        {
            _hitBounds = new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Captures the distance and start X values at once, so the next Update starts easing
        /// instead of spending a tick on capture.
        /// </summary>
        public void SetNowSelectIndex(int selectIndex)
        {
            _nowSelectedIndex = selectIndex;
            _magzenedDistance = _menuPosition[_nowSelectedIndex].X - _fixMenuPosition.X;
            for (int i = 0; i < _nowMenuNumber; i++)
            {
                _magzenedRecordX[i] = _menuPosition[i].X;
            }

            _isDiectlySelect = true;
        }

        public Rectangle GetDrawRectangle(int index)
        {
            int globalX = (int)_menuPosition[index].X;
            int globalY = (int)_menuPosition[index].Y;

            float tmpMagzenedRadio;
            // magzenX is about -|dx| / 1.5; Inflate with it moves X right by the same amount, so X
            // stays at globalX plus half the width while width becomes W minus twice |magzenX|. W
            // 300 and dx 150 give width about 100; width reaches 0 at dx of 0.75 W.
            float globalMagzenedRadio = Math.Abs(_menuPosition[index].X - _fixMenuPosition.X);
            if (globalMagzenedRadio > 0)
            {
                tmpMagzenedRadio = -globalMagzenedRadio / (_mainRectangle.Width * 1.5f);
            }
            else
            {
                tmpMagzenedRadio = 0;
            }
            int magzenX = (int)(tmpMagzenedRadio * _mainRectangle.Width);
            Rectangle drawRectangle = new Rectangle(globalX + magzenX + _mainRectangle.Width / 2, globalY + _mainRectangle.Height / 2, _mainRectangle.Width, _mainRectangle.Height);
            drawRectangle.Inflate(magzenX, 0);
            
            return drawRectangle;
        }

        public Rectangle GetTexture2DrawRectangle(int index)
        {
            int globalX = (int)_menuPosition[index].X;
            int globalY = (int)_menuPosition[index].Y;

            float tmpMagzenedRadio;
            float globalMagzenedRadio = Math.Abs(_menuPosition[index].X - _fixMenuPosition.X);
            if (globalMagzenedRadio > 0)
            {
                // Same narrowing, but scaled by the overlay's own width and distance over W
                // instead of 1.5 W; _menuTexture2[index] must be set.
                tmpMagzenedRadio = -globalMagzenedRadio / (_mainRectangle.Width);
            }
            else
            {
                tmpMagzenedRadio = 0;
            }
            int magzenX = (int)(tmpMagzenedRadio * _menuTexture2[index].Width);
            Rectangle drawRectangle = new Rectangle(globalX + _mainRectangle.Width / 2+ magzenX, globalY + _mainRectangle.Height / 2, _menuTexture2[index].Width, _menuTexture2[index].Height);
            drawRectangle.Inflate(magzenX, 0);

            return drawRectangle;
        }

        public float GetRotatation(int index)
        {
            int globalX = (int)_menuPosition[index].X;
            int globalY = (int)_menuPosition[index].Y;

            float tmpMagzenedRadio;
            float globalMagzenedRadio = _menuPosition[index].X - _fixMenuPosition.X;
            // Signed, unlike the width: items right of FixPosition tilt negative, left positive,
            // 10 degrees per 1.5 main widths, so dx 450 with width 300 gives -10 degrees.
            tmpMagzenedRadio = -globalMagzenedRadio / (_mainRectangle.Width * 1.5f);
            return MathHelper.ToRadians(10) * tmpMagzenedRadio;
        }

        public int GetNowMainMenuIndex()
        {
            for (int i = 0; i < _nowMenuNumber; i++)
            {
                // Returns the lowest index whose X lies within _magzened_err of the span from
                // FixPosition to RightPosition, or -1.
                if (_menuPosition[i].X >= _fixMenuPosition.X-_magzened_err && _menuPosition[i].X <= _rightMenuPosition.X+_magzened_err)
	            { 
		            return i;
	            }
            }
            return -1;
        }

        public void Update()
        {
            if (!_nowDrag)
            {
                // Past LeftPosition the next item becomes selected, past RightPosition the
                // previous; the ends do not wrap, and the second test sees the already changed
                // index.
                if (!_isDiectlySelect)
                {
                    //主动选中
                    if (_menuPosition[_nowSelectedIndex].X < _leftMenuPosition.X && _nowSelectedIndex < _nowMenuNumber - 1)
                    {
                        _nowSelectedIndex++;
                        _magzenedDistance = -1;
                        _magzenedOffset = 1;
                    }
                    if (_menuPosition[_nowSelectedIndex].X > _rightMenuPosition.X && _nowSelectedIndex > 0)
                    {
                        _nowSelectedIndex--;
                        _magzenedDistance = -1;
                        _magzenedOffset = 1;
                    }
                }
                if (Math.Abs(_menuPosition[_nowSelectedIndex].X - _fixMenuPosition.X) > _magzened_err)
                {
                    // The first out-of-place tick only captures the distance and every X; easing
                    // begins next tick.
                    if (_magzenedDistance == -1)
                    {
                        _magzenedDistance = _menuPosition[_nowSelectedIndex].X - _fixMenuPosition.X;
                        for (int i = 0; i < _nowMenuNumber; i++)
                        {
                            _magzenedRecordX[i] = _menuPosition[i].X;
                        }
                    }
                    else if (_magzenedDistance != -1)
                    {
                        _magzenedOffset -= _magzened_acc;
                        // Each item moves (1 - offset²) times the distance from its captured X,
                        // starting slowly: after 5 ticks at acc 0.04 the offset is 0.8 and items
                        // have covered 36 percent.
                        double tmpOffsetPow = Math.Pow(_magzenedOffset, 2);
                        for (int i = 0; i < _nowMenuNumber; i++)
                        {
                            _menuPosition[i].X = _magzenedRecordX[i] - (float)(1-tmpOffsetPow) * _magzenedDistance;
                        }
                    }
                }
                else
                {
                    // Within _magzened_err the snap resets and directed selection ends, so
                    // dragging can reselect again.
                    _magzenedDistance = -1;
                    _magzenedOffset = 1;
                    _isDiectlySelect = false;
                }
            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            // Loop mode uses texture 0 behind every item plus an optional MenuTexture2 overlay;
            // otherwise each item uses its own texture with texture 0's origin. Higher indices
            // draw on top.
            if(_isLoopTexture)
            {
                for (int i = 0; i < _nowMenuNumber; i++)
                {
                    spriteBatch.Draw(_menuTexture[0], GetDrawRectangle(i), null, _mainColor, GetRotatation(i), _menuTexture[0].Central(), SpriteEffects.None, 0);
                    if (_menuTexture2[i] != null)
                    {
                        spriteBatch.Draw(_menuTexture2[i], GetTexture2DrawRectangle(i), null, _mainColor, GetRotatation(i), _menuTexture2[i].Central(), SpriteEffects.None, 0);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _nowMenuNumber; i++)
                {
                    spriteBatch.Draw(_menuTexture[i], GetDrawRectangle(i), null, _mainColor, GetRotatation(i), _menuTexture[0].Central(), SpriteEffects.None, 0);
                }
            }
        }
        #endregion
    }
}
