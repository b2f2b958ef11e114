using System;

namespace EvreRex.TouchList
{
    /// <summary>
    /// A pending change of the selected index; a handler sets Cancel to veto it.
    /// </summary>
    public class IndexEventArgs : EventArgs
    {
        private readonly int mOldIndex;
        private readonly int mNewIndex;
        private bool mCancel;

        public IndexEventArgs(int oldIndex, int newIndex)
        {
            mOldIndex = oldIndex;
            mNewIndex = newIndex;
        }

        public int OldIndex
        {
            get { return mOldIndex; }
        }

        public int NewIndex
        {
            get { return mNewIndex; }
        }

        public bool Cancel
        {
            get { return mCancel; }
            set { mCancel = value; }
        }
    }
}
