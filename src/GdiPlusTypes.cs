using System;
using System.Runtime.InteropServices;

// The GDI+ flat API's enums and records; values are GDI+'s own. Members are those the callers
// name.

/// <summary>GDI+ Status.</summary>
internal enum GdiPlusStatus
{
    Ok = 0,
    InvalidParameter = 2,
    NotImplemented = 6,
    FileNotFound = 10
}

/// <summary>GDI+ SmoothingMode: anti-aliased on the desktop, fast on the device.</summary>
internal enum GdiPlusSmoothingMode
{
    Device = 1,
    Exclude = 2,
    Desktop = 4
}

/// <summary>GDI+ FillMode.</summary>
internal enum GdiPlusFillMode
{
    Alternate = 0
}

/// <summary>GDI+ Unit.</summary>
internal enum Unit { }

/// <summary>GDI+ LineCap.</summary>
internal enum GdiPlusLineCap { }

/// <summary>GDI+ DashCap.</summary>
internal enum GdiPlusDashCap { }

/// <summary>GDI+ DashStyle.</summary>
internal enum GdiPlusDashStyle { }

/// <summary>GDI+ LineJoin.</summary>
internal enum GdiPlusLineJoin { }

/// <summary>GDI+ PenAlignment.</summary>
internal enum GdiPlusPenAlignment { }

/// <summary>GDI+ WrapMode.</summary>
internal enum GdiPlusWrapMode { }

/// <summary>GDI+ LinearGradientMode.</summary>
internal enum GdiPlusLinearGradientMode { }

/// <summary>GDI+ ColorAdjustType.</summary>
internal enum GdiPlusColorAdjustType { }

/// <summary>GDI+ FlushIntention.</summary>
internal enum GdiPlusFlushIntention { }

/// <summary>GDI+ WarpMode.</summary>
internal enum GdiPlusWarpMode { }

/// <summary>GDI+ HatchStyle.</summary>
internal enum GdiPlusHatchStyle { }

/// <summary>GDI+ BrushType.</summary>
internal enum BrushType { }

/// <summary>GDI+ / imaging PixelFormat id.</summary>
internal enum PixelFormatCode { }

/// <summary>Imaging BufferDisposalFlag.</summary>
internal enum BufferDisposalFlag { }

/// <summary>
/// Gradient band direction: Horizontal and Vertical as GradientFill's modes; the CAP_ values are
/// neither, so the gradient runs along neither side.
/// </summary>
internal enum Direction
{
    Horizontal = 0,
    Vertical = 1,
    CAP_FLAT = 2,
    CAP_ROUND = 3
}

/// <summary>The rounded corners of a border path.</summary>
[Flags]
internal enum BorderSides
{
    TopLeft = 1,
    TopRight = 2,
    BottomRight = 4,
    BottomLeft = 8,
    CRV_NW = TopLeft,
    CRV_SW = BottomLeft,
    CRV_WEST = TopLeft | TopRight,
    All = TopLeft | TopRight | BottomRight | BottomLeft,
    CRV_ALL = All
}

/// <summary>The message box panel's off-screen buffers.</summary>
[Flags]
internal enum Buffers
{
    Background = 1,
    Foreground = 2
}

/// <summary>Filled by GdiplusStartup.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct GdiplusStartupOutput
{
    public IntPtr NotificationHook;
    public IntPtr NotificationUnhook;
}

/// <summary>A native matrix handle.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct MatrixHandle
{
    private IntPtr value;
}

/// <summary>A native region handle.</summary>
internal sealed class NativeRegion
{
    internal IntPtr nativeHandle;
}
