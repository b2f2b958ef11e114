using System;
using System.Drawing;
using System.Windows.Forms;
using BarScan50.Mobile.Core.DAL;
using BarScan50.Mobile.Core.DAL.Dto;

class MainForm : Form
{
    readonly ReceiptOrder order = new ReceiptOrder { ID = 1, OrderNumber = 5001 };

    public MainForm()
    {
        Text = "Receipt order " + order.OrderNumber;
        ClientSize = new Size(480, 640);
        ListBox lines = new ListBox { Name = "TraceableLines", Bounds = new Rectangle(8, 8, 464, 160) };
        foreach (OrderTraceableLine line in order.POTraceableLines)
            lines.Items.Add(string.Format("{0}  {1}  {2} to receive{3}{4}{5}", line.StockCode, line.Description, line.QtyOutstanding,
                line.LotTracked ? "  lot" : "", line.SerialTracked ? "  serial" : "", line.ExpiryDate ? "  expiry" : ""));
        Controls.Add(lines);
        // 003 Keyboard: the sample layout (Sample.bkd) under a TextBox it types into
        TextBox typed = new TextBox { Name = "KeyboardTarget", Bounds = new Rectangle(8, 176, 240, 24) };
        Controls.Add(typed);
        Controls.Add(new EvreRex.Keyboard.KeyboardControl { Name = "Keyboard", Bounds = new Rectangle(8, 204, 240, 90), BKDFile = "Sample.bkd", DestinationControl = typed });
    }
}
