using System;

internal struct NullableHandle
{
    private IntPtr _h;
    public static implicit operator IntPtr(NullableHandle h)
    {
        return h._h;
    }
    public static implicit operator NullableHandle(string nullString)
    {
        if (nullString != null)
            throw new ArgumentException();

        return default(NullableHandle);
    }
}
