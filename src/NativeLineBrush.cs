/*
 * Wraps a native GDI+ linear gradient brush. Each constructor creates the native brush through
 * GdiPlusNative, stores the creation status in the inherited status field and hands the new handle
 * to SetHandle. Every getter and setter casts the inherited handle to LineBrushHandle, makes a
 * single GdiPlusNative call and passes its status through UpdateStatus. Colours cross the boundary
 * as 32-bit ARGB integers from ToArgb and come back through Color.FromArgb. Each constructor
 * passes the zero value of GdiPlusWrapMode.
 */
using System.Drawing;

internal sealed class NativeLineBrush : NativeBrush
{
    /// <summary>
    /// Creates no native brush; the handle stays as the NativeBrush base leaves it.
    /// </summary>
    public NativeLineBrush()
    {
    }

    private NativeLineBrush(Offset p_startPoint, Offset p_endPoint, Color p_startColor, Color p_endColor)
    {
        LineBrushHandle brush;
        // The status is stored and SetHandle runs even when creation fails, so a failed brush is
        // detected by status, not by an exception.
        status = GdiPlusNative.GdipCreateLineBrushI(ref p_startPoint, ref p_endPoint, p_startColor.ToArgb(), p_endColor.ToArgb(), default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    public NativeLineBrush(FloatPoint p_startPoint, FloatPoint p_endPoint, Color p_startColor, Color p_endColor)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrush(ref p_startPoint, ref p_endPoint, p_startColor.ToArgb(), p_endColor.ToArgb(), default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }

    /// <summary>
    /// The gradient runs across the rectangle in the direction given by p_mode; the first colour is
    /// passed as the start colour and the second as the end colour.
    /// </summary>
    private NativeLineBrush(IntRect p_rect, Color p_boundaryColor, Color p_innerColor, GdiPlusLinearGradientMode p_mode)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrushFromRectI(ref p_rect, p_boundaryColor.ToArgb(), p_innerColor.ToArgb(), p_mode, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    public NativeLineBrush(FloatRect p_rect, Color p_boundaryColor, Color p_innerColor, GdiPlusLinearGradientMode p_mode)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrushFromRect(ref p_rect, p_boundaryColor.ToArgb(), p_innerColor.ToArgb(), p_mode, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    /// <summary>
    /// p_angle and p_isAngleScalable go to the native call unchanged.
    /// </summary>
    private NativeLineBrush(IntRect p_rect, Color p_c1, Color p_c2, float p_angle, bool p_isAngleScalable)
    {
        LineBrushHandle brush = default(LineBrushHandle);
        status = GdiPlusNative.GdipCreateLineBrushFromRectWithAngleI(ref p_rect, p_c1.ToArgb(), p_c2.ToArgb(), p_angle, p_isAngleScalable, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    private NativeLineBrush(FloatRect p_rect, Color p_centerColor, Color p_surroundColor, float p_angle, bool p_isAngleScalable)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrushFromRectWithAngle(ref p_rect, p_centerColor.ToArgb(), p_surroundColor.ToArgb(), p_angle, p_isAngleScalable, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }

    /// <summary>
    /// The element count comes from p_interpolationPositions, so p_interpolationValues must be at
    /// least that long. Size both arrays with GetBlendCount.
    /// </summary>
    GdiPlusStatus GetBlend(float[] p_interpolationPositions, float[] p_interpolationValues)
    {
        return UpdateStatus
        (GdiPlusNative.GdipGetLineBlend
        ((LineBrushHandle)handle, p_interpolationPositions, p_interpolationValues, p_interpolationPositions.Length));
    }

    int GetBlendCount()
    {
        int count = 0;
        // The count reported here is what GetBlend expects as the length of both arrays.
        UpdateStatus(GdiPlusNative.GdipGetLineBlendCount((LineBrushHandle)handle, out count));
        return count;
    }

    bool GetGammaCorrection()
    {
        bool useGammaCorrection;
        UpdateStatus(GdiPlusNative.GdipGetLineGammaCorrection((LineBrushHandle)handle, out useGammaCorrection));
        return useGammaCorrection;
    }

    int GetInterpolationColorCount()
    {
        int count = 0;
        // Preset colour count; use it to size both arrays passed to GetInterpolationColors.
        UpdateStatus(GdiPlusNative.GdipGetLinePresetBlendCount((LineBrushHandle)handle, out count));
        return count;
    }

    /// <summary>
    /// The number of colours is taken from p_blendColors, and p_blendPositions must be at least as
    /// long. The ARGB integers are converted back into p_blendColors only when the status is Ok, so
    /// on failure the colour array is left as it was.
    /// </summary>
    GdiPlusStatus GetInterpolationColors(Color[] p_blendColors, float[] p_blendPositions)
    {
        int colorCount = p_blendColors.Length;
        int[] colorArray = new int[colorCount];
        GdiPlusStatus result = UpdateStatus(GdiPlusNative.GdipGetLinePresetBlend((LineBrushHandle)handle, colorArray, p_blendPositions, colorArray.Length));

        if (result == GdiPlusStatus.Ok)
        {
            for (int i = 0; i < colorCount; i++)
            {
                p_blendColors[i] = Color.FromArgb(colorArray[i]);
            }
        }

        return result;
    }

    /// <summary>
    /// p_blendColors needs at least two elements: index 0 receives the start colour and index 1 the
    /// end colour, and only on an Ok status.
    /// </summary>
    GdiPlusStatus GetLinearColors(Color[] p_blendColors)
    {
        int[] colorArray = new int[2];
        GdiPlusStatus result = UpdateStatus(GdiPlusNative.GdipGetLineColors((LineBrushHandle)handle, colorArray));
        if (result == GdiPlusStatus.Ok)
        {
            p_blendColors[0] = Color.FromArgb(colorArray[0]);
            p_blendColors[1] = Color.FromArgb(colorArray[1]);
        }
        return result;
    }

    GdiPlusStatus GetRectangle(out IntRect p_rect)
    {
        return UpdateStatus(GdiPlusNative.GdipGetLineRectI((LineBrushHandle)handle, out p_rect));
    }

    GdiPlusStatus GetRectangleF(out FloatRect p_rect)
    {
        return UpdateStatus(GdiPlusNative.GdipGetLineRect((LineBrushHandle)handle, out p_rect));
    }

    GdiPlusWrapMode GetWrapMode()
    {
        GdiPlusWrapMode wrapMode;
        UpdateStatus(GdiPlusNative.GdipGetLineWrapMode((LineBrushHandle)handle, out wrapMode));
        return wrapMode;
    }

    GdiPlusStatus SetBlend(float[] p_interpolationPositions, float[] p_interpolationValues)
    {
        return UpdateStatus
        (GdiPlusNative.GdipSetLineBlend
        ((LineBrushHandle)handle, p_interpolationPositions, p_interpolationValues, p_interpolationPositions.Length));
    }

    /// <summary>
    /// The two floats reach GdipSetLineSigmaBlend in order, and GDI+ reads them as focus and scale,
    /// each from 0 to 1.
    /// </summary>
    GdiPlusStatus SetSigmaBellShape(float p_angle, float p_mag)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineSigmaBlend((LineBrushHandle)handle, p_angle, p_mag));
    }

    /// <summary>
    /// The same argument order as the sigma blend, but with a triangular fall-off instead of a bell
    /// curve.
    /// </summary>
    GdiPlusStatus SetLinearBlend(float p_angle, float p_mag)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineLinearBlend((LineBrushHandle)handle, p_angle, p_mag));
    }

    GdiPlusStatus SetGammaCorrection(bool p_useGammaCorrection)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineGammaCorrection((LineBrushHandle)handle, p_useGammaCorrection));
    }

    /// <summary>
    /// Each colour is packed to ARGB before the call; the count comes from p_blendColors, so
    /// p_blendPositions must match it in length.
    /// </summary>
    GdiPlusStatus SetInterpolationColors(Color[] p_blendColors, float[] p_blendPositions)
    {
        int colorCount = p_blendColors.Length;
        int[] colorArray = new int[colorCount];
        for (int i = 0; i < colorCount; i++)
        {
            colorArray[i] = p_blendColors[i].ToArgb();
        }
        return UpdateStatus(GdiPlusNative.GdipSetLinePresetBlend((LineBrushHandle)handle, colorArray, p_blendPositions, colorArray.Length));
    }

    GdiPlusStatus SetLinearColors(Color p_surroundColor, Color p_centerColor)
    {
        // Despite the parameter names, the first argument becomes the start colour and the second
        // the end colour of the line.
        return UpdateStatus(GdiPlusNative.GdipSetLineColors((LineBrushHandle)handle, p_surroundColor.ToArgb(), p_centerColor.ToArgb()));
    }

    GdiPlusStatus SetWrapMode(GdiPlusWrapMode p_wrapMode)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineWrapMode((LineBrushHandle)handle, p_wrapMode));
    }
}
