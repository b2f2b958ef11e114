/*
 * Value structs that mirror native memory layouts for unmanaged calls; LockBits fills
 * LockedBitmapData, which UnlockBits takes back, and GetImageInfo fills ImageInfo.
 */
using System;
using System.Runtime.InteropServices;

[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct LayoutRecord
{
    /// <summary>
    /// Passed as a pointer to a null-terminated UTF-16 string, not an inline buffer.
    /// </summary>
    [MarshalAs(UnmanagedType.LPWStr)]
    public string Label;
    public int Kind;
    public long Token;
    public IntPoint Origin;
    public IntPoint Extent;
    public IntPoint Offset;
    public int Rank;
    public int Span;
    public Guid Identifier;
    public int FirstIndex;
    public int LastIndex;
}

/// <summary>
/// Holds one private pointer with no accessors, so it just carries an opaque native value.
/// </summary>
internal struct HandleHolder {
    private IntPtr handle;
}

internal struct ImageAttributesHandle {
    private IntPtr handle;
}

internal struct HandlePair {
    private IntPtr first;
    private IntPtr second;
}

/// <summary>
/// Native code writes these fields by position, so their order and types must not change.
/// </summary>
internal struct LockedBitmapData {
    public uint Width;
    public uint Height;
    public int Stride;
    public PixelFormatCode Format;
    public IntPtr Scan0;
    public IntPtr Reserved;
}

internal struct IntPoint {
    public int X;
    public int Y;
}

internal struct ImageInfo {
    public uint Width;
    public uint Height;
    public uint Flags;
    public uint Tiling;
    public PixelFormatCode Format;
    public uint Xdpi;
    public uint Ydpi;
    public uint Kind;
    public uint Stride;
    public double HorizontalResolution;
    public double VerticalResolution;
    public uint Reserved;
}

internal struct NativeHandleRef {
    private IntPtr handle;
}
