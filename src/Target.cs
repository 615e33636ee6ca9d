/*
 * An animated marker made of several rotating layers, a blinking layer and a static layer, all
 * drawn at 10% scale and centred at Position. Initialize must run before Draw, because it loads
 * the textures and takes the origin from the static texture. Update advances two millisecond
 * timers: past 30 ms the angle grows by one degree, and past 150 ms the blink flag toggles.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Zalvavo
{
    public class Target
    {

        #region ==========Field==========

        List<Texture2D> _rotationFigures;

        Texture2D _blinkFigure;

        Texture2D _staticFigure;

        float _roateFrameTime = 30.0f;

        float _blinkFrameTime = 150.0f;

        float _rotatetimer;

        float _blinktimer;

        float _rotation;

        float _roateRadius = MathHelper.ToRadians(1);

        bool _blink;

        Vector2 _orgin = Vector2.Zero;

        Vector2 _position;

        Color _color = Color.White;

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        #endregion

        #region ==========Constructor==========

        public Target()
        {
            _position = new Vector2(0, 0);
        }

        #endregion

        #region ==========Method==========

        //Initialize
        public void Initialize()
        {
            _blinkFigure = Art.BlinkTarget;
            _staticFigure = Art.StaticTarget;
            _rotationFigures = Art.RotateTargets;
            _orgin = new Vector2(_staticFigure.Width / 2, _staticFigure.Height / 2);
        }

        //AdjustCameraPosition
        public void AddPos(Vector2 vec)
        {
            _position += vec;
        }

        //Update
        public void Update(GameTime gameTime)
        {
            // Each timer is checked before the elapsed time is added, so it steps at most once per
            // Update and resets to 0, dropping any extra time.
            if (_rotatetimer > _roateFrameTime)
            {
                _rotation += _roateRadius;
                _rotatetimer = 0;
            }

            if (_blinktimer > _blinkFrameTime)
            {
                _blink = !_blink;
                _blinktimer = 0;
            }

            _blinktimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            _rotatetimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

        }

        //Draw
        public void Draw(spriteBatchInterface spriteBatch)
        {
            for (int i = 0; i < _rotationFigures.Count; i++)
            {
                // Layer i turns at (5/4)(i+1) times the base angle, wrapped to 2π, and the sign
                // alternates so odd layers spin the other way. Example: a base of 0.4 rad gives
                // layer 1 an angle of 0.4×5×2/4 = 1.0, drawn at -1.0.
                float val = ((_rotation * 5 * (i + 1)) / 4) % (MathHelper.TwoPi);
                // Every layer is cropped to the static texture's size and pivots on its centre.
                spriteBatch.Draw(_rotationFigures[i], _position, new Rectangle(0, 0, _staticFigure.Width, _staticFigure.Height), _color, val * (float)Math.Pow(-1, i), _orgin, new Vector2(0.1f, 0.1f), SpriteEffects.None, 0);
            }
            if (_blink)
            {
                spriteBatch.Draw(_blinkFigure, _position, new Rectangle(0, 0, _staticFigure.Width, _staticFigure.Height), _color, 0, _orgin, new Vector2(0.1f, 0.1f), SpriteEffects.None, 0);
            }
            // The static figure is drawn last, so it sits on top of the other layers.
            spriteBatch.Draw(_staticFigure, _position, new Rectangle(0, 0, _staticFigure.Width, _staticFigure.Height), _color, 0, _orgin, new Vector2(0.1f, 0.1f), SpriteEffects.None, 0);

        }

        #endregion
    }
}
