/// <summary>
/// A typed handle that converts implicitly to NativeHandle2 and back only explicitly. This keeps
/// one handle kind from being passed as another by accident.
/// </summary>
internal struct BrushHandle
{
    private nint value;

    public static implicit operator NativeHandle2(BrushHandle p_handler)
    {
        return new NativeHandle2 { Value = p_handler.value };
    }

    public static explicit operator BrushHandle(NativeHandle2 p_handler)
    {
        BrushHandle handler;
        handler = new BrushHandle();
        handler.value = p_handler.Value;
        return handler;
    }
};
