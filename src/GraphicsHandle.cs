/*
 * Wraps one native pointer in a sequential-layout struct that converts implicitly to IntPtr.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct GraphicsHandle
{
	private IntPtr handle;
    public static implicit operator IntPtr(GraphicsHandle handle)
    {
        return handle.handle;
    }
}
