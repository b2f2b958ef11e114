using System;

namespace BarScan50.Mobile.Core.DAL.Dto
{
    /// <summary>
    /// Summary of one outstanding purchase order. The supplier is held both as SupplierID and
    /// AccountRef, with SupplierName for display.
    /// </summary>
    public class OutstandingPOPOrder
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int64 POPOrderID { get; set; }

        /// <summary>
        /// OrderNumber
        /// </summary>
        public Int32 OrderNumber { get; set; }

        /// <summary>
        /// Order Date
        /// </summary>
        public DateTime OrderDate { get; set; }

        /// <summary>
        /// Supplier ID.
        /// </summary>
        public Int64 SupplierID { get; set; }

        /// <summary>
        /// Supplier Account Ref
        /// </summary>
        public String AccountRef { get; set; }

        /// <summary>
        /// Supplier Name
        /// </summary>
        public String SupplierName { get; set; }

        /// <summary>
        /// No Of Items
        /// </summary>
        public Int32 NoOfItems { get; set; }
    }
}
