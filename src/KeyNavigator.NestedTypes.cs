using System;
using System.Collections.Generic;
using EvreRex.Keyboard;

internal sealed partial class KeyNavigator
{
    private enum Direction
    {
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// Orders key indexes left to right by the keys' X position, then by list order.
    /// </summary>
    private sealed class KeyOrderComparer : IComparer<int>
    {
        private readonly List<Key> m_Keys;

        public KeyOrderComparer(List<Key> keys)
        {
            this.m_Keys = keys;
        }

        public int Compare(int x, int y)
        {
            int result = this.m_Keys[x].Location.X.CompareTo(this.m_Keys[y].Location.X);
            return (result != 0) ? result : x.CompareTo(y);
        }
    }
}
