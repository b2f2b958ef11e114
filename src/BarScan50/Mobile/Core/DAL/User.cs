/*
 * Holds one device user: a numeric ID, a user name, a PIN and a set of Boolean flags named after
 * mobile functions such as despatch, stock take and invoicing, plus Enabled and AdminUser; it has
 * properties only, with no logic.
 */
using System;


namespace BarScan50.Mobile.Core.DAL
{
    /// <summary>
    /// A Device User Entity
    /// </summary>
    public class User
    {
        public long ID { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Held as a string, so a PIN with leading zeros keeps them.
        /// </summary>
        public string PIN { get; set; }

        public Boolean Enabled { get; set; }

        public Boolean Issue { get; set; }

        public Boolean Receipt { get; set; }

        public Boolean Despatch { get; set; }

        public Boolean PurchaseOrder { get; set; }

        public Boolean Delivery { get; set; }

        public Boolean StockTake { get; set; }

        public Boolean AdminUser { get; set; }

        public Boolean SalesOrder { get; set; }

        public Boolean PriceAdjust { get; set; }

        public Boolean CreateInvoice { get; set; }

        public Boolean CreateCreditNote { get; set; }

        public bool StockIn { get; set; }

        public bool StockOut { get; set; }

        public bool Timesheet { get; set; }

    }
}
