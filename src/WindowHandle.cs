/*
 * Wraps an IntPtr in a sequential struct. Implicit conversions both ways let it be used wherever a
 * raw pointer is expected.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct WindowHandle
{

	private WindowHandle(IntPtr value)
	{ Value = value; }

	static public implicit operator WindowHandle(IntPtr handle) 
	{ return new WindowHandle(handle); }

	static public implicit operator IntPtr(WindowHandle handle) 
	{ return handle.Value; }

	public IntPtr Value;
}
