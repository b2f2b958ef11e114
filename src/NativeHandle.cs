using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct NativeHandle
{
    private IntPtr _h;
    public static implicit operator NativeHandle2(NativeHandle h)
    {
        return new NativeHandle2 { Value = h._h };
    }

    public static explicit operator NativeHandle(NativeHandle2 p)
    {
        var h = new NativeHandle();
        h._h = p.Value;
        return h;
    }
}
