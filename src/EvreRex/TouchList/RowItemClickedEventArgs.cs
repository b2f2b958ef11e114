namespace EvreRex.TouchList
{
    /// <summary>
    /// Handler signature for row item clicks; args identifies the clicked row.
    /// </summary>
    public delegate void RowItemClickedEventHandler(object sender, RowItemClickedEventArgs args);

    /// <summary>
    /// Parameters of the RowItemClicked event; nothing raises it yet.
    /// </summary>
    public class RowItemClickedEventArgs : System.EventArgs
    {
    }
}
