/*
 * Chooses whether the scrollbar shows always, only while scrolling, or not at all.
 */
namespace EvreRex.TouchList
{
    public enum ScrollbarAnimationType
    {
        AlwaysVisible,
        VisibleDuringScrolling,
        Off
    }
}
