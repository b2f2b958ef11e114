/*
 * Wraps a native brush pointer that converts implicitly to IntPtr.
 */
using System;

internal struct BrushHandle {
    internal IntPtr Value;
    public static implicit operator IntPtr(BrushHandle nativeHandle) {
        return nativeHandle.Value;
    }
}
