/*
 * Carries one stock transaction row, identifying the item by both numeric ID and code.
 */
namespace BarScan50.Mobile.Core.DAL.Dto
{
    public class BSMTransactionDto
    {
        public long TransactionID { get; set; }
        public long StockID { get; set; }
        public string StockCode { get; set; }
        public string Description { get; set; }
        public decimal? Quantity { get; set; }
        /// <summary>
        /// Both prices are nullable, so either may be absent.
        /// </summary>
        public decimal? OldPrice { get; set; }
        public decimal? NewPrice { get; set; }
    }
}
