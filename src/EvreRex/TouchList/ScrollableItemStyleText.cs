using System;
using EvreRex.Common.TextRenderer;
using System.Drawing;

namespace EvreRex.TouchList {
    using TextWrapper = EvreRex.Common.TextRenderer.TextWrapper;

    /// <summary>
    /// Represents a text item style that is able to scroll vertically.
    /// </summary>
    public class ScrollableItemStyleText : ItemStyleText, IScrollableItemStyle {

        private bool mScrollingEnabled;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ScrollableItemStyleText() {}

        #region IScrollableItemStyle Members
        /// <summary>
        /// Gets the dimensions of the document.
        /// </summary>
        /// <param name="rowItem">Determines the row item, which represents the actual used <see cref="RowItem"/> instance.</param>
        /// <param name="gr"><see cref="Graphics"/> surface that will be used for calculations.</param>
        /// <returns>Returns the <see cref="Size"/> of the document</returns>
        public System.Drawing.Size GetDocumentDimensions(Graphics gr, RowItem rowItem) {

            // A null item, null data or non-string data yields Size.Empty, so such items have
            // nothing to scroll.
            if(rowItem == null || rowItem.Data == null || !(rowItem.Data is String))
                return Size.Empty;

            // Text is wrapped to the item's Bounds, so only the height depends on the text.
            Size s = TextWrapper.MeasureWrappedText(
                gr,
                this.Bounds,
                (rowItem.Data as String),
                this.Font);

            // The width is pinned to Bounds, so document and view differ only in height and
            // scrolling is vertical.
            return new Size(this.Bounds.Width, s.Height);
        }

        /// <summary>
        /// Gets the dimensions of the view that will be used to show the document.
        /// </summary>
        /// <param name="gr"><see cref="Graphics"/> surface that was used for calculations.</param>
        /// <returns>Returns the <see cref="Size"/> of the document view.</returns>
        public Size GetViewDimensions(Graphics gr) {

            return new Size(Bounds.Width, Bounds.Height);
        }
        #endregion IScrollableItemStyle Members

        /// <summary>
        /// Gets or sets a value indicating whether scrolling is currently enabled for the item.
        /// </summary>
        public bool ScrollingEnabled {
            get { return mScrollingEnabled; }
            set { mScrollingEnabled = value; }
        }

        /// <summary>
        /// Determines, whether <see cref="ScrollingEnabled"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="ScrollingEnabled"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeScrollingEnabled() {
            // Serialized only when true, which matches the reset value of false.
            return ScrollingEnabled;
        }
        /// <summary>
        /// Resets the <see cref="ScrollingEnabled"/>
        /// </summary>
        protected virtual void ResetScrollingEnabled() {
            ScrollingEnabled = false;
        }
    }
}
