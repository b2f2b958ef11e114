// In a namespace so that it does not clash with the Keyboard's global TrialTracker.
namespace EvreRex.MessageBox {
/// <summary>
/// Keeps a trial start date in the current user's registry, under a value name built from
/// productId, and reports the remaining days of a 30-day evaluation.
/// </summary>
internal sealed class TrialTracker
{
    private string productId;

    public TrialTracker(string productId)
    {
        this.productId = productId;
    }

    private void SaveStartDate(string startDate)
    {
        Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringResources2.ResolveString(-1873029440), true);
        // The subkey is created before it is opened, so the OpenSubKey call that follows does not
        // return null on first use.
        rootKey.CreateSubKey(StringResources2.ResolveString(-1873029389));
        Microsoft.Win32.RegistryKey trialKey = rootKey.OpenSubKey(StringResources2.ResolveString(-1873029389), true);
        string valueName = productId + StringResources2.ResolveString(-1873029405);
        rootKey.CreateSubKey(valueName);
        trialKey.SetValue(valueName, (object)startDate);
        trialKey.Close();
        rootKey.Close();
    }

    private string ReadStartDate()
    {
        Microsoft.Win32.RegistryKey trialKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringResources2.ResolveString(-1873029602));
        if ((object)trialKey == null)
        {
            return null;
        }
        string startDate = (string)trialKey.GetValue(productId + StringResources2.ResolveString(-1873029405));
        trialKey.Close();
        return startDate;
    }

    public bool IsTrialActive(out int daysLeft)
    {
        daysLeft = 0;
        string storedDate = ReadStartDate();
        // A missing or empty entry means first use, so the trial starts today and reports the full
        // 30 days.
        if (storedDate == null || string.Empty.Equals(storedDate))
        {
            StartTrial();
            daysLeft = 30;
            return true;
        }
        System.DateTime startDate = ParseDate(storedDate);
        System.DateTime endDate;
        System.TimeSpan remaining;
        // ParseDate returns MaxValue when the stored text cannot be decoded, so a corrupt entry
        // ends the trial instead of restarting it; daysLeft stays 0.
        System.DateTime invalidDate = System.DateTime.MaxValue;
        if (invalidDate.Equals(startDate))
        {
            return false;
        }
        // For example, a start 10 days ago gives an end 20 days ahead, so daysLeft is 20.
        endDate = startDate.AddDays(30);
        remaining = endDate - System.DateTime.Today;
        daysLeft = remaining.Days;
        System.DateTime today = System.DateTime.Today;
        // A start date later than today, as after the clock is set back, counts as inactive, even
        // though daysLeft can then exceed 30.
        if (today.CompareTo(startDate) >= 0)
        {
            // The end day itself still counts, so the trial is active while daysLeft is 0 and ends
            // once it turns negative.
            return System.DateTime.Today.CompareTo(endDate) <= 0;
        }
        return false;
    }

    private void StartTrial()
    {
        string startDate = FormatDate(System.DateTime.Today);
        SaveStartDate(startDate);
    }

    internal System.DateTime ParseDate(string text)
    {
        // Any decoding exception is swallowed and MaxValue is returned, which IsTrialActive treats
        // as an invalid date.
        System.DateTime result = System.DateTime.MaxValue;
        try
        {
            result = DateCodec.DecodeDate(text);
        }
        catch (System.Exception)
        {
        }
        return result;
    }

    internal string FormatDate(System.DateTime date)
    {
        return DateCodec.EncodeDate(date);
    }
}
}

internal struct FloatSize
{
    public float X;

    public float Y;

    /// <summary>
    /// Copies both coordinates from an existing point.
    /// </summary>
    public FloatSize(FloatSize other)
    {
        X = other.X;
        Y = other.Y;
    }

    public FloatSize(float x, float y)
    {
        X = x;
        Y = y;
    }

    public static FloatSize operator +(FloatSize left, FloatSize right)
    {
        return new FloatSize(left.X + right.X, left.Y + right.Y);
    }

    public static FloatSize operator -(FloatSize left, FloatSize right)
    {
        return new FloatSize(left.X - right.X, left.Y - right.Y);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is FloatSize))
        {
            return false;
        }
        return IsEqualTo((FloatSize)obj);
    }

    public bool IsEqualTo(FloatSize other)
    {
        // Exact float comparison with no tolerance, so values that differ only by rounding are
        // unequal.
        return X == other.X && Y == other.Y;
    }

    public bool IsZero()
    {
        return X == 0f && Y == 0f;
    }
}

internal sealed class NativeImage : System.IDisposable
{
    protected GdiPlusStatus lastStatus;

    protected GdiPlusStatus fallbackStatus;

    internal ImageHandle handle;

    internal NativeImage()
    {
    }

    private NativeImage(NativeImage source)
    {
        GdiPlusNative.GdipCloneImage(source.handle, out handle);
    }

    internal NativeImage(ImageHandle nativeHandle, GdiPlusStatus status)
    {
        SetHandle(nativeHandle);
    }

    public NativeImage(System.Runtime.InteropServices.ComTypes.IStream stream, bool useEmbeddedColorManagement)
    {
        GdiPlusNative.GdipLoadImageFromStream(stream, out handle);
    }

    public NativeImage(string fileName, bool useEmbeddedColorManagement)
    {
    }

    public void Dispose()
    {
        if (handle != System.IntPtr.Zero)
        {
            GdiPlusNative.GdipDisposeImage(handle);
            // Clearing the handle makes a second Dispose call skip the native release.
            handle = null;
        }
    }

    public static NativeImage Open(System.Runtime.InteropServices.ComTypes.IStream stream, bool useEmbeddedColorManagement)
    {
        return new NativeImage(stream, useEmbeddedColorManagement);
    }

    public GdiPlusStatus GetImageInfo(out FloatRect bounds, out Unit format)
    {
        return RecordStatus(GdiPlusNative.GdipGetImageBounds(handle, out bounds, out format));
    }

    public uint GetWidth()
    {
        GetImageInfo(out var bounds, out var _);
        return (uint)bounds.Width;
    }

    public GdiPlusStatus GetLastStatus()
    {
        return lastStatus;
    }

    public GdiPlusStatus GetSize(out FloatSize size)
    {
        GdiPlusStatus status = RecordStatus(GdiPlusNative.GdipGetImageDimension(handle, out var width, out var height));
        size.X = width;
        size.Y = height;
        return status;
    }

    public System.Drawing.Imaging.PixelFormat GetPixelFormat()
    {
        RecordStatus(GdiPlusNative.GdipGetImagePixelFormat(handle, out var format));
        return format;
    }

    public GdiPlusStatus GetDimensionId(out System.Guid dimensionId)
    {
        return RecordStatus(GdiPlusNative.GdipGetImageRawFormat(handle, out dimensionId));
    }

    public uint GetHeight()
    {
        GetImageInfo(out var bounds, out var _);
        return (uint)bounds.Height;
    }

    internal void SetHandle(ImageHandle nativeHandle)
    {
        handle = nativeHandle;
    }

    protected GdiPlusStatus RecordStatus(GdiPlusStatus status)
    {
        // Only non-zero statuses are stored, so a later success does not clear the last failure.
        if ((int)status != 0)
        {
            return lastStatus = status;
        }
        return status;
    }
}
