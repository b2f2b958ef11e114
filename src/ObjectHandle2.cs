using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct ObjectHandle2
{
	private IntPtr id;
    /// <summary>
    /// Only null converts; any non-null string throws, and null yields a zero handle.
    /// </summary>
    public static implicit operator ObjectHandle2(String value)
    {
        if (value != null)
        {
            throw new System.ArgumentException();
        }

        return new ObjectHandle2();
    }

    public static implicit operator ObjectHandle2(IntPtr value)
    {
        ObjectHandle2 handle = new ObjectHandle2();
        handle.id = value;
        
        return handle;
    }

    /// <summary>
    /// Gives back the wrapped pointer unchanged.
    /// </summary>
    public static implicit operator IntPtr(ObjectHandle2 handle)
    {
        return handle.id;
    }
}
