/*
 * Extends Item with supplier reference, selling prices, average cost, allocated quantity,
 * multiplier and unit of sale for a stock record.
 */
using AlnoLix.Mobile;

namespace BarScan50.Mobile.Core.DAL
{
    public class Stock : Item
    {
        public string SupplierRef { get; set; }
        /// <summary>
        /// Nullable so that a missing value stays distinct from zero.
        /// </summary>
        public double? QtyAllocated { get; set; }
        public double? SellPrice { get; set; }
        public double? NewSellPrice { get; set; }
        public double? AvgCost { get; set; }
        public decimal? Multiplier { get; set; }
        public string UnitOfSale { get; set; }

        public Stock()
            : base()
        {
        }
    }
}
