/// <summary>
///  Where GdipGetCustomLineCapStrokeCaps writes a line cap.
/// </summary>
internal struct LineCapPointer
{
    /// <summary>
    /// A raw handle value with no constructor. Only a default (zero) value or native output can
    /// fill it.
    /// </summary>
    private nint value;

    /// <summary>
    ///  Cast to the raw pointer
    /// </summary>
    public static implicit operator nint(LineCapPointer p_handler)
    {
        return p_handler.value;
    }
};
