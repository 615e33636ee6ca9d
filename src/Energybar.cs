/*
 * Tracks an energy pool and a life value and draws them as two masked HUD bars. Energy is spent
 * through CostEnergy and refilled in Update by _addValue every _recoverTime milliseconds. When
 * energy reaches zero, the bar overheats for _overTime_Time milliseconds before refilling resumes.
 * _energyShowValue is a displayed amount that trails _energyValue. Draw turns it, and _life, into
 * mask rectangles that hide the empty part of each bar. One of the InitialEnergybar overloads must
 * run before Update or Draw, because the mask math divides by the max values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
namespace Zalvavo
{
    public class Energybar
    {
        private int _energyValue;
        /// <summary>
        /// Displayed energy; it follows _energyValue over several frames, and only this value sizes
        /// the energy mask.
        /// </summary>
        private int _energyShowValue;
        private int _energyRecoverValue;
        private int _energyMaxValue;
        private Vector2 _position;
        /// <summary>
        /// Milliseconds accumulated toward the next recovery tick; it is reset whenever a tick
        /// fires or while overheated.
        /// </summary>
        private double _time;
        /// <summary>
        /// Milliseconds spent in the current overheat; it is compared against _overTime_Time.
        /// </summary>
        private double _overheatTime;
        private bool _isOverHeat;

        //Recoveer_time_total=Energy_Max/Recover_unit*Recover_time
        private float _recoverTime = 700f;
        //overheat_time=overTime_time
        private float _overTime_Time = 5000f;
        private int _addValue = 5;
        /// <summary>
        /// Pixel height of the energy mask when the bar is completely empty.
        /// </summary>
        private int _energyHeight = 45;
        private Texture2D _energyBarMask;
        private Texture2D _energyBarFrame;
        private Texture2D _energyBarContent;
        private float _blinkTimer;
        private float _blinkTime = 1500;
        private float _overheatBlinkTimer;
        private float _overheatBlinkTime = 700;

        private Texture2D _bloodBarMask;
        private Texture2D _bloodBarContent;
        private Color _bloodBarContentColor = Color.White;
        private bool _islifeWarning = false;
        /// <summary>
        /// Pixel width of the blood bar at full life.
        /// </summary>
        private int _bloodLength = 128;
        private float _maxLife;
        private float _life;
        private float _lifeWarningTimer;
        private float _lifeWarningTime = 800;

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public bool IsOverHeat { get { return _isOverHeat; } }
        public Energybar()
        {
            _position = new Vector2(25, 0);
            _energyBarMask = Art.EnergyBarMask;
            _energyBarFrame = Art.EnergyBarFrame;
            _bloodBarMask = Art.BloodBarMask;
            _bloodBarContent = Art.BloodBarContent;
            _energyBarContent = Art.EnergyBarContent;
        }
        public void InitialEnergybar(int life, int energyMaxValue, float recover_Time, float overTime_Time, int addValue)
        {
            _energyMaxValue = energyMaxValue;
            _recoverTime = recover_Time;
            _overTime_Time = overTime_Time;
            _addValue = addValue;
            _energyValue = _energyMaxValue;
            _energyShowValue = _energyMaxValue;
            _life = _maxLife = life;
        }
        /// <summary>
        /// Leaves _recoverTime, _overTime_Time and _addValue at their field defaults (700 ms, 5000
        /// ms, 5).
        /// </summary>
        public void InitialEnergybar(int life, int energyMaxValue)
        {
            _energyMaxValue = energyMaxValue;
            _energyValue = _energyMaxValue;
            _energyShowValue = _energyMaxValue;
            _life = life;
            _maxLife = life;
        }
        public void UpdateLife(float life)
        {
            _life = life;
        }
        /// <summary>
        /// Passing -1 only asks whether any energy is left and spends nothing. Any other cost is
        /// all-or-nothing: if it would take energy below zero, nothing is deducted, false is
        /// returned, and the warning sound plays unless the bar is already overheated.
        /// </summary>
        public bool CostEnergy(int value)
        {
            if (value == -1)
            {
                    return _energyValue > 0;
            }
            else
            {
                if (_energyValue - value < 0)
                {
                    if (!_isOverHeat)
                    Art.Warning.Play();
                    return false;
                }
                else
                {
                    _energyValue -= value;
                    return true;
                }
            }
        }
        /// <summary>
        /// Shifts both the maximum and the current energy by value, clamping each at zero. For
        /// example, max 100, current 40 and value -50 give max 50 and current 0.
        /// </summary>
        public void AddMaxValue(int value)
        {
            if (_energyMaxValue + value > 0)
            {
                _energyMaxValue += value;
            }
            else
            {
                _energyMaxValue = 0;
            }
            if (_energyValue + value > 0)
            {
                _energyValue += value;
            }
            else
            {
                _energyValue = 0;
            }
        }
        private int GetBloodMaskWidth()
        {
            // Life is rounded down to a multiple of 5 before scaling, so the bar moves in steps.
            // For example, life 47 of 100 gives 45/100*128 = 57 px of visible blood.
            int val = (int)(Math.Floor(_life / 5) * 5 / _maxLife * _bloodLength);
            return val;
        }
        private Rectangle GetBloodMaskSourceRectangle()
        {
            int mas = GetBloodMaskWidth();
            // The mask source starts where visible blood ends and covers the remaining width of
            // the bar.
            return new Rectangle(mas, 0, _bloodLength - mas, _bloodBarMask.Height);
        }
        private Rectangle GetEnergyMaskSourceRectangle()
        {
            // The mask covers the empty fraction from the top. For example, show 30 of max 100
            // gives (1-0.3)*45 = 31.5, truncated to 31 px.
            int Heigth= (int)((1 - (float)_energyShowValue / (float)_energyMaxValue) * _energyHeight);
            return new Rectangle(0, 0, _energyBarMask.Width, Heigth);
        }
        public void Update(GameTime gameTime)
        {
            if (_lifeWarningTimer > _lifeWarningTime)
            {
                _lifeWarningTimer = 0;
            }
            else
            {
                _lifeWarningTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            if (!_islifeWarning)
            {
                // The warning latches once life drops below 30% of max; nothing in this class
                // clears it afterwards.
                if (_life < 0.30F * _maxLife)
                {
                    _islifeWarning = true;
                }
            }

            // The first frame at zero only sets _isOverHeat. Later frames count _overheatTime
            // until it reaches _overTime_Time, then restart at _addValue energy. Meanwhile the
            // display drops 2 per frame toward the real value.
            if (_energyValue <= 0)
            {
                if (_energyValue < _energyShowValue)
                {
                    _energyShowValue -= 2;
                    if (_energyShowValue < _energyValue)
                    _energyShowValue = _energyValue;
                }
                if (_isOverHeat)
                {
                    if (_overheatTime >= _overTime_Time)
                    {
                        _time = 0;
                        _overheatTime = 0;
                        _energyShowValue = 0;
                        _energyValue = 0;
                        _energyValue += _addValue;
                        _isOverHeat = false;
                    }
                    else
                    {
                        _overheatTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        _time = 0;
                    }
                }
                else
                {
                    _isOverHeat = true;
                }
            }
            if (!_isOverHeat)
            {
                if (_energyValue < _energyShowValue)
                {
                    // Subtracting the whole gap snaps the display straight down to the real value
                    // after spending.
                    _energyShowValue -= _energyShowValue - _energyValue;
                    if (_energyShowValue < _energyValue)
                    {
                        _energyShowValue = _energyValue;
                    }
                }
                else
                {
                    // Regenerates _addValue per tick, capped at _energyMaxValue.
                    if (_time >= _recoverTime)
                    {
                        _energyValue += _addValue;
                        if (_energyValue >= _energyMaxValue)
                        {
                            _energyValue = _energyMaxValue;
                        }
                        _time = 0;
                    }
                    else
                    {
                        _time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    if (_energyValue > _energyShowValue)
                    {
                        // The display rises by a tenth of the gap using integer division, so a gap
                        // of 30 adds 3 this frame.
                        _energyShowValue += (_energyValue - _energyShowValue) / 10;
                        if (_energyShowValue > _energyValue)
                        {
                            _energyShowValue = _energyValue;
                        }
                    }
                }
                if (_islifeWarning)
                {
                    // The blood bar tint pulses with _blinkTimer. It is reddish while the life
                    // warning is set and white otherwise.
                    if(_lifeWarningTimer>_lifeWarningTime/2)
                        _bloodBarContentColor = new Color(255, 125, 125, 255) * (_blinkTimer / _blinkTime);
                    else _bloodBarContentColor = new Color(255, 125, 125, 255) * (1-(_blinkTimer / _blinkTime));
                    return;
                }else
                {
                    if (_blinkTimer > _blinkTime / 2)
                        _bloodBarContentColor = new Color(255, 255, 255, 255) * (_blinkTimer / _blinkTime);
                    else
                        _bloodBarContentColor = new Color(255, 255, 255, 255) * (1-(_blinkTimer / _blinkTime));


                }
                if (_blinkTimer > _blinkTime)
                {
                    _blinkTimer = 0;
                }
                else
                {
                    _blinkTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                }
            }
            else
            {
                // While overheated, only this timer advances; Draw uses it to flash the frame.
                if (_overheatBlinkTimer > _overheatBlinkTime)
                {
                    _overheatBlinkTimer = 0;
                }
                else
                {
                    _overheatBlinkTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                }

            }
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            float rotation = MathHelper.ToRadians(0);
            spriteBatch.Begin();
            // Full blood content is drawn first. The mask is then drawn over it, shifted right by
            // the visible width, so only the lost-life part is covered.
            spriteBatch.Draw(_bloodBarContent, _position + new Vector2(70,46), null, _bloodBarContentColor, 0, Vector2.Zero, 1, SpriteEffects.None, 1f);
            spriteBatch.Draw(_bloodBarMask, _position + new Vector2(70, 46) + new Vector2(GetBloodMaskWidth(), 0), GetBloodMaskSourceRectangle(), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1f);

            spriteBatch.Draw(_energyBarContent, _position + new Vector2(13, 29), null, Color.White, rotation, Vector2.Zero, 1, SpriteEffects.None, 1f);
            // The energy mask is drawn at the same offset as the content, hiding its top portion.
            spriteBatch.Draw(_energyBarMask, _position + new Vector2(13, 29), GetEnergyMaskSourceRectangle(), Color.White, rotation, Vector2.Zero, 1, SpriteEffects.None, 1f);
            if (_energyValue > 0) spriteBatch.Draw(_energyBarFrame, _position, null, Color.White, rotation, Vector2.Zero, 1, SpriteEffects.None, 1f);
            else
            {
                // With no energy, the frame is tinted pink and the warning sound plays during the
                // second half of each overheat blink period.
                if (_overheatBlinkTimer > _overheatBlinkTime / 2)
                {
                    spriteBatch.Draw(_energyBarFrame, _position, null, new Color(219, 112, 147, 255), rotation, Vector2.Zero, 1, SpriteEffects.None, 1f);
                    Art.Warning.Play();
                }
                else spriteBatch.Draw(_energyBarFrame, _position, null, Color.White, rotation, Vector2.Zero, 1, SpriteEffects.None, 1f);
            }

            spriteBatch.End();
        }
    }
}
