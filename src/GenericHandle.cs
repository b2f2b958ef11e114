using System;

/// <summary>
/// Converts implicitly in both directions with IntPtr, for passing into native calls.
/// </summary>
internal struct GenericHandle {
    public IntPtr Value;
    private GenericHandle(IntPtr value) {
        Value = value;
    }
    public static implicit operator IntPtr(GenericHandle handle) {
        return handle.Value;
    }
    public static implicit operator GenericHandle(IntPtr value) {
        return new GenericHandle(value);
    }
}
