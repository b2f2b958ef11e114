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
        // TouchList: the traceable lines in a TouchListLite (one row "main text|secondary text" a line), over the form's background.
        TouchListLite lines = new TouchListLite { Name = "TraceableLines", Bounds = new Rectangle(8, 8, 464, 90), OpacityPercent = 70 };
        lines.Items = order.POTraceableLines.ConvertAll(line => string.Format("{0}  {1}|{2} to receive{3}{4}{5}", line.StockCode, line.Description,
            line.QtyOutstanding, line.LotTracked ? "  lot" : "", line.SerialTracked ? "  serial" : "", line.ExpiryDate ? "  expiry" : "")).ToArray();
        Controls.Add(lines);

        // MessageBox: the button shows the drawn message box, by turns through MessageBoxModal.Show and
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

        // iWheel: a wheel of image cylinders (the second wraps around); the label shows the picked item.
        // "Pick 5" centres item 5 of the first cylinder in code; "Add" / "Remove" add or remove a cylinder.
        EvreRex.iWheel.iWheel wheel = new EvreRex.iWheel.iWheel { Name = "Wheel", Bounds = new Rectangle(8, 216, 240, 200), BackColor = Color.DimGray };
        Label picked = new Label { Name = "WheelPicked", Bounds = new Rectangle(256, 216, 216, 40) };
        EventHandler addCylinder = (s, e) => wheel.Cylinders.Add(WheelCylinder(wheel, picked));
        addCylinder(null, null);
        addCylinder(null, null);
        wheel.CylinderChanged += (s, e) => { if (e.ChangeType != EvreRex.iWheel.CylinderChangeType.ContentChanged) picked.Text = e.ChangeType + " " + e.CylinderIndex; };
        Controls.Add(wheel);
        Controls.Add(picked);
        Action<string, int, EventHandler> button = (text, x, click) => { Button b = new Button { Text = text, Bounds = new Rectangle(x, 264, 68, 26) }; b.Click += click; Controls.Add(b); };
        button("Pick 5", 256, (s, e) => wheel.Cylinders[0].SelectedIndex = 5);
        button("Add", 328, addCylinder);
        button("Remove", 400, (s, e) => wheel.Cylinders.RemoveAt(wheel.Cylinders.Count - 1));

        // Keyboard: the sample layout (Sample.bkd) under a TextBox it types into
        TextBox typed = new TextBox { Name = "KeyboardTarget", Bounds = new Rectangle(8, 424, 240, 24) };
        Controls.Add(typed);
        Controls.Add(new EvreRex.Keyboard.KeyboardControl { Name = "Keyboard", Bounds = new Rectangle(8, 452, 240, 90), BKDFile = "Sample.bkd", DestinationControl = typed });
    }

    static Bitmap MakeBackground(Color top, Color bottom)
    {
        Bitmap bitmap = new Bitmap(240, 320);
        using (Graphics g = Graphics.FromImage(bitmap))
        using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, 240, 320), top, bottom, LinearGradientMode.Vertical))
            g.FillRectangle(brush, 0, 0, 240, 320);
        return bitmap;
    }

    // iWheel: a cylinder of ten round images made in code, numbered 0 to 9, starting at item 0.
    static EvreRex.iWheel.ImageCylinder WheelCylinder(EvreRex.iWheel.iWheel wheel, Label picked)
    {
        EvreRex.iWheel.ImageCylinder c = new EvreRex.iWheel.ImageCylinder { Width = 80, ContinuousList = wheel.Cylinders.Count % 2 == 1,
            ImageList = new ImageList { ImageSize = new Size(32, 32), ColorDepth = ColorDepth.Depth32Bit } };
        for (int i = 0; i < 10; i++)
        {
            Bitmap b = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.FillEllipse(new SolidBrush(Color.FromArgb(230 - 20 * i, 60 + 15 * i, 40 + 20 * i)), 0, 0, 31, 31);
                g.DrawString(i.ToString(), SystemFonts.DefaultFont, Brushes.White, 11, 9);
            }
            c.ImageList.Images.Add(b);
        }
        c.ImageIndices = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        c.SelectedIndex = 0;
        c.SelectedIndexChanged += (s, e) => picked.Text = string.Format("Cylinder {0}: item {1} (was {2})", wheel.Cylinders.IndexOf(c), e.NewIndex, e.OriginalIndex);
        return c;
    }
}
