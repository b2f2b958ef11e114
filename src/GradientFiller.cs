/*
 * Fills a rectangle with a two-colour linear gradient, either by a native gradient fill on the
 * graphics' device context or by drawing one line per row or column in managed code. DrawGradient
 * picks the route: settings can force the managed path, a native fill that reports failure falls
 * back to it, and an exception sets the setting so that later calls skip the native attempt.
 * DrawGdiGradient builds a two-vertex rectangle mesh and holds the device context only for the
 * native call.
 */
using System;
using EvreRex.MessageBox;

internal sealed class GradientFiller
{
    internal static bool managedFallback;

    static public bool DrawGdiGradient(System.Drawing.Graphics g, System.Drawing.Rectangle rect, System.Drawing.Color startColor, System.Drawing.Color endColor, Direction fillStyle)
    {
        // Vertex 0 is the top-left corner in the start colour and vertex 1 the bottom-right corner
        // in the end colour; the single mesh entry joins them.
        GradientPainter.TriVertex[] vert = new GradientPainter.TriVertex[2];
        vert[0] = new GradientPainter.TriVertex(rect.X, rect.Y, startColor);
        vert[1] = new GradientPainter.TriVertex(rect.Right, rect.Bottom, endColor);

        GradientPainter.GradientRect[] gRect = new GradientPainter.GradientRect[1];
        gRect[0] = new GradientPainter.GradientRect(0, 1);

        // The device context is released after the fill, also when TryGradientFill throws, so
        // the caller's fallback can draw on g.
        IntPtr hdc = g.GetHdc();
        try
        {
            // The Direction value is cast straight to the native mode argument, and the result is
            // whatever TryGradientFill reports.
            return GradientPainter.TryGradientFill(hdc, vert, (uint)vert.Length, gRect, 1, (uint)fillStyle);
        }
        finally
        {
            g.ReleaseHdc(hdc);
        }

    }

    static public bool DrawGradient(System.Drawing.Graphics g, System.Drawing.Rectangle rect, System.Drawing.Color startColor, System.Drawing.Color endColor, Direction fillStyle)
    {
        // Either setting sends the call straight to the managed loop without touching the device
        // context.
        if (WinCESettings.UseManagedGradient || WinCESettings.DisableGdiPlus)
        {
            DrawManagedGradient(g, rect, startColor, endColor, fillStyle);
        }
        else
        {
            try
            {
                // A fill the native call reports as failed is drawn by the managed path.
                if (!DrawGdiGradient(g, rect, startColor, endColor, fillStyle))
                    DrawManagedGradient(g, rect, startColor, endColor, fillStyle);
            }
            catch (Exception)
            {
                // After any exception the managed flag stays set, so every later DrawGradient call
                // goes straight to the managed loop.
                WinCESettings.UseManagedGradient = true;
                DrawManagedGradient(g, rect, startColor, endColor, fillStyle);
            }
        }

        // The result is true on every path, so callers can't tell which route drew the fill.
        return true;
    }

    static public bool DrawManagedGradient(System.Drawing.Graphics g, System.Drawing.Rectangle rect,
   System.Drawing.Color startColor,
   System.Drawing.Color endColor,
   Direction fillStyle)
    {
        int fillHeight = rect.Height, fillWidth = rect.Width;

        System.Drawing.Color bdiffColor;
        int red, green, blue;

        double d1 = fillHeight;
        double d2 = fillWidth;
        // Vertical runs the colour from top to bottom, one line per row; Horizontal from left to
        // right, one line per column, as the native fill does.
        if (fillStyle == Direction.Vertical)
        {
            // The bound is inclusive, so Height + 1 lines are drawn: a height of 4 draws rows Y to
            // Y+4, one row past the bottom edge.
            for (int count = 0; count <= fillHeight; count++)
            {
                // Each channel is interpolated linearly; for example, a start red of 0, an end red
                // of 200 and a height of 4 give red 100 at count 2. A zero height keeps the value
                // at 0, so one line is drawn in the start colour.
                double value = d1 == 0 ? 0 : count / d1;
                red = (int)(startColor.R + (endColor.R - startColor.R) * value);
                green = (int)(startColor.G + (endColor.G - startColor.G) * value);
                blue = (int)(startColor.B + (endColor.B - startColor.B) * value);
                // The three-argument FromArgb makes each line opaque, so any alpha in the input
                // colours is dropped.
                bdiffColor = System.Drawing.Color.FromArgb(red, green, blue);
                using (System.Drawing.Pen p = new System.Drawing.Pen(bdiffColor))
                {
                    g.DrawLine(p, rect.X, rect.Y + count, rect.X + rect.Width, rect.Y + count);
                }
            }
        }
        else
        {
            // Runs the same inclusive loop as the vertical case, but across Width + 1 columns.
            for (int count = 0; count <= fillWidth; count++)
            {
                double value = d2 == 0 ? 0 : count / d2;
                red = (int)(startColor.R + (endColor.R - startColor.R) * value);
                green = (int)(startColor.G + (endColor.G - startColor.G) * value);
                blue = (int)(startColor.B + (endColor.B - startColor.B) * value);
                bdiffColor = System.Drawing.Color.FromArgb(red, green, blue);
                using (System.Drawing.Pen p = new System.Drawing.Pen(bdiffColor))
                {
                    g.DrawLine(p, rect.X + count, rect.Y, rect.X + count, rect.Y + rect.Height);
                }
            }
        }
        return true;
    }

}
