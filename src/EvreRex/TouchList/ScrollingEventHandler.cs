/*
 * Declares the scrolling handler, whose ScrollingEventArgs comes from the common drawing
 * namespace.
 */
using EvreRex.Common.Drawing;

namespace EvreRex.TouchList
{
    public delegate void ScrollingEventHandler(object sender, ScrollingEventArgs args);
}
