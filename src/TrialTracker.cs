/*
 * Tracks a 30-day trial. It stores an encrypted start date, made by LicenseCrypto, as a registry
 * value under the current user's Software\Microsoft key, named after the product plus "Activated".
 * CheckTrial starts the trial on the first run when no value exists. Otherwise it decodes the
 * stored date and reports whether today lies between the start and 30 days later, along with the
 * days left.
 */
using System;
using Microsoft.Win32;

internal sealed class TrialTracker {
    private string productName;
    public TrialTracker(string productName) {
        this.productName = productName;
    }
    private void WriteActivationValue(string value) {
        RegistryKey software = Registry.CurrentUser.OpenSubKey("Software", true);
        software.CreateSubKey("Microsoft");
        RegistryKey microsoft = software.OpenSubKey("Microsoft", true);
        string valueName = productName + @"Activated";
        software.CreateSubKey(valueName);
        // The value is set on the Microsoft key, which is where ReadActivationValue looks for it.
        microsoft.SetValue(valueName, value);
        microsoft.Close();
        software.Close();
    }
    private string ReadActivationValue() {
        RegistryKey microsoft = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft");
        if (microsoft == null) return null;
        string value = (string)microsoft.GetValue(productName + @"Activated");
        microsoft.Close();
        return value;
    }
    public bool CheckTrial(out int daysLeft) {
        daysLeft = 0;
        string stored = ReadActivationValue();
        // With no stored value, or an empty one, the trial begins today and reports 30 days left.
        if (stored == null || string.Empty.Equals(stored)) {
            StartTrial();
            daysLeft = 30;
            return true;
        }
        DateTime startDate = ParseDate(stored);
        DateTime invalidDate = DateTime.MaxValue;
        // ParseDate returns DateTime.MaxValue when decoding fails, so an unreadable stored value
        // makes the check fail.
        if (invalidDate.Equals(startDate)) {
            return false;
        }
        int trialDays = 30;
        DateTime endDate = startDate.AddDays(trialDays);
        TimeSpan remaining = endDate - DateTime.Today;
        // A trial started 10 days ago ends 20 days from now and reports 20 days left. On the end
        // day itself it reports 0 and still passes.
        daysLeft = remaining.Days;
        DateTime today = DateTime.Today;
        // A start date later than today fails the check.
        if (today.CompareTo(startDate) >= 0) return DateTime.Today.CompareTo(endDate) <= 0;
        return false;
    }
    private void StartTrial() {
        string value = FormatDate(DateTime.Today);
        WriteActivationValue(value);
    }
    internal DateTime ParseDate(string value) {
        DateTime result = DateTime.MaxValue;
        try {
            // Any exception from decoding is swallowed, which leaves MaxValue as the failure
            // marker.
            result = LicenseCrypto.DecryptDate(value);
        } catch (Exception) {
        }
        return result;
    }
    internal string FormatDate(DateTime date) {
        return LicenseCrypto.EncryptDate(date);
    }
}
