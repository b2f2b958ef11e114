/*
 * Holds a raw handle in a sequential struct and converts to and from BrushHandle by copying the
 * pointer value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandle
{
    private IntPtr _h;
    public static implicit operator BrushHandle(NativeHandle h)
    {
        return new BrushHandle { Value = h._h };
    }

    public static explicit operator NativeHandle(BrushHandle p)
    {
        var h = new NativeHandle();
        h._h = p.Value;
        return h;
    }
}
