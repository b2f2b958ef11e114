using System;

namespace EvreRex.iWheel
{
  /// <summary>
  /// Provides data for the <see cref="Cylinder.SelectedIndexChanged"/> event.
  /// </summary>
  public class IndexChangedEventArgs : EventArgs
  {
	 //=====================================================================

	 #region private assets
	 private int fOriginalIndex;
	 private int fNewIndex;
	 #endregion
	 #region constructor

	 /// <summary>
	 /// Creates a new instance of the IndexChangedEventArgs class.
	 /// </summary>
	 /// <param name="aOriginalIndex">The original index value.</param>
	 /// <param name="aNewIndex">The new index value.</param>
	 public IndexChangedEventArgs(int aOriginalIndex, int aNewIndex)
	 {
		// The original index is -1 when nothing was selected before, as when data is first
		// assigned to an empty cylinder.
		this.fOriginalIndex = aOriginalIndex;
		this.fNewIndex = aNewIndex;
	 }
	 #endregion

	 /// <summary>
	 /// Gets the original index before the change.
	 /// </summary>
	 public int OriginalIndex
	 {
		get { return fOriginalIndex; }
	 }

	 /// <summary>
	 /// Get the new index that was just set.
	 /// </summary>
	 public int NewIndex
	 {
		get { return fNewIndex; }
	 }
  }
}
