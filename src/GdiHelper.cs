/*
 * Draws bitmaps onto a Graphics with constant-alpha blending, and offers smaller drawing helpers:
 * text measurement, bitmap resizing, a plain blit and a rounded border. DrawAlphaBitmap picks the
 * path. On Windows CE it calls the coredll AlphaBlend; the first time that entry point is missing,
 * it switches to LegacyAlphaBlend in the EvreRex.Common native library and stays there while the
 * static UseFallbackBlend flag is set. On other platforms it uses DrawBitmapWithGdi through gdi32.
 * Each blending path takes the destination HDC from the Graphics and releases it before returning,
 * so the Graphics can be drawn on again afterwards.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

internal static class GdiHelper
{
    /// <summary>
    /// Shared by every caller. It is set to true only after the CE AlphaBlend call has thrown
    /// MissingMethodException and the fallback has run, and nothing in this class clears it. While
    /// it is true, DrawAlphaBitmap on CE skips AlphaBlend entirely.
    /// </summary>
    internal static bool UseFallbackBlend;

    /// <summary>
    ///  API declaration pour GDI+ (CE)
    /// </summary>
    [DllImport("coredll.dll")]
    public static extern int BitBlt(IntPtr p_hdc,
        int p_X,
        int p_Y,
        int p_Width,
        int p_Height,
        IntPtr p_hdcSrc,
        int p_XSrc,
        int p_YSrc,
        UInt32 p_Dwrop);

    /// <summary>
    ///  API déclaration pour GDI+ (CE)
    /// </summary>
    [DllImport("coredll.dll")]
    private static extern int
        AlphaBlend(
        IntPtr p_hdcDest,
        int p_xDest,
        int p_yDest,
        int p_cxDest,
        int p_cyDest,
        IntPtr p_hdcSrc,
        int p_xSrc,
        int p_ySrc,
        int p_cxSrc,
        int p_cySrc,
        BlendFunction p_ftn);

    /// <summary>
    ///  API déclaration pour GDI+ (Mobile 2003)
    /// </summary>
    [DllImport("gdi32.dll")]
    private static extern bool
                     GdiAlphaBlend(
                     IntPtr p_hdcDest,
                     int p_xDest,
                     int p_yDest,
                     int p_cxDest,
                     int p_cyDest,
                     IntPtr p_hdcSrc,
                     int p_xSrc,
                     int p_ySrc,
                     int p_cxSrc,
                     int p_cySrc,
                     BlendFunction p_ftn);

    /// <summary>
    ///  API déclaration pour GDI+ (Mobile 2003)
    /// </summary>
    [DllImport("gdi32.dll",SetLastError=true)]
    private static extern IntPtr CreateCompatibleDC(IntPtr p_hdc);

    /// <summary>
    ///  API déclaration pour GDI+ (Mobile 2003)
    /// </summary>
    [DllImport("gdi32.dll",SetLastError=true)]
    private static extern bool DeleteDC(IntPtr p_hdc);

    /// <summary>
    ///  API déclaration pour GDI+ (Mobile 2003)
    /// </summary>
    [DllImport("gdi32.dll",SetLastError=true)]
    private static extern IntPtr SelectObject(IntPtr p_hdc,IntPtr p_hgdiobj);

    /// <summary>
    ///  API déclaration pour GDI+ (Mobile 2003)
    /// </summary>
    [DllImport("gdi32.dll",SetLastError=true)]
    private static extern bool DeleteObject(IntPtr p_hObject);

    /// <summary>
    ///  API déclaration pour GDI+ (CE)
    /// </summary>
    [DllImport("coredll.dll", EntryPoint = "DeleteObject")]
    private static extern bool DeleteObjectCE(IntPtr p_hObject);

    /// <summary>
    ///  API déclaration pour GDI+ (bibliothèque native)
    /// </summary>
    [DllImport("EvreRex.Common.dll", SetLastError = true)]
    private static extern IntPtr BeeAlphaBlend(IntPtr p_Dest, IntPtr p_bmp, byte p_Transparency);

    /// <summary>
    ///  API déclaration pour GDI+ (bibliothèque native)
    /// </summary>
    [DllImport("EvreRex.Common.dll", SetLastError = true)]
    private static extern bool BeeAlphaBlend3(IntPtr p_Dest, IntPtr p_Bmp, int p_Width, int p_Height, byte p_Transparency);

    /// <summary>
    /// Desktop path. GetHbitmap makes a new GDI bitmap, which is selected into a memory DC
    /// compatible with the destination, blended over the whole bitmap at (p_X, p_Y) with no
    /// scaling, then deselected and deleted.
    /// </summary>
    static public void DrawBitmapWithGdi(Graphics p_Graphics, Bitmap p_Bmp, int p_X, int p_Y, byte p_Alpha)
    {
        IntPtr destHdc = p_Graphics.GetHdc();
        IntPtr memoryDc = CreateCompatibleDC(destHdc);
        IntPtr previousObject = SelectObject(memoryDc, p_Bmp.GetHbitmap());
        GdiAlphaBlend(destHdc, p_X, p_Y, p_Bmp.Width, p_Bmp.Height, memoryDc, 0, 0, p_Bmp.Width, p_Bmp.Height, new BlendFunction(0, 0, p_Alpha, 0));
        // Selecting the previous object back returns the bitmap handle and frees it from the DC;
        // the bitmap must be deselected before DeleteObject can remove it, and this is the only
        // reference to the HBITMAP from GetHbitmap.
        IntPtr selectedBitmap = SelectObject(memoryDc, previousObject);
        DeleteObject(selectedBitmap);
        DeleteDC(memoryDc);
        // The Graphics cannot be drawn on again until its HDC is released.
        p_Graphics.ReleaseHdc(destHdc);
    }

    /// <summary>
    /// The return value reports the shared fallback flag, not success: true means LegacyAlphaBlend
    /// is used on CE, now or from an earlier call. On other platforms it returns whatever the flag
    /// already holds.
    /// </summary>
    static public bool DrawAlphaBitmap(Graphics p_Graphics, Bitmap p_Bmp, byte p_Alpha, int p_X, int p_Y)
    {
        BlendFunction blendFunc = new BlendFunction(0, 0, p_Alpha, 0);

        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            if (UseFallbackBlend)
            {
                LegacyAlphaBlend(p_Graphics, p_Bmp, p_Alpha, p_X, p_Y);
                // Returns straight away; LegacyAlphaBlend takes and releases its own HDC.
                return UseFallbackBlend;
            }

            // On CE the source DC comes from a Graphics over the bitmap itself, so no separate
            // HBITMAP or memory DC is created on this path.
            using (Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(p_Bmp))
            {
                IntPtr destHdc = p_Graphics.GetHdc();
                IntPtr sourceHdc = bitmapGraphics.GetHdc();
                try
                {
                    // If coredll has no AlphaBlend export, the runtime throws
                    // MissingMethodException when this call is first bound, which the catch below
                    // turns into the fallback.
                    AlphaBlend(destHdc, p_X, p_Y, p_Bmp.Width, p_Bmp.Height,
                        sourceHdc, 0, 0, p_Bmp.Width, p_Bmp.Height, blendFunc);
                }
                catch (MissingMethodException) // in case MethodName didn't exist in library.
                {
                    // Both HDCs are released before the fallback because LegacyAlphaBlend calls
                    // GetHdc on p_Graphics again. Zeroing the locals stops the release block after
                    // the catch from releasing them a second time.
                    IntPtr dummy = IntPtr.Zero;
                    if (!dummy.Equals(destHdc))
                    {
                        p_Graphics.ReleaseHdc(destHdc);
                        destHdc = IntPtr.Zero;
                    }
                    dummy = IntPtr.Zero;
                    if (!dummy.Equals(sourceHdc))
                    {
                        bitmapGraphics.ReleaseHdc(sourceHdc);
                        sourceHdc = IntPtr.Zero;
                    }

                    LegacyAlphaBlend(p_Graphics, p_Bmp, p_Alpha, p_X, p_Y);
                    // Set only after the fallback returns; if LegacyAlphaBlend throws, the flag
                    // stays false and the exception leaves this method.
                    UseFallbackBlend = true;
                }

                // Normal-path release. After the catch both locals are IntPtr.Zero, so these
                // checks skip the release.
                IntPtr released = IntPtr.Zero;
                if (!released.Equals(destHdc))
                {
                    p_Graphics.ReleaseHdc(destHdc);
                    destHdc = IntPtr.Zero;
                }

                released = IntPtr.Zero;
                if (!released.Equals(sourceHdc))
                {
                    bitmapGraphics.ReleaseHdc(sourceHdc);
                    sourceHdc = IntPtr.Zero;
                }
            }
        }
        else
        {
            DrawBitmapWithGdi(p_Graphics, p_Bmp, p_X, p_Y, p_Alpha);
        }
        // After a first successful fallback this returns true, and later CE calls return it from
        // the early branch.
        return UseFallbackBlend;
    }

    /// <summary>
    /// The native call takes a transparency value, the inverse of alpha. For example, alpha 200 is
    /// passed as 55 and alpha 255 as 0. It takes the bitmap's size and no position, so p_X and p_Y
    /// are not passed on.
    /// </summary>
    static private void LegacyAlphaBlend(Graphics p_Graphics, Bitmap p_Bmp, byte p_Alpha, int p_X, int p_Y)
    {
        IntPtr destHdc = p_Graphics.GetHdc();
        // GetHbitmap creates a new GDI bitmap on every call; it is freed with the CE DeleteObject
        // right after the native call.
        IntPtr hBitmap = p_Bmp.GetHbitmap();

        // On failure the DC is released first, then the message is shown and a
        // MissingMethodException is thrown. A caller in DrawAlphaBitmap's catch would see that
        // exception propagate. The GDI bitmap made for the call is deleted either way.
        bool blended = BeeAlphaBlend3(destHdc, hBitmap, p_Bmp.Width, p_Bmp.Height, (byte)(255 - p_Alpha));
        DeleteObjectCE(hBitmap);
        if (!blended)
        {
            p_Graphics.ReleaseHdc(destHdc);
            string strMsg = StringResources2.ResolveString(-1873028991);
            MessageBox.Show(strMsg);
            throw new MissingMethodException(strMsg);
        }
        // Success path: the DC is released here, since the failure branch already released it
        // before throwing.
        p_Graphics.ReleaseHdc(destHdc);

    }

    /// <summary>
    /// Splits a packed 32-bit value into a low word (mode) and a high word (subMode) and builds a
    /// text line from resource strings. For example, 0x00030005 gives subMode 3 and mode 5. The
    /// cast to uint before masking makes the shift logical, so -1 gives subMode 65535 rather than
    /// -1.
    /// </summary>
    private static string GetInkMode(int inkMode, out int subMode, out int mode)
    {
        mode = inkMode & 0xffff;
        subMode = (int)(((uint)inkMode & 0xffff0000) >> 16);

        StringBuilder builder = new StringBuilder(StringResources2.ResolveString(-1873029059));
        // Sub-modes 1 to 8 each append their own resource string; every other value, including 0
        // and 65535, takes the default entry.
        switch (subMode)
        {
            case 1:
                builder.Append(StringResources2.ResolveString(-1873029028));
                break;
            case 2:
                builder.Append(StringResources2.ResolveString(-1873029052));
                break;
            case 3:
                builder.Append(StringResources2.ResolveString(-1873029226));
                break;
            case 4:
                builder.Append(StringResources2.ResolveString(-1873029156));
                break;
            case 5:
                builder.Append(StringResources2.ResolveString(-1873029149));
                break;
            case 6:
                builder.Append(StringResources2.ResolveString(-1873029364));
                break;
            case 7:
                builder.Append(StringResources2.ResolveString(-1873029337));
                break;
            case 8:
                builder.Append(StringResources2.ResolveString(-1873029251));
                break;
            default:
                builder.Append(StringResources2.ResolveString(-1873029486));
                break;
        }
        builder.Append(StringResources2.ResolveString(-1873029445));
        // The raw packed value is written in decimal, followed by the low-word mode.
        builder.Append(inkMode.ToString());
        builder.Append(StringResources2.ResolveString(-1873029460));
        builder.Append(mode.ToString());
        builder.Append(StringResources2.ResolveString(-1873029429));

        return builder.ToString();
    }

    /// <summary>
    ///  Mesure la taille d'une chaîne donnée
    /// </summary>
    static public Size MeasureText(Control p_Control, string p_String, Font p_Font)
    {
        // A Graphics is created and disposed on each call, so this needs a control that can create
        // one.
        using (Graphics g = p_Control.CreateGraphics())
        {
            try
            {
                SizeF stringSize = g.MeasureString(p_String, p_Font);
                // The float size is truncated, not rounded: 37.8 by 14.9 becomes 37 by 14.
                return new Size((int)stringSize.Width, (int)stringSize.Height);
            }
            catch
            {
                // Any measuring failure yields a fixed 20 by 20 size instead of an exception.
                return new Size(20, 20);
            }
        }
    }

    /// <summary>
    ///  Redimensionne une image bitmap
    /// </summary>
    static public Bitmap ResizeBitmap(Bitmap p_ImgOrg, Size p_NewSize)
    {
        // When the sizes already match, the same instance is returned. The caller then holds one
        // bitmap and must not dispose the original while still using the result.
        if (p_ImgOrg.Width == p_NewSize.Width && p_ImgOrg.Height == p_NewSize.Height)
            return p_ImgOrg;

        // On crée et on initialise l'image à retourner.
        Bitmap imgConvert;
        Graphics g;

        // A new bitmap is allocated otherwise, and the caller owns it.
        imgConvert = new Bitmap(p_NewSize.Width, p_NewSize.Height);

        // On crée un objet Graphics liée à l'image résultat.
        g = Graphics.FromImage(imgConvert);

        // On dessine l'image d'origine dans l'image résultat de façon redimensionnée.
        g.DrawImage(p_ImgOrg,
            new Rectangle(0, 0, p_NewSize.Width, p_NewSize.Height),
            new Rectangle(0, 0, p_ImgOrg.Width, p_ImgOrg.Height),
            GraphicsUnit.Pixel);

        // On libère les ressoucres.
        g.Dispose();

        // On retourne le résultat.
        return imgConvert;
    }

    /// <summary>
    ///  BitBlt
    /// </summary>
    static public int BitBltCopy(IntPtr p_Dest, int p_Width, int p_Height, IntPtr p_Source)
    {
        unchecked
        {
            // Copies a p_Width by p_Height block from the origin of the source DC to the origin of
            // the destination DC, and returns the native result unchanged.
            return BitBlt
                (p_Dest,
                0, 0, p_Width, p_Height,
                p_Source, 0, 0,
                0x00CC0020);
        }
    }

    /// <summary>
    ///  Dessine une tabulation Ink.
    /// </summary>
    internal static void DrawRoundedBorder(Graphics p_Graphics, Pen p_Pen, Color p_ColorFinger, Rectangle p_Rect, Size p_RoundSize)
    {
        // Builds an octagon whose corners are cut by half the round size. For a rect from (0,0) to
        // (100,40) with a 10 by 10 round size, the points are (5,1), (95,1), (100,5), (100,35),
        // (95,40), (5,40), (1,35) and (1,5). The top and left edges sit one pixel inside the lines
        // drawn at Top and Left.
        Point[] points = new Point[8];
        points[0].X = p_Rect.Left + p_RoundSize.Width / 2;
        points[0].Y = p_Rect.Top + 1;
        points[1].X = p_Rect.Right - p_RoundSize.Width / 2;
        points[1].Y = p_Rect.Top + 1;
        points[2].X = p_Rect.Right;
        points[2].Y = p_Rect.Top + p_RoundSize.Height / 2;
        points[3].X = p_Rect.Right;
        points[3].Y = p_Rect.Bottom - p_RoundSize.Height / 2;
        points[4].X = p_Rect.Right - p_RoundSize.Width / 2;
        points[4].Y = p_Rect.Bottom;
        points[5].X = p_Rect.Left + p_RoundSize.Width / 2;
        points[5].Y = p_Rect.Bottom;
        points[6].X = p_Rect.Left + 1;
        points[6].Y = p_Rect.Bottom - p_RoundSize.Height / 2;
        points[7].X = p_Rect.Left + 1;
        points[7].Y = p_Rect.Top + p_RoundSize.Height / 2;


        // The brush is created here and disposed at the end; p_Pen stays owned by the caller.
        Brush brush = new SolidBrush(p_ColorFinger);
        // Each side is drawn as a line between the midpoints of two corner ellipses, and each
        // corner as a filled then outlined ellipse of the full round size.
        p_Graphics.DrawLine(p_Pen, p_Rect.Left + p_RoundSize.Width / 2, p_Rect.Top, p_Rect.Right - p_RoundSize.Width / 2, p_Rect.Top);
        p_Graphics.FillEllipse(brush, p_Rect.Right - p_RoundSize.Width, p_Rect.Top, p_RoundSize.Width, p_RoundSize.Height);
        p_Graphics.DrawEllipse(p_Pen, p_Rect.Right - p_RoundSize.Width, p_Rect.Top, p_RoundSize.Width, p_RoundSize.Height);
        p_Graphics.DrawLine(p_Pen, p_Rect.Right, p_Rect.Top + p_RoundSize.Height / 2, p_Rect.Right, p_Rect.Bottom - p_RoundSize.Height / 2);
        p_Graphics.FillEllipse(brush, p_Rect.Right - p_RoundSize.Width, p_Rect.Bottom - p_RoundSize.Height, p_RoundSize.Width, p_RoundSize.Height);
        p_Graphics.DrawEllipse(p_Pen, p_Rect.Right - p_RoundSize.Width, p_Rect.Bottom - p_RoundSize.Height, p_RoundSize.Width, p_RoundSize.Height);

        p_Graphics.DrawLine(p_Pen, p_Rect.Right - p_RoundSize.Width / 2, p_Rect.Bottom, p_Rect.Left + p_RoundSize.Width / 2, p_Rect.Bottom);
        p_Graphics.FillEllipse(brush, p_Rect.Left, p_Rect.Bottom - p_RoundSize.Height, p_RoundSize.Width, p_RoundSize.Height);
        p_Graphics.DrawEllipse(p_Pen, p_Rect.Left, p_Rect.Bottom - p_RoundSize.Height, p_RoundSize.Width, p_RoundSize.Height);
        p_Graphics.DrawLine(p_Pen, p_Rect.Left, p_Rect.Bottom - p_RoundSize.Height / 2, p_Rect.Left, p_Rect.Top + p_RoundSize.Height / 2);
        p_Graphics.FillEllipse(brush, p_Rect.Left, p_Rect.Top, p_RoundSize.Width, p_RoundSize.Height);
        p_Graphics.DrawEllipse(p_Pen, p_Rect.Left, p_Rect.Top, p_RoundSize.Width, p_RoundSize.Height);

        // The octagon is filled last with the same colour, covering the inner parts of the ellipse
        // outlines and the middle of the shape.
        p_Graphics.FillPolygon(brush, points);
        brush.Dispose();
    }
}
