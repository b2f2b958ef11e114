using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct DeviceHandle
{
    public IntPtr Value;

    private DeviceHandle(IntPtr value)
    {
        Value = value;
    }

    public static implicit operator IntPtr(DeviceHandle h)
    {
        return h.Value;
    }

    public static implicit operator DeviceHandle(IntPtr address)
    {
        return new DeviceHandle(address);
    }
}
