using System;

/// <summary>
/// Converts implicitly in both directions with IntPtr, for passing into native calls.
/// </summary>
internal struct DeviceContextHandle {
    public IntPtr Value;
    private DeviceContextHandle(IntPtr value) {
        Value = value;
    }
    public static implicit operator IntPtr(DeviceContextHandle handle) {
        return handle.Value;
    }
    public static implicit operator DeviceContextHandle(IntPtr value) {
        return new DeviceContextHandle(value);
    }
}
