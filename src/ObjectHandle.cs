using System;

/// <summary>
/// An opaque pointer that can only be read by converting it to IntPtr.
/// </summary>
internal struct ObjectHandle {
    private IntPtr handle;
    public static implicit operator IntPtr(ObjectHandle objectHandle) {
        return objectHandle.handle;
    }
}
