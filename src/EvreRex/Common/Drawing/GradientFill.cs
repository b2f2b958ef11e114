using System.Drawing;

namespace EvreRex.Common.Drawing
{
    /// <summary>
    /// Fills a rectangle with a two-colour gradient through the message box's GradientFiller.
    /// </summary>
    public static class GradientFill
    {
        /// <summary>
        /// The way the colour runs; the values are GradientFiller's Direction values.
        /// </summary>
        public enum FillDirection
        {
            HorizontalFromLeft = 0,
            Vertical = 1
        }

        public static void Fill(Graphics gr, Rectangle rect, Color startColor, Color endColor, FillDirection direction)
        {
            GradientFiller.DrawGradient(gr, rect, startColor, endColor, (Direction)direction);
        }
    }
}
