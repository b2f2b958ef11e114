using System.IO;
using BarScan50.Mobile.Core.BLL;
using BarScan50.Mobile.Core.DAL;
using BarScan50.Mobile.Core.DAL.Dto;
using Mono.Data.Sqlite;
using Xunit;

public class DataLayerTests
{
    [Fact]
    public void StockCastToNewOrderLineKeepsIdentityAndQuantities()
    {
        Stock stock = new Stock { StockID = 7, StockCode = "BOLT-10", Description = "Bolt", Location = "A1", QtyInStock = 12.5, QtyOnOrder = null };
        NewOrderLine line = (NewOrderLine)stock;
        Assert.Equal(new object[] { 7L, "BOLT-10", "Bolt", "A1", 12.5, null },
            new object[] { line.StockID, line.StockCode, line.Description, line.Location, line.QtyInStock, line.QtyOnOrder });
        Assert.Null(line.SOPOrderID);
    }

    [Fact]
    public void ReceiptOrderReadsOnlyItsTraceableLines()
    {
        File.Delete(BSMTraceableBLL.DatabasePath);
        using (SqliteConnection c = new SqliteConnection("Data Source=" + BSMTraceableBLL.DatabasePath))
        using (SqliteCommand cmd = c.CreateCommand())
        {
            c.Open();
            cmd.CommandText = File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "schema.sql")) +
                "INSERT INTO Stock VALUES (1,'LOT',NULL,NULL,5,NULL,1,0,0,1,0),(2,'PLAIN',NULL,NULL,5,NULL,0,0,0,0,0),(3,'SER',NULL,NULL,NULL,NULL,0,1,0,1,0),(4,'EXP',NULL,NULL,NULL,NULL,0,0,1,0,0);" +
                "INSERT INTO POPOrder VALUES (10,1001,'SUP1'),(11,1002,'SUP2'),(12,1003,'SUP3');" +
                "INSERT INTO POPOrderItem VALUES (100,10,3,2,0,0,0,4,0),(101,10,1,1,0,0,0,3,0),(102,10,2,3,0,0,0,1,0),(103,11,4,1,0,0,0,1,0),(104,12,2,1,0,0,0,9,0);";
            cmd.ExecuteNonQuery();
        }
        var lines = new ReceiptOrder { ID = 10 }.POTraceableLines;
        Assert.Equal(new[] { "LOT", "SER" }, lines.ConvertAll(l => l.StockCode));
        Assert.True(lines[0].LotTracked && lines[1].SerialTracked && lines[1].TrackOnReceipt);
        Assert.Equal(new long[] { 101, 100 }, lines.ConvertAll(l => l.POPItemID));
        Assert.Equal("EXP", new ReceiptOrder { ID = 11 }.POTraceableLines[0].StockCode);
        Assert.Empty(new ReceiptOrder { ID = 12 }.POTraceableLines);
    }
}
