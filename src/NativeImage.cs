internal sealed class NativeImage : System.IDisposable
{
    protected GdiPlusStatus lastStatus;

    protected GdiPlusStatus fallbackStatus;

    internal ImageHandle handle;

    internal NativeImage()
    {
    }

    private NativeImage(NativeImage source)
    {
        GdiPlusNative.GdipCloneImage(source.handle, out handle);
    }

    internal NativeImage(ImageHandle nativeHandle, GdiPlusStatus status)
    {
        SetHandle(nativeHandle);
    }

    public NativeImage(System.Runtime.InteropServices.ComTypes.IStream stream, bool useEmbeddedColorManagement)
    {
        GdiPlusNative.GdipLoadImageFromStream(stream, out handle);
    }

    public NativeImage(string fileName, bool useEmbeddedColorManagement)
    {
    }

    public void Dispose()
    {
        if (handle != System.IntPtr.Zero)
        {
            GdiPlusNative.GdipDisposeImage(handle);
            // Clearing the handle makes a second Dispose call skip the native release.
            handle = null;
        }
    }

    public static NativeImage Open(System.Runtime.InteropServices.ComTypes.IStream stream, bool useEmbeddedColorManagement)
    {
        return new NativeImage(stream, useEmbeddedColorManagement);
    }

    public GdiPlusStatus GetBounds(out FloatRect bounds, out Unit format)
    {
        return RecordStatus(GdiPlusNative.GdipGetImageBounds(handle, out bounds, out format));
    }

    public uint GetWidth()
    {
        GetBounds(out var bounds, out var _);
        return (uint)bounds.Width;
    }

    public GdiPlusStatus GetLastStatus()
    {
        return lastStatus;
    }

    public GdiPlusStatus GetSize(out FloatSize size)
    {
        GdiPlusStatus status = RecordStatus(GdiPlusNative.GdipGetImageDimension(handle, out var width, out var height));
        size.X = width;
        size.Y = height;
        return status;
    }

    public System.Drawing.Imaging.PixelFormat GetPixelFormat()
    {
        RecordStatus(GdiPlusNative.GdipGetImagePixelFormat(handle, out var format));
        return format;
    }

    public GdiPlusStatus GetRawFormat(out System.Guid format)
    {
        return RecordStatus(GdiPlusNative.GdipGetImageRawFormat(handle, out format));
    }

    public uint GetHeight()
    {
        GetBounds(out var bounds, out var _);
        return (uint)bounds.Height;
    }

    internal void SetHandle(ImageHandle nativeHandle)
    {
        handle = nativeHandle;
    }

    protected GdiPlusStatus RecordStatus(GdiPlusStatus status)
    {
        // Only non-zero statuses are stored, so a later success does not clear the last failure.
        if (status != GdiPlusStatus.Ok)
        {
            return lastStatus = status;
        }
        return status;
    }
}
