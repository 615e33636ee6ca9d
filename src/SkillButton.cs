/*
 * Implements a tool's on-screen touch button that raises EventHandler with a direction value when
 * touched. A square hit rectangle of side Radius, centred on Position, decides which touches
 * count. Four flags in _directsBool mark which directions are enabled, and Initialize and
 * NextDirect choose the current _direct from them. HandleInput dispatches on the trigger type:
 * Hold goes to HoldInput and the other three types go to InstantlyInput. InstantlyInput fires once
 * per press and then waits out a short cooldown counted in calls. Draw picks the pressed or normal
 * half of the icon sheet, rotates the icon to the current direction and tints it grey when
 * disabled.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Linq;

namespace Zalvavo
{
    public class SkillButton
    {
        AllTools _toolName;
        public delegate void Event(Directs d);
        public virtual event Event EventHandler;
        Vector2 _position = new Vector2(700, 400);
        /// <summary>
        /// The hit rectangle uses this value as its full side length, so 80 at (700,400) gives
        /// Rectangle(660,360,80,80).
        /// </summary>
        int radius=80;
        float _scale = 1.3f;
        SkillButtonTriggerType _triggerType;
        Texture2D _texture;
        Directs _direct;
        /// <summary>
        /// Built only by the Position and Radius setters and by Reset. Until one of them runs, it
        /// keeps its default value and IsInHitBounds returns false for every point.
        /// </summary>
        Microsoft.Xna.Framework.Rectangle rect;
        bool _isDirect;
        bool _isPress;
        /// <summary>
        /// One flag per direction, indexed by Tool.DirectToLogNumber. Loops wrap indices with % 4.
        /// </summary>
        bool[] _directsBool = new bool[4];
        bool _enable = true;
        /// <summary>
        /// Set while a press is held on the button. Together with _isPress, Draw uses it to choose
        /// the pressed sprite half.
        /// </summary>
        bool _anyPointInHereFlag = true;
        Vector2 _originalPos;
        /// <summary>
        /// Cooldown length in HandleInput calls, not seconds. _timer counts it down by one per
        /// call.
        /// </summary>
        float _restTime = 3;
        /// <summary>
        /// Last tracked touch of a DirectInput swipe; _originalPos keeps where that swipe began.
        /// </summary>
        TouchLocation _prelocation;
        float _timer;
        public bool IsPress
        {
            get { return _isPress; }
        }
        public bool IsDirect
        {
            get { return _isDirect; }
            set { _isDirect = value; }
        }
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; rect = new Rectangle((int)_position.X - (radius /2), (int)_position.Y - (radius / 2), radius, radius); }
        }
        public int Radius
        {
            get { return radius; }
            set { radius = value; rect = new Rectangle((int)_position.X - (radius / 2), (int)_position.Y - (radius / 2), radius, radius); }
        }
        public AllTools ToolName
        {
            get { return _toolName; }
            set { _toolName = value; }
        }
        public SkillButtonTriggerType TriggerType
        {
            get { return _triggerType; }
            set { _triggerType = value; }
        }
        public float Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }
        public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }
        public SkillButton(AllTools name, SkillButtonTriggerType triggerType)
        {
            _toolName = name;
            _triggerType = triggerType;
            _texture = ToolInformation.GetToolSkillButtonIcon(name);
            _isDirect = false;

        }
        /// <summary>
        /// Because a new instance starts with all flags false, the check always passes here.
        /// _direct is not set, so Initialize or NextDirect must run to select it.
        /// </summary>
        public SkillButton(AllTools name, SkillButtonTriggerType triggerType, Directs direct)
        {
            _toolName = name;
            _triggerType = triggerType;
            _texture = ToolInformation.GetToolSkillButtonIcon(name);
            if (!_directsBool[Tool.DirectToLogNumber(direct)])
            {
                _directsBool[Tool.DirectToLogNumber(direct)] = true;
                _isDirect = true;
            }
        }
        /// <summary>
        /// Scans indices 2, 3, 0, 1 in that order and takes the first enabled one. Example: flags
        /// at 0 and 3 select index 3. If no flag is set, _isDirect stays false and _direct keeps
        /// its old value.
        /// </summary>
        public void Initialize()
        {
            _isDirect = false;
            for (int i = 2; i < 6; i++)
            {
                if (_directsBool[i % 4])
                {
                    _direct = Tool.LogNumberToDirect(i % 4);
                    _isDirect = true;
                    break;
                }
            }
        }
        public void EnableDirect(Directs direct)
        {
            if (!_directsBool[Tool.DirectToLogNumber(direct)])
            {
                _directsBool[Tool.DirectToLogNumber(direct)] = true;
                _isDirect = true;
            }
        }
        /// <summary>
        /// Only clears the flag. _direct and _isDirect are left as they are, so a disabled
        /// direction can remain current until NextDirect or Initialize runs.
        /// </summary>
        public void DisableDirect(Directs direct)
        {
            if (_directsBool[Tool.DirectToLogNumber(direct)])
            {
                _directsBool[Tool.DirectToLogNumber(direct)] = false;
            }
        }
        /// <summary>
        /// Checks the three other indices cyclically after the current one. Example: current index
        /// 1 with flags at 1 and 3 moves to 3. If none of the others is enabled, _direct stays
        /// unchanged.
        /// </summary>
        public void NextDirect()
        {
            for (int i = Tool.DirectToLogNumber(_direct) + 1; i < Tool.DirectToLogNumber(_direct) + 4; i++)
            {
                if (_directsBool[i % 4])
                {
                    _direct = Tool.LogNumberToDirect(i % 4);
                    break;
                }
            }
        }
        public bool IsOneDirect()
        {
            int a=0;
            // Starting from Right's index and wrapping with % 4 visits each of the four slots
            // once. The result is true when zero or one direction is enabled.
            for (int i = Tool.DirectToLogNumber(Directs.Right); i < Tool.DirectToLogNumber(Directs.Right) + 4; i++)
            {
                if (_directsBool[i % 4])
                {
                    a++;
                }
            }
            if (a < 2)
            {
                return true;
            }
            return false;
        }        
        public bool IsEventHandlerNuLL()
        {
            if (EventHandler == null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears press tracking and rebuilds rect from the current position and radius, which also
        /// gives rect its first value if it was never set.
        /// </summary>
        public void Reset()
        {
            _isPress = false;
            _anyPointInHereFlag = false;
            _originalPos = Vector2.Zero;
            rect = new Rectangle((int)_position.X - (radius / 2), (int)_position.Y - (radius / 2), radius, radius);
        }
        public bool IsInHitBounds(Point tapPoint)
        {
            if (rect.Contains(tapPoint))
            {
                return true;
            }
            return false;
        }
        public void HandleInput(InputState input)
        {
            // Touch and DirectDrag are routed to InstantlyInput just like Instantly.
            if (_triggerType == SkillButtonTriggerType.Instantly)
            {
                InstantlyInput(input);
            }else if (_triggerType == SkillButtonTriggerType.Touch)
            {
                InstantlyInput(input);
            }else if (_triggerType == SkillButtonTriggerType.Hold)
            {
                HoldInput(input);
            }
            else if (_triggerType == SkillButtonTriggerType.DirectDrag)
            {
                InstantlyInput(input);
            }            
        }
        private void InstantlyInput(InputState input)
        {                        
            // Touches are ignored while the cooldown runs. Example: a release sets _timer to 3,
            // the same call drops it to 2, the next two calls skip input and reach 0, and the call
            // after that reads touches again.
            if (_timer==0)
            {
                TouchCollection touches = input.VirtualTouchCollection;
                bool timerFlag = true;
                for (int i = 0; i < touches.Count; i++)
                {
                    Point p = new Point((int)touches[i].Position.X, (int)touches[i].Position.Y);
                    TouchLocation prelocation;
                    touches[i].TryGetPreviousLocation(out prelocation);
                    // Only the first touch inside the rectangle is examined, because of the break
                    // below. Touches outside are skipped.
                    if (IsInHitBounds(p))
                    {
                        if (prelocation.State == TouchLocationState.Pressed || touches[i].State == TouchLocationState.Pressed)
                        {
                            // Fires only on the transition into the pressed state, so holding the
                            // finger down does not repeat the event.
                            if (!_isPress && EventHandler != null)
                            {
                                EventHandler(_direct);
                            }
                            _isPress = true;
                        }
                        else if (prelocation.State == TouchLocationState.Released || touches[i].State == TouchLocationState.Released)
                        {
                            if (_isPress == true)
                            {
                                _isPress = false;
                                _timer = _restTime;
                            }
                        }
                        if (_isPress)
                        {
                            _anyPointInHereFlag = true;
                        }
                        timerFlag = false;
                        break;
                    }
                }
                // Also covers a finger sliding off the button: when no touch lies inside, the
                // press ends and the cooldown starts just as for a release.
                if (touches.Count == 0 || timerFlag)
                {
                    if (_isPress)
                    {
                        _timer = _restTime;
                    }
                    _isPress = false;
                    _anyPointInHereFlag = false;
                }
            }
            // Decrements every call, including the call that set the timer.
            if (_timer > 0)
            {
                _timer--;
            }
        }
        /// <summary>
        /// Fires with Directs.None when a press that began inside the rectangle is released inside
        /// it, so it acts on finger-up rather than finger-down.
        /// </summary>
        private void TouchInput(InputState input)
        {
            TouchCollection touches = input.VirtualTouchCollection;
            for (int i = 0; i < touches.Count; i++)
            {
                Point p = new Point((int)touches[i].Position.X, (int)touches[i].Position.Y);
                TouchLocation prelocation;
                touches[i].TryGetPreviousLocation(out prelocation);
                if (IsInHitBounds(p))
                {
                    if (prelocation.State == TouchLocationState.Pressed || touches[i].State == TouchLocationState.Pressed)
                    {
                        _isPress = true;
                    }
                    else if (prelocation.State == TouchLocationState.Released || touches[i].State == TouchLocationState.Released)
                    {
                        if (_isPress == true)
                        {
                            if (EventHandler != null)
                            {
                                EventHandler(Directs.None);
                            }
                            _isPress = false;
                        }
                    }
                    if (_isPress)
                    {
                        _anyPointInHereFlag = true;
                    }
                    break;
                }
                // Each touch that misses the rectangle before the hitting one clears the flag.
                _anyPointInHereFlag = false;
            }
            if (touches.Count == 0)
            {
                _isPress = false;
                _anyPointInHereFlag = false;
            }
        }
        /// <summary>
        /// Fires EventHandler with the current direction on every call while any active touch is
        /// inside the rectangle, so the event repeats each frame for as long as the hold lasts.
        /// </summary>
        private void HoldInput(InputState input)
        {
            TouchCollection touches = input.VirtualTouchCollection;
            for (int i = 0; i < touches.Count; i++)
            {
                Point p = new Point((int)touches[i].Position.X, (int)touches[i].Position.Y);
                TouchLocation prelocation;
                touches[i].TryGetPreviousLocation(out prelocation);
                if (IsInHitBounds(p))
                {
                    if (touches[i].State != TouchLocationState.Invalid && touches[i].State != TouchLocationState.Released)
                    {
                        if (EventHandler != null)
                        {
                            EventHandler(_direct);
                        }
                        _anyPointInHereFlag = true;
                        _isPress = true;
                        break;
                    }
                }
                // Reached only for touches that miss or are released. If the last touch misses,
                // the button shows as released.
                _anyPointInHereFlag = false;
                _isPress = false;
            }
            if (touches.Count == 0)
            {
                _anyPointInHereFlag = false;
                _isPress = false;
            }
        }
        /// <summary>
        /// Interprets a swipe that starts on the button. A press inside records the start point,
        /// and moves within 100 units of the last tracked position keep following the finger. On
        /// release, a total displacement under 10 units sends Directs.All. A longer one is
        /// classified by its angle into one of four directions.
        /// </summary>
        private void DirectInput(InputState input)
        {
            TouchCollection touches = input.VirtualTouchCollection;
            bool hittingFlag = false;
            for (int i = 0; i < touches.Count; i++)
            {
                Point p = new Point((int)touches[i].Position.X, (int)touches[i].Position.Y);
                TouchLocation prelocation;
                touches[i].TryGetPreviousLocation(out prelocation);
                if (IsInHitBounds(p))
                {
                    if (prelocation.State == TouchLocationState.Pressed || touches[i].State == TouchLocationState.Pressed)
                    {
                        if (!_isPress)
                        {
                            _originalPos = touches[i].Position;
                            _prelocation = touches[i];
                        }
                        _isPress = true;
                        hittingFlag = true;
                        _anyPointInHereFlag = true;
                        break;
                    }
                }
                // Accepts a move only if it lies within 100 units of the previous tracked point,
                // so a jump to a different finger is not followed.
                if (touches[i].State == TouchLocationState.Moved && _isPress)
                {
                    Vector2 dist = touches[i].Position - _prelocation.Position;
                    if (dist.Length() < 100 && !hittingFlag)
                    {
                        _prelocation = touches[i];
                        hittingFlag = true;
                    }
                }
                else if (prelocation.State == TouchLocationState.Released || touches[i].State == TouchLocationState.Released)
                {
                    if (_isPress)
                    {
                        Vector2 dist = touches[i].Position - _prelocation.Position;
                        if (dist.Length() < 100)
                        {
                            if ((touches[i].Position - _originalPos).Length() < 10)
                            {
                                if (EventHandler != null)
                                {
                                    EventHandler(Directs.All);
                                }
                            }
                            else
                            {
                                Vector2 dic = touches[i].Position - _originalPos;
                                float angle = dic.ToAngle();
                                // Brings negative angles into 0 to 2π so that each of the four
                                // ranges below is a single interval. Example: an angle of 90
                                // degrees falls in the 45 to 135 band and sends Directs.Down.
                                if (angle < 0)
                                {
                                    angle += (float)Math.PI * 2;
                                }
                                if (angle > MathHelper.ToRadians(315) || angle <= MathHelper.ToRadians(45))
                                {
                                    EventHandler(Directs.Right);
                                }
                                else if (angle > MathHelper.ToRadians(45) && angle <= MathHelper.ToRadians(135))
                                {
                                    EventHandler(Directs.Down);
                                }
                                else if (angle > MathHelper.ToRadians(135) && angle <= MathHelper.ToRadians(225))
                                {
                                    EventHandler(Directs.Left);
                                }
                                else if (angle > MathHelper.ToRadians(225) && angle <= MathHelper.ToRadians(315))
                                {
                                    EventHandler(Directs.Up);
                                }
                            }
                        }
                        _isPress = false;
                    }
                }
            }
            // If no touch continued the swipe this call, the press is dropped, which cancels the
            // swipe.
            if (touches.Count == 0 || (_isPress && !hittingFlag))
            {
                _isPress = false;
                _anyPointInHereFlag = false;
            }
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            // Only the icon is rotated by this angle; the frame is always drawn unrotated.
            float r = Tool.DirectToRadian(_direct);
            if (_enable)
            {
                // The sheet holds two stacked halves: the top half is the normal look and the
                // bottom half is the pressed look. The origin (width/2, height/4) centres the
                // half-height source rectangle on _position.
                if (_anyPointInHereFlag && _isPress)
                {
                    spriteBatch.Draw(Art.SkillButtonFrame, _position, new Rectangle(0, _texture.Height / 2, _texture.Width, _texture.Height / 2), Color.White, 0, new Vector2(_texture.Width / 2, _texture.Height / 4), _scale, SpriteEffects.None, 0);
                    spriteBatch.Draw(_texture, _position, new Rectangle(0, _texture.Height / 2, _texture.Width, _texture.Height / 2), Color.White, r, new Vector2(_texture.Width / 2, _texture.Height / 4), _scale, SpriteEffects.None, 0);

                }
                else
                {
                    spriteBatch.Draw(Art.SkillButtonFrame, _position, new Rectangle(0, 0, _texture.Width, _texture.Height / 2), Color.White, 0, new Vector2(_texture.Width / 2, _texture.Height / 4), _scale, SpriteEffects.None, 0);
                    spriteBatch.Draw(_texture, _position, new Rectangle(0, 0, _texture.Width, _texture.Height / 2), Color.White, r, new Vector2(_texture.Width / 2, _texture.Height / 4), _scale, SpriteEffects.None, 0);
                }
            }else
            {
                // When disabled, the button always uses the unpressed half, tinted grey, whatever
                // the touch state.
                spriteBatch.Draw(Art.SkillButtonFrame, _position, new Rectangle(0, 0, _texture.Width, _texture.Height / 2), Color.Gray, 0, new Vector2(_texture.Width / 2, _texture.Height / 4), _scale, SpriteEffects.None, 0);
                spriteBatch.Draw(_texture, _position, new Rectangle(0, 0, _texture.Width, _texture.Height / 2), Color.Gray, r, new Vector2(_texture.Width / 2, _texture.Height / 4), _scale, SpriteEffects.None, 0);
            }
        }
    }
}
