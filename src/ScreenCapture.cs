/*
 * Copies pixels from the screen or from a window into a Bitmap on Windows CE, using coredll's
 * GetDC, BitBlt and ReleaseDC. On other platforms SaveScreenshot returns without doing anything
 * and both capture methods return null. Each method wraps the obtained DC in a Graphics, takes
 * HDCs from both the source and the destination Graphics, and BitBlts the rectangle. It then
 * releases those HDCs before the Graphics objects are disposed, and finally releases the DC from
 * GetDC. CaptureScreen passes a zero handle, which makes GetDC return the DC for the whole screen.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class ScreenCapture
{
    /// <summary>
    /// SRCCOPY is the raster operation that copies source pixels unchanged into the destination.
    /// </summary>
    private const uint SRCCOPY = 0x00CC0020;

    [DllImport("coredll")]
    internal static extern Int32 BitBlt(
        IntPtr hdcDest,     // handle to destination device context
        Int32 nXDest,       // x-coord of destination upper-left corner
        Int32 nYDest,       // y-coord of destination upper-left corner
        Int32 nWidth,       // width of destination rectangle
        Int32 nHeight,      // height of destination rectangle
        IntPtr hdcSrc,      // handle to source device context
        Int32 nXSrc,        // x-coordinate of source rectangle
        Int32 nYSrc,        // y-coordinate of source rectangle
        UInt32 dwRop        // raster operation code
        );

    [DllImport("coredll")]
    internal static extern IntPtr GetDC(IntPtr hwnd);

    [DllImport("coredll")]
    internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

    public static void SaveScreenshot(string filename, Rectangle sourceRect)
    {
        if (Environment.OSVersion.Platform != PlatformID.WinCE)
            return;
        IntPtr desktopHdc = GetDC(IntPtr.Zero);
        using (Bitmap bmp = new Bitmap(sourceRect.Width, sourceRect.Height))
        {
            using (Graphics graphicReference = Graphics.FromHdc(desktopHdc))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    IntPtr dsthdc = g.GetHdc();
                    IntPtr srchdc = graphicReference.GetHdc();

                    // The source is read from the rectangle's Left and Top offsets and drawn at
                    // 0,0 in a bitmap of the same size, so for example a rectangle at (10, 20)
                    // that is 100×50 fills the whole bitmap.
                    BitBlt(dsthdc, 0, 0, sourceRect.Width, sourceRect.Height, srchdc, sourceRect.Left, sourceRect.Top, SRCCOPY);

                    // An HDC taken with GetHdc must be released before its Graphics is disposed or
                    // used again.
                    g.ReleaseHdc(dsthdc);
                    graphicReference.ReleaseHdc(srchdc);
                };
            }
            // Saved once the copied pixels are committed and every DC is released, so a failed
            // save holds none of them.
            ReleaseDC(IntPtr.Zero, desktopHdc);
            bmp.Save(filename, ImageFormat.Bmp);
        }
    }
    public static Bitmap CaptureScreen(Rectangle sourceRect)
    {
        if (Environment.OSVersion.Platform != PlatformID.WinCE)
        {
            return null;
        }
        return CaptureWindow(IntPtr.Zero, sourceRect);
    }
    public static Bitmap CaptureWindow(IntPtr hWnd, Rectangle sourceRect)
    {
        if (Environment.OSVersion.Platform != PlatformID.WinCE)
        {
            return null;
        }

        IntPtr desktopHdc = GetDC(hWnd);

        // The bitmap is left outside a using block because it is returned, so the caller owns it
        // and must dispose it.
        Bitmap bmp = new Bitmap(sourceRect.Width, sourceRect.Height);

        using (Graphics graphicReference = Graphics.FromHdc(desktopHdc))
        {
            using (Graphics g = Graphics.FromImage(bmp))
            {
                IntPtr dsthdc = g.GetHdc();
                IntPtr srchdc = graphicReference.GetHdc();

                BitBlt(dsthdc, 0, 0, sourceRect.Width, sourceRect.Height, srchdc, sourceRect.Left, sourceRect.Top, SRCCOPY);

                g.ReleaseHdc(dsthdc);
                graphicReference.ReleaseHdc(srchdc);
            };
        }
        {
            Int32 r = ReleaseDC(hWnd, desktopHdc);
            // ReleaseDC returns 1 when the DC was released; any other result throws with a
            // resolved message instead of returning the bitmap.
            if (r != 1)
            {
                throw new EvreRex.MessageBox.NativeException(StringResources2.ResolveString(-1873027851));
            }
            return bmp;
        }
    }
}
