using System.Drawing;

namespace EvreRex.TouchList
{   
    public interface IScrollableItemStyle
    {
        /// <summary>
        /// Use whenever need to Measure any controls
        /// </summary>
        /// <param name="gr">an existing graphics to be used. No expensive operations on the Graphics object are allowed.</param>
        Size GetDocumentDimensions(Graphics gr, RowItem rowItem);
        /// <summary>
        /// Takes only the Graphics, so the view size cannot depend on a row item.
        /// </summary>
        Size GetViewDimensions(Graphics gr);
       
        bool ScrollingEnabled { get; set; }
        Rectangle Bounds { get; }
    }
}
