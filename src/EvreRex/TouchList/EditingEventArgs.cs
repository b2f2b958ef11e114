namespace EvreRex.TouchList
{
    /// <summary>
    /// Outcome of a finished edit. Save is 0, the enum's default value.
    /// </summary>
    public enum EditingFinishedType
    {
        Save,
        Discard
    }

    public delegate void EditingEventHandler(object sender, EditingEventArgs e);

    /// <summary>
    /// Parameters of the Editing event; nothing raises it yet.
    /// </summary>
    public class EditingEventArgs : System.EventArgs
    {
    }
}
