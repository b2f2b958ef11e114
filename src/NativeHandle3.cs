using System;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential single-field struct so it marshals the same as a bare IntPtr.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandle3
{

	private NativeHandle3(IntPtr value)
	{ Value = value; }

	/// <summary>
	/// Implicit conversions both ways let an IntPtr and this handle be used interchangeably.
	/// </summary>
	static public implicit operator NativeHandle3(IntPtr handle) 
	{ return new NativeHandle3(handle); }

	static public implicit operator IntPtr(NativeHandle3 handle) 
	{ return handle.Value; }

	public IntPtr Value;
}
