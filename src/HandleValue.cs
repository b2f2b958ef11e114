using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct HandleValue
{
    public IntPtr Value;

    private HandleValue(IntPtr value)
    {
        Value = value;
    }

    public static implicit operator IntPtr(HandleValue h)
    {
        return h.Value;
    }

    public static implicit operator HandleValue(IntPtr address)
    {
        return new HandleValue(address);
    }
}
