/*
 * A tutorial hint: a boxed, word-wrapped message with an icon, its characters revealed over time
 * and faded in and out, optionally with a blinking arrow that bobs beside a target and a dimmed
 * screen that redraws the target on top. Each constructor records a DrawWay and its target data;
 * Initialize then wraps the text and sizes the box, and InitialArrow places the arrow from that
 * target. Update drives the arrow, text reveal, fade and blink timers; Input starts the fade-out
 * on a released touch; Draw renders from the state these leave. After the box fades, a hint with a
 * target keeps drawing its arrow until IsDead is set from outside or IsTouchDead was set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Zalvavo
{
    public class HintRegion
    {
        /// <summary>
        /// Maximum pixel width of one text line before Initialize wraps to a new one.
        /// </summary>
        const int WORDLENGTH = 500;
        /// <summary>
        /// Nominal height the box is centred within; Initialize shifts the box, text and icon by
        /// half the leftover space.
        /// </summary>
        const int REGIONHEIGHT = 300;
        const float ARROWSPACE = 40.0f;

        Texture2D _regionT2D;
        Texture2D _brainT2D;
        SpriteFont _font;

        float _time;
        bool _transitionOff;
        float _transitionAlpha;

        bool _isDead;

        /// <summary>
        /// Set when the fade-out ends; from then on Draw skips the box, text and icon but still
        /// draws the arrow and dimmed target.
        /// </summary>
        bool _isRegionDead;

        /// <summary>
        /// _fontIndex counts the characters revealed so far; _fontNum is the total Initialize
        /// counted, equal to the summed length of the lines in _word.
        /// </summary>
        int _fontIndex;
        int _fontNum;
        float _fontTime;

        /// <summary>
        /// When true, the end of the fade-out also sets IsDead for hints that have a target.
        /// </summary>
        bool _isTouchDead;
        public bool IsTouchDead
        {
            get { return _isTouchDead; }
            set { _isTouchDead = value; }
        }

        DrawWay _targetDrawWay;
        Texture2D _targetT2D;
        Vector2 _targetPos;
        Rectangle _targetRect;
        AnimationObject _targetAni;
        CommonButton _targetButton;

        /// <summary>
        /// Dims the screen and redraws the target above the dimming in Draw.
        /// </summary>
        bool _isBlackScreen;
        public bool IsBlackScreen
        {
            get { return _isBlackScreen; }
            set { _isBlackScreen = value; }
        }

        Rectangle _regionRect = new Rectangle(0, 0, (int)600, (int)REGIONHEIGHT);

        Vector2 _orgin = new Vector2(0.0f, REGIONHEIGHT / 2);

        Vector2 _postion = new Vector2(0.0f, REGIONHEIGHT / 2);

        Rectangle _brainRect = new Rectangle(0, 20, 60, 60);

        Vector2 _wordPos = new Vector2(50, 75);

        float _transitionTime = 500;

        List<string> _word = new List<string>();


        bool _transitionOn = true;

        /// <summary>
        /// Milliseconds before the first character appears; after that, one character is revealed
        /// per Update call.
        /// </summary>
        float FontFrameTime = 400;

        /// <summary>
        /// Vertical step between drawn lines, independent of the font height Initialize uses for
        /// sizing.
        /// </summary>
        float LineHeight = 25;

        public bool IsDead
        {
            get { return _isDead; }
            set { _isDead = value; }
        }

        public List<string> Word
        {
            get { return _word; }
            set { _word = value; }
        }

        public float TransitionTime
        {
            get { return _transitionTime; }
            set { _transitionTime = value; }
        }

        /// <summary>
        /// The defaults Zero and One let the common-position and common-rectangle constructors
        /// share InitialArrow's arithmetic with the advanced ones.
        /// </summary>
        Vector2 _targetOrig=Vector2.Zero;

        Vector2 _targetScale=Vector2.One;

        Texture2D _arrowT2D;

        Vector2 _arrowOriginPos;

        Vector2 _arrowPos;

        float _arrowRot;

        /// <summary>
        /// The arrow slides 20 pixels over 500 ms along its axis, then snaps back.
        /// </summary>
        float _arrowMoveDist=20f;

        float _arrowMoveTime=500f;

        float _arrowTimer;

        Directs _arrowDirects;

        /// <summary>
        /// Full blink cycle in ms; Draw fades the arrow in over the first half and out over the
        /// second.
        /// </summary>
        float _blinkTime = 800f;

        float _blinkTimer;

        /// <summary>
        /// No target: no arrow is set up, and the hint becomes dead as soon as its fade-out
        /// finishes.
        /// </summary>
        public HintRegion(Texture2D regionT2D, Texture2D brainT2D, List<string> words)
        {
            _regionT2D = regionT2D;
            _brainT2D = brainT2D;

            Initialize(words);

            this._targetDrawWay = DrawWay.None;
        }

        /// <summary>
        /// Constructor for common pos  
        /// </summary>
        /// <param name="regionT2D"></param>
        /// <param name="brainT2D"></param>
        /// <param name="words"></param>
        /// <param name="targetTexture"></param>
        /// <param name="targetPosition"></param>
        /// <param name="arrowDirect"></param>
        public HintRegion(Texture2D regionT2D, Texture2D brainT2D, List<string> words, Texture2D targetTexture, Vector2 targetPosition, Directs arrowDirect)
        {
            _regionT2D = regionT2D;
            _brainT2D = brainT2D;

            Initialize(words);

            // The draw way and target fields are set before InitialArrow, which branches on and
            // reads them to place the arrow.
            this._targetDrawWay = DrawWay.CommonPos;

            this._targetT2D = targetTexture;

            this._targetPos = targetPosition;

            InitialArrow(arrowDirect);
        }

        /// <summary>
        /// constructor for advanced pos
        /// </summary>
        /// <param name="regionT2D"></param>
        /// <param name="brainT2D"></param>
        /// <param name="words"></param>
        /// <param name="targetTexture"></param>
        /// <param name="targetPosition"></param>
        /// <param name="targetOrig"></param>
        /// <param name="targetScale"></param>
        /// <param name="arrowDirect"></param>
        public HintRegion(Texture2D regionT2D, Texture2D brainT2D, List<string> words, Texture2D targetTexture, Vector2 targetPosition, Vector2 targetOrig, Vector2 targetScale, Directs arrowDirect)
        {
            _regionT2D = regionT2D;
            _brainT2D = brainT2D;

            Initialize(words);

            this._targetDrawWay = DrawWay.AdvancePos;

            this._targetT2D = targetTexture;

            this._targetPos = targetPosition;

            this._targetOrig = targetOrig;

            this._targetScale = targetScale;

            InitialArrow(arrowDirect);
        }

        /// <summary>
        /// Constructor for comon rect
        /// </summary>
        /// <param name="regionT2D"></param>
        /// <param name="brainT2D"></param>
        /// <param name="words"></param>
        /// <param name="targetTexture"></param>
        /// <param name="targetRectangle"></param>
        /// <param name="arrowDirect"></param>
        public HintRegion(Texture2D regionT2D, Texture2D brainT2D, List<string> words, Texture2D targetTexture, Rectangle targetRectangle, Directs arrowDirect)
        {
            _regionT2D = regionT2D;
            _brainT2D = brainT2D;

            Initialize(words);

            this._targetDrawWay = DrawWay.CommonRect;

            this._targetT2D = targetTexture;

            this._targetRect = targetRectangle;

            InitialArrow(arrowDirect);
        }

        /// <summary>
        /// Constructor for advanced rect
        /// </summary>
        /// <param name="regionT2D"></param>
        /// <param name="brainT2D"></param>
        /// <param name="words"></param>
        /// <param name="targetTexture"></param>
        /// <param name="targetRectangle"></param>
        /// <param name="targetOrig"></param>
        /// <param name="arrowDirect"></param>
        public HintRegion(Texture2D regionT2D, Texture2D brainT2D, List<string> words, Texture2D targetTexture, Rectangle targetRectangle, Vector2 targetOrig, Directs arrowDirect)
        {
            _regionT2D = regionT2D;
            _brainT2D = brainT2D;

            Initialize(words);

            this._targetDrawWay = DrawWay.AdvanceRect;

            this._targetT2D = targetTexture;

            this._targetRect = targetRectangle;

            this._targetOrig = targetOrig;

            InitialArrow(arrowDirect);
        }

        /// <summary>
        /// constructor for drwaing animation
        /// </summary>
        /// <param name="regionT2D"></param>
        /// <param name="brainT2D"></param>
        /// <param name="words"></param>
        /// <param name="targetAnimation"></param>
        /// <param name="arrowDirect"></param>
        public HintRegion(Texture2D regionT2D, Texture2D brainT2D, List<string> words, AnimationObject targetAnimation, Directs arrowDirect)
        {
            _regionT2D = regionT2D;
            _brainT2D = brainT2D;

            Initialize(words);

            this._targetDrawWay = DrawWay.Animation;

            this._targetAni = targetAnimation;

            InitialArrow(arrowDirect);
        }

        /// <summary>
        /// constructor for drawing common button
        /// </summary>
        /// <param name="regionT2D"></param>
        /// <param name="brainT2D"></param>
        /// <param name="words"></param>
        /// <param name="button"></param>
        /// <param name="arrowDirect"></param>
        public HintRegion(Texture2D regionT2D, Texture2D brainT2D, List<string> words, CommonButton button, Directs arrowDirect)
        {
            _regionT2D = regionT2D;
            _brainT2D = brainT2D;

            Initialize(words);

            this._targetDrawWay = DrawWay.Button;

            this._targetButton = button;

            InitialArrow(arrowDirect);
        }

        /// <summary>
        /// Greedy word wrap at WORDLENGTH pixels. An appended word carries a leading space and adds
        /// one to _fontNum for it; a word that starts a new line carries none, so _fontNum stays
        /// equal to the total characters stored. Each stored line adds the font's line height to
        /// height.
        /// </summary>
        public void Initialize(List<string> strings)
        {
            this._font = Art.GameFont;

            int height = 0;

            bool allInOneSentence = true;

            int sen_Length = 0;

            foreach (string sentence in strings)
            {
                string[] words = sentence.Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);

                float strWidth = 0;

                string combn = "";

                foreach (string word in words)
                {
                    _fontNum += word.Length;
                    // If the word would overflow, the line so far is stored and the word starts
                    // the next one.
                    if (strWidth + Art.GameFont.MeasureString(word).X > WORDLENGTH) 
                    {
                        allInOneSentence = false;
                        height+= (int)_font.MeasureString("A").Y;
                        _word.Add(combn);
                        combn = word;                        
                        strWidth = Art.GameFont.MeasureString(word).X;
                    }
                    else
                    {
                        strWidth += (int)Art.GameFont.MeasureString(word+" ").X;
                        combn = combn + " " + word;
                        _fontNum++;
                        // Width up to the latest appended word; when nothing wraps, the box width
                        // is set from this value, taken from the last sentence processed.
                        sen_Length = (int)strWidth;
                    }

                    
                }

                // Stores the last partial line of each sentence; a sentence with no words adds
                // nothing.
                if (strWidth > 0)
                {
                    strWidth = 0;
                    _word.Add(combn);
                    height += (int)_font.MeasureString("A").Y;
                }
            }

            // Example with two 25 px lines: height is 50, so the box moves down (300-160)/2 = 70
            // and becomes 180 tall, and the text and icon move down (300-180)/2 = 60.
            _regionRect.Y += (REGIONHEIGHT - (height+110)) / 2;
            _regionRect.Height = height + 130;
            _wordPos.Y += (REGIONHEIGHT - (height+130)) / 2;

            if (allInOneSentence)
            {
                // Shrinks the box from its 600 default to the text width plus 100, e.g. 320 gives
                // 420.
                _regionRect.Width = sen_Length + 100;
            }

            _brainRect.Y += (REGIONHEIGHT - (height+130)) / 2;
        }

        /// <summary>
        /// Places the arrow ARROWSPACE pixels outside the target, on the side opposite its
        /// direction, so it points at the target. Left puts it past the right edge, Right before
        /// the left edge, Down above and Up below, each centred on the other axis. The target's
        /// origin is then subtracted.
        /// </summary>
        public void InitialArrow(Directs arrowDirect)
        {
            this._arrowDirects = arrowDirect;

            this._arrowT2D = Art.HintArrow;
            
            if (_targetDrawWay == DrawWay.CommonPos || _targetDrawWay == DrawWay.AdvancePos)
            {
                if (arrowDirect == Directs.Left)
                {
                    // Example: a 64×32 texture at (100,100) with scale One gives (100+64+40,
                    // 100+16) = (204, 116).
                    _arrowOriginPos = _targetPos + new Vector2(_targetT2D.Width * _targetScale.X + ARROWSPACE, _targetT2D.Height * _targetScale.Y / 2);
                }
                else if ((arrowDirect == Directs.Right))
                {
                    _arrowOriginPos = _targetPos + new Vector2(-ARROWSPACE, _targetT2D.Height * _targetScale.Y / 2);
                }
                else if (arrowDirect == Directs.Down)
                {
                    _arrowOriginPos = _targetPos + new Vector2(_targetT2D.Width * _targetScale.X / 2, -ARROWSPACE);
                }
                else if (arrowDirect == Directs.Up)
                {
                    _arrowOriginPos = _targetPos + new Vector2(_targetT2D.Width * _targetScale.X / 2, _targetT2D.Height * _targetScale.Y + ARROWSPACE);
                }

                _arrowOriginPos -= this._targetOrig;
            }
            else if (_targetDrawWay == DrawWay.CommonRect || _targetDrawWay == DrawWay.AdvanceRect)
            {
                // The rectangle halves use integer division, e.g. a height of 45 gives 22.
                _arrowOriginPos = new Vector2(_targetRect.X, _targetRect.Y);

                if (arrowDirect == Directs.Left)
                {
                    _arrowOriginPos += new Vector2(_targetRect.Width + ARROWSPACE, _targetRect.Height / 2);
                }
                else if ((arrowDirect == Directs.Right))
                {
                    _arrowOriginPos += new Vector2(- ARROWSPACE, _targetRect.Height / 2);
                }
                else if (arrowDirect == Directs.Down)
                {
                    _arrowOriginPos += new Vector2(_targetRect.Width / 2, -ARROWSPACE);
                }
                else if (arrowDirect == Directs.Up)
                {
                    _arrowOriginPos += new Vector2(_targetRect.Width / 2, _targetRect.Height + ARROWSPACE);
                }

                _arrowOriginPos -= this._targetOrig;
            }
            else if (_targetDrawWay == DrawWay.Animation)
            {
                _arrowOriginPos = new Vector2(_targetAni.Position.X, _targetAni.Position.Y);

                // The size comes from the first frame rectangle times the animation's scale.
                float height = _targetAni.FrameRectangle[0].Height * _targetAni.Scale.Y;
                float width = _targetAni.FrameRectangle[0].Width * _targetAni.Scale.X;

                if (arrowDirect == Directs.Left)
                {
                    _arrowOriginPos += new Vector2(width + ARROWSPACE, height/2);
                }
                else if ((arrowDirect == Directs.Right))
                {
                    _arrowOriginPos += new Vector2(-ARROWSPACE, height/2);
                }
                else if (arrowDirect == Directs.Down)
                {
                    _arrowOriginPos += new Vector2(width/2, -ARROWSPACE);
                }
                else if (arrowDirect == Directs.Up)
                {
                    _arrowOriginPos += new Vector2(width / 2, height + ARROWSPACE);
                }
                _arrowOriginPos -= this._targetAni.Origin;

            }
            else if (_targetDrawWay == DrawWay.Button)
            {
                _arrowOriginPos = _targetButton.Position;

                float height = _targetButton.FrameHeight;
                float width = _targetButton.FrameWidth;

                if (arrowDirect == Directs.Left)
                {
                    _arrowOriginPos += new Vector2(width + ARROWSPACE, height / 2);
                }
                else if ((arrowDirect == Directs.Right))
                {
                    _arrowOriginPos += new Vector2(-ARROWSPACE, height / 2);
                }
                else if (arrowDirect == Directs.Down)
                {
                    _arrowOriginPos += new Vector2(width / 2, -ARROWSPACE);
                }
                else if (arrowDirect == Directs.Up)
                {
                    _arrowOriginPos += new Vector2(width / 2, height + ARROWSPACE);
                }
                _arrowOriginPos -= this._targetButton.Origin;
            }

            _arrowRot = Tool.DirectToRadian(arrowDirect);

        }

        /// <summary>
        /// Any touch in the Released state starts the fade-out and reports the input as handled;
        /// while that fade-out is pending, later calls return false. If the fade-in is still
        /// running, Update finishes it first and the fade-out begins afterwards.
        /// </summary>
        public bool Input(InputState input)
        {
            TouchCollection touches = input.VirtualTouchCollection;

            for (int i = 0; i < touches.Count; i++)
            {
                TouchLocation touch = touches[i];
                Point p = new Point((int)touch.Position.X, (int)touches[i].Position.Y);
                if (touches[i].State == TouchLocationState.Released && !this._transitionOff)
                {
                    _transitionOff = true;
                    return true;
                }
            }

            return false;
        }

        public void Update(GameTime gameTime)
        {
            if (this._targetDrawWay != DrawWay.None)
            {
                if (this._arrowDirects == Directs.Right || this._arrowDirects == Directs.Left)
                {
                    // The offset grows linearly with _arrowTimer from 0 to _arrowMoveDist, always
                    // along +X or +Y. The position is computed before the timer advances, so it
                    // trails by one frame.
                    this._arrowPos = new Vector2(this._arrowOriginPos.X + this._arrowTimer / this._arrowMoveTime * this._arrowMoveDist, this._arrowOriginPos.Y);
                }

                if (this._arrowDirects == Directs.Up || this._arrowDirects == Directs.Down)
                {
                    this._arrowPos = new Vector2(this._arrowOriginPos.X , this._arrowOriginPos.Y + this._arrowTimer / this._arrowMoveTime * this._arrowMoveDist);
                }

                this._arrowTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                // Reset to 0 rather than wrapped, so a long frame drops the overshoot.
                if (this._arrowTimer >= this._arrowMoveTime)
                {
                    this._arrowTimer = 0;
                }
            }

            // _fontTime is never reset, so once it passes FontFrameTime each call reveals one
            // character until all _fontNum are shown.
            if (_fontTime >= FontFrameTime && _fontIndex < _fontNum)
            {
                _fontIndex++;
            }
            else
            {
                _fontTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Fade-in has priority, so a fade-out requested by Input waits until the fade-in
            // completes.
            if (_transitionOn)
            {
                _time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                // Alpha ramps linearly, e.g. 250 ms into a 500 ms fade gives 0.5.
                _transitionAlpha = _time / _transitionTime;

                if (_time >= _transitionTime)
                {
                    _transitionOn = false;

                    _time = 0;

                    _transitionAlpha = 1;
                }
            }
            else if (_transitionOff)
            {
                _time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                _transitionAlpha = 1 - _time / _transitionTime;

                if (_time >= _transitionTime)
                {
                    _transitionOff = false;

                    _isRegionDead = true;

                    _transitionAlpha = 0;

                    _time = 0;

                    // A hint with a target stays alive after its box fades and keeps its arrow on
                    // screen until IsDead is set elsewhere.
                    if (this._targetDrawWay == DrawWay.None || this._isTouchDead)
                    {
                        this._isDead = true;
                    }
                }
            }

            // Cycles from 0 to just over _blinkTime, then restarts.
            if (_blinkTimer > _blinkTime)
            {
                _blinkTimer = 0f;
            }
            else
            {
                _blinkTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
        }

        public void Draw(spriteBatchInterface spriteBatch)
        {
            if (_isDead)
                return;

            // A 20% black overlay across the 800×480 screen, then the target drawn again so it
            // stands out above it.
            if (_isBlackScreen)
            {
                spriteBatch.Draw(Art.Blank, new Rectangle(0, 0, 800, 480), Color.Black * 0.2f);
                if (_targetDrawWay == DrawWay.CommonPos)
                {
                    spriteBatch.Draw(_targetT2D, _targetPos, Color.White);
                }
                else if (_targetDrawWay == DrawWay.AdvancePos)
                {
                    spriteBatch.Draw(_targetT2D, _targetPos, null, Color.White, 0f, _targetOrig, _targetScale, SpriteEffects.None, 0f);
                }
                else if (_targetDrawWay == DrawWay.CommonRect)
                {
                    spriteBatch.Draw(_targetT2D, _targetRect, Color.White);
                }
                else if (_targetDrawWay == DrawWay.AdvanceRect)
                {
                    spriteBatch.Draw(_targetT2D, _targetRect, null, Color.White, 0f, _targetOrig, SpriteEffects.None, 0f);
                }
                else if (_targetDrawWay == DrawWay.Animation)
                {
                    _targetAni.Draw(spriteBatch);
                }
                else if (_targetDrawWay == DrawWay.Button)
                {
                    _targetButton.Draw(spriteBatch);
                }
            }

            if (this._targetDrawWay != DrawWay.None)
            {
                // The factor t runs from 1 to 0.5 over the first half of the cycle and from 0.5 to
                // 1 over the second. The multiplier is (255,255,255,255) − (255,64,64,255)·t on
                // the 0–255 scale. At t = 1 it is about (0, 0.75, 0.75, 0), so the arrow is
                // invisible, and at t = 0.5 it is about (0.5, 0.87, 0.87, 0.5). The arrow fades in
                // and out once per cycle, with no jump at the branch switch.
                if (_blinkTimer > _blinkTime / 2)
                {
                    Color arrow_color = new Color(255, 255, 255, 255).Multiply(Vector4.One * 255 - new Vector4(255, 64, 64, 255) * _blinkTimer / _blinkTime);
                    spriteBatch.Draw(_arrowT2D, _arrowPos, null, arrow_color, _arrowRot, _arrowT2D.Central(), 1f, SpriteEffects.None, 0f);
                }
                else
                {
                    Color arrow_color = new Color(255, 255, 255, 255).Multiply(Vector4.One * 255 - new Vector4(255, 64, 64, 255) * (1 - _blinkTimer / _blinkTime));
                    spriteBatch.Draw(_arrowT2D, _arrowPos, null, arrow_color, _arrowRot, _arrowT2D.Central(), 1f, SpriteEffects.None, 0f);
                } 
            }

            // Once the fade-out has ended, only the dimmed target and the arrow remain.
            if (_isRegionDead)
            {
                return;
            }

            Color color = Color.White * _transitionAlpha;

            spriteBatch.Draw(_regionT2D, _regionRect, color);

            // index is the running character count of whole lines. Lines entirely within
            // _fontIndex are drawn in full; the first line not yet passed is drawn up to
            // _fontIndex minus the characters before it. E.g. lines of 8 and 7 characters with
            // _fontIndex 10 draw the first line and 2 characters of the second.
            int index = 0;

            string currentStr = null;

            Vector2 pos = this._wordPos;
            foreach (string word in _word)
            {
                index += word.Length;

                // The strict comparison sends a fully revealed last line through the partial
                // branch, where the Substring covers the whole line.
                if (this._fontIndex > index)
                {
                    spriteBatch.DrawString(_font, word, pos, color, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);

                    pos.Y += LineHeight;
                }
                else
                {
                    currentStr = word;
                    index -= word.Length;
                    break;
                }

            }

            if (currentStr != null)
            {
                spriteBatch.DrawString(_font, currentStr.Substring(0, this._fontIndex - index), pos, color, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            }

            // The icon is drawn last, over the box.
            spriteBatch.Draw(_brainT2D, _brainRect, color);
        }


    }
}
