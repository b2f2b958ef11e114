using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct ContextHandle
{
    private IntPtr _h;
    public static implicit operator NativeHandle2(ContextHandle h)
    {
        return new NativeHandle2 { Value = h._h };
    }

    public static explicit operator ContextHandle(NativeHandle2 p)
    {
        var h = new ContextHandle();
        h._h = p.Value;
        return h;
    }
}
