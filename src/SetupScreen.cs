/*
 * Implements a settings overlay where plus and minus buttons set the music and sound-effect
 * volumes in eight steps of 0.125, and a second button swaps the volume panel for a credits list.
 * Initialization builds the buttons and subscribes them to AdjustBGM, AdjustSE or PressButton,
 * which receive the button's name and pick the action from it. HandleInput feeds input to the
 * buttons. Update counts how long each volume button stays held and, past 80 updates, jumps that
 * channel straight to silent or full. The step counts in _bgmVolume and _seVolume drive both the
 * real volumes and the filled boxes that Draw shows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System;

namespace Zalvavo
{
    class SetupScreen : GameScreen
    {


        Texture2D _background;

        CommonButton _bgmPlus;
        CommonButton _bgmMinus;
        CommonButton _sePlus;
        CommonButton _seMinus;
        CommonButton _sureButton;
        CommonButton _developerButton;
        Texture2D _fillBox;
        Texture2D _box;

        SpriteFont gameFont;

        /// <summary>
        /// Hold counters, one per volume button: each grows by one per Update call while its button
        /// is pressed with a point inside it, and is reset to zero as soon as that stops.
        /// </summary>
        private float _sePlustimer;
        private float _seMinustimer;
        private float _bgmPlustimer;
        private float _bgmMinustimer;

        /// <summary>
        /// Volume as a step count from 0 to 8, taken from the current global volume when the screen
        /// is created; for example a MasterVolume of 0.5 gives 4 steps.
        /// </summary>
        float _seVolume = SoundEffect.MasterVolume / 0.125f;
        float _bgmVolume = MediaPlayer.Volume / 0.125f;

        Vector2 _position;
        Vector2 _bgmPos;
        Vector2 _sePos;

        /// <summary>
        /// When true, Draw shows the credits text instead of the volume panel; toggled by the
        /// Developer button.
        /// </summary>
        bool _isShowDeveloper;

        /// <summary>
        /// All controls and text are placed as offsets from this anchor, so moving it moves the
        /// whole panel.
        /// </summary>
        public SetupScreen()
        {

            _position = new Vector2(120, 70);
        }

        public override void LoadContent()
        {
            gameFont = Art.GameFont;
            // Resetting elapsed time keeps the game loop from trying to catch up on time spent
            // loading.
            ScreenManager.Game.ResetElapsedTime();
            Initialization();
        }

        public void Initialization()
        {

            _background = Art.SetupScreen_Background;

            _fillBox = Art.SetupScreen_FillBox;

            _box = Art.SetupScreen_Box;

            // Origin of the first filled box in each row; with the anchor at (120, 70) the BGM row
            // starts at (229, 130.5).
            _sePos = _position + new Vector2(109, 120.5f);
            _bgmPos = _position + new Vector2(109, 60.5f);


            _bgmMinus = new CommonButton("BGMMinus", Art.SetupScreen_MinusButton, Art.ClickButtonSound);
            _bgmMinus.EventHandler += AdjustBGM;
            _bgmMinus.Position = _position + new Vector2(80, 60);
            // Adds a 44 by 46 touch region whose corner sits 10 pixels up and left of the button's
            // position. The other three volume buttons use the same shape.
            _bgmMinus.ExtraHitRegion = new Rectangle((int)_bgmMinus.Position.X - 10, (int)_bgmMinus.Position.Y - 10, 44, 46);

            _bgmPlus = new CommonButton("BGMPlus", Art.SetupScreen_PlusButton, Art.ClickButtonSound);
            _bgmPlus.EventHandler += AdjustBGM;
            _bgmPlus.Position = _position + new Vector2(450, 60);
            _bgmPlus.ExtraHitRegion = new Rectangle((int)_bgmPlus.Position.X - 10, (int)_bgmPlus.Position.Y - 10, 44, 46);

            _seMinus = new CommonButton("SEMinus", Art.SetupScreen_MinusButton, Art.ClickButtonSound);
            _seMinus.EventHandler += AdjustSE;
            _seMinus.Position = _position + new Vector2(80, 125);
            _seMinus.ExtraHitRegion = new Rectangle((int)_seMinus.Position.X - 10, (int)_seMinus.Position.Y - 10, 44, 46);

            _sePlus = new CommonButton("SEPlus", Art.SetupScreen_PlusButton, Art.ClickButtonSound);
            _sePlus.EventHandler += AdjustSE;
            _sePlus.Position = _position + new Vector2(450, 125);
            _sePlus.ExtraHitRegion = new Rectangle((int)_sePlus.Position.X-10 , (int)_sePlus.Position.Y - 10, 44, 46);

            _developerButton = new CommonButton("Developer", Art.SetupScreen_DeveloperButton, Art.ClickButtonSound);
            _developerButton.Position = _position + new Vector2(160, 190);
            // The Developer and Sure buttons share PressButton, which tells them apart by the name
            // given to their constructors.
            _developerButton.EventHandler += PressButton;
            _developerButton.IsShowText = true;

            _sureButton = new CommonButton("SureButton", Art.OkButton, Art.ClickButtonSound);
            _sureButton.Position = _position + new Vector2(418, 209);
            _sureButton.EventHandler += PressButton;
            _sureButton.Color = Color.BlueViolet;



        }

        /// <summary>
        /// Each press moves one step and writes step × 0.125 to the master volume. The bounds
        /// checks keep the count within 0 to 8, so from 3 a minus press gives 2 and a volume of
        /// 0.25, while a press at 0 or 8 does nothing.
        /// </summary>
        public void AdjustSE(string name)
        {
            if (name == "SEMinus" && _seVolume > 0f)
            {
                _seVolume--;
                SoundEffect.MasterVolume = _seVolume * 0.125f;
            }
            if (name == "SEPlus" && _seVolume < 8f)
            {
                _seVolume++;
                SoundEffect.MasterVolume = _seVolume * 0.125f;
            }
        }
        /// <summary>
        /// Same stepping as AdjustSE, applied to MediaPlayer.Volume and the BGM step count.
        /// </summary>
        public void AdjustBGM(string name)
        {
            if (name == "BGMMinus" && _bgmVolume > 0f)
            {
                _bgmVolume--;
                MediaPlayer.Volume = _bgmVolume * 0.125f;
            }
            if (name == "BGMPlus" && _bgmVolume < 8f)
            {
                _bgmVolume++;
                MediaPlayer.Volume = _bgmVolume * 0.125f;
            }

        }

        public void PressButton(string name)
        {
            // Each press flips between the volume panel and the credits; the Sure button closes
            // the screen.
            if (name == "Developer")
            {
                _isShowDeveloper = !_isShowDeveloper;
            }
            if (name == "SureButton")
            {
                ExitScreen();
            }

        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);



            // A counter only advances while the button is pressed and the press point is still
            // over it, so sliding off the button restarts the count.
            if (_seMinus.IsPress && _seMinus.AnyPointInHereFlag)
            {
                _seMinustimer++;
            }
            else { _seMinustimer = 0; }
            if (_sePlus.IsPress && _sePlus.AnyPointInHereFlag)
            {
                _sePlustimer++;
            }
            else { _sePlustimer = 0; }
            if (_bgmMinus.IsPress && _bgmMinus.AnyPointInHereFlag)
            {
                _bgmMinustimer++;
            }
            else { _bgmMinustimer = 0; }
            if (_bgmPlus.IsPress && _bgmPlus.AnyPointInHereFlag)
            {
                _bgmPlustimer++;
            }
            else { _bgmPlustimer = 0; }

            // Once a button has been held for more than 80 updates, the channel jumps to its
            // limit. The check repeats on every later update until release, so holding keeps the
            // volume pinned there.
            if (_bgmPlustimer > 80)
            {
                MediaPlayer.Volume = 1f;
                _bgmVolume = 8;
            }
            if (_bgmMinustimer > 80)
            {
                MediaPlayer.Volume = 0f;
                _bgmVolume = 0;

            }
            if (_seMinustimer > 80)
            {
                SoundEffect.MasterVolume = 0f;
                _seVolume = 0;

            }
            if (_sePlustimer > 80)
            {
                SoundEffect.MasterVolume = 1f;
                _seVolume = 8;

            }
        }
        public override void HandleInput(InputState input)
        {

            PlayerIndex index;
            // The Back button closes this screen just like the Sure button.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out index))
            {
                ExitScreen();
            }

            // Each button of a pair only gets input while its partner is not pressed, so plus and
            // minus on the same row, or Developer and Sure, cannot be held together.
            if (!_bgmPlus.IsPress)
            {
                _bgmMinus.HandleInput(input);
            }
            if (!_bgmMinus.IsPress)
            {
                _bgmPlus.HandleInput(input);
            }
            if (!_sePlus.IsPress)
            {
                _seMinus.HandleInput(input);
            }
            if (!_seMinus.IsPress)
            {
                _sePlus.HandleInput(input);
            }
            if (!_sureButton.IsPress)
            {
                _developerButton.HandleInput(input);
            }
            if (!_developerButton.IsPress)
            {
                _sureButton.HandleInput(input);
            }
        }


        public override void Draw(GameTime gameTime)
        {
            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;
            SpriteFont font = ScreenManager.Font;
            // Dims whatever screen lies underneath before the panel is drawn over it.
            ScreenManager.FadeBackBufferToBlack(0.5f);
            spriteBatch.Begin();
            spriteBatch.Draw(_background, _position, Color.White);

            // The volume controls and their boxes are drawn only in panel mode; in credits mode
            // they are hidden, though HandleInput still passes them input.
            if (!_isShowDeveloper)
            {
                spriteBatch.Draw(_box, _position, Color.White);
                _bgmMinus.Draw(spriteBatch);
                _bgmPlus.Draw(spriteBatch);
                _seMinus.Draw(spriteBatch);
                _sePlus.Draw(spriteBatch);

                spriteBatch.DrawString(Art.GameFont, "BGM", _position + new Vector2(40, 65), Color.White);
                spriteBatch.DrawString(Art.GameFont, "SE", _position + new Vector2(40, 115), Color.White);

                // One filled box per step, spaced 41.5 pixels apart; a BGM count of 3 draws boxes
                // at x offsets 0, 41.5 and 83 from _bgmPos.
                for (int i = 0; i < _bgmVolume; i++)
                {
                    spriteBatch.Draw(_fillBox, _bgmPos + Vector2.UnitX * i * 41.5f, Color.White);
                }
                for (int i = 0; i < _seVolume; i++)
                {
                    spriteBatch.Draw(_fillBox, _sePos + Vector2.UnitX * i * 41.5f, Color.White);
                }

            }
            else
            {
                spriteBatch.DrawString(Art.GameFont, "Team: SampleStudio", _position + new Vector2(40, 40), Color.White);
                spriteBatch.DrawString(Art.GameFont, "Programer: Alex,Sam", _position + new Vector2(40, 80), Color.White);
                spriteBatch.DrawString(Art.GameFont, "Artist: Pat,Kim,Lee,Robin,Casey,Drew,Morgan", _position + new Vector2(40, 120), Color.White);
                spriteBatch.DrawString(Art.GameFont, "Musician: Jordan ", _position + new Vector2(40, 160), Color.White);
            }

            // These two buttons are drawn in both modes, so the view can always be switched back
            // or closed.
            _developerButton.Draw(spriteBatch);
            _sureButton.Draw(spriteBatch);

            spriteBatch.End();
        }

        protected void OnCancel(object sender, EventArgs e)
        {
        }

        public override void ExitScreen()
        {
            base.ExitScreen();
        }
    }
}
