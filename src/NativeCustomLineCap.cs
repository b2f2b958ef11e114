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
        Finit(handle);
    }

    public NativeCustomLineCap(NativePath outer, NativePath edge, GdiPlusLineCap options, float screen_factor)
    {
        this.ResultHandle = default(CustomLineCapHandle);
        PathHandle out_marshaled = (string)null;
        PathHandle edge_marshaled = (string)null;
        if (outer != null)
            out_marshaled = outer.Handle;
        if (edge != null)
            edge_marshaled = edge.Handle;
        this.Status = GdiPlusNative.GdipCreateCustomLineCap(out_marshaled, edge_marshaled, options, screen_factor, out this.ResultHandle);
    }

    private void FdFinalizeNative()
    {
        GdiPlusNative.GdipDeleteCustomLineCap(this.ResultHandle);
    }

    private void Finit(CustomLineCapHandle h)
    {
        this.ResultHandle = h;
    }

    private GdiPlusStatus FtSetFigureStatus(GdiPlusStatus s)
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

    public GdiPlusStatus Execute(LineCapPointer first, LineCapPointer second)
    {
        return FtSetFigureStatus(GdiPlusNative.GdipGetCustomLineCapStrokeCaps(this.ResultHandle, first, second));
    }
}
