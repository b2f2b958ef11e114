using System;

internal struct NativeRef
{
	private IntPtr pointer;

	/// <summary>
	/// Converting out to NativeHandle2 is implicit; converting in is explicit and copies the same
	/// pointer value.
	/// </summary>
	static public implicit operator NativeHandle2(NativeRef handle)
	{ return new NativeHandle2 { Value = handle.pointer }; }

	static public explicit operator NativeRef(NativeHandle2 handle)
	{ return new NativeRef { pointer = handle.Value }; }
}
