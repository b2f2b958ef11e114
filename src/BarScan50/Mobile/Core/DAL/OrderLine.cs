using System;

namespace BarScan50.Mobile.Core.DAL
{
    /// <summary>
    /// Order Line Entity
    /// </summary>
    public class OrderLine : Item
    {
        /// <summary>
        /// ID
        /// </summary>
        public Int64 OrderID { get; set; }

        /// <summary>
        /// LineItemID
        /// </summary>
        public Int64 LineItemID { get; set; }

        /// <summary>
        /// OrderNumber
        /// </summary>
        public Int32 OrderNumber { get; set; }

        /// <summary>
        /// AccountRef
        /// </summary>
        public String AccountRef { get; set; }


        /// <summary>
        /// PrintedCode
        /// </summary>
        public Int32 PrintedCode { get; set; }

        /// <summary>
        /// QtyAllocated
        /// </summary>
        public Decimal QtyAllocated { get; set; }

        /// <summary>
        /// QtyDelivered
        /// Sold And Shipped
        /// </summary>
        public Decimal QtyDelivered { get; set; }

        /// <summary>
        /// QtyDespatch
        /// </summary>
        public Decimal QtyDespatch { get; set; }

        /// <summary>
        /// QtyUnAllocated
        /// </summary>
        public Decimal QtyUnAllocated { get; set; }

        /// <summary>
        /// QtyUnDespatch
        /// </summary>
        public Decimal QtyUnDespatch { get; set; }

        /// <summary>
        /// QtyPicked
        /// </summary>
        public Decimal QtyPicked { get; set; }

        /// <summary>
        /// QtyPick
        /// </summary>
        public Decimal QtyPick { get; set; }

        /// <summary>
        /// QtyReceipt (Purchase and Stock Ouit Booking Only)
        /// </summary>
        public Decimal QtyReceipt { get; set; }

        /// <summary>
        /// QtyOutstanding
        /// </summary>
        public Decimal QtyOutstanding { get; set; }

        /// <summary>
        /// Is Item Pickup Confirmed
        /// </summary>
        public Boolean IsConfirmedPick { get; set; }

        /// <summary>
        /// Line Number
        /// </summary>
        public Int16 ItemNumber { get; set; }


        /// <summary>
        /// Despatch Quntity Which Is Pending
        /// </summary>
        public Decimal DespatchPendingQty { get; set; }


        /// <summary>
        /// Stock Qty In Stock
        /// </summary>
        public Decimal StockQtyInStock { get; set; }

        /// <summary>
        /// Stock Qty Allocated
        /// </summary>
        public Decimal StockQtyAllocated { get; set; }

        /// <summary>
        /// Free Stock
        /// </summary>
        public Decimal FreeStock { get; set; }


        /// <summary>
        /// Extenal Order Ref
        /// </summary>
        public String ExtOrderRef { get; set; }

        /// <summary>
        /// Unit Selling Price
        /// </summary>
        public Decimal UnitSellingPrice { get; set; }

        /// <summary>
        /// Line Total
        /// </summary>
        public Decimal LineTotal { get; set; }

        /// <summary>
        /// Stock ID
        /// </summary>
        public Int64 StockID { get; set; }


    }
}
