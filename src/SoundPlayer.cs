using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Plays a sound from a file name or from bytes in memory. A file name wins when both are set.
/// </summary>
internal sealed class SoundPlayer {
    private byte[] soundData;
    private string fileName;
    private static GCHandle playingData;
    [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
    private static extern int PlaySoundFile(string sound, IntPtr module, int flags);
    [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
    private static extern int PlaySoundBytes(byte[] sound, IntPtr module, int flags);
    public SoundPlayer(string fileName) {
        this.fileName = fileName;
    }
    public SoundPlayer(Stream stream) {
        // A single Read may return fewer bytes than the length. Streams that cannot report Length
        // throw here.
        soundData = new byte[stream.Length];
        stream.Read(soundData, 0, (int)stream.Length);
    }
    public SoundPlayer(byte[] data) {
        soundData = data;
    }
    public void Play() {
        try {
            if (fileName != null) {
                PlaySoundFile(fileName, IntPtr.Zero, 131073);
            }
            else {
                // The byte array must stay unchanged while it plays, since the native call reads
                // this managed buffer after it returns (asynchronous). So it stays pinned until
                // the next sound starts, which stops this one.
                GCHandle previous = playingData;
                playingData = GCHandle.Alloc(soundData, GCHandleType.Pinned);
                PlaySoundBytes(soundData, IntPtr.Zero, 5);
                if (previous.IsAllocated) {
                    previous.Free();
                }
            }
        }
        catch (MissingMethodException) {
        }
    }
}
