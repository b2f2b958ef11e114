namespace EvreRex.TouchList
{
	/// <summary>
	/// Handler signature used once editing has begun; args describes the edit.
	/// </summary>
	public delegate void EditingBegunEventHandler(object sender, EditingBegunEventArgs args);

	/// <summary>
	/// Parameters of the EditingBegun event; nothing raises it yet.
	/// </summary>
	public class EditingBegunEventArgs : System.EventArgs
	{
	}
}
