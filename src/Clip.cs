/*
 * Describes one animation as a frame range inside a sprite sheet, and wraps an AnimationObject
 * that does the timing and drawing. The AnimationObject steps through the whole sheet. After each
 * step, Update checks whether the index left the range from _beginFrame to _endFrame, or whether
 * the inner animation ended. It then either stops at the range edge or restarts the range,
 * depending on WrapModel. Weight is not used here; Animator compares it to decide which clip may
 * replace another.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public class Clip
    {
        private string _name;
        /// <summary>
        /// Inclusive last frame of the range in forward play; -1 until a constructor sets it.
        /// </summary>
        private int _endFrame = -1;
        private WrapModel _wrapModel;
        private AnimationObject _animation;
        private int _beginFrame;
        private bool _end;
        private int _weight;

        public string Name
        {
            get { return this._name; }
            set { _name = value; }
        }
        public Vector2 Position
        {
            get { return _animation.Position; }
            set { _animation.Position = value; }
        }
        public float Rotation
        {
            get { return _animation.Rotation; }
            set { _animation.Rotation = value; }
        }
        public Vector2 Scale
        {
            get { return _animation.Scale; }
            set { _animation.Scale = value; }
        }
        public Vector2 Origin
        {
            get { return _animation.Origin; }
            set { _animation.Origin = value; }
        }
        public Texture2D Texture
        {
            get
            {
                if (_animation.Texture == null) { throw new Exception("Texture has no content!!"); }
                return _animation.Texture;
            }
            set { _animation.Texture = value; }
        }
        public Color MaskColor
        {
            get { return _animation.MaskColor; }
            set { _animation.MaskColor = value; }
        }
        public List<Rectangle> FrameRectangle
        {
            get { return _animation.FrameRectangle; }
        }
        public int FrameIndex
        {
            get { return _animation.FrameIndex; }
            set { _animation.FrameIndex = value; }
        }
        public bool IsReverse
        {
            get { return _animation.IsReverse; }
            set { _animation.IsReverse = value; }
        }
        public int BeginFrame
        {
            get { return _beginFrame; }
            set { _beginFrame = value; }
        }
        public int EndFrame
        {
            get { return _endFrame; }
            set { _endFrame = value; }
        }
        public bool End
        {
            get { return _end; }
        }
        public bool IsLoop
        {
            get { return _wrapModel == WrapModel.Loop; }
            // Assigning false leaves the wrap mode as it is.
            set { if (value) { _wrapModel = WrapModel.Loop; } }
        }
        public float FrameTime
        {
            get { return _animation.FrameTime; }
            set { _animation.FrameTime = value; }
        }
        public double Time
        {
            get { return _animation.Time; }
        }
        public WrapModel WrapModel
        {
            get { return _wrapModel; }
            set { _wrapModel = value; }
        }
        public int Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        public Clip()
        {
            _animation = new AnimationObject();
        }
        /// <summary>
        /// クリップのインスタンス化
        /// </summary>
        /// <param name="name">クリップの名前</param>
        /// <param name="texture">アニメーション用のシート</param>
        /// <param name="width">1フレームの横の長さ</param>
        /// <param name="height">1フレームの縦の長さ</param>
        /// <param name="scale">スケール</param>
        /// <param name="frametime">フレーム更新時間</param>
        /// <param name="beginFrame">最初のフレームがある場所</param>
        /// <param name="endFrame">最後のフレームがある場所</param>
        /// <param name="wrapModel">終了後の挙動</param>
        /// <param name="weight">優先度</param>
        public Clip(string name, Texture2D texture, int width, int height, Vector2 scale, float frametime, int beginFrame, int endFrame, WrapModel wrapModel, int weight)
        {
            // The sheet is cut into cells of the given pixel size, and play starts at beginFrame;
            // the origin is the truncated centre of one cell, so a 48x33 cell gives (24, 16).
            _animation = new AnimationObject();
            _animation.Texture = texture;
            _animation.SetRectangleWithLength(width, height);
            _animation.Scale = scale;
            _animation.Origin = new Vector2(width / 2, height / 2);
            _animation.FrameTime = frametime;
            _animation.FrameIndex = beginFrame;
            _name = name;
            _beginFrame = beginFrame;
            _endFrame = endFrame;
            _wrapModel = wrapModel;
            _weight = weight;
        }
        public Clip(string name, Texture2D texture, int widthNumber, int heightNumber, Vector2 scale, float frametime, int beginFrame, int endFrame, WrapModel wrapModel)
        {
            _animation = new AnimationObject();
            _animation.Texture = texture;
            // Here the sheet is split by grid counts instead, and the weight is 0, so any clip
            // with a non-negative weight can displace it.
            _animation.SetRectangle(widthNumber, heightNumber);
            _animation.Scale = scale;
            _animation.Origin = new Vector2(_animation.FrameRectangle[0].Width / 2, _animation.FrameRectangle[0].Height / 2);
            _animation.FrameTime = frametime;
            _animation.FrameIndex = beginFrame;
            _name = name;
            _beginFrame = beginFrame;
            _endFrame = endFrame;
            _wrapModel = wrapModel;
            _weight = 0;
        }
        public Clip(Clip clip)
        {
            // Position, rotation, mask colour and the reverse flag are not carried over; the copy
            // starts at BeginFrame with the AnimationObject's default white mask and its own
            // timing state.
            _animation = new AnimationObject();
            _name = clip.Name;
            _animation.Texture = clip.Texture;
            // Frames are rebuilt from the shared texture using the source's first cell size rather
            // than copied from its list.
            _animation.SetRectangleWithLength(clip.FrameRectangle[0].Width, clip.FrameRectangle[0].Height);
            _animation.Scale = clip.Scale;
            _animation.Origin = clip.Origin;
            _animation.FrameTime = clip.FrameTime;
            _animation.FrameIndex = clip.BeginFrame;
            _beginFrame = clip.BeginFrame;
            _endFrame = clip.EndFrame;
            _wrapModel = clip._wrapModel;
            _weight = clip.Weight;
        }
        public void EndClip()
        {
            // Jumps straight to the last frame of the range and marks the clip ended; Animator
            // drops it on its next Update if other clips wait or a fade runs.
            _end = true;
            _animation.FrameIndex = _endFrame;
        }
        public void Pause()
        {
            _animation.Pause();
        }
        public void Reset()
        {
            // The inner Reset pauses the animation, so Start must follow; the index is then moved
            // into the range, and reverse play starts at _endFrame - 1.
            _animation.Reset();
            if (!_animation.IsReverse) { _animation.FrameIndex = _beginFrame; }
            else { _animation.FrameIndex = _endFrame-1; }
            _end = false;
        }
        public void Start()
        {
            _animation.Start();
            // An ended clip restarts at _beginFrame, even in reverse play.
            if (_end)
            {
                _animation.FrameIndex = _beginFrame;
                _end = false;
            }
        }
        public void Update(GameTime gameTime)
        {
            // The inner animation steps first. With begin 2 and end 5 in forward play, frames 2 to
            // 5 show and the step to 6 is caught below. The inner End flag covers reaching the end
            // of the whole sheet.
            _animation.Update(gameTime);
            //endFrame以降はどうこう
            if ((!_animation.IsReverse && _animation.FrameIndex > _endFrame) || (_animation.IsReverse && _animation.FrameIndex < _beginFrame) || _animation.End)
            {
                switch (_wrapModel)
                {
                    case WrapModel.Default:
                        _end = true;
                        // Default holds the range edge by putting the index back after every step,
                        // so frame 5 stays on screen in the example while the inner animation
                        // keeps running.
                        _animation.FrameIndex = _animation.IsReverse ? _beginFrame : _endFrame;
                        break;
                    case WrapModel.Loop:
                        // Start clears End only when End was set, so the index is forced back to
                        // the start of the range for the play direction after it.
                        Start();
                        _animation.FrameIndex = _animation.IsReverse ? _endFrame - 1 : _beginFrame;
                        break;
                }
            }
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            _animation.Draw(spriteBatch);
        }
        public void MirrorDraw(spriteBatchInterface spriteBatch)
        {
            _animation.MirrorDraw(spriteBatch);
        }
    }
}
