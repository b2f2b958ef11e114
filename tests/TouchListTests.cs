using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using EvreRex.TouchList;
using EvreRex.TransparentControls;
using RowStyle = EvreRex.TouchList.RowStyle;
using Xunit;

public class TouchListTests
{
    // A shown TouchListLite of 200x100 (rows of 36) with the given items, on a form.
    static TouchListLite Show(Form form, params string[] items)
    {
        TouchListLite lite = new TouchListLite { Bounds = new Rectangle(0, 0, 200, 100), Items = items };
        form.ClientSize = new Size(200, 100);
        form.Controls.Add(lite);
        form.Show();
        return lite;
    }

    static TouchList Engine(TouchListLite lite) { return (TouchList)lite.Controls[0]; }

    static void Call(Control c, string method, EventArgs e)
    {
        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
    }

    static void Touch(TouchList list, string what, int y) { Call(list, "OnMouse" + what, new MouseEventArgs(MouseButtons.Left, 1, 50, y, 0)); }

    // Drags from y0 to y1 in steps taking stepMs each, then lifts.
    static void Drag(TouchList list, int y0, int y1, int steps, int stepMs)
    {
        Touch(list, "Down", y0);
        for (int i = 1; i <= steps; i++) { System.Threading.Thread.Sleep(stepMs); Touch(list, "Move", y0 + (y1 - y0) * i / steps); }
        Touch(list, "Up", y1);
    }

