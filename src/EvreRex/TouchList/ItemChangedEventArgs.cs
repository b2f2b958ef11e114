using System;

namespace EvreRex.TouchList
{
    /// <summary>
    /// Event parameters of the Changed events of item styles, row styles and their collections.
    /// </summary>
    public class ItemChangedEventArgs : EventArgs
    {
        private readonly ItemChangeType mChangeType;

        public ItemChangedEventArgs(ItemChangeType aChangeType)
        {
            mChangeType = aChangeType;
        }

        public ItemChangeType ChangeType
        {
            get { return mChangeType; }
        }
    }
}
