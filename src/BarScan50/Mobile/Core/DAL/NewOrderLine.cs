using System;

namespace BarScan50.Mobile.Core.DAL
{
    /// <summary>
    /// New Order Line In Mobile Device
    /// </summary>
    public class NewOrderLine : Item
    {
        /// <summary>
        /// ID From Tran. SOP Item.
        /// </summary>
        public Int64? SOPItemID { get; set; }


        /// <summary>
        /// Sales Order ID
        /// </summary>
        public Int64? SOPOrderID { get; set; }


        /// <summary>
        /// Quantity Picked.
        /// </summary>
        public decimal? QuantityPicked { get; set; }


        /// <summary>
        /// Cast From Stock Object For Sales Ordr
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static explicit operator NewOrderLine(Stock obj)
        {
            // Only stock identity, description, location and quantity fields are copied;
            // SOPItemID, SOPOrderID and QuantityPicked stay null until the line is tied to a sales
            // order.
            // A null Stock argument throws a NullReferenceException here rather than yielding
            // null.
            return new NewOrderLine()
            {
                StockID = obj.StockID,
                StockCode = obj.StockCode,
                Description = obj.Description,
                Location = obj.Location,
                QtyInStock = obj.QtyInStock,
                QtyOnOrder = obj.QtyOnOrder
            };
        }

    }
}
