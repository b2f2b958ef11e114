using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BarScan50.Mobile.Core.DAL;
using BarScan50.Mobile.Core.DAL.Dto;
using EvreRex.TransparentControls;

class MainForm : TForm
{
    readonly ReceiptOrder order = new ReceiptOrder { ID = 1, OrderNumber = 5001 };
    int background;

    public MainForm()
    {
        Text = "Receipt order " + order.OrderNumber;
        ClientSize = new Size(480, 640);
        BackgroundImage = MakeBackground(Color.SteelBlue, Color.LightCyan);
        ListBox lines = new ListBox { Name = "TraceableLines", Bounds = new Rectangle(8, 8, 464, 160) };
        foreach (OrderTraceableLine line in order.POTraceableLines)
            lines.Items.Add(string.Format("{0}  {1}  {2} to receive{3}{4}{5}", line.StockCode, line.Description, line.QtyOutstanding,
                line.LotTracked ? "  lot" : "", line.SerialTracked ? "  serial" : "", line.ExpiryDate ? "  expiry" : ""));
        Controls.Add(lines);

        // 004 MessageBox: the button shows the drawn message box, by turns through MessageBoxModal.Show and
        // through a themed MessageBox component; the label shows the button index chosen (10 s auto-close).
        Label boxResult = new Label { Name = "MessageBoxResult", Bounds = new Rectangle(136, 182, 336, 24) };
        Button showBox = new Button { Name = "ShowMessageBox", Text = "Message box", Bounds = new Rectangle(8, 176, 120, 30) };
        string[] choices = { "Yes", "No", "Later" };
        string question = "Leave the receipt with lines still to receive? They stay on the order for the next delivery.";
        var box = new EvreRex.MessageBox.MessageBox { Title = "Receipt", Text = question, Buttons = choices, Theme = EvreRex.MessageBox.Theme.LightBlue, Radius = 14, AutoCloseDelay = 10 };
        int shows = 0;
        showBox.Click += (s, e) =>
        {
            if (shows++ % 2 == 1) { box.ShowDialog(this); boxResult.Text = "MessageBox.ClickedButtonIndex " + box.ClickedButtonIndex; return; }
            EvreRex.MessageBox.MessageBoxModal.AutoCloseDelay = 10;
            boxResult.Text = "Show returned " + EvreRex.MessageBox.MessageBoxModal.Show(this, question, "Receipt", choices, MessageBoxDefaultButton.Button1);
        };
        Controls.Add(showBox);
        Controls.Add(boxResult);

        Button change = new Button { Name = "ChangeBackground", Text = "Background", Bounds = new Rectangle(8, 600, 100, 32) };
        change.Click += (s, e) => ChangeBackground(++background % 2 == 0 ? MakeBackground(Color.SteelBlue, Color.LightCyan)
            : MakeBackground(Color.DarkOliveGreen, Color.Khaki), (AnimationType)(background % 4), 400, true);
        Controls.Add(change);
    }

    static Bitmap MakeBackground(Color top, Color bottom)
    {
        Bitmap bitmap = new Bitmap(240, 320);
        using (Graphics g = Graphics.FromImage(bitmap))
        using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, 240, 320), top, bottom, LinearGradientMode.Vertical))
            g.FillRectangle(brush, 0, 0, 240, 320);
        return bitmap;
    }
}
