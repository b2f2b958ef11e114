/*
 * Data record linking a barcode string to a stock item by optional ID and code, with an optional
 * multiplier and a deleted flag.
 */
namespace BarScan50.Mobile.Core.DAL
{
    public class Barcode
    {
        public long ID { get; set; }
        public string Barcode1 { get; set; }
        public long? StockID { get; set; }
        public string StockCode { get; set; }
        public decimal? Multiplier { get; set; }
        public bool Deleted { get; set; }
    }
}
