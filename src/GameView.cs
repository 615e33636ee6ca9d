/*
 * Keeps a scrolling list of level buttons for one task pattern, a wrapped description of the
 * chosen level, and four control buttons. Initialization wires the control buttons to Scroll,
 * Close and Start. View rebuilds the rows and chooses the newest unlocked level, and Select fills
 * the description lines for that choice. HandleInput and Draw give input and drawing only to the
 * three rows from _topIndex. Update lays out every row relative to _topIndex. The caller reads
 * IsEnter and SelectedIndex to start a level.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Zalvavo.GamePlayer;

namespace Zalvavo
{
    /// <summary>
    /// The level list of one task pattern, opened from the world map. Locked levels show "Lock",
    /// won awards show their icon. Up and Down scroll the list, Cancel closes it, and Start asks
    /// for the selected level through IsEnter.
    /// </summary>
    public class GameView
    {
        /// <summary>
        /// Rows shown at once; the top row is clamped so a full page shows when there are enough
        /// levels.
        /// </summary>
        const int VisibleCount = 3;

        Player _player;
        List<GameViewTaskButton> _taskButtons = new List<GameViewTaskButton>();
        List<string> _descriptions = new List<string>();
        List<string> _descriptionLines = new List<string>();
        CommonButton _upButton;
        CommonButton _downButton;
        CommonButton _cancelButton;
        CommonButton _startButton;
        Vector2 _position;
        Color _maskColor = Color.White;
        /// <summary>
        /// Pattern on show; SelectTask reads it to check again how many levels are unlocked.
        /// </summary>
        int _taskPatternIndex;
        /// <summary>
        /// First visible row, kept between 0 and the row count minus VisibleCount, or 0 when there
        /// are fewer rows.
        /// </summary>
        int _topIndex;
        int _selectedIndex;
        bool _isViewing;
        bool _isEnter;

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Color MaskColor
        {
            get { return _maskColor; }
            set { _maskColor = value; }
        }

        public bool IsViewing
        {
            get { return _isViewing; }
        }

        public bool IsEnter
        {
            get { return _isEnter; }
            set { _isEnter = value; }
        }

        /// <summary>
        /// The chosen level within the pattern, counted from 1; 0 while none is chosen.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        public GameView(Player player)
        {
            _player = player;
        }

        /// <summary>
        /// Set Position first: the control buttons take their places from it here, and Update only
        /// recolours them.
        /// </summary>
        public void Initialization()
        {
            _upButton = new CommonButton("Up", Art.GameViewUpButton, Art.ClickButtonSound);
            _upButton.Position = _position + new Vector2(340, 50);
            _upButton.EventHandler += Scroll;
            _downButton = new CommonButton("Down", Art.GameViewDownButton, Art.ClickButtonSound);
            _downButton.Position = _position + new Vector2(340, 186);
            _downButton.EventHandler += Scroll;
            _cancelButton = new CommonButton("Cancel", Art.GameViewCancelButton, Art.ClickButtonSound);
            _cancelButton.Position = _position + new Vector2(430, 186);
            _cancelButton.EventHandler += Close;
            _startButton = new CommonButton("Start", Art.GameViewStartButton, Art.ClickButtonSound);
            _startButton.Position = _position + new Vector2(430, 118);
            _startButton.EventHandler += Start;
        }

        /// <summary>
        /// Opens the list of one pattern with the newest unlocked level chosen.
        /// </summary>
        public void View(int taskPatternIndex)
        {
            _taskPatternIndex = taskPatternIndex;
            List<string> names = TaskManager.TaskNames(taskPatternIndex);
            _descriptions = TaskManager.TaskDescriptions(taskPatternIndex);
            // Unlocked count is capped at the number of levels; e.g. 7 recorded against 5 names
            // gives 5.
            int unlocked = Math.Min(_player.LevelNumberList[taskPatternIndex], names.Count);
            // Row i checks award firstTask - 1 + i; e.g. firstTask 6 gives 5 for the first row and
            // 7 for the third.
            int firstTask = TaskManager.GetNowTotalTaskIndex(taskPatternIndex, 1);
            _taskButtons.Clear();
            for (int i = 0; i < names.Count; i++)
            {
                GameViewTaskButton button;
                // Rows below the unlocked count get the award icon when it is won; the rest are
                // built with the Lock text.
                if (i < unlocked)
                    button = new GameViewTaskButton(names[i], Art.GameViewTaskButton,
                        _player.IsGettedAward(firstTask - 1 + i) ? Art.Award : null, Art.ClickButtonSound);
                else
                    button = new GameViewTaskButton(names[i], "Lock", Art.GameViewTaskButton, Art.ClickButtonSound);
                // All rows share one handler and are told apart by their names.
                button.EventHandler += SelectTask;
                _taskButtons.Add(button);
            }
            // Chooses the newest unlocked level, counted from 1; with none unlocked this is 0 and
            // no description shows.
            Select(unlocked);
            // Scrolls the chosen row to the top unless the page would run short; e.g. 10 levels
            // with 4 unlocked gives min(3, 7) = 3, and 2 levels gives max(0, -1) = 0.
            _topIndex = Math.Max(0, Math.Min(unlocked - 1, names.Count - VisibleCount));
            // Drops any earlier start request so reopening the list does not enter a level at
            // once.
            _isEnter = false;
            _isViewing = true;
        }

        void Select(int index)
        {
            _selectedIndex = index;
            _descriptionLines.Clear();
            if (index == 0)
                return;
            // The description is wrapped at whole words to the width of the list.
            string line = "";
            foreach (string word in _descriptions[index - 1].Split(' '))
            {
                string next = line.Length == 0 ? word : line + " " + word;
                // A line breaks only when it already holds text, so a word wider than 460 pixels
                // stays alone on its line; e.g. if "a b c" measures 470, "a b" ends the line and
                // "c" starts the next.
                if (line.Length > 0 && Art.GameFont.MeasureString(next).X > 460)
                {
                    _descriptionLines.Add(line);
                    line = word;
                }
                else
                    line = next;
            }
            // The last partial line is always kept, so an empty description still gives one empty
            // line.
            _descriptionLines.Add(line);
        }

        public void SelectTask(string name)
        {
            int index = _taskButtons.FindIndex(b => b.Name == name);
            // Rows at or past the unlocked count are locked and do not change the choice.
            if (index < Math.Min(_player.LevelNumberList[_taskPatternIndex], _taskButtons.Count))
                Select(index + 1);
        }

        public void Scroll(string name)
        {
            // Any name other than Up scrolls down; down stops where the last row fills the page,
            // e.g. 5 levels stop at top index 2.
            if (name == "Up")
                _topIndex = Math.Max(0, _topIndex - 1);
            else
                _topIndex = Math.Max(0, Math.Min(_topIndex + 1, _taskButtons.Count - VisibleCount));
        }

        public void Close(string name)
        {
            _isViewing = false;
        }

        public void Start(string name)
        {
            // With nothing chosen nothing starts; IsEnter then stays set until View clears it or
            // the caller writes it.
            if (_selectedIndex > 0)
                _isEnter = true;
        }

        public void HandleInput(InputState input)
        {
            // Only visible rows take input, so rows scrolled out of view cannot be tapped.
            for (int i = _topIndex; i < Math.Min(_topIndex + VisibleCount, _taskButtons.Count); i++)
                _taskButtons[i].HandleInput(input);
            // A tapped button marks itself; only the chosen level stays marked.
            for (int i = 0; i < _taskButtons.Count; i++)
                _taskButtons[i].IsSelected = i == _selectedIndex - 1;
            // Control buttons are handled after the rows, so a scroll made here moves the rows
            // from the next frame on.
            _upButton.HandleInput(input);
            _downButton.HandleInput(input);
            _cancelButton.HandleInput(input);
            _startButton.HandleInput(input);
        }

        public void Update(GameTime gameTime)
        {
            // While hidden the rows keep their old layout; the next Update after View lays them
            // out again.
            if (!_isViewing)
                return;
            for (int i = 0; i < _taskButtons.Count; i++)
            {
                GameViewTaskButton button = _taskButtons[i];
                // Rows stack down from the top row, one frame height plus 8 pixels apart; e.g.
                // frame height 60, top 1, row 3 gives y 50 + 2 * 68 = 186.
                button.Position = _position + new Vector2(30, 50 + (i - _topIndex) * (button.FrameHeight + 8));
                button.Color = _maskColor;
            }
            _upButton.Color = _downButton.Color = _cancelButton.Color = _startButton.Color = _maskColor;
        }

        /// <summary>
        /// Draws in a batch of its own.
        /// </summary>
        public void Draw(spriteBatchInterface spriteBatch)
        {
            if (!_isViewing)
                return;
            // Begins and ends its own batch, so it must be called while no other batch is open.
            spriteBatch.Begin();
            spriteBatch.Draw(Art.GameViewBackground, _position, _maskColor);
            spriteBatch.Draw(Art.GameViewFrame, _position, _maskColor);
            spriteBatch.DrawString(Art.GameFont, TaskManager.TaskPatternTitle(_taskPatternIndex), _position + new Vector2(30, 15), _maskColor);
            for (int i = _topIndex; i < Math.Min(_topIndex + VisibleCount, _taskButtons.Count); i++)
                _taskButtons[i].Draw(spriteBatch);
            spriteBatch.Draw(Art.GameViewBarHint, _position + new Vector2(30, 260), _maskColor);
            // Description lines go below the hint bar from y 265, one font line spacing apart.
            for (int i = 0; i < _descriptionLines.Count; i++)
                spriteBatch.DrawString(Art.GameFont, _descriptionLines[i], _position + new Vector2(40, 265 + i * Art.GameFont.LineSpacing), _maskColor);
            _upButton.Draw(spriteBatch);
            _downButton.Draw(spriteBatch);
            _cancelButton.Draw(spriteBatch);
            _startButton.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
