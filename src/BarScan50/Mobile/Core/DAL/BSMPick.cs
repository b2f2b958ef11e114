/*
 * Plain data record of one pick: which user picked how much of a stock code for an order item, and
 * whether it was despatched.
 */
using System;

namespace BarScan50.Mobile.Core.DAL
{
    public class BSMPick
    {
        public long ID { get; set; }
        public string BatchReference { get; set; }
        public long UserID { get; set; }
        public Int32 OrderNumber { get; set; }
        public Int32 ItemNumber { get; set; }
        public string StockCode { get; set; }
        public double QtyPicked { get; set; }
        public bool Despatched { get; set; }
    }
}
