/*
 * Wraps a native pointer and converts implicitly back to a plain IntPtr.
 */
using System;

internal struct CustomLineCapHandle {
    private IntPtr handle;
    public static implicit operator IntPtr(CustomLineCapHandle objectHandle) {
        return objectHandle.handle;
    }
}
