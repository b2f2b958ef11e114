/*
 * Holds a finished good and component code pair with nullable build and stock quantities, all as
 * plain settable properties.
 */
namespace BarScan50.Mobile.Core.DAL.Dto
{
    public class BillOfMaterials
    {
        public string FinishedGoodCode{ get; set; }
        public string ComponentCode{ get; set; }
        public decimal? BuildQty{ get; set; }
        public double? QtyInStock{ get; set; }
        public double? QtyAllocated{ get; set; }
        /// <summary>
        /// Decimal, unlike the double stock figures, so arithmetic mixing them needs an explicit
        /// cast.
        /// </summary>
        public decimal? inUseBuildQty{ get; set; }
        public double? FreeStock{ get; set; }
        public long StockID{ get; set; }
        public string ComponentDescription{ get; set; }
        public double? QuantityRequired{ get; set; }

        public BillOfMaterials()
        {
        }
    }
}
