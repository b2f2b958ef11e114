namespace EvreRex.Common.Layout
{
    /// <summary>
    /// Where content lies in its rectangle. The order (row by row, left to right) is what item
    /// styles compute with: value % 3 is the column, value / 3 the line.
    /// </summary>
    public enum Alignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
