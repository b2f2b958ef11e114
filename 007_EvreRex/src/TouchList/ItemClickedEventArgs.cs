namespace EvreRex.TouchList
{
    /// <summary>
    /// Handler signature for item clicks; args identifies the clicked item.
    /// </summary>
    public delegate void ItemClickedEventHandler(object sender, ItemClickedEventArgs args);

}
