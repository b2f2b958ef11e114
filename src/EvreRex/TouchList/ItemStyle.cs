using System;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common.Layout;

namespace EvreRex.TouchList {
    /// <summary>
    /// Defines one item of a row: where it lies in the row (Bounds), how its content is aligned
    /// there, how it follows a change of the list's size (Anchor) and which value of the
    /// gathering source it shows (DisplayMember).
    /// </summary>
    public abstract class ItemStyle : ICloneable {

        private Rectangle mBounds;
        private Alignment mAlignment = Alignment.MiddleLeft;
        private AnchorStyles mAnchor = AnchorStyles.Top | AnchorStyles.Left;
        private string mName;
        private string mDisplayMember;

        /// <summary>
        /// Gets or sets the item's rectangle, relative to the top left corner of its row.
        /// </summary>
        public Rectangle Bounds {
            get { return mBounds; }
            set { mBounds = value; }
        }

        public Alignment Alignment {
            get { return mAlignment; }
            set { mAlignment = value; }
        }

        public AnchorStyles Anchor {
            get { return mAnchor; }
            set { mAnchor = value; }
        }

        public string Name {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the value this item shows.
        /// </summary>
        public string DisplayMember {
            get { return mDisplayMember; }
            set { mDisplayMember = value; }
        }

        /// <summary>
        /// Paints the row item inside this style's Bounds, offset by the row's position.
        /// </summary>
        internal abstract void Draw(Graphics gr, Rectangle rowBounds, RowItem rowItem);

        /// <summary>
        /// Follows a change of the list's size as a WinForms anchor does: an edge anchored on both
        /// sides stretches, one side keeps its distance to that side, none keeps the item centred.
        /// </summary>
        internal void Resize(int deltaWidth, int deltaHeight) {
            int x = mBounds.X, y = mBounds.Y, width = mBounds.Width, height = mBounds.Height;
            Stretch(ref x, ref width, deltaWidth, AnchorStyles.Left, AnchorStyles.Right);
            Stretch(ref y, ref height, deltaHeight, AnchorStyles.Top, AnchorStyles.Bottom);
            mBounds = new Rectangle(x, y, width, height);
        }

        private void Stretch(ref int position, ref int size, int delta, AnchorStyles near, AnchorStyles far) {
            bool isNear = (mAnchor & near) != 0, isFar = (mAnchor & far) != 0;
            if (isNear && isFar)
                size += delta;
            else if (isFar)
                position += delta;
            else if (!isNear)
                position += delta / 2;
        }

        internal void Scale(SizeF factor) {
            mBounds = new Rectangle((int)(mBounds.X * factor.Width), (int)(mBounds.Y * factor.Height),
                (int)(mBounds.Width * factor.Width), (int)(mBounds.Height * factor.Height));
        }

        /// <summary>
        /// The rectangle of the given size placed in area by this style's Alignment.
        /// </summary>
        protected Rectangle Align(Rectangle area, Size size) {
            int column = (int)mAlignment % 3, line = (int)mAlignment / 3;
            return new Rectangle(area.X + (area.Width - size.Width) * column / 2,
                area.Y + (area.Height - size.Height) * line / 2, size.Width, size.Height);
        }

        /// <summary>
        /// Creates a copy of the item style.
        /// </summary>
        public virtual object Clone() {
            return MemberwiseClone();
        }
    }
}
