/*
 * Serves as the base for GDI+ brush wrappers. A subclass constructor creates the native brush,
 * stores its handle with SetHandle and assigns the creation result to status directly. Every later
 * GDI+ result goes through UpdateStatus, which keeps only the latest failure. TakeStatus returns
 * that value and resets it to Ok.
 */
using System;

/// <summary>
/// Owns a native handle, freed by Dispose. Errors are kept in status the same way as in
/// NativeMatrix.
/// </summary>
internal class NativeBrush : IDisposable {
    protected GdiPlusStatus status;
    internal BrushHandle handle;
    /// <summary>
    /// Leaves the handle zero and marks status NotImplemented until a subclass constructor
    /// overwrites it.
    /// </summary>
    public NativeBrush() {
        UpdateStatus(GdiPlusStatus.NotImplemented);
    }
    public NativeBrush(BrushHandle nativeHandle, GdiPlusStatus initialStatus) {
        status = initialStatus;
        SetHandle(nativeHandle);
    }
    internal virtual NativeBrush Clone() {
        BrushHandle clonedHandle;
        clonedHandle = default(BrushHandle);
        // The copy is always a plain NativeBrush and inherits this object's current status, so an
        // earlier unread failure carries over to it.
        UpdateStatus(GdiPlusNative.GdipCloneBrush(handle, out clonedHandle));
        return new NativeBrush(clonedHandle, status);
    }
    public void Dispose() {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
    protected virtual void ReleaseResources(bool disposing) {
        // A zero handle means there is nothing to free, so repeated calls delete the brush only
        // once.
        if (handle.Value != IntPtr.Zero) {
            GdiPlusNative.GdipDeleteBrush(handle);
            handle = default(BrushHandle);
        }
    }
    private void Delete() {
        ReleaseResources(true);
    }
    public GdiPlusStatus TakeStatus() {
        GdiPlusStatus lastStatus = status;
        status = GdiPlusStatus.Ok;
        return lastStatus;
    }
    private BrushType GetBrushType() {
        BrushType type;
        UpdateStatus(GdiPlusNative.GdipGetBrushType(handle, out type));
        return type;
    }
    public void SetHandle(BrushHandle nativeHandle) {
        handle = nativeHandle;
    }
    protected GdiPlusStatus UpdateStatus(GdiPlusStatus result) {
        if (result != GdiPlusStatus.Ok) {
            return status = result;
        }
        return result;
    }
}
