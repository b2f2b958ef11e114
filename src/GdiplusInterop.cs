/*
 * Wraps the GDI+ startup and shutdown imports so that a missing native entry point becomes a
 * status value instead of an exception. Both wrappers set one shared static flag when the entry
 * point is missing.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class GdiplusInterop
{
    [DllImport("gdiplus", CharSet = CharSet.Unicode)]
    internal static extern GdiPlusStatus GdiplusStartup(out IntPtr token, [In] StartupInput input, out GdiplusStartupOutput output);
    [DllImport("gdiplus", CharSet = CharSet.Unicode)]
    internal static extern void GdiplusShutdown(IntPtr token);

    internal static GdiPlusStatus StartupSafe(out IntPtr token, [In] StartupInput input, out GdiplusStartupOutput output)
    {
        try
        {
            return GdiplusStartup(out token, input, out output);
        }
        catch (MissingMethodException)
        {
            // The token is zeroed and FileNotFound returned, so callers handle a missing library
            // like any failed startup.
            gdiplusUnavailable = true;
            token = IntPtr.Zero;
            output = default(GdiplusStartupOutput);
            return GdiPlusStatus.FileNotFound;
        }
    }

    internal static void ShutdownSafe(IntPtr token)
    {
        // Once startup or shutdown has found the entry point missing, later shutdowns return at
        // once without calling native code.
        if (gdiplusUnavailable) return;
        try
        {
            GdiplusShutdown(token);
        }
        catch (MissingMethodException)
        {
            gdiplusUnavailable = true;
        }
    }

    internal static bool gdiplusUnavailable = false;
}
