namespace BarScan50.Mobile.Core.DAL
{
    /// <summary>
    /// Server settings of the device (AppSettings.ServerSettings).
    /// </summary>
    public class BSMSetting
    {
    }
}
