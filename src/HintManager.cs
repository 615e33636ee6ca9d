/*
 * Keeps a list of hint regions shown one at a time, with _index marking the current one. Input,
 * Update and Draw go only to that hint. TriggerNext marks it dead and the next Update moves on.
 * Update advances only while a later hint exists, so the last hint stays current; once dead, it
 * draws nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Zalvavo
{
    public static class HintManager
    {
        static List<HintRegion> _hints = new List<HintRegion>();

        public static List<HintRegion> Hints
        {
            get { return HintManager._hints; }
            set { HintManager._hints = value; }
        }

        static int _index = 0;


        public static bool Input(InputState input)
        {
            bool test = false;

            if (_hints.Count > 0 && _index < _hints.Count)
            {
                test = _hints[_index].Input(input);
            }

            return test;
        }

        public static void ResetHints()
        {
            _hints.Clear();
            _index = 0;
        }

        public static void CreateHintRegion(HintRegion hint)
        {
            _hints.Add(hint);
        }

        public static void TriggerNext()
        {
            if (_index < _hints.Count)
            {
                _hints[_index].IsDead = true;
            }
        }

        public static void Update(GameTime gameTime)
        {
            if (_hints.Count > 0)
            {
                // Advances at most one hint per call, and the newly current hint is updated in the
                // same call.
                if (_hints[_index].IsDead && _index + 1 < _hints.Count) _index++;
                if (_index < _hints.Count) _hints[_index].Update(gameTime);
            }
        }

        public static void Draw(spriteBatchInterface spriteBatch)
        {
            // Opens and closes its own batch around the current hint.
            spriteBatch.Begin();

            if (_index < _hints.Count)
            {
                _hints[_index].Draw(spriteBatch);
            }

            spriteBatch.End();
        }
    }
}
