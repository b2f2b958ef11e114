/*
 * Holds a delivery address record as an ID paired with a description.
 */
namespace BarScan50.Mobile.Core.DAL
{
    public class CustomerDeliveryAddress
    {
        public long ID { get; set; }
        public string Description { get; set; }
    }
}
