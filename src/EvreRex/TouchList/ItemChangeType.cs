/*
 * Declares the row-item-changed handler and the change kinds: size, content, non-visual, and row
 * insertion or removal.
 */
namespace EvreRex.TouchList
{
    public delegate void RowItemChangedEventHandler(object sender, ItemChangedEventArgs e);

    public enum ItemChangeType
    {
        DimensionsChanged,
        ContentChanged,
        NoVisualChanged,
        AllRowItemsRemoved,
        RowItemInserted,
        OneRowItemRemoved
    }
}
