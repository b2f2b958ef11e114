namespace EvreRex.TouchList
{
    /// <summary>
    /// Handler signature for row item clicks; args identifies the clicked row.
    /// </summary>
    public delegate void RowItemClickedEventHandler(object sender, RowItemClickedEventArgs args);
}
