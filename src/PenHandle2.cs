/// <summary>
/// Same pattern as BrushHandle: it widens implicitly to NativeHandle2 and narrows only with an
/// explicit cast.
/// </summary>
internal struct PenHandle2
{
    private nint value;

    public static implicit operator NativeHandle2(PenHandle2 p_handler)
    {
        return new NativeHandle2 { Value = p_handler.value };
    }

    public static explicit operator PenHandle2(NativeHandle2 p_handler)
    {
        PenHandle2 handler;
        handler = new PenHandle2();
        handler.value = p_handler.Value;
        return handler;
    }
};
