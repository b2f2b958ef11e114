using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct ResourceHandle
{
	private IntPtr ie;
    /// <summary>
    /// Exposes the wrapped pointer; nothing shown here sets it.
    /// </summary>
    public static implicit operator IntPtr(ResourceHandle handle)
    {
        return handle.ie;
    }
}
