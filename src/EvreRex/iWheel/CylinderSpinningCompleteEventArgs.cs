using System;

namespace EvreRex.iWheel
{
    /// <summary>
    /// Event that exposes if a cylinder has finished spinning or not...
    /// </summary>
    public class CylinderSpinningCompleteEventArgs : EventArgs
    {
        //=====================================================================

        #region private assets
        private int fCylinderIndex;
        #endregion

        #region constructor
        /// <summary>
        /// Creates a new instance of the CylinderSpinningCompleteEventArgs class.
        /// </summary>
        public CylinderSpinningCompleteEventArgs() { }
        #endregion

        /// <summary>
        /// Gets/sets the index of the cylinder that has executed the last stop procedure.
        /// </summary>
        public int CylinderIndex
        {
            // Defaults to 0 until set, so an unassigned value is indistinguishable from the first
            // cylinder.
            get { return fCylinderIndex; }
            set { fCylinderIndex = value; }
        }
    }
}
