using System;

namespace EvreRex.TouchList {
    /// <summary>
    /// Represents event parameters for <see cref="SelectedIndexChanged"/> event.
    /// </summary>
    public class SelectedIndexChangedEventArgs: EventArgs {
        /// <summary>
        /// The only constructor always overwrites Unknown. Selection is read-only, so handlers
        /// cannot change it.
        /// </summary>
        private SelectionType mSelectionType = SelectionType.Unknown;

        /// <summary>
        /// Creates a new instance of the <see cref="SelectedIndexChangedEventArgs"/>.
        /// </summary>
        /// <param name="aSelection">Determines the <see cref="SelectionType"/>.</param>
        public SelectedIndexChangedEventArgs(SelectionType aSelection) {
            mSelectionType = aSelection;
        }
        /// <summary>
        /// Gets the <see cref="SelectionType"/>.
        /// </summary>
        public SelectionType Selection {
            get { return mSelectionType; }
        }
    }
}
