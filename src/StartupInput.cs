/*
 * A sequential-layout class passed to GdiplusStartup, carrying version 1, a callback value and two
 * suppression flags. The parameterless constructor sets the callback to zero and clears both
 * flags. Field order here is the order of the native structure.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal sealed class StartupInput
{

    public StartupInput(int callback, bool suppressBackground, bool suppressCodecs)
    {
        Version = 1;
        debugEventCallback = callback;
        suppressBackgroundThread = suppressBackground;
        suppressExternalCodecs = suppressCodecs;
    }

    public StartupInput() : this(0, false, false)
    {
    }

    // Fields
    public uint Version;
    private int debugEventCallback;
    public bool suppressBackgroundThread;
    public bool suppressExternalCodecs;

}
