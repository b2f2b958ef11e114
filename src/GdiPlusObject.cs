using System.Drawing;

/// <summary>
/// Wraps a native handle and keeps the last failing status until GetLastStatus reads and clears it.
/// </summary>
internal sealed class GdiPlusObject
{
    /// <summary>
    ///  The internal object. Do not access this directly,
    ///  or bad stuff will happen
    /// </summary>
    private GdiPlusStatus lastStatus;

    ///<summary>
    /// Internal native pointer, this is what we really work with
    ///</summary>
    internal ImageAttributesHandle NativeHandle;

    private GdiPlusObject()
    {
        NativeHandle = default(ImageAttributesHandle);
        // The native call fills NativeHandle, and its status becomes the initial last status.
        lastStatus = GdiPlusNative.GdipCreateImageAttributes(out NativeHandle);
    }

    /// <summary>
    ///  Done for image.Clone & Brush.Clone ...
    /// </summary>
    internal GdiPlusObject(ImageAttributesHandle nativeObject, GdiPlusStatus status)
    {
        Attach(nativeObject);
        this.lastStatus = status;
    }

    /// <summary>
    /// The boolean argument selects between this plain variant and ResetWithColors, which passes
    /// colours.
    /// </summary>
    private GdiPlusStatus Reset(GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesColorKeys(this.NativeHandle, order, false, 0, 0));
    }

    private GdiPlusStatus Translate(GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesGamma(this.NativeHandle, order, false, 0));
    }

    private GdiPlusStatus Scale(GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesNoOp(this.NativeHandle, order, false));
    }

    /// <summary>
    ///  Clone the matrix
    /// </summary>
    private GdiPlusObject Clone()
    {
        ImageAttributesHandle cloneMatrix;
        CheckStatus(GdiPlusNative.GdipCloneImageAttributes(this.NativeHandle, out cloneMatrix));
        // The clone receives this object's pending status as well as the new handle.
        return new GdiPlusObject(cloneMatrix, this.lastStatus);
    }

    private void ReleaseNative()
    {
        GdiPlusNative.GdipDisposeImageAttributes(this.NativeHandle);
    }

    ///<summary>
    /// Gets the status from the last method called and resets it
    ///</summary>
    private GdiPlusStatus GetLastStatus()
    {
        // This is a read-and-clear: a second call right after the first returns Ok.
        GdiPlusStatus status = this.lastStatus;
        this.lastStatus = GdiPlusStatus.Ok;
        return status;
    }

    private GdiPlusStatus Apply(GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipResetImageAttributes(this.NativeHandle, order));
    }

    private GdiPlusStatus ResetWithColors(Color c0, Color c1, GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesColorKeys(this.NativeHandle, order, true, c0.ToArgb(), c1.ToArgb()));
    }

    private GdiPlusStatus TranslateBy(float angle, GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesGamma(this.NativeHandle, order, true, angle));
    }

    internal void Attach(ImageAttributesHandle p_nativeObject)
    {
        this.NativeHandle = p_nativeObject;
    }

    private GdiPlusStatus ScaleBy(GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesNoOp(this.NativeHandle, order, true));
    }

    /// <summary>
    /// Only non-Ok results overwrite lastStatus. A later success never clears a stored failure.
    /// </summary>
    private GdiPlusStatus CheckStatus(GdiPlusStatus p_status)
    {
        if (p_status != GdiPlusStatus.Ok)
        {
            return (this.lastStatus = p_status);
        }

        return p_status;
    }

    private GdiPlusStatus Multiply(GdiPlusColorAdjustType order)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesToIdentity(this.NativeHandle, order));
    }
}
