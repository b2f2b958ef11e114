namespace EvreRex.TouchList
{
	/// <summary>
	/// Handler signature used once editing has begun; args describes the edit.
	/// </summary>
	public delegate void EditingBegunEventHandler(object sender, EditingBegunEventArgs args);
}
