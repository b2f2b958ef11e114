namespace EvreRex.TouchList
{
    /// <summary>
    /// Handler signature; args carries the details of the automatic edit starting.
    /// </summary>
    public delegate void AutoEditingBeginEventHandler(object sender, AutoEditingBeginEventArgs args);

    /// <summary>
    /// Parameters of the AutoEditingBegin event; nothing raises it yet.
    /// </summary>
    public class AutoEditingBeginEventArgs : System.EventArgs
    {
    }
}
