using System.Drawing;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// A control that exposes its background and its offscreen image.
    /// </summary>
    public interface IControlBackground
    {
        /// <summary>
        /// Gets the background image.
        /// </summary>
        Bitmap BackgroundImage
        {
            // Image used as the background, or null when none is set.
            get;
        }

        /// <summary>
        /// Gets the offscreen image.
        /// </summary>
        Bitmap OffscreenImage
        {
            // The image controls should copy their background slices from.
            get;
        }
    }
}
