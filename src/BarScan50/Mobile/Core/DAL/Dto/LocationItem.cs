using System;

namespace BarScan50.Mobile.Core.DAL.Dto
{
    /// <summary>
    /// Location Item Entity.
    /// Stock To Relocate From Old Location To New Location.
    /// </summary>
    public class LocationItem
    {
        /// <summary>
        /// Stock ID
        /// </summary>
        public Int64 StockID { get; set; }

        /// <summary>
        /// Stock Code
        /// </summary>
        public String StockCode { get; set; }

        /// <summary>
        /// Stock Description
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// Current Stock Location
        /// </summary>
        public String OldLocation { get; set; }

        /// <summary>
        /// Destination Stock Location
        /// </summary>
        public String NewLocation { get; set; }
    }
}
