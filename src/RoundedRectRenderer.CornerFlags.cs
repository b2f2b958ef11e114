using System;

internal static partial class RoundedRectRenderer{

	/// <summary>
	/// The corners to round; the CRV_ sets match BorderSides'.
	/// </summary>
	[Flags]
	internal enum CornerFlags{
		Top_Left = 1,
		Top_Right = 2,
		Bottom_Right = 4,
		Bottom_Left = 8,
		CRV_NW = Top_Left,
		CRV_SW = Bottom_Left,
		CRV_WEST = Top_Left | Top_Right,
		CRV_ALL = Top_Left | Top_Right | Bottom_Right | Bottom_Left
	}
}
