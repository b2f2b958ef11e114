namespace BarScan50.Mobile.Core.DAL
{
    /// <summary>
    /// Stock item fields shared by stock, order and delivery lines.
    /// </summary>
    public class Item
    {
        public long StockID { get; set; }
        public string StockCode { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public double? QtyInStock { get; set; }
        public double? QtyOnOrder { get; set; }

        public Item()
        {
        }
    }
}