    // Pumps messages (animation timer) for at most ms, until done.
    static void Pump(int ms, Func<bool> done)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end && !done()) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
    }

    static Bitmap Render(TouchList list)
    {
        Bitmap b = new Bitmap(list.Width, list.Height);
        using (Graphics g = Graphics.FromImage(b))
            Call(list, "OnPaint", new PaintEventArgs(g, list.ClientRectangle));
        return b;
    }

    static int Count(Bitmap b, Rectangle area, Func<Color, bool> match)
    {
        int n = 0;
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (match(b.GetPixel(x, y))) n++;
        return n;
    }

    static Bitmap Solid(Color c, int size)
    {
        Bitmap b = new Bitmap(size, size);
        using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
        return b;
    }

    static string[] Numbered(int n)
    {
        string[] items = new string[n];
        for (int i = 0; i < n; i++) items[i] = "Item " + i;
        return items;
    }

    [Fact]
    public void ItemsShowTheirImagesTextsAndSeparatorsOrTheNoDataText()
    {
        using (Form form = new Form())
        {
            TouchListLite lite = Show(form, "Main|Second|0|1", "Only main|||7");
            lite.ImageList = new PngImageList { Images = new Image[] { Solid(Color.Red, 16), Solid(Color.Blue, 16) } };
            lite.Text1ForeColor = Color.Black;
            Bitmap shot = Render(Engine(lite));
            Func<Color, bool> dark = c => c.R < 100 && c.G < 100 && c.B < 100;
            // Left image at x 4 middle-left; right image middle-right, moved by its anchor to the widened row's end.
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(10, 18).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(195 - 8, 18).ToArgb());
            Assert.True(Count(shot, new Rectangle(40, 0, 100, 18), dark) > 10);          // text 1 in black
            Assert.True(Count(shot, new Rectangle(40, 18, 100, 18), c => c.R < 160) > 5); // text 2 in DimGray
            Assert.Equal(Color.LightGray.ToArgb(), shot.GetPixel(100, 35).ToArgb());       // separator under row 0
            Assert.Equal(0, Count(shot, new Rectangle(150, 36, 50, 36), c => c.B > 200 && c.R < 50)); // index 7: no image

            lite.Items = new string[0];
            lite.NoDataText = "Nothing here";
            Assert.True(Count(Render(Engine(lite)), new Rectangle(0, 35, 200, 30), dark) > 10);
        }
    }

    [Fact]
    public void DragScrollsWithinTheOverdragAndSpringsBack()
    {
        using (Form form = new Form())
        {
            TouchList list = Engine(Show(form, Numbered(10)));   // 360 high in a 100 view: offsets 0..260
            Touch(list, "Down", 90); Touch(list, "Move", 80); Touch(list, "Move", 30);
            Assert.Equal(60, list.OffsetY);
            Touch(list, "Move", 95); Touch(list, "Move", 99);     // pulled 9 px past the top: shown as is
            Assert.Equal(-9, list.OffsetY);
            Touch(list, "Move", 99 + 300);                        // far past: held at the overdrag distance
            Assert.Equal(-list.TouchConfig.MaxOverdragDistance, list.OffsetY);
            System.Threading.Thread.Sleep(150);                   // rested, so no flick
            Touch(list, "Up", 399);
            Pump(2000, () => list.OffsetY == 0);
            Assert.Equal(0, list.OffsetY);
            Assert.Equal(-1, list.SelectedIndex);                 // a drag selects nothing
        }
    }

    [Fact]
    public void FlickKeepsMovingAndSlowingPastTheEndAndSpringsBack()
    {
        using (Form form = new Form())
        {
            TouchList list = Engine(Show(form, Numbered(14)));   // offsets 0..404
            List<int> frames = new List<int>();
            list.Invalidated += (s, e) => frames.Add(list.OffsetY);
            Drag(list, 95, 15, 4, 5);                             // 80 px in ~20 ms
            frames.Clear();
            Pump(4000, () => frames.Count > 3 && frames[frames.Count - 1] == 404 && frames[frames.Count - 2] == 404);
            List<int> moves = frames.Where((y, i) => i == 0 || y != frames[i - 1]).ToList();  // one per frame
            string seen = string.Join(" ", moves);
            int[] step = { moves[1] - moves[0], moves[2] - moves[1], moves[3] - moves[2] };
            Assert.True(step[0] > step[1] && step[1] > step[2] && step[2] > 0, seen);
            Assert.InRange(frames.Max(), 405, 404 + list.TouchConfig.MaxOverdragDistance);
            Assert.Equal(404, list.OffsetY);
        }
    }

    [Fact]
    public void ScrollIndicatorFollowsThePosition()
    {
        using (Form form = new Form())
        {
            TouchListLite lite = Show(form, Numbered(10));
            lite.ScrollBarColor = Color.Red;
            TouchList list = Engine(lite);
            Rectangle bar = list.VerticalScrollBarArea;
            Func<Bitmap, int, int> reds = (shot, top) => Count(shot, new Rectangle(bar.X, top, bar.Width, 10), c => c.R > 150 && c.G < 120);
            Bitmap atTop = Render(list);
            lite.SelectedIndex = 9;                               // scrolls to the end
            Bitmap atEnd = Render(list);
            Assert.True(reds(atTop, bar.Top) > 0 && reds(atTop, bar.Bottom - 10) == 0);
            Assert.True(reds(atEnd, bar.Bottom - 10) > 0 && reds(atEnd, bar.Top) == 0);
        }
    }

    [Fact]
    public void TapSelectsPressesAndEnterEnters()
    {
        using (Form form = new Form())
        {
            TouchListLite lite = Show(form, "A|a", "B|b", "C|c");
            TouchList list = Engine(lite);
            int changed = 0, pressed = 0, entered = 0;
            lite.SelectedItemChanged += (s, e) => changed++;
            lite.SelectedItemPressed += (s, e) => pressed++;
            lite.ItemEnteredEvent += (s, e) => entered++;
            Touch(list, "Down", 40); Touch(list, "Up", 42);       // row 1
            Assert.Equal(1, lite.SelectedIndex);
            Assert.Equal("B|b", lite.SelectedItem);
            Assert.Equal(1, changed);
            Assert.Equal(0, pressed);
            // The selected row style: the dark cursor behind it, white text; the separators around it are left out.
            Bitmap shot = Render(list);
            Assert.True(Count(shot, new Rectangle(150, 37, 40, 34), c => c.R < 90 && c.G < 90) > 1000);
            Assert.NotEqual(Color.LightGray.ToArgb(), shot.GetPixel(100, 35).ToArgb());
            Touch(list, "Down", 50); Touch(list, "Up", 50);
            Assert.Equal(1, pressed);
            Assert.Equal(1, changed);
            Call(list, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Assert.Equal(1, entered);
            Call(list, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Assert.Equal(2, lite.SelectedIndex);
            Assert.Equal(2, changed);
        }
    }

    [Fact]
    public void SettingTheSelectionScrollsItIntoViewAndStaysInRange()
    {
        using (Form form = new Form())
        {
            TouchListLite lite = Show(form, Numbered(20));
            TouchList list = Engine(lite);
            int changed = 0;
            lite.SelectedItemChanged += (s, e) => changed++;
            lite.SelectedIndex = 10;                              // row 10 spans 360..396: bottom at the view's end
            Assert.Equal(296, list.OffsetY);
            lite.SelectedIndex = 5;                               // above the view: top at the view's start
            Assert.Equal(180, list.OffsetY);
            lite.SelectedIndex = 20;                              // past the end: ignored
            Assert.Equal(5, lite.SelectedIndex);
            Assert.Equal(2, changed);
            lite.Items = Numbered(5);                             // selection past the new end is cleared, offset clamped
            Assert.Equal(-1, lite.SelectedIndex);
            Assert.Null(lite.SelectedItem);
            Assert.Equal(5 * 36 - 100, list.OffsetY);
        }
    }

    [Fact]
    public void ListShowsTheFormsBackgroundAndRepaintsWhenItChanges()
    {
        using (TForm form = new TForm { BackColor = Color.Red })
        {
            TouchListLite lite = Show(form);
            lite.OpacityPercent = 0;
            lite.NoDataText = "";
            TouchList list = Engine(lite);
            Assert.Equal(Color.Red.ToArgb(), Render(list).GetPixel(100, 50).ToArgb());
            form.BackColor = Color.Blue;                          // GraphicsChanged, relayed by the TouchListLite
            Assert.Equal(Color.Blue.ToArgb(), Render(list).GetPixel(100, 50).ToArgb());
            lite.OpacityPercent = 50;                             // own white-to-grey background half over it
            Color half = Render(list).GetPixel(10, 50);
            Assert.True(half.R > 80 && half.R < 200 && half.B > 200, half.ToString());
        }
    }

    [Fact]
    public void ReloadItemsAndNewItemsShowTheNewRows()
    {
        using (Form form = new Form())
        {
            string[] items = { "One|1", "Two|2" };
            TouchListLite lite = Show(form, items);
            TouchList list = Engine(lite);
            Render(list);
            Assert.Equal("One", list.Rows[0].Items[1].Data);
            items[0] = "Uno|1";
            lite.ReloadItems();
            Render(list);
            Assert.Equal("Uno", list.Rows[0].Items[1].Data);
            lite.Items = new[] { "Alpha", "Beta", "Gamma" };
            Render(list);
            Assert.Equal(3, list.AllRowsCount);
            Assert.Equal("Gamma", list.Rows[2].Items[1].Data);
            Assert.Null(list.Rows[2].Items[2].Data);              // no secondary text
        }
    }

    [Fact]
    public void ImagesAddedOrReplacedAtRunTimeAreDrawn()
    {
        using (Form form = new Form())
        {
            TouchListLite lite = Show(form, "Main|Second|0|1", "Other||2");
            TouchList list = Engine(lite);
            Render(list);                                         // rows gathered while the default list is empty
            lite.ImageList.Images = new Image[] { Solid(Color.Red, 16), Solid(Color.Blue, 16) };
            Bitmap shot = Render(list);
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(10, 18).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(195 - 8, 18).ToArgb());
            lite.ImageList = new PngImageList { Images = new Image[] { Solid(Color.Red, 16), Solid(Color.Blue, 16), Solid(Color.Lime, 16) } };
            Assert.Equal(Color.Lime.ToArgb(), Render(list).GetPixel(10, 36 + 18).ToArgb());   // index 2, missing from the list before
        }
    }

    [Fact]
    public void RowHeightMovesNoItemsWhenRepositioningIsOff()
    {
        using (Form form = new Form())
        {
            TouchListLite lite = Show(form, "A|a");
            Engine(lite).RowStyles[0].RepositionItemStylesOnHeightChange = false;
            lite.RowHeight = 48;
            Assert.Equal(18, lite.Text2Bounds.Y);                 // centred vertically: would move by 6 if repositioned
        }
    }

    [Fact]
    public void Text2FontLeavesTheCallersFontUsable()
    {
        using (Form form = new Form())
        using (Font font = new Font("Tahoma", 10F))
        using (Label label = new Label { Font = font, Text = "Lot" })
        {
            TouchListLite lite = Show(form, "A|a");
            lite.Text2Font = label.Font;
            using (Graphics g = label.CreateGraphics())
                Assert.True(g.MeasureString(label.Text, label.Font).Width > 0);
        }
    }

    [Fact]
    public void ReplacedAndClearedRowStylesReachTheListOnlyWhileInIt()
    {
        using (Form form = new Form())
        {
            TouchList list = Engine(Show(form, Numbered(10)));   // rows of 36: 360 high
            RowStyle old = list.RowStyles[0], selected = list.RowStyles[1];
            RowStyle taller = new RowStyle { RowHeight = 50 };
            list.RowStyles[0] = taller;
            Assert.Equal(500, list.VerticalDocumentDimension);
            taller.RowHeight = 40;
            Assert.Equal(400, list.VerticalDocumentDimension);
            int refreshed = 0;
            list.Invalidated += (s, e) => refreshed++;
            old.RowHeight = 20;                                   // no longer in the list
            Assert.Equal(0, refreshed);

            list.RowStyles.Clear();
            Assert.Equal(0, selected.ItemStyles.Count);
            refreshed = 0;
            selected.RowHeight = 20;
            Assert.Equal(0, refreshed);
        }
    }
}
