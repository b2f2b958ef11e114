/*
 * Exposes the offset, view and document heights and the bar rectangle that a vertical scrollbar is
 * drawn from.
 */
using System.Drawing;

namespace EvreRex.TouchList
{
    public interface IVerticallyScrollable
    {
        Rectangle VerticalScrollBarArea { get;}
        int OffsetY { get;}
        int VerticalViewDimension { get;}
        int VerticalDocumentDimension { get;}
    }
}
