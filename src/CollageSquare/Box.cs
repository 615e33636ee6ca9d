/*
 * Holds one square cell's drawing state and connection data: three direction lists, a tool index,
 * size, screen offset and a tint. Initialization must run before Draw, Update or Blink, because it
 * loads the textures and builds the blinking light animation they use. Draw picks one look: the
 * animated light when CanbeConnected is set, a hint-colored or plain sprite for an enabled box, or
 * a darker hint color for a disabled one. Reset and Copy swap in new direction lists, while the
 * Clean methods empty the current lists in place.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo.CollageSquare
{
	public class Box
	{
		Texture2D _boxT2D;
		Texture2D _boxLightT2D;
		AnimationObject _boxLight;

		bool _enable;
		bool _canbeConnected;
		BoxHint _hintEnable;
		
		List<Directs> _connectDirect;
		List<Directs> _beConnectedDirect;
		List<Directs> _anyBeConnectedDirect;
		int _toolIndex;
		
		Vector2 _offsetPos = new Vector2(0.0f);
		
		bool _visit;
		
		int _width;
		int _height;
		
		/// <summary>
		/// Multiplied into every sprite color in Draw and used as the light's mask color, so it
		/// sets the tint and transparency of every look.
		/// </summary>
		Vector4 _transparentVec4;
		
		public bool Blink
		{
			get{return this._boxLight.Blink;}
			set{this._boxLight.Blink = value;}
		}
		public bool CanbeConnected
		{
			get{return this._canbeConnected;}
			set{_canbeConnected = value;}
		}
		
		public Vector4 TransparentVec4
		{
			get{return this._transparentVec4;}
			set{this._transparentVec4 = value;}
		}
		
		public Vector2 OffsetPos
		{
			get{return _offsetPos;}
			set{_offsetPos = value;}
		}

		public bool Visit
		{
			get{return _visit;}
			set{_visit = value;}
		}
		
		public int Height
		{
			get{return _height;}
			set{_height = value;}
		}
		
		public int Width
		{
			get{return _width;}
			set{_width = value;}
		}
		
		public BoxHint HintEnable
		{
			get{return _hintEnable;}
			set{_hintEnable = value;}
		}
		
		public bool Enable
		{
			get{return _enable;}
			set{_enable = value;}
		}
		
		public List<Directs> ConnectDirect
		{
			get{return this._connectDirect;}
		}

		public List<Directs> BeConnectedDirect
		{
			get{return this._beConnectedDirect;}
		}
		
		public List<Directs> AnyBeConnectedDirect
		{
			get{return this._anyBeConnectedDirect;}
		}
		
		public int ToolIndex
		{
			get{return this._toolIndex;}
			set{this._toolIndex = value;}
		}
		
		public Box()
		{
			_enable = true;
			_hintEnable = BoxHint.NoHint;
			_width = 54;
			_height = 54;
			_toolIndex = -1;
			_connectDirect = new List<Directs>();
			_beConnectedDirect = new List<Directs>();
			_anyBeConnectedDirect = new List<Directs>();
		}
		
		/// <summary>
		/// Copies the enable and connect flags, tool index and size, and copies each direction list
		/// into a new list, so later changes to one box leave the other alone. Offset, hint, tint
		/// and textures are not copied, so Initialization is still needed before this box is drawn.
		/// </summary>
		public Box(Box box)
		{
			_enable = box.Enable;
			_canbeConnected = box.CanbeConnected;
			_connectDirect = new List<Directs>(box.ConnectDirect);
			_beConnectedDirect = new List<Directs>(box.BeConnectedDirect);
			_anyBeConnectedDirect = new List<Directs>(box.AnyBeConnectedDirect);
			_toolIndex = box.ToolIndex;
			_width = box.Width;
			_height = box.Height;
		}
		
		public void Initialization()
		{
			this._boxT2D = Art.Box;
			this._boxLightT2D = Art.BoxLight;
			this._boxLight = new AnimationObject(Rectangle.Empty, 0, Art.BoxLight, false, 0.0f, Color.Transparent, 1, 1, false);
			this._boxLight.Blink = true;
			this._boxLight.BlinkColor1 = Color.Aqua;
			this._boxLight.BlinkColor2 = Color.Lime;
			this._boxLight.BlinkTime = 500;
		}
		
		/// <summary>
		/// Assigns new lists instead of clearing the old ones, so a list taken earlier through
		/// ConnectDirect or the other getters keeps its contents; hint, size and offset stay as
		/// they were.
		/// </summary>
		public void Reset()
		{
			_enable = true;
			_toolIndex = -1;
			_connectDirect = new List<Directs>();
			_beConnectedDirect = new List<Directs>();
			_anyBeConnectedDirect = new List<Directs>();
		}
		
		/// <summary>
		/// Adds _offsetPos to the caller's position and uses the box size. For example, offset (10,
		/// 5) with x 100 and y 200 gives a 54 by 54 rectangle at (110, 205).
		/// </summary>
		protected virtual Rectangle GetHitBounds(int x, int y)
		{
			return new Rectangle((int)this._offsetPos.X + x, (int)this._offsetPos.Y + y, this._width, this._height);
		}
		
		/// <summary>
		/// Only the three direction lists are taken, each as a new list; flags and tool index stay
		/// unchanged.
		/// </summary>
		public void Copy(Box box)
		{
			_connectDirect = new List<Directs>(box.ConnectDirect);
			_anyBeConnectedDirect = new List<Directs>(box.AnyBeConnectedDirect);
			_beConnectedDirect = new List<Directs>(box.BeConnectedDirect);
		}
		
		/// <summary>
		/// Empties the existing list in place, so a caller still holding it from ConnectDirect sees
		/// it empty too.
		/// </summary>
		public void CleanConnectDirect()
		{
			this._connectDirect.Clear();
		}
		
		public void CleanBeConnectDirect()
		{
			this._beConnectedDirect.Clear();
		}
		
		public void Draw(spriteBatchInterface spriteBatch, int x, int y)
		{
			if(this._canbeConnected)
			{
				// The light gets its rectangle and mask color on each draw, so offset, size or
				// tint changes appear on the next frame.
				this._boxLight.Rect = GetHitBounds(x, y);
				this._boxLight.MaskColor = new Color(this._transparentVec4);
				this._boxLight.Draw(spriteBatch);
			}
			else
			{
				if(this._enable)
				{
					if(this._hintEnable == BoxHint.HintEnable)
					{
						spriteBatch.Draw(this._boxLightT2D, GetHitBounds(x, y), null, Extensions.Multiply(Color.Yellow, this._transparentVec4));
					}
					else if(this._hintEnable == BoxHint.HintDisable)
					{
						spriteBatch.Draw(this._boxLightT2D, GetHitBounds(x, y), null, Extensions.Multiply(Color.Red, this._transparentVec4));
					}
					else if(this._hintEnable == BoxHint.HintConnect)
					{
						spriteBatch.Draw(this._boxLightT2D, GetHitBounds(x, y), null, Extensions.Multiply(Color.Green, this._transparentVec4));
					}
					else
					{
						spriteBatch.Draw(this._boxT2D, GetHitBounds(x, y), null, Extensions.Multiply(Color.White, this._transparentVec4));
					}
				}	
				else
				{
					if(this._hintEnable == BoxHint.HintConnect)
					{
						spriteBatch.Draw(this._boxLightT2D, GetHitBounds(x, y), Extensions.Multiply(Color.DarkGreen, this._transparentVec4));
					}
					else if(this._hintEnable == BoxHint.HintDisable)
					{
						spriteBatch.Draw(this._boxLightT2D, GetHitBounds(x, y), Extensions.Multiply(Color.DarkOrange, this._transparentVec4));
					}
					else
					{
						spriteBatch.Draw(this._boxLightT2D, GetHitBounds(x, y), Extensions.Multiply(Color.Gray, this._transparentVec4));
					}
				}
			}
		}
		
		public void Update(GameTime gameTime)
		{
			this._boxLight.Update(gameTime);
		}
	}
}
