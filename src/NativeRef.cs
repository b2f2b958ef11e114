using System;

internal struct NativeRef
{
	private IntPtr pointer;

	/// <summary>
	/// Converting out to BrushHandle is implicit; converting in is explicit and copies the same
	/// pointer value.
	/// </summary>
	static public implicit operator BrushHandle(NativeRef handle)
	{ return new BrushHandle { Value = handle.pointer }; }

	static public explicit operator NativeRef(BrushHandle handle)
	{ return new NativeRef { pointer = handle.Value }; }
}
