/// <summary>
/// A line gradient brush handle that converts implicitly to BrushHandle and back only explicitly. This keeps
/// one handle kind from being passed as another by accident.
/// </summary>
internal struct LineBrushHandle
{
    private nint value;

    public static implicit operator BrushHandle(LineBrushHandle p_handler)
    {
        return new BrushHandle { Value = p_handler.value };
    }

    public static explicit operator LineBrushHandle(BrushHandle p_handler)
    {
        LineBrushHandle handler;
        handler = new LineBrushHandle();
        handler.value = p_handler.Value;
        return handler;
    }
};
