/*
 * Holds a receipt order's header figures and loads its traceable lines on demand from the BLL,
 * keyed by this order's ID.
 */
using System.Collections.Generic;
using BarScan50.Mobile.Core.BLL;

namespace BarScan50.Mobile.Core.DAL.Dto
{
    public class ReceiptOrder
    {
        public long ID { get; set; }
        public string AccountRef { get; set; }
        public int OrderNumber { get; set; }
        public int NoOfLines { get; set; }
        public int NoOfLinesToReceive { get; set; }

        /// <summary>
        /// Every read creates a new BSMTraceableBLL and queries again, so results are not cached,
        /// and ID should be set before reading.
        /// </summary>
        public List<OrderTraceableLine> POTraceableLines
        {
            get
            {
                BSMTraceableBLL bll = new BSMTraceableBLL();
                return bll.GetPOPOrderTraceableLines(ID);
            }
        }

        public ReceiptOrder()
        {
        }
    }
}
