using System.Drawing;

/// <summary>
/// Wraps a native handle and keeps the last failing status until GetLastStatus reads and clears it.
/// </summary>
internal sealed class NativeImageAttributes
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

    private NativeImageAttributes()
    {
        NativeHandle = default(ImageAttributesHandle);
        // The native call fills NativeHandle, and its status becomes the initial last status.
        lastStatus = GdiPlusNative.GdipCreateImageAttributes(out NativeHandle);
    }

    /// <summary>
    ///  Done for image.Clone & Brush.Clone ...
    /// </summary>
    internal NativeImageAttributes(ImageAttributesHandle nativeObject, GdiPlusStatus status)
    {
        Attach(nativeObject);
        this.lastStatus = status;
    }

    /// <summary>
    /// The boolean argument selects between this plain variant and SetColorKey, which passes
    /// colours.
    /// </summary>
    private GdiPlusStatus ClearColorKey(GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesColorKeys(this.NativeHandle, type, false, 0, 0));
    }

    private GdiPlusStatus ClearGamma(GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesGamma(this.NativeHandle, type, false, 0));
    }

    private GdiPlusStatus ClearNoOp(GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesNoOp(this.NativeHandle, type, false));
    }

    /// <summary>
    ///  Clone the attributes
    /// </summary>
    private NativeImageAttributes Clone()
    {
        ImageAttributesHandle clone;
        CheckStatus(GdiPlusNative.GdipCloneImageAttributes(this.NativeHandle, out clone));
        // The clone receives this object's pending status as well as the new handle.
        return new NativeImageAttributes(clone, this.lastStatus);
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

    private GdiPlusStatus Reset(GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipResetImageAttributes(this.NativeHandle, type));
    }

    private GdiPlusStatus SetColorKey(Color c0, Color c1, GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesColorKeys(this.NativeHandle, type, true, c0.ToArgb(), c1.ToArgb()));
    }

    private GdiPlusStatus SetGamma(float gamma, GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesGamma(this.NativeHandle, type, true, gamma));
    }

    internal void Attach(ImageAttributesHandle p_nativeObject)
    {
        this.NativeHandle = p_nativeObject;
    }

    private GdiPlusStatus SetNoOp(GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesNoOp(this.NativeHandle, type, true));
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

    private GdiPlusStatus SetToIdentity(GdiPlusColorAdjustType type)
    {
        return CheckStatus(GdiPlusNative.GdipSetImageAttributesToIdentity(this.NativeHandle, type));
    }
}
