using System;
using System.Windows.Forms;

namespace EvreRex.iWheel
{
    /// <summary>
    /// CylinderException is thrown if invalid steps are made when handling
    /// the <see cref="CylinderCollection"/> class.
    /// </summary>
    public class CylinderException : Exception
    {
        /// <summary>
        /// Constructs the exception.
        /// </summary>
        public CylinderException() : base() { }
        /// <summary>
        /// Constructs the exception with the specified message.
        /// </summary>
        /// <param name="sMessage">Explanation for the specific exception condition.</param>
        public CylinderException(string sMessage) : base(sMessage) { }
        /// <summary>
        /// Constructs the exception with the specified message and inner
        /// exception.
        /// </summary>
        /// <param name="sMessage">The reason for this exception</param>
        /// <param name="innerException">The inner exception raised in the
        /// underlying operation that triggered this exception.</param>
        public CylinderException(string sMessage, Exception innerException) : base(sMessage, innerException) { }
    }

    /// <summary>
    /// The event arguments passed in the <see cref="iWheel.CylinderChanged"/> event.
    /// </summary>
    /// <seealso cref="iWheel.CylinderChanged"/>
    public class CylindersChangedEventArgs : EventArgs
    {
        //=====================================================================
        #region private assets
        // This is internal storage for the ChangeType property, which
        // controls how the owning control knows what changed with the
        // containing cylinder...

        private CylinderChangeType fChangeType;
        // This is internal storage the "index" of the cylinder within
        // the collection. Using this we can tell the parent control
        // if a cylinder has _disappeared_ or if it has _appeared_
        // and make changes masterfully to the parent control to
        // accommodate the need for these changes...

        private int fCylinderIndex = -1;

        #endregion

        /// <summary>
        /// Creates a new instance of the CylindersChangedEventArgs class.
        /// </summary>
        /// <param name="aType">The reason why these event arguments are being
        /// created.</param>
        /// <param name="aCylinderIndex">The index of the cylinder.</param>
        public CylindersChangedEventArgs(CylinderChangeType aType, int aCylinderIndex)
        {
            // aCylinderIndex is the cylinder's position in its collection (for a removal, the
            // position it was removed from).
            // The single-argument constructor passes -1 instead.
            this.fChangeType = aType;
            this.fCylinderIndex = aCylinderIndex;
        }

        /// <summary>
        /// Constructs a new CylindersChangedEventArgs object.
        /// </summary>
        /// <param name="aType"></param>
        public CylindersChangedEventArgs(CylinderChangeType aType)
            : this(aType, -1) { }

        /// <summary>
        /// Gets the change type for this set of event arguments.
        /// </summary>
        public CylinderChangeType ChangeType
        {
            get { return fChangeType; }
        }

        /// <summary>
        /// Gets the index of the cylinder that raised this
        /// event.
        /// </summary>
        public int CylinderIndex
        {
            // -1 means the args were created without a cylinder index. Handlers should check for
            // it before using the value as a position.
            get { return fCylinderIndex; }
        }
    }
}
