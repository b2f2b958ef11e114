using System;

/// <summary>
/// A raw native pointer that converts implicitly to IntPtr for interop calls.
/// </summary>
internal struct NativeHandle2 {
    internal IntPtr Value;
    public static implicit operator IntPtr(NativeHandle2 nativeHandle) {
        return nativeHandle.Value;
    }
}
