using System;

namespace EvreRex.Keyboard
{
    /// <summary>
    /// Event arguments contains the arrow key which caused the selection move attempt.
    /// </summary>
    public class MovingSelectionFailedEventArgs : EventArgs
    {
        #region Members

        /// <summary>
        /// Set only in the constructor and exposed without a setter, so the key stays fixed after
        /// the event is raised.
        /// </summary>
        ArrowKey lastPressedArrowKey;

        #endregion

        /// <summary>
        /// Constructor initializes an instance with the specified value.
        /// </summary>
        public MovingSelectionFailedEventArgs(ArrowKey anArrowKey)
        {
            lastPressedArrowKey = anArrowKey;
        }

        #region Properties

        /// <summary>
        /// Gets last pressed arrow key before selection moving attempt.
        /// </summary>
        public ArrowKey LastPressedArrowKey
        {
            // Read-only view of the arrow key passed to the constructor.
            get { return lastPressedArrowKey; }
        }

        #endregion
    }
}
