using System.Drawing;

namespace EvreRex.Common.TextRenderer
{
    /// <summary>
    /// Measures text as item styles draw it when wrapping: broken into lines by the message box's
    /// TextWrapper.
    /// </summary>
    public static class TextWrapper
    {
        /// <summary>
        /// The size of text wrapped to the width of bounds: its widest line by all its lines.
        /// </summary>
        public static Size MeasureWrappedText(Graphics gr, Rectangle bounds, string text, Font font)
        {
            string[] lines = global::TextWrapper.WrapText(gr, font, text, bounds.Width);
            SizeF size = gr.MeasureString(string.Join("\n", lines), font);
            return new Size((int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height));
        }
    }
}
