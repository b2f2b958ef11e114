/*
 * Creates a GDI+ hatch brush from a style and two colors passed as ARGB ints, and reads the colors
 * and style back.
 */
using System.Drawing;

internal sealed class NativeHatchBrush : NativeBrush {
    public NativeHatchBrush(GdiPlusHatchStyle style, Color foreColor, Color backColor) {
        HatchBrushHandle brush;
        brush = default(HatchBrushHandle);
        // Assigned directly rather than through UpdateStatus, so the creation result, Ok included,
        // replaces the NotImplemented left by the base constructor.
        status = GdiPlusNative.GdipCreateHatchBrush(style, foreColor.ToArgb(), backColor.ToArgb(), out brush);
        SetHandle((BrushHandle)brush);
    }
    private GdiPlusStatus GetBackgroundColor(out Color color) {
        int argb;
        GdiPlusStatus result = UpdateStatus(GdiPlusNative.GdipGetHatchBackgroundColor((HatchBrushHandle)handle, out argb));
        color = Color.FromArgb(argb);
        return result;
    }
    private GdiPlusStatus GetForegroundColor(out Color color) {
        int argb;
        GdiPlusStatus result = UpdateStatus(GdiPlusNative.GdipGetHatchForegroundColor((HatchBrushHandle)handle, out argb));
        color = Color.FromArgb(argb);
        return result;
    }
    private GdiPlusHatchStyle GetStyle() {
        GdiPlusHatchStyle style;
        UpdateStatus(GdiPlusNative.GdipGetHatchStyle((HatchBrushHandle)handle, out style));
        return style;
    }
}
