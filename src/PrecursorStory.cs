/*
 * Plays an eight-slide intro story in which each slide shows a picture from Art.Stories with a
 * caption and advances every 5000 ms of game time. Update runs the clock, computes fade values and
 * calls LoadUpdate to pick the next picture and caption and wrap the caption into lines. Draw
 * renders them with those fade values. When the counter reaches 8, control passes to MainScreen
 * through LoadingScreen, and the Back button exits the game at any time.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Zalvavo
{
    class PrecursorStory:GameScreen
    {
        /// <summary>
        /// Slide pictures. LoadUpdate reads indexes 0 to 7, so the list needs at least eight
        /// entries.
        /// </summary>
        List<Texture2D> _stories;
        Texture2D _currentStory;
        /// <summary>
        /// Previous picture, drawn over the current one while it fades out. It is null on the first
        /// slide, so nothing is overlaid then.
        /// </summary>
        Texture2D _lastStory;
        bool _isfinished;
        ContentManager content;
        /// <summary>
        /// Index of the shown slide. Reaching 8 ends the story.
        /// </summary>
        int _storyCount;
        private string storyContent = "";
        private List<string> _storyStrings = new List<string>();
        /// <summary>
        /// Per-slide duration and time elapsed in the current slide, both in milliseconds.
        /// </summary>
        int _nextPhotoTime = 5000,_time;
        float _colorAnimtationTime = 1000;
        Song _bgm;
        /// <summary>
        /// Alpha multipliers from 0 to 1 for the picture and the caption, recomputed on each
        /// Update.
        /// </summary>
        float _colorMaskScale;
        float _colorMaskFontScale;

        public PrecursorStory()
        {
            EnabledGestures = GestureType.Tap;
        }
        public override void LoadContent()
        {
            // Keeps a content manager that is already set. Otherwise it takes the ScreenManager's,
            // which UnloadContent later unloads and disposes.
            if(content == null)
            content = ScreenManager.Content;

            _stories = Art.Stories;
            Initialization();
        }
        public override void UnloadContent()
        {
            content.Unload();
            content.Dispose();
        }
        public void Initialization()
        {
            _bgm = Art.StoryBGM;
            
            MediaPlayer.IsRepeating = false;
            MediaPlayer.Play(_bgm);
            LoadUpdate();
        }
        public override void HandleInput(InputState input)
        {
            PlayerIndex player;
            if (input.IsNewButtonPress(Buttons.Back,
                ControllingPlayer,out player))
            {
                ScreenManager.Game.Exit();
            }
        }
        /// <summary>
        /// Sets the picture and caption for _storyCount. For 8 or more no branch matches, so the
        /// previous picture and caption stay.
        /// </summary>
        public void LoadUpdate()
        {
            if (_storyCount == 0)
            {
                _currentStory = _stories[0];
                storyContent = "Mr.Brand is an excellent scientist. ";
            }
            else if (_storyCount == 1)
            {
                _currentStory = _stories[1];
                storyContent = "To get an eternal life  ,he put his brain in the machine. However, the system suddenly shut down.....";
              
            }
            else if (_storyCount == 2)
            {
                _currentStory = _stories[2];
                storyContent = "When Brand was aroused, he found himself surrounded by many machine and on trial in court";
               
            }
            else if (_storyCount == 3)
            {
                _currentStory = _stories[3];
                storyContent = "Brand was banished to the scrap yard.";
               
            }
            else if (_storyCount == 4)
            {
                _currentStory = _stories[4];
                storyContent = "";
                
            }
            else if (_storyCount == 5)
            {
                _currentStory = _stories[5];
                storyContent = "But,he met a girl there.";
               
            }
            else if (_storyCount == 6)
            {
                _currentStory = _stories[6];
                storyContent = "the girl told Brand the human hide in the scrap yard because avoiding robots kill ";
              
            }
            else if (_storyCount == 7)
            {
                _currentStory = _stories[7];
                storyContent = "Brand determined to resist robot";
             
            }
            // Wraps the caption: while the remaining text measures wider than 700 pixels, it cuts
            // off a piece whose length in characters is 700 divided by the width of "A". If "A" is
            // 20 pixels wide, each piece has 35 characters, and whatever remains becomes the last
            // line. Cuts can fall inside words.
            int previousSubStringIndex = 0;
            _storyStrings.Clear();
            for (; Art.GameFont.MeasureString(storyContent.Substring(previousSubStringIndex)).X > 700; previousSubStringIndex += 700 / (int)Art.GameFont.MeasureString("A").X)
                _storyStrings.Add(storyContent.Substring(previousSubStringIndex, 700 / (int)Art.GameFont.MeasureString("A").X));
            _storyStrings.Add(storyContent.Substring(previousSubStringIndex));
       }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (!_isfinished)
            {
                // The picture fades in linearly over the first 1000 ms, so at 250 ms its alpha is
                // 0.25. Dividing the int _time by a float gives a fraction.
                if (_time <= _colorAnimtationTime)
                    _colorMaskScale = _time / _colorAnimtationTime;
                else
                    _colorMaskScale = 1;
                // The caption stays hidden during the picture fade and rises from 0 to 1 between
                // 1000 and 2000 ms. Near the end of the slide it falls, reaching 0 at 5000 ms.
                if (_time <= _colorAnimtationTime)
                    _colorMaskFontScale = 0;
                else if (_time <= 2 * _colorAnimtationTime && _time >= _colorAnimtationTime)
                    _colorMaskFontScale = (_time - _colorAnimtationTime) / _colorAnimtationTime;
                else if (_time >= _nextPhotoTime - _colorAnimtationTime)
                    _colorMaskFontScale = (_nextPhotoTime - _time) / (_nextPhotoTime - _colorAnimtationTime);
                else
                    _colorMaskFontScale = 1;
                // The shown picture becomes _lastStory so Draw can fade it out. Both alphas
                // restart at 0, and the clock resets only after LoadUpdate has prepared the next
                // slide.
                if (_time >= _nextPhotoTime)
                {
                    _lastStory = _currentStory;
                    _colorMaskScale = 0;
                    _colorMaskFontScale = 0;
                    _storyCount++;
                    LoadUpdate();
                    _time = 0;

                }


                _time += gameTime.ElapsedGameTime.Milliseconds;
            }
            if (_storyCount == 8)
                _isfinished = true;
            if (_isfinished)
                LoadingScreen.Load(ScreenManager, false, null, false, new MainScreen());
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatchInterface spriteBatch = ScreenManager.spriteBatchInterface;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Color color = Color.White;
            
            spriteBatch.Begin();
            if (!_isfinished)
            {
                // Pictures are stretched to a fixed 800x480 rectangle. The old picture is drawn on
                // top with the complementary alpha, which makes a cross-fade.
                spriteBatch.Draw(_currentStory, new Rectangle(0, 0, 800, 480), Color.White * _colorMaskScale);
                if (_lastStory != null)
                    spriteBatch.Draw(_lastStory, new Rectangle(0, 0, 800, 480), Color.White * (1 - _colorMaskScale));
                // Each wrapped line sits one font line spacing below the previous one, starting at
                // (20, 300).
                for (int i = 0; i < _storyStrings.Count; i++)
                    spriteBatch.DrawString(Art.GameFont, _storyStrings[i], new Vector2(20, 300) + Vector2.UnitY * Art.GameFont.LineSpacing * i, Color.White * _colorMaskFontScale);
            }
            spriteBatch.End();
        }
    }
}
