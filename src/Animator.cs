/*
 * Plays a queue of Clip copies: the head of _clips is the clip shown, and while a cross-fade runs
 * it fades out as _crossFadeClip plays beneath it. PlayQueue and CrossFade copy the given clip and
 * accept it only if its Weight is at least that of the clip it would displace. Update advances the
 * head and any fading clip, promotes the fading clip when the fade or the head finishes, and drops
 * finished heads while other clips wait. Reading CurrentClip on an empty queue enqueues a copy of
 * the default clip, so Initialize must set one first.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public class Animator
    {
        private List<Clip> _clips;
        private bool _isPlaying;
        private bool _isCrossFade;
        /// <summary>
        /// Fade length in milliseconds; RemoveCrossFadeClip restores it to 40.
        /// </summary>
        private float _fadeTime = 40;
        private Clip _crossFadeClip;
        /// <summary>
        /// Milliseconds elapsed in the current fade; the head clip's opacity factor is 1 - _timer /
        /// _fadeTime.
        /// </summary>
        private float _timer;
        //Draw用
        private Clip _defaultClip;
        private Vector2 _position;
        private float _rotation;

        public Color MaskColor
        {
            // Reading this may enqueue a copy of the default clip, as CurrentClip does.
            get { return CurrentClip.MaskColor; }
            set
            {
                // Only queued clips change; the cross-fade clip keeps its own mask colour.
                foreach (Clip clip in _clips)
                {
                    clip.MaskColor = value;
                }
            }
        }
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }
        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        public List<Clip> Clips
        {
            get { return _clips; }
            set { _clips = value; }
        }
        public Clip DefaultClip
        {
            get { return _defaultClip; }
            set { _defaultClip = value; }
        }
        public bool IsPlaying
        {
            get { return _isPlaying; }
            set { _isPlaying = value; }
        }
        public bool IsCrossFade
        {
            get { return _isCrossFade; }
            set { _isCrossFade = value; }
        }
        public Clip CurrentClip
        {
            get {
                // Refilling from a copy of _defaultClip means every read returns a clip, so
                // _defaultClip must be set before the first read.
                if (_clips.Count == 0) Enqueue(new Clip(this._defaultClip));
                return _clips[0];
            }
        }
        public Clip CrossFadeClip
        {
            get { return _crossFadeClip; }
            set { _crossFadeClip = value; }
        }

        public Animator()
        {
            _clips = new List<Clip>();
            _isPlaying = false;
            _isCrossFade = false;
            _position = Vector2.Zero;
        }
        public void Initialize(Clip defaultClip, Vector2 position, float rotation)
        {
            this._defaultClip = defaultClip;
            this._position = position;
            this._rotation = rotation;
        }
        public void AddClip(Clip sampleClip)
        {
            // Copying gives each queued entry its own frame index and end state, so one sample
            // clip can be queued many times.
            Clip clip = new Clip(sampleClip);
            Enqueue(clip);
        }
        public void RemoveClip(int index)
        {
            _clips.RemoveAt(index);
        }
        public void PlayQueue(Clip sampleClip, QueueMode mode, PlayMode playmode)
        {
            // The copy starts at its BeginFrame whatever the sample's progress.
            Clip clip = new Clip(sampleClip);
            switch (mode)
            {
                case QueueMode.PlayNow:
                    if (this._isCrossFade)
                    {
                        // While fading, the new clip must equal or outweigh both the fading-in
                        // clip and the head; ties pass, so weight 2 replaces weight 2 but weight 1
                        // is ignored.
                        if (JudgeWeight(clip, _crossFadeClip) && JudgeWeight(clip, CurrentClip))
                        {
                            // RunPlayMode runs before the insert: with StopOne the old head is
                            // removed and the new clip takes its place, and with StopAll the new
                            // clip ends up alone.
                            RunPlayMode(playmode);
                            InsertToHead(clip);
                        }
                    }
                    else
                    {
                        if (JudgeWeight(clip, CurrentClip))
                        {
                            RunPlayMode(playmode);
                            InsertToHead(clip);
                        }
                    }
                    break;
                case QueueMode.CompleteOthers:
                    // No weight check happens here; the clip is appended and waits until the clips
                    // ahead of it finish. AddClip copies it a second time.
                    RunPlayMode(playmode);
                    AddClip(clip);
                    break;
            }
        }
        public void CrossFade(Clip sampleClip, float time)
        {
            Clip clip = new Clip(sampleClip);
            // An ongoing fade keeps its timer, so an equal or heavier replacement continues from
            // the current progress using the new length.
            if (this._isCrossFade)
            {
                if (JudgeWeight(clip, _crossFadeClip))
                {
                    this._crossFadeClip = clip;
                    this._fadeTime = time;
                }
            }
            else
            {
                // A new fade starts with the head fully opaque; the incoming clip is not weighed
                // against the head.
                this._timer = 0;
                this._crossFadeClip = clip;
                this._fadeTime = time;
                this._isCrossFade = true;
            }
        }
        public void Stop() { this._isPlaying = false; }
        public void Play() { this._isPlaying = true; }

        public void Dequeue()
        {
            // RemoveAt(0) throws ArgumentOutOfRangeException on an empty queue.
            _clips.RemoveAt(0);
        }
        private void Enqueue(Clip clip)
        {
            _clips.Add(clip);
        }
        private void InsertToHead(Clip clip)
        {
            _clips.Insert(0, clip);
        }
        private void InsertToSecond(Clip clip)
        {
            _clips.Insert(1, clip);
        }
        private void RunPlayMode(PlayMode playmode)
        {
            //playmodeによって、analysisクリップ外の挙動
            switch (playmode)
            {
                case PlayMode.StopAll:
                    // StopAll also cancels any fade and empties the queue, so the next clip added
                    // becomes the only one.
                    RemoveCrossFadeClip();
                    _clips.Clear();
                    break;
                case PlayMode.StopOne:
                    // Dequeue on an empty queue would throw, so it only runs when a clip is queued.
                    if (_clips.Count > 0) Dequeue();
                    RemoveCrossFadeClip();
                    break;
            }
        }
        private bool JudgeWeight(Clip clip1, Clip clip2)
        {
            // A tie counts as a win for the new clip.
            if (clip1.Weight >= clip2.Weight)
            {
                return true;
            }
            return false;
        }
        private void RemoveCrossFadeClip()
        {
            _crossFadeClip = null;
            _fadeTime = 40;
            _isCrossFade = false;
            _timer = 0;
        }
        private void CrossFadeClipUpdate(GameTime gameTime)
        {
            if (_isCrossFade)
            {
                // The head fades linearly: with _fadeTime 40 and _timer 10 it is drawn with White
                // scaled by 0.75. The incoming clip is drawn under it at its own mask colour.
                CurrentClip.MaskColor = Color.White * (1 - _timer / _fadeTime);
                _crossFadeClip.Update(gameTime);
                // The swap happens on the update after _timer reaches _fadeTime, because _timer
                // grows after this check. The finished head is dropped, and the faded-in clip
                // becomes the head at full colour.
                if (_timer >= _fadeTime)
                {
                    _crossFadeClip.MaskColor = Color.White;
                    Dequeue();
                    InsertToHead(_crossFadeClip);
                    RemoveCrossFadeClip();
                }
                _timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
        }

        public void Update(GameTime gameTime)
        {
            if (_isPlaying)
            {
                // The head updates before the fade step, and the End check below reads whichever
                // clip is the head after that step.
                CurrentClip.Update(gameTime);
                //クロスフェードするならする
                CrossFadeClipUpdate(gameTime);
                //キューの先頭がおわったら消す
                if(CurrentClip.End)
                {
                    // A lone finished clip stays at the head, holding its last frame, unless a
                    // fade is running. In that case it is dropped and the fading clip is promoted
                    // at once, which ends the fade early.
                    if (_clips.Count > 1 || _isCrossFade) { Dequeue(); }
                    if (_isCrossFade) { _crossFadeClip.MaskColor = Color.White; InsertToHead(_crossFadeClip); RemoveCrossFadeClip();  }
                }
            }
        }
        public void Draw(spriteBatchInterface spriteBatch)
        {
            // The fading-in clip is drawn first, so the fading head appears on top of it.
            if (_isCrossFade)
            {
                CrossFadeClip.Position = _position;
                CrossFadeClip.Rotation = _rotation;
                CrossFadeClip.Draw(spriteBatch);
            }
            // Position and rotation are written into the clip on every draw, overwriting whatever
            // the clip held.
            CurrentClip.Position = _position;
            CurrentClip.Rotation = _rotation;
            CurrentClip.Draw(spriteBatch);
        }
        public void MirrorDraw(spriteBatchInterface spriteBatch)
        {
            if (_isCrossFade)
            {
                CrossFadeClip.Position = _position;
                CrossFadeClip.Rotation = _rotation;
                CrossFadeClip.MirrorDraw(spriteBatch);
            }
            CurrentClip.Position = _position;
            CurrentClip.Rotation = _rotation;
            CurrentClip.MirrorDraw(spriteBatch);
        }
    }
}
