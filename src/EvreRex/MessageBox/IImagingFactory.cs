using System;
using System.Runtime.InteropServices;

namespace EvreRex.MessageBox {
    /// <summary>
    /// The Windows CE imaging factory (imaging.h). Methods keep native vtable order; only the
    /// ones called carry parameters.
    /// </summary>
    [Guid("327ABDA7-072B-11D3-9D7B-0000F81EF32E")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IImagingFactory {
        uint CreateImageFromStream();
        //HRESULT CreateImageFromFile(const WCHAR* filename, IImage** image);
        uint CreateImageFromFile([MarshalAs(UnmanagedType.LPWStr)] string filename, out IImage image);
        //HRESULT CreateImageFromBuffer(const VOID* buffer, UINT size, BufferDisposalFlag disposalFlag, IImage** image);
        uint CreateImageFromBuffer([MarshalAs(UnmanagedType.LPArray)] byte[] buffer, uint size, BufferDisposalFlag disposalFlag, out IImage image);
    }
}
