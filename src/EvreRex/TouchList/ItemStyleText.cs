using System.Drawing;
using EvreRex.Common.Layout;

namespace EvreRex.TouchList {
    /// <summary>
    /// An item style that shows its row item's text in its font and colour, on one line or
    /// wrapped.
    /// </summary>
    public class ItemStyleText : ItemStyle {

        private Font mFont;
        private Color mForeColor = Color.Black;
        private bool mTextWrapEnabled;

        public Font Font {
            get { return mFont; }
            set { mFont = value; }
        }

        public Color ForeColor {
            get { return mForeColor; }
            set { mForeColor = value; }
        }

        /// <summary>
        /// Gets or sets whether a text wider than Bounds wraps onto further lines; otherwise it is
        /// cut with an ellipsis.
        /// </summary>
        public bool TextWrapEnabled {
            get { return mTextWrapEnabled; }
            set { mTextWrapEnabled = value; }
        }

        internal override void Draw(Graphics gr, Rectangle rowBounds, RowItem rowItem) {
            string text = rowItem == null ? null : rowItem.Data as string;
            if (string.IsNullOrEmpty(text) || mFont == null)
                return;

            Rectangle area = new Rectangle(rowBounds.X + Bounds.X, rowBounds.Y + Bounds.Y, Bounds.Width, Bounds.Height);
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(mForeColor)) {
                format.Alignment = (StringAlignment)((int)Alignment % 3);
                format.LineAlignment = (StringAlignment)((int)Alignment / 3);
                if (mTextWrapEnabled) {
                    text = string.Join("\n", global::TextWrapper.WrapText(gr, mFont, text, area.Width));
                } else {
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                }
                gr.DrawString(text, mFont, brush, area, format);
            }
        }
    }
}
