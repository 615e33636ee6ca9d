/*
 * Drives screen transitions as effects that each advance a completion ratio from 0 to 1 over their
 * own time span and hand out the change since the previous frame. Each effect's Update saves the
 * old ratio, then adds elapsed milliseconds divided by its span. The Tran methods move positions,
 * rectangles, the camera or colours by only that frame's share. A caller therefore feeds each
 * frame's output back in as the next input, and the shares add up to the full effect.
 * TransitionContainer keeps a millisecond timer, updates each effect inside its begin to end
 * window, snaps finished effects to 1, and reports completion once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
namespace Zalvavo
{
    //深的會給淺的蓋過去
    public class TransitionEffect
    {
        //透明度 結束時間 

        protected Color _color;
        /// <summary>
        /// Full offset of the transition; the moves made across all frames add up to this vector.
        /// </summary>
        protected Vector2 _transitionPosition;
        /// <summary>
        /// Completion before and after the latest Update, both within 0 to 1; their difference is
        /// the frame's share that every transform applies.
        /// </summary>
        protected float _lastexecuteRation, _executeRatio;
        /// <summary>
        /// Window on the container timer, in milliseconds; its length sets how fast the ratio
        /// rises.
        /// </summary>
        protected float _beginTime, _endTime;
        public Vector2 TransitionPosition { get { return _transitionPosition; } set { _transitionPosition = value; } }
        public bool End { get { return _end; } set { _end = value; } }
        public float LastExecuteRation { get { return _lastexecuteRation; } set { _lastexecuteRation = value; } }
        public float ExecuteRation { get { return _executeRatio; } set { _executeRatio = value; } }
        public float BeginTime { get { return _beginTime; } set { _beginTime = value; } }
        public float EndTime { get { return _endTime; } set { _endTime = value; } }
        protected bool _end;
        /// <summary>
        /// 255, the full alpha of white, used as the total amount a fade-off removes from each
        /// channel.
        /// </summary>
        protected float _maskColorRatio = (float)Color.White.A;
        public TransitionEffect(float beginTime, float endTime) 
        {
            _beginTime = beginTime;
            _endTime = endTime;
            _end = false;
        }
        public virtual void Update(GameTime gameTime)
        {
            _lastexecuteRation = _executeRatio;
            // A 500 ms span with a 16 ms frame adds 0.032 per frame. The clamp keeps the ratio
            // from passing 1, which shortens the last share.
            _executeRatio += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / (_endTime - _beginTime));
            if (_executeRatio >= 1f)
                _executeRatio = 1f;
        }
        public virtual void Draw(spriteBatchInterface spriteBatch)
        {
          
        }
        //給客戶端直接修改顏色用
        public void SetTranColor(Color color) {
            // Target amounts that TranOnColor adds over the whole transition.
            _color = color;
        }
        public virtual void TranEnd()
        {
        }
        /// <summary>
        /// The base transforms return their input unchanged, so an effect overrides only the ones
        /// it moves.
        /// </summary>
        public virtual Vector2 TranPos(Vector2 position)
        {
            return position;
        }
        public virtual Camera TranCam(Camera camera)
        {
            return camera;
        }
        public virtual Rectangle TranRect(Rectangle rect)
        {
            return rect;
        }
        //有幾個方法可以隨你慢慢用
        public Color TranOnColor(Color color)
        {
            Color c = color;
            int A = (int)Math.Round(color.A + (_color.A * (_executeRatio - _lastexecuteRation)));
            int B = (int)Math.Round(color.B + (_color.B * (_executeRatio - _lastexecuteRation)));
            int G = (int)Math.Round(color.G + (_color.G * (_executeRatio - _lastexecuteRation)));
            int R = (int)Math.Round(color.R + (_color.R * (_executeRatio - _lastexecuteRation)));
            c.A = (byte)((A > (int)Color.White.A) ? (int)Color.White.A : A);
            c.B = (byte)((B > (int)Color.White.B) ? (int)Color.White.B : B);
            c.G = (byte)((G > (int)Color.White.G) ? (int)Color.White.G : G);
            c.R = (byte)((R > (int)Color.White.R) ? (int)Color.White.R : R);
            return c;
        }
        /// <summary>
        /// Removes the frame's share of 255 from every channel, alpha included, dropping fractions
        /// and flooring at 0. Over the whole transition the shares total 255, which is enough to
        /// take any channel to zero.
        /// </summary>
        public Color TranOffColor(Color color)
        {
            Color c = new Color();
            int A = (int)((float)color.A - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            int B = (int)((float)color.B - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            int G = (int)((float)color.G - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            int R = (int)((float)color.R - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            c.A = (byte)((A < (int)Color.Transparent.A) ? (int)Color.Transparent.A : A);
            c.B = (byte)((B < (int)Color.Transparent.B) ? (int)Color.Transparent.B : B);
            c.G = (byte)((G < (int)Color.Transparent.G) ? (int)Color.Transparent.G : G);
            c.R = (byte)((R < (int)Color.Transparent.R) ? (int)Color.Transparent.R : R);
            return c;
        }
        /// <summary>
        /// The same fade for a Vector4 holding channels in 0 to 255, with W as alpha; X, Y and Z
        /// are floored at transparent's blue, green and red, all of which are 0.
        /// </summary>
        public Vector4 TranOffColor(Vector4 vec)
        {
            Vector4 v = vec;
            int W = (int)((float)vec.W - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            int X = (int)((float)vec.X - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            int Y = (int)((float)vec.Y - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            int Z = (int)((float)vec.Z - _maskColorRatio * (_executeRatio - _lastexecuteRation));
            v.W = (byte)((W < (int)Color.Transparent.A) ? (int)Color.Transparent.A : W);
            v.X = (byte)((X < (int)Color.Transparent.B) ? (int)Color.Transparent.B : X);
            v.Y = (byte)((Y < (int)Color.Transparent.G) ? (int)Color.Transparent.G : Y);
            v.Z = (byte)((Z < (int)Color.Transparent.R) ? (int)Color.Transparent.R : Z);
            return v;
        }
        /// <summary>
        /// Brightens toward white at 510 per full ratio. While no colour channel has reached 255,
        /// only X, Y and Z rise, each capped at 255. Once any of them reaches 255, only W, the
        /// alpha, rises, so the colour whitens first and turns opaque afterwards.
        /// </summary>
        public Vector4 TranOnWhiteColor(Vector4 vec) 
        {
            Vector4 v = vec;
            int W = (int)Math.Round((float)vec.W + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            int X = (int)Math.Round((float)vec.X + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            int Y = (int)Math.Round((float)vec.Y + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            int Z = (int)Math.Round((float)vec.Z + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            if (vec.Z >= (float)Color.White.R || vec.X >= (float)Color.White.B || vec.Y >= (float)Color.White.G)
            {
                v.W = (byte)((W > (int)Color.White.A) ? (int)Color.White.A : W);
            }
            else
            {
                v.Z = (byte)((Z > (int)Color.White.R) ? (int)Color.White.R : Z);
                v.X = (byte)((X > (int)Color.White.B) ? (int)Color.White.B : X);
                v.Y = (byte)((Y > (int)Color.White.G) ? (int)Color.White.G : Y);
            }
            return v;
        }
        /// <summary>
        /// Colour version of the same two-phase rule. With a share of 0.032, each step adds
        /// round(16.32) = 16.
        /// </summary>
        public Color TranOnWhiteColor(Color color) 
        {
            Color c = color;
            int A = (int)Math.Round((float)color.A + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            int B = (int)Math.Round((float)color.B + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            int G = (int)Math.Round((float)color.G + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            int R = (int)Math.Round((float)color.R + 2f * (float)Color.White.A * (_executeRatio - _lastexecuteRation));
            if (c.B >= (int)Color.White.B || c.G >= (int)Color.White.G || c.R >= (int)Color.White.R)
            {
                c.A = (byte)((A > (int)Color.White.A) ? (int)Color.White.A : A);
            }
            else
            {
                c.B = (byte)((B > (int)Color.White.B) ? (int)Color.White.B : B);
                c.G = (byte)((G > (int)Color.White.G) ? (int)Color.White.G : G);
                c.R = (byte)((R > (int)Color.White.R) ? (int)Color.White.R : R);
            }
            return c;
        }
    }
    //下拉轉場特效
    public class DropDownTransition : TransitionEffect
    {
         protected Color _maskColor;
        //上浮距離
         public DropDownTransition(Vector2 transitionPosition, float beginTime, float endTime    )
            :base(beginTime,endTime)
         { 
             _transitionPosition = transitionPosition;
             _maskColor = Color.White;
         }
        /// <summary>
        /// Moves the position by the frame's share of the full offset: an offset of (0, 300) with a
        /// share of 0.032 moves it 9.6 down.
        /// </summary>
        public override Vector2 TranPos(Vector2 position)
        {
            return position + _transitionPosition * (_executeRatio - _lastexecuteRation);
        }
        public override Rectangle TranRect(Rectangle rect)
        {
            Rectangle r = rect;
            r.X = rect.X + (int)Math.Round(_transitionPosition.X * (_executeRatio - _lastexecuteRation));
            r.Y = rect.Y + (int)Math.Round(_transitionPosition.Y * (_executeRatio - _lastexecuteRation));
            return r;
        }
        public override Camera TranCam(Camera camera)
        {
            // The offset is treated as screen units and divided by zoom to get world units.
            // Subtracting it from the camera position makes the scene appear to move by the
            // offset. The returned camera carries the change.
            Vector2 vec = _transitionPosition * (_executeRatio - _lastexecuteRation);
            vec /= camera.Zoom;
            camera.Position -= vec;
            return camera;
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
    /// <summary>
    /// Grows a rectangle on every side by the frame's share of _transitionInflate.
    /// </summary>
    public class SmallExpandTransition : TransitionEffect
    {
        protected Vector2 _transitionInflate;
        public SmallExpandTransition(Vector2 transitionInflate, float beginTime, float endTime)
            :base(beginTime,endTime)
        {
            _transitionInflate = transitionInflate;
        }
        public override Rectangle TranRect(Rectangle rect)
        {
            Rectangle r = rect;
            // Each share is the difference of two rounded running totals, so rounding never builds
            // up. For X = 10, going from ratio 0.032 to 0.064 gives round(0.64) - round(0.32) = 1
            // - 0 = 1, and all frames together add round(10) - round(0) = 10.
            r.Inflate((int)Math.Round(_transitionInflate.X * _executeRatio) - (int)Math.Round(_transitionInflate.X * _lastexecuteRation), (int)Math.Round(_transitionInflate.Y * _executeRatio) - (int)Math.Round(_transitionInflate.Y * _lastexecuteRation));
            return r;
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
    /// <summary>
    /// Runs a set of effects on one shared timer and signals when they have all finished.
    /// </summary>
    public class TransitionContainer
    {
        private bool _start;
        /// <summary>
        /// Latest EndTime among the added effects; it only ever grows through AddTranstionEffect.
        /// </summary>
        private float _totalTime;
        private float _timer;
        private int _index;
        public float TotalTime { get { return _totalTime; } set { _totalTime = value; } }
        private List<TransitionEffect> _transtionEffects = new List<TransitionEffect>();
        private List<float> _timeSpanRatio = new List<float>();
        /// <summary> 
        /// 轉場特效容器,用來集合轉場效果、巡更更新時間
        /// </summary>
        public TransitionContainer()
        {
         
        }
        /// <summary>
        /// Replacing the list through this setter does not recompute TotalTime.
        /// </summary>
        public List<TransitionEffect> TranstionEffects { get { return _transtionEffects; } set { _transtionEffects = value; } }
        public void AddTranstionEffect(TransitionEffect effect)
        {
            _transtionEffects.Add(effect);
            _totalTime = Math.Max(_totalTime, effect.EndTime);
        }
        public void Start() {
           _start = true;
        }
        /// <summary>
        /// Rewinds the timer and every effect's ratios but leaves the started flag alone, so Start
        /// is still needed after the container has finished.
        /// </summary>
        public void Reset() {
            _timer = 0f;
            foreach (TransitionEffect effect in _transtionEffects) { effect.ExecuteRation = effect.LastExecuteRation = 0f; }
        }
        /// <summary>
        /// Call once per frame. It returns true only on the frame when the timer reaches TotalTime
        /// + 50 ms; after that it stops and returns false until Start is called again.
        /// </summary>
        public bool TranstionUpdate(GameTime gameTime)
        {
            if (_start)
            {
                //當更新時間大於總轉場時間(額外time是為完美結束定時)
                if (_timer >= _totalTime +50)
                {
                    _start = false;
                    return true; 
                }
          
                foreach (TransitionEffect effect in _transtionEffects)
                {
                    //當更新時間大於轉場效果起始時間與結束時間區間
                    if (_timer >= effect.BeginTime && _timer <= effect.EndTime)
                    {
                        effect.Update(gameTime); // 轉場效果延續
                    }
                    else if (_timer > effect.EndTime)//當效果的結束時間小於更新時間巡更結束
                    {
                        // An effect whose window closed before its ratio reached 1 gets one final
                        // share from its last ratio up to 1, so the summed moves still reach the
                        // full amount. From then on both ratios stay at 1 and the share is 0.
                        if (effect.ExecuteRation < 1f)
                        {
                            effect.LastExecuteRation = effect.ExecuteRation;
                            effect.ExecuteRation = 1f;
                        }
                        else
                        {
                            effect.ExecuteRation = effect.LastExecuteRation = 1f;
                        }
                    }
                }
                // The timer counts milliseconds, the same unit as BeginTime and EndTime.
                _timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            return false;
        }
    }
}
