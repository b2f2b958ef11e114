using System;

namespace BarScan50.Mobile.Core.DAL
{
    /// <summary>
    /// Mobile BSM Device Entity
    /// </summary>
    public class BSMMobileDevice
    {
        /// <summary>
        /// Device ID
        /// </summary>
        public Int64 ID { get; set; }

        /// <summary>
        /// Mobile Device Serial.
        /// </summary>
        public String DeviceID { get; set; }

        /// <summary>
        /// Last Login Date
        /// </summary>
        public DateTime LastLoginDate { get; set; }

        /// <summary>
        /// Device User ID.
        /// </summary>
        public Int64 UserID { get; set; }

        /// <summary>
        /// Delete Flag
        /// </summary>
        public Boolean Deleted { get; set; }
    }
}
