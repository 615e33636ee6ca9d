/*
 * Shows a strip of small menu tiles plus one large image of the selected entry, and changes the
 * selection when a tile is tapped. Input hit-tests taps against the tiles. In None mode it
 * switches the selection at once. In Magnifier mode it sets up a two-phase animation that Update
 * advances on each call: the large image shrinks and fades toward the old tile, then grows back
 * out of the tapped tile. Input ignores gestures while either phase is running. Draw paints the
 * tiles, optional icons and text, then the large image on top.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
	public class ChoseSideBar
	{
		public delegate void ChooseBarPress(int index);

		public Directs Direct
		{
			set { _direct = value; }
			get { return _direct; }
		}

		private Directs _direct = Directs.Down;

		public int NowSelectedIndex
		{
			get { return _nowSelectedIndex; }
			private set { _nowSelectedIndex = value; }
		}

		public float Magzened_Err
		{
			set { _magzened_err = value; }
			get { return _magzened_err; }
		}

		public float Magzened_Acc
		{
			set { _magzened_acc = value; }
			get { return _magzened_acc; }
		}
		
		public int NowMenuNumber
		{
			set { _nowMenuNumber = value; }
			get { return _nowMenuNumber; }
		}
		
		public bool IsShowIcon
		{
			set { _isShowIcon = value; }
			get { return _isShowIcon; }
		}

		public bool IsShowText
		{
			set { _isShowText = value; }
			get { return _isShowText; }
		}

		/// <summary>
		/// All per-item arrays hold 105 entries, so every index passed to the setters must be below
		/// 105, and _nowMenuNumber must not exceed 105 or the constructor and Draw loops go out of
		/// range.
		/// </summary>
		private Texture2D[] _menuTexture = new Texture2D[105];
		private Texture2D[] _menuSmallTexture = new Texture2D[105];
		private Texture2D[] _menuSmallIconTexture = new Texture2D[105];
		public string[] _menuSmallString = new string[105];

		private Vector2[] _menuSmallPosition = new Vector2[105];
		private Color[] _menuSmallColor = new Color[105];
		private Vector4[] _menuSmallMaskVec4 = new Vector4[105];


		private ChoseAnimation _choseAnimation;

		private int _nowMenuNumber;

		private int _nowSelectedIndex ;

		/// <summary>
		/// Target tile of a Magnifier move; it stays -1 until a tap starts an animation.
		/// </summary>
		private int _moveIndex = -1;

		private int _menuWidth;
		private int _menuHeight;
		private int _menuOriginWidth;
		private int _menuOriginHeight;

		private int _menuSmallWidth;
		private int _menuSmallHeight;


		/// <summary>
		/// Phase flags of the Magnifier animation; at most one is set at a time, and Input returns
		/// early while either is true.
		/// </summary>
		private bool _workFirstStep;
		private bool _workSecondStep;

		private Vector2 _moveToDistance;
		private Vector2 _moveOriginPosition;
		private Vector2 _moveSecondPosition;

		private Vector2 _menuPosition;

		private float _magzened_acc = 0.07f;
		private float _magzened_err = 5;
		private float _magzenedOffset = 1;
		private float _magzenedDistance;

		private Point _firstDragPoint = new Point(-1, -1);

		private Color _menuColor;

		private Rectangle _menuRectangle;

		private Rectangle _hitBounds;

		private bool _isGradiant;

		private bool _isShowIcon;

		private bool _isShowText;

		public ChooseBarPress PressHandler;

		/// <summary>
		/// Only the first nowMenuNumber tiles get a white color and a full Vector4(255) mask; the
		/// gradient, when enabled, then overwrites those colors.
		/// </summary>
		public ChoseSideBar(ChoseAnimation choseAnimation,int nowMenuNumber, int menuWidth, int menuHeight,
			int menuSmallWidth, int menuSmallHeight, float acc,float err, Vector2 menuPosition, bool isGradiant = false)
		{
			_isGradiant = isGradiant;
			_choseAnimation = choseAnimation;
			_menuSmallHeight = menuSmallHeight;
			_menuSmallWidth = menuSmallWidth;
			_menuColor = Color.White;
			_menuPosition = menuPosition;
			_nowMenuNumber = nowMenuNumber;
			_menuOriginWidth = _menuWidth = menuWidth;
			_menuOriginHeight = _menuHeight = menuHeight;
			_magzened_err = err;
			_magzened_acc = acc;
			_nowSelectedIndex = 0;
			_workFirstStep = _workSecondStep = false;
			_magzenedOffset = 1;
			for (int i = 0; i < _nowMenuNumber; i++)
			{
				_menuSmallColor[i] = Color.White;
				_menuSmallMaskVec4[i] = new Vector4(255);
			}

			if (_isGradiant)
			{
				ChangeGradiantSmallMenuColor();
			}

		}

		/// <summary>
		/// Sets only the offset, distance and selected index; with _nowMenuNumber left at 0, Draw's
		/// tile loops draw nothing.
		/// </summary>
		public ChoseSideBar(int index)
		{
			_magzenedOffset = 1;
			_magzenedDistance = -1;
			_nowSelectedIndex = index;
		}



		public void Input(GestureSample gesture)
		{
			if (_workFirstStep || _workSecondStep)
				return;

			Point point;
			point.X = (int)gesture.Position.X;
			point.Y = (int)gesture.Position.Y;

			
			// Only taps are handled; tapping the tile that is already selected does nothing.
			if (gesture.GestureType==GestureType.Tap)
			{
				for (int i = 0; i < _nowMenuNumber; i++)
				{
					if (GetHitBoundRectangle(i).Contains(point) && i!=_nowSelectedIndex)
					{
						if (_choseAnimation == ChoseAnimation.Magnifier)
						{
							// Offset from the large image's top-left to the centre of the
							// currently selected tile, so phase one shrinks the image into that
							// tile; e.g. tile at (100,400), menu at (0,0), tiles 80x60 gives
							// (140,430).
							_moveToDistance = _menuSmallPosition[_nowSelectedIndex]
							                  - _menuPosition + new Vector2(_menuSmallWidth/2, _menuSmallHeight/2);

							_moveIndex = i;
							_magzenedOffset = 1;
							_moveOriginPosition = _menuPosition;
							_moveSecondPosition = _menuPosition;
							_workFirstStep = true;
						}
						else if(_choseAnimation==ChoseAnimation.None)
						{
							// With no animation the selection, the handler call and the recolor
							// all happen within this one tap.
							NowSelectedIndex = i;
							if(PressHandler!=null)
								PressHandler(_nowSelectedIndex);
							
							if (_isGradiant)
							{
								ChangeGradiantSmallMenuColor();
							}


						}


					}
				}

			}


		}


		/// <summary>
		/// Shades each tile gray by its distance from the selection: alpha = 255 - |i - sel| * 170
		/// / n, truncated. With n=5 and sel=0, tile 4 gets 255 - 136 = 119. Since |i - sel| is at
		/// most n-1, the value always stays above 85.
		/// </summary>
		public void ChangeGradiantSmallMenuColor()
		{
			for (int i = 0; i < _nowMenuNumber; i++)
			{
				var alpha = 255-(int)(Math.Abs(i-_nowSelectedIndex)*(255-85f)/_nowMenuNumber);
				_menuSmallColor[i] = new Color(alpha,alpha,alpha);
			}
		}

		public void SetMenuTexture(int index, Texture2D texture)
		{
			_menuTexture[index] = texture;
		}

		public void SetSmallMenuTexture(int index, Texture2D texture)
		{
			_menuSmallTexture[index] = texture;
		}

		public void SetSmallMenuIcon(int index,Texture2D texture)
		{
			_menuSmallIconTexture[index] = texture;
		}

		public void SetSmallMenuString(int index ,string s)
		{
			_menuSmallString[index] = s;
		}

		public void SetSmallColor(int index, Color color)
		{
			_menuSmallColor[index] = color;
		}

		public void SetSmallMaskVec4(int index ,Vector4 vec)
		{
			_menuSmallMaskVec4[index] = vec;
		}

		public void SetSmallMenuPosition(int index, Vector2 vec)
		{
			_menuSmallPosition[index] = vec;
		}


		public Vector2 GetSmallMenuPosition(int index)
		{
			return _menuSmallPosition[index];
		}

		public Color GetSmallColor(int index)
		{
			return _menuSmallColor[index];
		}

		public Vector4 GetSmallMaskVec4(int index)
		{
			return _menuSmallMaskVec4[index];
		}

		public void SetMenuPosition(Vector2 vec)
		{
			_menuPosition = vec;
		}
		



		/// <summary>
		/// Enlarges the tap area beyond the drawn tile: the width grows by 30 times the absolute X
		/// of Tool.DirectToUnitVector for the last direction, and the height by 25 times its Y. For
		/// Left or Up the origin also moves back 30 or 25 pixels, so the margin lies on that side.
		/// </summary>
		private Rectangle GetHitBoundRectangle(int index)
		{
			var tmpX = (int) _menuSmallPosition[index].X;
			var tmpY = (int)_menuSmallPosition[index].Y;
			if (Tool.LastDirect(_direct) == Directs.Left)
				tmpX -= 30;
			else if (Tool.LastDirect(_direct) == Directs.Up)
				tmpY -= 25;
			return new Rectangle(tmpX
				, tmpY, _menuSmallWidth +
			Math.Abs((int)(30 * Tool.DirectToUnitVector(Tool.LastDirect(_direct)).X)),
				_menuSmallHeight + Math.Abs((int)(25 * Tool.DirectToUnitVector(Tool.LastDirect(_direct)).Y)));
		}

		private Rectangle GetDrawBoundRectangle(int index)
		{
			int x = (int) _menuSmallPosition[index].X;
			int y = (int) _menuSmallPosition[index].Y;
			return new Rectangle(x, y, _menuSmallWidth , _menuSmallHeight);
		}

		private Rectangle GetDrawRectangle()
		{
			int x = (int) _menuPosition.X;
			int y = (int) _menuPosition.Y;
			return new Rectangle(x, y, _menuWidth, _menuHeight);
		}

		private void SetAlpha(float trans)
		{
			// trans is kept within 0..1 by Update, so the byte stays within 0..255.
			_menuColor.A = (byte) (255*trans);
		}


		public void Update()
		{
			if (_choseAnimation == ChoseAnimation.Magnifier)
			{
				if(_workFirstStep)
				{
					// Each call subtracts _magzened_acc; with 0.07 a phase ends after about 15
					// calls.
					_magzenedOffset -= _magzened_acc;

					float trans;
					if (_magzenedOffset <= 0)
					{
						trans = 0;
					}
					else
					{
						// Squaring eases the shrink; after 3 calls with acc 0.07, offset 0.79
						// gives trans ≈ 0.624, so the image is about 62% size and 38% of the way
						// along _moveToDistance.
						trans = (float)Math.Pow(_magzenedOffset,2);
					}

					_menuWidth = (int)(_menuOriginWidth * trans);
					_menuHeight = (int)(_menuOriginHeight * trans);

					SetAlpha(trans);

					trans = 1f - trans;
					_menuPosition = _moveOriginPosition + (_moveToDistance * trans);
					// End of phase one: the image, now zero-sized and transparent, jumps to the
					// tapped tile. The offset is reversed to point back at the start, and the
					// selection switches while nothing is visible. Phase two therefore grows the
					// new image from that tile back to its original place.
					if (_magzenedOffset <= 0)
					{
						_menuPosition = _menuSmallPosition[_moveIndex];
						_moveToDistance = _moveOriginPosition - _menuPosition;
						_moveOriginPosition = _menuSmallPosition[_moveIndex];
						_magzenedOffset = 1;
						_nowSelectedIndex = _moveIndex;
						if (_isGradiant)
						{
							ChangeGradiantSmallMenuColor();
						}
						_workSecondStep = true;
						_workFirstStep = false;
					}
				}
				else if(_workSecondStep)
				{
					_magzenedOffset -= _magzened_acc;

					

					float trans;
					if (_magzenedOffset <= 0)
					{
						trans = 1;
					}
					else
					{
						// Mirrors phase one, so size, alpha and position rise from 0 to exactly 1,
						// and the image ends at _moveOriginPosition.
						trans = 1-(float)Math.Pow(_magzenedOffset, 2);
					}
					_menuWidth = (int)(_menuOriginWidth * trans);
					_menuHeight = (int)(_menuOriginHeight * trans);

					SetAlpha(trans);

					_menuPosition = _moveOriginPosition + (_moveToDistance *trans);
					if (_magzenedOffset <= 0)
					{
						_workFirstStep = _workSecondStep = false;
					}
				}

			}

			else
			{
				// Outside Magnifier mode a pending move is applied in one step.
				if (_workFirstStep)
				{
					_nowSelectedIndex = _moveIndex;
					_workFirstStep = false;
				}
			}
		}



		public void Draw(spriteBatchInterface spriteBatch)
		{
			for (int i = 0; i < _nowMenuNumber; i++)
			{
				// Each tile color is combined with its mask vector through Multiply; icons and
				// text use the same combined color.
				spriteBatch.Draw(_menuSmallTexture[i], GetDrawBoundRectangle(i), 
					_menuSmallColor[i].Multiply(_menuSmallMaskVec4[i]));
			}
			if (_isShowIcon)
			{
				for (int i = 0; i < _nowMenuNumber; i++)
				{
					// Icons and text are centred on the tile centre, using the texture's Central()
					// and half the measured string as the origin.
					spriteBatch.Draw(_menuSmallIconTexture[i], _menuSmallPosition[i] + new Vector2
						(_menuSmallWidth,_menuSmallHeight) / 2, null,
						_menuSmallColor[i].Multiply(_menuSmallMaskVec4[i]), 0,
						_menuSmallIconTexture[i].Central(), 1, SpriteEffects.None, 0);
				}
			}

			if (_isShowText)
			{
				for (int i = 0; i < _nowMenuNumber; i++)
				{

					spriteBatch.DrawString(Art.GameFont, _menuSmallString[i],
						_menuSmallPosition[i] + new Vector2(_menuSmallWidth, _menuSmallHeight)/2,
						_menuSmallColor[i].Multiply(_menuSmallMaskVec4[i]), 0, (Art.GameFont.MeasureString(_menuSmallString[i])) / 2, 1,
						SpriteEffects.None, 0);
				}
			}

			// The large image is drawn last, so it overlaps the tiles, and it uses _menuColor,
			// whose alpha Update animates.
			if (_menuTexture[_nowSelectedIndex]!=null)
				spriteBatch.Draw(_menuTexture[_nowSelectedIndex], GetDrawRectangle(), _menuColor);
		}

	}
}
