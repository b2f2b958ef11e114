/// <summary>
/// Same pattern as LineBrushHandle: it widens implicitly to BrushHandle and narrows only with an
/// explicit cast.
/// </summary>
internal struct SolidBrushHandle
{
    private nint value;

    public static implicit operator BrushHandle(SolidBrushHandle p_handler)
    {
        return new BrushHandle { Value = p_handler.value };
    }

    public static explicit operator SolidBrushHandle(BrushHandle p_handler)
    {
        SolidBrushHandle handler;
        handler = new SolidBrushHandle();
        handler.value = p_handler.Value;
        return handler;
    }
};
