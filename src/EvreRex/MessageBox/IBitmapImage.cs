using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace EvreRex.MessageBox {
    /// <summary>
    /// COM interface identified by this GUID. Methods must stay in native vtable order after
    /// IUnknown, or calls reach the wrong entry.
    /// </summary>
    [Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E")]
    [ComImport, ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBitmapImage {
        //HRESULT __stdcall GetSize(SIZE * size);
        uint GetSize(out Size size);
        //HRESULT __stdcall GetPixelFormatID(PixelFormatID * pixelFormat);
        uint GetPixelFormatID(out PixelFormatCode pixelFormat);
        //HRESULT __stdcall LockBits(const RECT * rect, UINT flags, PixelFormatID pixelFormat, BitmapData * lockedBitmapData);     
        uint LockBits(ref Rectangle rect, uint flags, PixelFormatCode pixelFormat, out LockedBitmapData lockedBitmapData);
        //HRESULT __stdcall UnlockBits(BitmapData * lockedBitmapData);               
        uint UnlockBits(ref LockedBitmapData lockedBitmapData);
        /// <summary>
        /// Declared without parameters; they only hold their places in the vtable.
        /// </summary>
        uint GetPalette();
        uint SetPalette();
    }

    /// <summary>
    /// Methods must keep native vtable order. Each returns the native HRESULT.
    /// </summary>
    [Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
    [ComImport, ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IImage {
        //HRESULT __stdcall GetPhysicalDimension(SIZE * size);
        uint GetPhysicalDimension(out Size size);
        //HRESULT __stdcall GetImageInfo(ImageInfo * info);
        uint GetImageInfo(out ImageInfo info);
        //HRESULT __stdcall SetImageFlags(UINT flags);
        uint SetImageFlags(uint flags);
        //HRESULT __stdcall Draw(HDC hdc, const RECT * dstRect, const RECT * srcRect);
        uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr NULL);
        /// <summary>
        /// Kept only to hold its vtable slot, so GetThumbnail still maps to the right entry.
        /// </summary>
        uint PushIntoSink();
        //HRESULT __stdcall GetThumbnail(UINT thumbWidth, UINT thumbHeight, IImage ** thumbImage);
        uint GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);
    }
}
