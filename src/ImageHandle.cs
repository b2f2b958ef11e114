/*
 * Wraps one native pointer as an image handle that converts implicitly from and to IntPtr, and
 * from a null string.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// With one IntPtr field in sequential layout, the struct has the size and shape of a bare pointer
/// when marshalled.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct ImageHandle
{
	private IntPtr id;
    /// <summary>
    /// Only a null string is accepted and gives a zero handle; any non-null string, even an empty
    /// one, throws ArgumentException.
    /// </summary>
    public static implicit operator ImageHandle(String value)
    {
        if (value != null)
        {
            throw new System.ArgumentException();
        }

        return new ImageHandle();
    }

    public static implicit operator ImageHandle(IntPtr value)
    {
        ImageHandle handle = new ImageHandle();
        handle.id = value;
        
        return handle;
    }

    public static implicit operator IntPtr(ImageHandle handle)
    {
        return handle.id;
    }
}
