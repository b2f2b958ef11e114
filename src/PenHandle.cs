using System;

internal struct PenHandle
{
    private IntPtr _h;
    public static implicit operator IntPtr(PenHandle h)
    {
        return h._h;
    }
    public static implicit operator PenHandle(string nullString)
    {
        if (nullString != null)
            throw new ArgumentException();

        return default(PenHandle);
    }
}
