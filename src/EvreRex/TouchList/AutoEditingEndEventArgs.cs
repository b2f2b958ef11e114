namespace EvreRex.TouchList
{
    /// <summary>
    /// Handler signature for the end of an automatic edit; args carries details.
    /// </summary>
    public delegate void AutoEditingEndEventHandler(object sender, AutoEditingEndEventArgs args);

    /// <summary>
    /// Parameters of the AutoEditingEnd event; nothing raises it yet.
    /// </summary>
    public class AutoEditingEndEventArgs : System.EventArgs
    {
    }
}
