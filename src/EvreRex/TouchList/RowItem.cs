namespace EvreRex.TouchList
{
    /// <summary>
    /// The value one item style of a row shows: a string for a text style, an image index for an
    /// image style.
    /// </summary>
    public class RowItem
    {
        private object mData;

        public object Data
        {
            get { return mData; }
            set { mData = value; }
        }
    }
}
