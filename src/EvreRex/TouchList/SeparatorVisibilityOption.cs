/*
 * Chooses whether separators follow every row or are hidden around the selected row.
 */
namespace EvreRex.TouchList
{
    public enum SeparatorVisibilityOption
    {
        VisibleAfterEveryRow,
        NotVisibleAroundSelectedRow
    }
}
