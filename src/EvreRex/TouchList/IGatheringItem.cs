/*
 * Declares a callback that builds a row's item from its index, style and selection state.
 */
namespace EvreRex.TouchList
{
    public interface IGatheringItem
    {
        void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow);
    }
}
