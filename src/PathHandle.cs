using System;

internal struct PathHandle
{
    private IntPtr _h;
    public static implicit operator IntPtr(PathHandle f)
    {
        return f._h;
    }
    public static implicit operator PathHandle(string nullstr)
    {
        if (nullstr != null)
            throw new ArgumentException();

        return default(PathHandle);
    }
}
