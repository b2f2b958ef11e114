using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct HatchBrushHandle
{
    private IntPtr _h;
    public static implicit operator BrushHandle(HatchBrushHandle h)
    {
        return new BrushHandle { Value = h._h };
    }

    public static explicit operator HatchBrushHandle(BrushHandle p)
    {
        var h = new HatchBrushHandle();
        h._h = p.Value;
        return h;
    }
}
