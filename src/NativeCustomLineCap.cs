internal sealed class NativeCustomLineCap
{
    internal GdiPlusStatus Status;
    internal CustomLineCapHandle ResultHandle;
    public NativeCustomLineCap()
    {
        this.Status = GdiPlusStatus.Ok;
    }

    public NativeCustomLineCap(CustomLineCapHandle handle, GdiPlusStatus status)
    {
        this.Status = status;
        SetHandle(handle);
    }

    public NativeCustomLineCap(NativePath fillPath, NativePath strokePath, GdiPlusLineCap baseCap, float baseInset)
    {
        this.ResultHandle = default(CustomLineCapHandle);
        PathHandle fillHandle = (string)null;
        PathHandle strokeHandle = (string)null;
        if (fillPath != null)
            fillHandle = fillPath.Handle;
        if (strokePath != null)
            strokeHandle = strokePath.Handle;
        this.Status = GdiPlusNative.GdipCreateCustomLineCap(fillHandle, strokeHandle, baseCap, baseInset, out this.ResultHandle);
    }

    private void Delete()
    {
        GdiPlusNative.GdipDeleteCustomLineCap(this.ResultHandle);
    }

    private void SetHandle(CustomLineCapHandle h)
    {
        this.ResultHandle = h;
    }

    private GdiPlusStatus SetStatus(GdiPlusStatus s)
    {
        if (s != GdiPlusStatus.Ok)
        {
            return (this.Status = s);
        }
        else
        {
            return s;
        }
    }

    public GdiPlusStatus GetStrokeCaps(LineCapPointer first, LineCapPointer second)
    {
        return SetStatus(GdiPlusNative.GdipGetCustomLineCapStrokeCaps(this.ResultHandle, first, second));
    }
}
