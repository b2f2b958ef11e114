/// <summary>
/// Holds a native-sized integer handle; implicit conversions in both directions let nint and
/// HandleWrapper stand in for each other.
/// </summary>
internal struct HandleWrapper
{
    public nint Handle;

    private HandleWrapper(nint p_handler)
    {
        this.Handle = p_handler;
    }
    public static implicit operator nint(HandleWrapper p_handler)
    {
        return p_handler.Handle;
    }
    public static implicit operator HandleWrapper(nint p_handler)
    {
        return new HandleWrapper(p_handler);
    }
}
