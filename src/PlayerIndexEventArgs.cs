/*
 * Event arguments carrying a PlayerIndex fixed at construction; the property has no setter, so it
 * cannot change afterwards.
 */
using System;
using Microsoft.Xna.Framework;

namespace Zalvavo
{
    public class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex _playerIndex;

        public PlayerIndex PlayerIndex
        {
            get { return _playerIndex; }
        }

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            _playerIndex = playerIndex;
        }
    }
}
