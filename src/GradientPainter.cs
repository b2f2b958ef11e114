/*
 * Wraps the Win32 GradientFill call with structs whose sequential layout matches the native vertex
 * and rectangle records. TryGradientFill calls the coredll import on Windows CE and the gdi32
 * import everywhere else; both take the same arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

internal sealed class GradientPainter
{
    [StructLayout(LayoutKind.Sequential)]
    public struct TriVertex
    {
        public int X;
        public int Y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;

        public TriVertex(int x, int y, Color color)
            : this(x, y, color.R, color.G, color.B, color.A)
        {
        }

        /// <summary>
        /// Native vertex colours use 16 bits per channel, so each 8-bit value is shifted left by 8;
        /// for example 0xFF becomes 0xFF00 and 0x80 becomes 0x8000.
        /// </summary>
        public TriVertex(int x, int y, ushort r, ushort g, ushort b, ushort a)
        {
            this.X = x;
            this.Y = y;
            Red = (ushort)(r << 8);
            Green = (ushort)(g << 8);
            Blue = (ushort)(b << 8);
            Alpha = (ushort)(a << 8);
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct GradientRect
    {
        /// <summary>
        /// These are indices into the vertex array that mark the rectangle's two opposite corners.
        /// </summary>
        public uint UpperLeft;
        public uint LowerRight;

        public GradientRect(uint upperLeft, uint lowerRight)
        {
            this.UpperLeft = upperLeft;
            this.LowerRight = lowerRight;
        }
    }

    [DllImport("coredll.dll", SetLastError = true)]
    static extern bool GradientFill(
        IntPtr hdc,
        TriVertex[] cv, UInt32 cv_len,
        GradientRect[] gr, UInt32 gr_len,
        UInt32 gRectangleMode);
    
    [DllImport("gdi32.dll", SetLastError = true)]
    static extern bool GdiGradientFill(
        IntPtr hdc,
        TriVertex[] cv, UInt32 cv_len,
        GradientRect[] gr, UInt32 gr_len,
        UInt32 gRectangleMode);

    internal static bool TryGradientFill(
        IntPtr hdc,
        TriVertex[] cv, UInt32 cv_len,
        GradientRect[] gr, UInt32 gr_len,
        UInt32 gRectangleMode)
    {
        // P/Invoke loads a DLL only when one of its imports is first called, so choosing the
        // import by platform keeps the other DLL from ever being loaded.
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
            return GradientFill(hdc, cv, cv_len, gr, gr_len, gRectangleMode);
        }
        else
        {
            return GdiGradientFill(hdc, cv, cv_len, gr, gr_len, gRectangleMode);
        }
    }
}
