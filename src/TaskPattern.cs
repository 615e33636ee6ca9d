/*
 * Draws one task group as a row of level markers: one base animation per level, placed at
 * DrawPos[i] offset by Position. A lock is drawn over levels not yet reached, and an award over
 * reached levels the player has collected. NowlevelNumber is the count of reached levels, and the
 * last reached level flashes between its two frames while SelectedIndex is not -1. The caller must
 * fill DrawPos with at least LevelNumber entries before Draw. HitBounds turns a rectangle relative
 * to the pattern into screen coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;
using Zalvavo.GamePlayer;

namespace Zalvavo
{
    public class TaskPattern
    {
        #region ==========Field==========

        Texture2D _pattern;

        /// <summary>
        /// Fixed at 104 slots, so a levelNumber above 104 throws in the constructor.
        /// </summary>
        AnimationObject[] _base = new AnimationObject[104];

        AnimationObject _lock;

        AnimationObject _award;

        AnimationObject _chooseBase;

        List<Rectangle> _hitRegions = new List<Rectangle>();


        Vector2 _position;

        List<Vector2> _drawPos = new List<Vector2>();

        public Color MaskColor
        {
            get { return _maskColor; }
            set { _maskColor = value; }
        }
        public List<Rectangle> HitRegions
        {
            get { return _hitRegions; }
            set { _hitRegions = value; }
        }

        public List<Vector2> DrawPos
        {
            get { return _drawPos; }
            set { _drawPos = value; }
        }
        Color _maskColor;

        int _timer;

        int _width;

        int _height;

        int _selectedIndex = -1;

        int _taskIndex;

        int _levelNumber;

        public int LevelNumber
        {
            get { return _levelNumber; }
        }

        int _nowlevelNumber = 1;

        public int NowlevelNumber
        {
            get { return _nowlevelNumber; }
            set { _nowlevelNumber = value; }
        }

        public int TaskIndex
        {
            get { return _taskIndex; }
            set { _taskIndex = value; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }
        public Texture2D Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }
        private Player _player;
        #endregion

        #region ==========Constructor==========

        public TaskPattern(Texture2D pattern, Vector2 postion, int index, int levelNumber,Player player)
        {
            _pattern = pattern;

            // One lock object and one award object are shared, and Draw moves them to each level
            // that needs them.
            _lock = new AnimationObject(Vector2.Zero, 0, new Vector2(1f), Art.Award, false, 0f, Color.White, 1, 1, true);
            _lock.BlinkColor1 = Color.White;
            _lock.BlinkColor2 = new Color(175, 175, 175, 175);
            _lock.Blink = true;
            _lock.BlinkTime = 500;

            //Award
            _award = new AnimationObject(Vector2.Zero, 0, new Vector2(2f), Art.Award, false, 0f, Color.White, 1, 1, true);
            _award.BlinkColor1 = Color.White;
            _award.BlinkColor2 = new Color(175, 175, 175, 175);
            _award.Blink = true;
            _award.BlinkTime = 500;

            _taskIndex = index;
            _levelNumber = levelNumber;
            for (int i = 0; i < _levelNumber; ++i)
            {
                //Base
                _base[i] = new AnimationObject(Vector2.Zero, 0, new Vector2(0.8f), Art.Base, false, 0f, Color.White, 1, 2, true);
                _base[i].BlinkColor1 = Color.White;
                _base[i].BlinkColor2 = new Color(175, 175, 175, 175);
                _base[i].BlinkTime = 500;
            }

            // Integer division of the pattern width by the level count; a levelNumber of zero
            // throws here.
            _width = _pattern.Width / levelNumber;
            _height = _pattern.Height;

            _position = postion;

            _player = player;
        }
        #endregion

        #region ==========Method==========

        //Initialize
        public void Initialize()
        {
        }

        //Initial HitBounds
        public Rectangle HitBounds(Rectangle rect, Camera camera)
        {
            // Example: Position (100, 50), rect (10, 0, 40, 40) and camera (30, 20) give (80, 30,
            // 40, 40).
            Rectangle hitBounds = new Rectangle((int)_position.X + rect.X - (int)camera.Position.X, (int)_position.Y + rect.Y - (int)camera.Position.Y,
                                                  rect.Width, rect.Height);
            return hitBounds;
        }

        //AddPos
        public void AddPos(Vector2 vec)
        {
            _position += vec;
        }

        public void HandleInput(GestureSample gesture)
        {
        }

        //Update
        public void Update(GameTime gameTime)
        {
            _lock.Update(gameTime);
            _award.Update(gameTime);

            for (int i = 0; i < _levelNumber; ++i)
            {
                _base[i].Update(gameTime);
            }
            // The range check keeps _nowlevelNumber - 1 a valid base index.
            if (_selectedIndex != -1 && _nowlevelNumber > 0 && _nowlevelNumber <= _levelNumber)
            {
                // A cycle of about 400 ms: frame 1 while the timer is 1–200, frame 0 from 201–400,
                // then a reset to 0. It advances by the integer millisecond part of each frame's
                // elapsed time.
                if (_timer > 400)
                    _timer = 0;
                else if (_timer > 200)
                {
                    _base[_nowlevelNumber - 1].FrameIndex = 0;
                }
                else if (_timer > 0)
                    _base[_nowlevelNumber - 1].FrameIndex = 1;
                _timer += gameTime.ElapsedGameTime.Milliseconds;
            }
        }

        //Draw
        public void Draw(spriteBatchInterface spriteBatch)
        {
            // A NowlevelNumber of 0 hides the whole row.
            if (_nowlevelNumber == 0)
                return;
            for (int i = 0; i < _levelNumber; ++i)
            {
                _base[i].MaskColor = _maskColor;
                _base[i].Position = _drawPos[i] + _position;
                // Levels from index _nowlevelNumber onward are locked.
                if (i >= _nowlevelNumber)
                {
                    _base[i].FrameIndex = 0;
                    _lock.MaskColor = _maskColor;
                    _lock.Position = _drawPos[i] + _position;
                    _base[i].Draw(spriteBatch);
                    _lock.Draw(spriteBatch);
                }
                else
                {
                    // The current level's frame is left to Update's flashing; earlier reached
                    // levels stay on frame 1.
                    if (i != _nowlevelNumber - 1)
                        _base[i].FrameIndex = 1;
                    _base[i].Draw(spriteBatch);
                    // The award index is i + _taskIndex - 1: for example, a TaskIndex of 6 and i=0
                    // checks award 5.
                    if (_player.IsGettedAward(i + _taskIndex - 1))
                    {
                        _award.MaskColor = _maskColor;

                        _award.Position = _drawPos[i] + _position;
                        _award.Draw(spriteBatch);
                    }
                }
            }
        }
        #endregion
    }
}
