namespace EvreRex.TouchList
{
    /// <summary>
    /// Handler signature for supplying a row item while the list gathers one.
    /// </summary>
    public delegate void GatheringItemEventHandler(object sender, GatheringItemEventArgs args);

    /// <summary>
    /// Parameters of the GatheringItem event; nothing raises it yet.
    /// </summary>
    public class GatheringItemEventArgs : System.EventArgs
    {
    }
}
