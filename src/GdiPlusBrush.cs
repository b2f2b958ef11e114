using System.Drawing;

/// <summary>
/// Each constructor creates a native brush, keeps the call's status in status, and adopts the
/// resulting handle even when that status is not Ok.
/// </summary>
internal sealed class GdiPlusBrush : NativeResource
{
    public GdiPlusBrush()
    {
    }

    private GdiPlusBrush(Offset p_startPoint, Offset p_endPoint, Color p_startColor, Color p_endColor)
    {
        LineBrushHandle brush;
        // Start and end colours are passed as packed ARGB ints. Default flags are used.
        status = GdiPlusNative.GdipCreateLineBrushI(ref p_startPoint, ref p_endPoint, p_startColor.ToArgb(), p_endColor.ToArgb(), default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    public GdiPlusBrush(FloatPoint p_rect, FloatPoint p_angle, Color p_startColor, Color p_endColor)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrush(ref p_rect, ref p_angle, p_startColor.ToArgb(), p_endColor.ToArgb(), default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }

    private GdiPlusBrush(IntRect p_points, Color p_boundaryColor, Color p_innerColor, GdiPlusLinearGradientMode p_wrapMode)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrushFromRectI(ref p_points, p_boundaryColor.ToArgb(), p_innerColor.ToArgb(), p_wrapMode, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    public GdiPlusBrush(FloatRect p_points, Color p_boundaryColor, Color p_innerColor, GdiPlusLinearGradientMode p_wrapMode)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrushFromRect(ref p_points, p_boundaryColor.ToArgb(), p_innerColor.ToArgb(), p_wrapMode, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    private GdiPlusBrush(IntRect p_path, Color p_c1, Color p_c2, float p_angle, bool p_isAngleScalable)
    {
        LineBrushHandle brush = default(LineBrushHandle);
        status = GdiPlusNative.GdipCreateLineBrushFromRectWithAngleI(ref p_path, p_c1.ToArgb(), p_c2.ToArgb(), p_angle, p_isAngleScalable, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }
    private GdiPlusBrush(FloatRect p_path, Color p_centerColor, Color p_surroundColor, float p_angle, bool p_isAngleScalable)
    {
        LineBrushHandle brush;
        status = GdiPlusNative.GdipCreateLineBrushFromRectWithAngle(ref p_path, p_centerColor.ToArgb(), p_surroundColor.ToArgb(), p_angle, p_isAngleScalable, default(GdiPlusWrapMode), out brush);
        SetHandle(brush);
    }

    /// <summary>
    /// The count comes from the positions array, so the values array must be at least as long as
    /// the positions array.
    /// </summary>
    GdiPlusStatus SetBlend(float[] p_interpolationPositions, float[] p_interpolationValues)
    {
        return UpdateStatus
        (GdiPlusNative.GdipGetLineBlend
        ((LineBrushHandle)handle, p_interpolationPositions, p_interpolationValues, p_interpolationPositions.Length));
    }

    int GetBlendCount()
    {
        int foo = 0;
        // Zero is returned if the native call leaves the count unset.
        UpdateStatus(GdiPlusNative.GdipGetLineBlendCount((LineBrushHandle)handle, out foo));
        return foo;
    }

    bool GetOrientation()
    {
        bool offsetIsHorizontal;
        UpdateStatus(GdiPlusNative.GdipGetLineGammaCorrection((LineBrushHandle)handle, out offsetIsHorizontal));
        return offsetIsHorizontal;
    }

    int GetInterpolationColorCount()
    {
        int foo = 0;
        UpdateStatus(GdiPlusNative.GdipGetLinePresetBlendCount((LineBrushHandle)handle, out foo));
        return foo;
    }

    /// <summary>
    /// The caller sizes the color array, and the positions array must match its length. The output
    /// colours are written only when the status is Ok.
    /// </summary>
    GdiPlusStatus GetInterpolationColors(Color[] p_blendColors, float[] p_blendPositions)
    {
        int colorCount = p_blendColors.Length;
        int[] colorArray = new int[colorCount];
        GdiPlusStatus foo = UpdateStatus(GdiPlusNative.GdipGetLinePresetBlend((LineBrushHandle)handle, colorArray, p_blendPositions, colorArray.Length));

        if (foo == GdiPlusStatus.Ok)
        {
            for (int i = 0; i < colorCount; i++)
            {
                p_blendColors[i] = Color.FromArgb(colorArray[i]);
            }
        }

        return foo;
    }

    GdiPlusStatus GetLinearColors(Color[] p_blendColors)
    {
        // A linear brush always has exactly two colours, so p_blendColors must hold at least two
        // entries.
        int[] colorArray = new int[2];
        GdiPlusStatus foo = UpdateStatus(GdiPlusNative.GdipGetLineColors((LineBrushHandle)handle, colorArray));
        if (foo == GdiPlusStatus.Ok)
        {
            p_blendColors[0] = Color.FromArgb(colorArray[0]);
            p_blendColors[1] = Color.FromArgb(colorArray[1]);
        }
        return foo;
    }

    GdiPlusStatus GetRectangle(out IntRect p_path)
    {
        return UpdateStatus(GdiPlusNative.GdipGetLineRectI((LineBrushHandle)handle, out p_path));
    }

    GdiPlusStatus GetRectangleF(out FloatRect p_path)
    {
        return UpdateStatus(GdiPlusNative.GdipGetLineRect((LineBrushHandle)handle, out p_path));
    }

    GdiPlusWrapMode GetFlags()
    {
        GdiPlusWrapMode foo;
        UpdateStatus(GdiPlusNative.GdipGetLineWrapMode((LineBrushHandle)handle, out foo));
        return foo;
    }

    /// <summary>
    /// As with SetBlend, the positions array's length sets the count passed to the native call.
    /// </summary>
    GdiPlusStatus SetFactorBlend(float[] p_interpolationPositions, float[] p_interpolationValues)
    {
        return UpdateStatus
        (GdiPlusNative.GdipSetLineBlend
        ((LineBrushHandle)handle, p_interpolationPositions, p_interpolationValues, p_interpolationPositions.Length));
    }

    GdiPlusStatus SetSigmaBellShape(float p_angle, float p_mag)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineSigmaBlend((LineBrushHandle)handle, p_angle, p_mag));
    }

    GdiPlusStatus SetLinearBlend(float p_angle, float p_mag)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineLinearBlend((LineBrushHandle)handle, p_angle, p_mag));
    }

    GdiPlusStatus SetTransformMode(bool p_multiplyByCurrent)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineGammaCorrection((LineBrushHandle)handle, p_multiplyByCurrent));
    }

    /// <summary>
    /// Colours are converted to ARGB ints before the call. The count comes from the colour array,
    /// so the positions array must be at least as long.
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

    /// <summary>
    /// The surround colour goes first and the centre colour second, matching the order of the
    /// native arguments.
    /// </summary>
    GdiPlusStatus SetLinearColors(Color p_surroundColor, Color p_centerColor)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineColors((LineBrushHandle)handle, p_surroundColor.ToArgb(), p_centerColor.ToArgb()));
    }

    GdiPlusStatus SetFlags(GdiPlusWrapMode p_fillMode)
    {
        return UpdateStatus(GdiPlusNative.GdipSetLineWrapMode((LineBrushHandle)handle, p_fillMode));
    }
}
