using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BarScan50.Mobile.Core.DAL;
using BarScan50.Mobile.Core.DAL.Dto;
using EvreRex.TransparentControls;
using EvreRex.TouchList;

class MainForm : TForm
{
    readonly ReceiptOrder order = new ReceiptOrder { ID = 1, OrderNumber = 5001 };
    int background;

    public MainForm()
    {
        Text = "Receipt order " + order.OrderNumber;
        ClientSize = new Size(480, 640);
        BackgroundImage = MakeBackground(Color.SteelBlue, Color.LightCyan);
        // 007: the traceable lines in a TouchListLite (one row "main text|secondary text" a line), over the form's background.
        TouchListLite lines = new TouchListLite { Name = "TraceableLines", Bounds = new Rectangle(8, 8, 464, 90), OpacityPercent = 70 };
        lines.Items = order.POTraceableLines.ConvertAll(line => string.Format("{0}  {1}|{2} to receive{3}{4}{5}", line.StockCode, line.Description,
            line.QtyOutstanding, line.LotTracked ? "  lot" : "", line.SerialTracked ? "  serial" : "", line.ExpiryDate ? "  expiry" : "")).ToArray();
        Controls.Add(lines);
        // 003 Keyboard: the sample layout (Sample.bkd) under a TextBox it types into
        TextBox typed = new TextBox { Name = "KeyboardTarget", Bounds = new Rectangle(8, 176, 240, 24) };
        Controls.Add(typed);
        Controls.Add(new EvreRex.Keyboard.KeyboardControl { Name = "Keyboard", Bounds = new Rectangle(8, 204, 240, 90), BKDFile = "Sample.bkd", DestinationControl = typed });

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
