namespace EvreRex.TouchList
{
    /// <summary>
    /// The SelectedIndexChangedEventHandler delegate is used to create a handler 
    /// for the SelectedIndexChanged event.
    /// </summary>
    public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs args);
}
