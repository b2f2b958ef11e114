namespace BarScan50.Mobile.Core.DAL
{
    /// <summary>
    /// A purchase order line whose stock item is lot, serial or expiry tracked.
    /// </summary>
    public class OrderTraceableLine : POPDeliveryItem
    {
    }
}
