/*
 * Static properties keep the current user, company, server settings and an error-shown flag,
 * shared by all code in the process.
 */
using BarScan50.Mobile.Core.DAL;


namespace BarScan50.Mobile.Core
{
    public class AppSettings
    {
       
        public static User CurrentUser { get; set; }
        public static BSMSetting ServerSettings { get; set; }
        public static bool HasBeenShownError { get; set; }
        public static Company CurrentCompany { get; set; }
    }
}
