using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using BarScan50.Mobile.Core.DAL;
using Mono.Data.Sqlite;

namespace BarScan50.Mobile.Core.BLL
{
    /// <summary>
    /// Reads lot, serial and expiry tracked lines from the device's local database, whose path is
    /// the "DatabasePath" application setting (relative paths are taken from the application's
    /// folder). The tables are those of schema.sql beside this file.
    /// </summary>
    public class BSMTraceableBLL
    {
        public static string DatabasePath
        {
            get
            {
                string path = ConfigurationManager.AppSettings["DatabasePath"] ?? "BarScan50.db";
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
        }

        public List<OrderTraceableLine> GetPOPOrderTraceableLines(long popOrderId)
        {
            List<OrderTraceableLine> lines = new List<OrderTraceableLine>();
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + DatabasePath + ";FailIfMissing=True"))
            using (SqliteCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText =
                    "SELECT i.POPOrderID, i.POPItemID, i.StockID, o.OrderNumber, i.ItemNumber, " +
                    "i.QtyAllocated, i.QtyDelivered, i.QtyDespatch, i.QtyOutstanding, i.QtyReceipt, " +
                    "s.StockCode, s.Description, s.Location, s.QtyInStock, s.QtyOnOrder, " +
                    "s.LotTracked, s.SerialTracked, s.ExpiryDate, s.TrackOnDespatch, s.TrackOnReceipt " +
                    "FROM POPOrderItem i JOIN POPOrder o ON o.POPOrderID = i.POPOrderID " +
                    "JOIN Stock s ON s.StockID = i.StockID " +
                    "WHERE i.POPOrderID = @popOrderId AND (s.LotTracked <> 0 OR s.SerialTracked <> 0 OR s.ExpiryDate <> 0) " +
                    "ORDER BY i.ItemNumber";
                command.Parameters.AddWithValue("@popOrderId", popOrderId);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        OrderTraceableLine line = new OrderTraceableLine();
                        line.POPOrderID = reader.GetInt64(0);
                        line.POPItemID = reader.GetInt64(1);
                        line.StockID = reader.GetInt64(2);
                        ((Item)line).StockID = line.StockID;
                        line.OrderNumber = reader.GetInt32(3);
                        line.ItemNumber = (short)reader.GetInt32(4);
                        line.QtyAllocated = reader.GetDouble(5);
                        line.QtyDelivered = reader.GetDouble(6);
                        line.QtyDespatch = reader.GetDouble(7);
                        line.QtyOutstanding = reader.GetDouble(8);
                        line.QtyReceipt = reader.GetDouble(9);
                        line.StockCode = reader.GetString(10);
                        line.Description = reader.IsDBNull(11) ? null : reader.GetString(11);
                        line.Location = reader.IsDBNull(12) ? null : reader.GetString(12);
                        line.QtyInStock = reader.IsDBNull(13) ? (double?)null : reader.GetDouble(13);
                        line.QtyOnOrder = reader.IsDBNull(14) ? (double?)null : reader.GetDouble(14);
                        line.LotTracked = reader.GetBoolean(15);
                        line.SerialTracked = reader.GetBoolean(16);
                        line.ExpiryDate = reader.GetBoolean(17);
                        line.TrackOnDespatch = reader.GetBoolean(18);
                        line.TrackOnReceipt = reader.GetBoolean(19);
                        lines.Add(line);
                    }
                }
            }
            return lines;
        }
    }
}
