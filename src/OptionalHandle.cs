using System;

internal struct OptionalHandle
{
    private IntPtr _h;
    public static implicit operator IntPtr(OptionalHandle f)
    {
        return f._h;
    }
    public static implicit operator OptionalHandle(string nullstr)
    {
        if (nullstr != null)
            throw new ArgumentException();

        return default(OptionalHandle);
    }
}
