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

        // 004 MessageBox: the button shows the drawn message box; the label shows the index it returns.
        Label boxResult = new Label { Name = "MessageBoxResult", Bounds = new Rectangle(136, 182, 336, 24) };
        Button showBox = new Button { Name = "ShowMessageBox", Text = "Message box", Bounds = new Rectangle(8, 176, 120, 30) };
        showBox.Click += (s, e) =>
        {
            EvreRex.MessageBox.MessageBoxModal.AutoCloseDelay = 10; // picks the selected button after 10 s
            boxResult.Text = "Button " + EvreRex.MessageBox.MessageBoxModal.Show(this,
                "Leave the receipt with lines still to receive? They stay on the order for the next delivery.",
                "Receipt", new[] { "Yes", "No", "Later" }, MessageBoxDefaultButton.Button1);
        };
        Controls.Add(showBox);
        Controls.Add(boxResult);
    }
}
