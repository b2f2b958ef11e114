/*
 * Creates a GDI+ solid brush from a Color and keeps a managed copy of that color. GetColor
 * refreshes the copy, and GetHashCode uses it.
 */
using System.Drawing;

internal sealed class NativeSolidBrush : NativeBrush {
    private Color color;
    /// <summary>
    /// Leaves the handle zero and the base constructor's NotImplemented status.
    /// </summary>
    public NativeSolidBrush() {
    }
    public NativeSolidBrush(Color color) {
        SolidBrushHandle fill;
        // As in NativeHatchBrush, the direct assignment replaces NotImplemented with the creation
        // result.
        status = GdiPlusNative.GdipCreateSolidFill(color.ToArgb(), out fill);
        SetHandle((BrushHandle)fill);
        this.color = color;
    }
    private GdiPlusStatus GetColor(out Color result) {
        int argb;
        UpdateStatus(GdiPlusNative.GdipGetSolidFillColor((SolidBrushHandle)handle, out argb));
        result = Color.FromArgb(argb);
        color = result;
        return status;
    }
    public override int GetHashCode() {
        return color.GetHashCode();
    }
    private GdiPlusStatus SetColor(Color value) {
        return UpdateStatus(GdiPlusNative.GdipSetSolidFillColor((SolidBrushHandle)handle, value.ToArgb()));
    }
}
