using System;
using System.Drawing;

namespace EvreRex.TouchList {
    /// <summary>
    /// Represents event parameters for the <see cref="TouchList.Scrolling"/> event.
    /// </summary>
    public class ScrollingEventArgs: EventArgs {

        /// <summary>
        /// Point is a value type, so the offset is copied. Handlers can read it but cannot change
        /// what the list holds.
        /// </summary>
        private Point mViewOffset = Point.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="ScrollingEventArgs"/>.
        /// </summary>
        /// <param name="aViewOffset">Determines the view offset of the <see cref="TouchList"/> content.</param>
        public ScrollingEventArgs(Point aViewOffset) {
            mViewOffset = aViewOffset;
        }

        /// <summary>
        /// Determines the view offset of the <see cref="TouchList"/> content.
        /// </summary>
        public Point ViewOffset {
            get { return mViewOffset; }
        }
    }
}
