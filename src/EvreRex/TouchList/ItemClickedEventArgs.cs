namespace EvreRex.TouchList
{
    /// <summary>
    /// Handler signature for item clicks; args identifies the clicked item.
    /// </summary>
    public delegate void ItemClickedEventHandler(object sender, ItemClickedEventArgs args);

    /// <summary>
    /// Parameters of the ItemClicked event; nothing raises it yet.
    /// </summary>
    public class ItemClickedEventArgs : System.EventArgs
    {
    }
}
