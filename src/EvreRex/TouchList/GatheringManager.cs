namespace EvreRex.TouchList
{
    /// <summary>
    /// Gives each row of a TouchListLite its row items from Items. An item is one string whose
    /// fields are separated by '|': main text, secondary text, left image index, right image index
    /// (indices into the image list). Missing fields stay empty, so a plain string is a main text.
    /// </summary>
    public class GatheringManager : IGatheringItem
    {
        private static readonly string[] DisplayMembers = { "MainText", "SecondaryText", "LeftImage", "RightImage" };

        internal string[] Items = new string[0];
        internal PngImageList m_ImageList;

        public void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
        {
            anItem = new RowItem();
            string item = GetItem(aRowIndex);
            if (item == null)
                return;

            string[] fields = item.Split('|');
            int field = System.Array.IndexOf(DisplayMembers, aRowItemStyle.DisplayMember);
            if (field < 0 || field >= fields.Length)
                return;

            if (aRowItemStyle is ItemStyleImage)
            {
                int index;
                if (m_ImageList != null && int.TryParse(fields[field], out index) && index >= 0 && index < m_ImageList.Images.Length)
                    anItem.Data = index;
            }
            else
            {
                anItem.Data = fields[field];
            }
        }

        /// <summary>
        /// The whole item string of a row, or null outside Items.
        /// </summary>
        internal string GetItem(int aRowIndex)
        {
            return Items != null && aRowIndex >= 0 && aRowIndex < Items.Length ? Items[aRowIndex] : null;
        }
    }
}
