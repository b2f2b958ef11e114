/*
 * Reports true only when the operating system platform is Windows CE.
 */
using System;

namespace AlnoLix.Mobile.Helpers
{
    public static class PlatformHelper
    {
        public static bool IsRunMode()
        {
            return Environment.OSVersion.Platform == PlatformID.WinCE;
        }
    }
}
