using System.Drawing;

namespace EvreRex.TouchList {
    /// <summary>
    /// An item style that shows the image of its ImageList whose index the row item holds,
    /// aligned in Bounds or stretched over them.
    /// </summary>
    public class ItemStyleImage : ItemStyle {

        private bool mStretchImage;
        private PngImageList mImageList;

        public bool StretchImage {
            get { return mStretchImage; }
            set { mStretchImage = value; }
        }

        public PngImageList ImageList {
            get { return mImageList; }
            set { mImageList = value; }
        }

        internal override void Draw(Graphics gr, Rectangle rowBounds, RowItem rowItem) {
            if (rowItem == null || !(rowItem.Data is int) || mImageList == null)
                return;
            int index = (int)rowItem.Data;
            if (index < 0 || index >= mImageList.Images.Length || mImageList.Images[index] == null)
                return;

            Image image = mImageList.Images[index];
            Rectangle area = new Rectangle(rowBounds.X + Bounds.X, rowBounds.Y + Bounds.Y, Bounds.Width, Bounds.Height);
            gr.DrawImage(image, mStretchImage ? area : Align(area, image.Size));
        }
    }
}
