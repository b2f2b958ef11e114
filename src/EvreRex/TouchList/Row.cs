using System.Drawing;

namespace EvreRex.TouchList
{
    /// <summary>
    /// One gathered row of a <see cref="TouchList"/>: the row items its gathering source gave for
    /// each item style of the row style it is drawn with.
    /// </summary>
    public class Row
    {
        /// <summary>
        /// Indices in the list's RowStyles of the style for ordinary rows and for the selected row.
        /// </summary>
        public static int DefaultNormalRowStyle = 0;
        public static int DefaultSelectedRowStyle = 1;

        private readonly RowStyle mStyle;
        private readonly RowItem[] mItems;

        internal Row(IGatheringItem aSource, int aRowIndex, RowStyle aStyle, bool anIsSelectedRow)
        {
            mStyle = aStyle;
            mItems = new RowItem[aStyle.ItemStyles.Count];
            for (int i = 0; i < mItems.Length; i++)
            {
                aSource.GatheringItem(out mItems[i], aRowIndex, aStyle.ItemStyles[i], anIsSelectedRow);
            }
        }

        internal RowStyle Style
        {
            get { return mStyle; }
        }

        public RowItem[] Items
        {
            get { return mItems; }
        }

        internal void Draw(Graphics gr, Rectangle bounds)
        {
            for (int i = 0; i < mItems.Length && i < mStyle.ItemStyles.Count; i++)
            {
                mStyle.ItemStyles[i].Draw(gr, bounds, mItems[i]);
            }
        }
    }
}
