/*
 * Wraps an image object from the EvreRex.MessageBox COM interfaces and caches its pixel size. Each
 * static From* method activates a new imaging factory. The factory decodes a file name or a byte
 * buffer, where the buffer comes from an assembly resource, a MemoryStream, a raw array or a
 * Bitmap saved as BMP. The result goes to SetImage, which releases any earlier image and reads the
 * new size. Draw renders through the Graphics device context, and Dispose releases the COM object.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using EvreRex.MessageBox;

internal sealed class ImageWrapper : IDisposable {
    private EvreRex.MessageBox.IImage image;
    /// <summary>
    /// Cached by SetImage from GetImageInfo, so GetSize makes no COM call; it is 0 by 0 when no
    /// image is set.
    /// </summary>
    private Size size;
    public ImageWrapper() {
    }
    public ImageWrapper Clone() {
        return MemberwiseClone() as ImageWrapper;
    }
    /// <summary>
    /// A second call does nothing, because image is null after the first release; size keeps its
    /// last value.
    /// </summary>
    public void Dispose() {
        if (image != null) {
            Marshal.ReleaseComObject(image);
            image = null;
        }
    }
    public static ImageWrapper FromFile(string fileName) {
        ImageWrapper wrapper = new ImageWrapper();
        wrapper.SetImage(LoadFromFile(fileName));
        return wrapper;
    }
    public static ImageWrapper FromResource(Assembly assembly, string resourceName) {
        // The name is resolved first, so a partial resource name can be given.
        string fullName = FindResourceName(assembly, resourceName);
        ImageWrapper wrapper = new ImageWrapper();
        wrapper.SetImage(LoadFromResource(assembly, fullName));
        return wrapper;
    }
    public static ImageWrapper FromStream(MemoryStream stream) {
        ImageWrapper wrapper = new ImageWrapper();
        wrapper.SetImage(LoadFromStream(stream));
        return wrapper;
    }
    public static ImageWrapper FromBytes(byte[] data) {
        ImageWrapper wrapper = new ImageWrapper();
        wrapper.SetImage(LoadFromBytes(data));
        return wrapper;
    }
    /// <summary>
    /// An exact match wins. Otherwise the first manifest name containing resourceName wins, in the
    /// order the assembly lists them, so "Logo.png" finds "App.Images.Logo.png". With no match the
    /// input comes back unchanged and is then looked up as is.
    /// </summary>
    internal static string FindResourceName(Assembly assembly, string resourceName) {
        foreach (string name in assembly.GetManifestResourceNames()) {
            if (name.Equals(resourceName)) {
                return resourceName;
            }
        }
        foreach (string name in assembly.GetManifestResourceNames()) {
            if (name.IndexOf(resourceName) > -1) {
                return name;
            }
        }
        return resourceName;
    }
    public static ImageWrapper FromBitmap(Bitmap bitmap) {
        ImageWrapper wrapper = new ImageWrapper();
        wrapper.SetImage(LoadFromBitmap(bitmap));
        return wrapper;
    }
    /// <summary>
    /// Releases the previous image first. Passing null leaves no image and a 0 by 0 size.
    /// </summary>
    public void SetImage(EvreRex.MessageBox.IImage newImage) {
        if (image != null) {
            Marshal.ReleaseComObject(image);
            image = null;
        }
        image = newImage;
        if (newImage != null) {
            ImageInfo info;
            image.GetImageInfo(out info);
            size = new Size((int)info.Width, (int)info.Height);
            return;
        }
        size = new Size(0, 0);
    }
    private static EvreRex.MessageBox.IImagingFactory CreateImagingFactory() {
        // A new factory is activated for every load. Its class ID is the GUID parsed from the
        // string StringResources2.ResolveString returns for this key.
        return (EvreRex.MessageBox.IImagingFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(StringResources2.ResolveString(-1873027767))));
    }
    private static EvreRex.MessageBox.IImage LoadFromFile(string fileName) {
        EvreRex.MessageBox.IImagingFactory factory = CreateImagingFactory();
        EvreRex.MessageBox.IImage result;
        factory.CreateImageFromFile(fileName, out result);
        return result;
    }
    private static EvreRex.MessageBox.IImage LoadFromResource(Assembly assembly, string resourceName) {
        EvreRex.MessageBox.IImagingFactory factory = CreateImagingFactory();
        EvreRex.MessageBox.IImage result;
        // The resource stream must be a MemoryStream for this cast. A name that matches no
        // resource yields null, which then fails at GetBuffer.
        MemoryStream stream = (MemoryStream)assembly.GetManifestResourceStream(resourceName);
        byte[] buffer = stream.GetBuffer();
        // GetBuffer returns the whole backing array, which can be longer than the data, so the
        // byte count passed is stream.Length.
        factory.CreateImageFromBuffer(buffer, (uint)stream.Length, default(BufferDisposalFlag), out result);
        return result;
    }
    private static EvreRex.MessageBox.IImage LoadFromStream(MemoryStream source) {
        EvreRex.MessageBox.IImagingFactory factory = CreateImagingFactory();
        EvreRex.MessageBox.IImage result;
        MemoryStream stream = source;
        // The bytes are read from the start of the backing array, whatever the stream's Position
        // is.
        byte[] buffer = stream.GetBuffer();
        factory.CreateImageFromBuffer(buffer, (uint)stream.Length, default(BufferDisposalFlag), out result);
        return result;
    }
    private static EvreRex.MessageBox.IImage LoadFromBytes(byte[] data) {
        EvreRex.MessageBox.IImagingFactory factory = CreateImagingFactory();
        EvreRex.MessageBox.IImage result;
        factory.CreateImageFromBuffer(data, (uint)data.Length, default(BufferDisposalFlag), out result);
        return result;
    }
    private static EvreRex.MessageBox.IImage LoadFromBitmap(Bitmap bitmap) {
        EvreRex.MessageBox.IImagingFactory factory = CreateImagingFactory();
        EvreRex.MessageBox.IImage result;
        MemoryStream stream = new MemoryStream();
        // The bitmap is encoded as BMP in memory, so the factory decodes it like any other image
        // buffer.
        bitmap.Save(stream, ImageFormat.Bmp);
        byte[] buffer = stream.GetBuffer();
        factory.CreateImageFromBuffer(buffer, (uint)stream.Length, default(BufferDisposalFlag), out result);
        return result;
    }
    private static EvreRex.MessageBox.IImage LoadFromBitmapPixels(Bitmap bitmap) {
        EvreRex.MessageBox.IImagingFactory factory = CreateImagingFactory();
        EvreRex.MessageBox.IImage result;
        Rectangle bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        BitmapData data = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
        IntPtr scan0 = data.Scan0;
        int length = bitmap.Width * bitmap.Height * 3;
        byte[] pixels = new byte[length];
        Marshal.Copy(scan0, pixels, 0, length);
        factory.CreateImageFromBuffer(pixels, (uint)pixels.Length, default(BufferDisposalFlag), out result);
        bitmap.UnlockBits(data);
        return result;
    }
    public void Draw(Graphics graphics, Rectangle bounds) {
        if (image == null) {
            return;
        }
        // bounds holds the native RECT (Width is the right edge, Height the bottom; see
        // MessageBoxPanel.GetImageDisplayRectangle), so only an inverted rectangle is skipped.
        if (bounds.X > bounds.Width || bounds.Y > bounds.Height) {
            return;
        }
        // The HDC is released on success and on error, before the wrapped exception propagates.
        IntPtr hdc = graphics.GetHdc();
        try {
            image.Draw(hdc, ref bounds, IntPtr.Zero);
        }
        catch (Exception ex) {
            // The new message places the inner exception's message between two resource strings;
            // the caught exception is not attached as InnerException.
            throw new ArgumentException(StringResources2.ResolveString(-1873027740) + ex.Message + StringResources2.ResolveString(-1873027965));
        }
        finally {
            graphics.ReleaseHdc(hdc);
        }
    }
    public Size GetSize() {
        return size;
    }
}
