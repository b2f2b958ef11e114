// In a namespace so that it does not clash with the Keyboard's global TrialTracker.
namespace EvreRex.MessageBox {
internal sealed class TrialTracker
{
    private string productId;

    public TrialTracker(string productId)
    {
        this.productId = productId;
    }

    /// <summary>
    /// Stores the encoded start date under the current user's registry. The trial subkey is created
    /// first and then reopened as writable, because OpenSubKey returns null for a key that does not
    /// exist. The value name is productId plus the same suffix that ReadStartDate uses.
    /// </summary>
    private void SaveStartDate(string startDate)
    {
        Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringResources2.ResolveString(-1873029440), true);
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
        // Returns null when the key is absent; GetValue also gives null when the value is missing.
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
        // With no stored date, the trial starts today and reports the full 30 days.
        if (storedDate == null || string.Empty.Equals(storedDate))
        {
            StartTrial();
            daysLeft = 30;
            return true;
        }
        System.DateTime startDate = ParseDate(storedDate);
        System.DateTime endDate;
        System.TimeSpan remaining;
        System.DateTime invalidDate = System.DateTime.MaxValue;
        // An unparseable date comes back as DateTime.MaxValue and ends the trial.
        if (invalidDate.Equals(startDate))
        {
            return false;
        }
        endDate = startDate.AddDays(30);
        remaining = endDate - System.DateTime.Today;
        daysLeft = remaining.Days;
        System.DateTime today = System.DateTime.Today;
        // The trial is active only while start ≤ today ≤ start+30. For example, on day 30,
        // daysLeft is 0 and the result is true; on day 31, daysLeft is -1 and the result is false.
        // A start date in the future gives more than 30 days left but returns false.
        if (today.CompareTo(startDate) >= 0)
        {
            return System.DateTime.Today.CompareTo(endDate) <= 0;
        }
        return false;
    }

    private void StartTrial()
    {
        string startDate = FormatDate(System.DateTime.Today);
        SaveStartDate(startDate);
    }

    /// <summary>
    /// Any decoding exception is swallowed, so callers must check for MaxValue rather than catch.
    /// </summary>
    internal System.DateTime ParseDate(string text)
    {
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

    /// <summary>
    /// StartTrial stores this result, so it must round-trip through ParseDate.
    /// </summary>
    internal string FormatDate(System.DateTime date)
    {
        return DateCodec.EncodeDate(date);
    }
}
}
