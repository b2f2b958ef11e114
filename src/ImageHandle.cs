/// <summary>
///  Defines a bitmap and its attributes.
/// </summary>
internal struct ImageHandle
{
    /// <summary>
    /// A raw handle value with no constructor. Only a default (zero) value or native output can
    /// fill it.
    /// </summary>
    private nint value;

    /// <summary>
    ///  Cast to Bitmap handler
    /// </summary>
    public static implicit operator nint(ImageHandle p_handler)
    {
        return p_handler.value;
    }
};
