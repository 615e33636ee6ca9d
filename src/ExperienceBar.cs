/*
 * Draws an animated progress bar. InputProportion sets a target fraction up to 1, and Update moves
 * the shown percentage toward it in steps that keep getting larger. Draw paints a frame and the
 * full content texture, then covers the unfilled right part with a mask. SetTexture must run
 * before Draw, since it sets the bar's pixel length from the content texture's width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
	public class ExperienceBar
	{
		private int _length;
		/// <summary>
		/// Step size in percent; each Update that moves the bar adds 0.15 to it, and the shown code
		/// never resets it. Starting from 0 and truncated to int, the first visible move happens on
		/// the eighth call, at 1.05.
		/// </summary>
		private float _increaseValue;
		private int _experienceValue;

		private float _experienceAddValue;
		/// <summary>
		/// Target fill as a fraction; it is compared against _experienceValue scaled by 100.
		/// </summary>
		private float _currentAddValue;

		private Vector2 _position;
		private Vector2 _offset;

		private Vector2 _framePosition;

		private double _time;

		public Vector2 Position
		{
			get { return _position; }
			set { _position = value; }
		}

		public Vector2 Offset
		{
			get { return _offset; }
			set { _offset = value; }
		}

		private Texture2D _experienceBarFrame;
		private Texture2D _experienceBarFrame2;
		private Texture2D _experienceBarContent;
		private Texture2D _experienceBarMask;
		private Texture2D _experienceBarBlinkMask;

		public ExperienceBar(Vector2 position, Vector2 offset)
		{
			_position = position;
			_offset = offset;
		}

		public void SetTexture(Texture2D experienceBarFrame,Texture2D experienceBarFrame2, Texture2D experienceBarContent, Texture2D experienceBarMask, Texture2D experienceBarBlinkMask)
		{
			_experienceBarFrame = experienceBarFrame;
			_experienceBarFrame2 = experienceBarFrame2;
			_experienceBarContent = experienceBarContent;
			_experienceBarMask = experienceBarMask;
			_experienceBarBlinkMask = experienceBarBlinkMask;
			_length = _experienceBarContent.Width;
		}

		public void SetTexture(Texture2D experienceBarFrame, Texture2D experienceBarContent, Texture2D experienceBarMask)
		{
			_experienceBarFrame = experienceBarFrame;
			_experienceBarContent = experienceBarContent;
			_experienceBarMask = experienceBarMask;
			_length = _experienceBarContent.Width;
		}

		public void InputProportion(float value)
		{
			// If the pending add plus the change would pass 1, the target is pinned at 1 and the
			// pending add grows only by the room left; e.g. current 0.4 with value 1.5 gives add
			// += 0.6 and target 1.
			if (_experienceAddValue + value - _currentAddValue > 1)
			{
				_experienceAddValue += 1 - _currentAddValue;
				_currentAddValue = 1;
			}
			else
			{

				_experienceAddValue += value - _currentAddValue;
				_currentAddValue = value;
			}
		}


		private Rectangle GetMaskDrawRectangle()
		{
			// Width of the unfilled part, using integer math; with _length 200 and a value of 30
			// it is 140, so the mask starts 60 pixels into the bar.
			int len = (100 - _experienceValue) * _length / 100;
			return new Rectangle((int)_position.X + (int)_offset.X + _length - len, (int)_position.Y + (int)_offset.Y,
				len, _experienceBarMask.Height);
		}

		private Rectangle GetBlinkMaskDrawRectangle()
		{
			int len = (100 - _experienceValue) * _length / 100;
			// The blink mask sits 6 pixels left of and 8 above the fill edge.
			return new Rectangle((int)_position.X + (int)_offset.X + _length - len-6, (int)_position.Y + (int)_offset.Y - 8,
				_experienceBarBlinkMask.Width, _experienceBarBlinkMask.Height);
		}

		public bool IsEnd()
		{
			// Compares against the truncated target, which is the same value Update snaps to, so
			// once movement stops this returns true.
			if (_experienceValue == (int)(_currentAddValue * 100))
			{
				return true;
			}
			return false;
		}

		public void Update(GameTime gameTime)
		{
			if (_currentAddValue * 100 > _experienceValue)
			{
				_experienceValue += (int)_increaseValue;
				_experienceAddValue -= (float) _increaseValue/ 100;
				// Snaps to the target so a large step cannot overshoot it.
				if (_experienceValue >= _currentAddValue * 100)
				{
					_experienceValue = (int)(_currentAddValue * 100);
				}
				_increaseValue += 0.15f;
			}
			else if (_currentAddValue * 100 < _experienceValue)
			{
				_experienceValue -= (int)_increaseValue;
				_experienceAddValue += (float)_increaseValue / 100;
				if (_experienceValue <= _currentAddValue * 100)
				{
					_experienceValue = (int)(_currentAddValue * 100);
				}
				_increaseValue += 0.15f;
			}
		}

		public void Draw(spriteBatchInterface spriteBatch)
		{
			// Begin and End are called here, so Draw must not run inside another open Begin on the
			// same batch.
			spriteBatch.Begin();
			spriteBatch.Draw(_experienceBarFrame, _position, Color.White);
			spriteBatch.Draw(_experienceBarContent,_position + _offset, Color.White);
			spriteBatch.Draw(_experienceBarMask,GetMaskDrawRectangle(),Color.White);

			if(_experienceBarFrame2!=null)
				spriteBatch.Draw(_experienceBarFrame2, _position + _offset, Color.White);

			if(_experienceBarBlinkMask!=null)
				spriteBatch.Draw(_experienceBarBlinkMask, GetBlinkMaskDrawRectangle(), new Color(255, 255, 255, 0));
			spriteBatch.End();
		}
	}
}
