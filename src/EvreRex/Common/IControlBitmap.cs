using System;
using System.Drawing;

namespace EvreRex.Common
{
    /// <summary>
    /// Handles the GraphicsChanged event of an IControlBitmap.
    /// </summary>
    public delegate void GraphicsChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// A control that serves its background to the transparent controls it holds.
    /// </summary>
    public interface IControlBitmap
    {
        /// <summary>
        /// Draws the part of the background under area onto gfx, at gfx's origin.
        /// </summary>
        void GetMyBackground(Graphics gfx, Rectangle area);

        /// <summary>
        /// Raised when the background changes, so the controls fetch theirs again.
        /// </summary>
        event GraphicsChangedEventHandler GraphicsChanged;
    }
}
