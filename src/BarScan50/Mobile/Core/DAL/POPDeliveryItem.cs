/*
 * Describes one purchase order line for delivery, extending Item with order and stock keys,
 * quantity counters and tracking flags.
 */
namespace BarScan50.Mobile.Core.DAL
{
    public class POPDeliveryItem : Item
    {
        public long POPOrderID { get; set; }
        public long POPItemID { get; set; }
        public long StockID { get; set; }
        public int OrderNumber { get; set; }
        /// <summary>
        /// These quantities are double, unlike the decimal quantity and prices in
        /// BSMTransactionDto.
        /// </summary>
        public double QtyAllocated { get; set; }
        public double QtyDelivered { get; set; }
        public double QtyDespatch { get; set; }
        public double QtyOutstanding { get; set; }
        public double QtyReceipt { get; set; }
        public short ItemNumber { get; set; }
        public bool LotTracked { get; set; }
        public bool SerialTracked { get; set; }
        /// <summary>
        /// ExpiryDate is a bool flag, not a date.
        /// </summary>
        public bool ExpiryDate { get; set; }
        public bool TrackOnDespatch { get; set; }
        public bool TrackOnReceipt { get; set; }
    }
}
