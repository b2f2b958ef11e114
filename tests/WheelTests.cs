using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using EvreRex.iWheel;
using Xunit;

/// <summary>A 160x200 wheel (items 40 px high) driven by mouse events, painted into a bitmap.</summary>
public class TestWheel : iWheel
{
    public TestWheel() { Size = new Size(160, 200); }

    public ImageCylinder AddCylinder(int items, bool continuous)
    {
        ImageCylinder c = NewCylinder(items, continuous);
        Cylinders.Add(c);
        return c;
    }

    public static ImageCylinder NewCylinder(int items, bool continuous)
    {
        ImageCylinder c = new ImageCylinder { Width = 80, ContinuousList = continuous, ImageList = new ImageList { ImageSize = new Size(40, 40), ColorDepth = ColorDepth.Depth32Bit } };
        int[] indices = new int[items];
        for (int i = 0; i < items; i++)
        {
            Bitmap b = new Bitmap(40, 40);
            using (Graphics g = Graphics.FromImage(b)) g.Clear(ItemColor(i));
            b.SetPixel(0, 0, Color.Magenta);
            c.ImageList.Images.Add(b);
            indices[i] = i;
        }
        c.ImageIndices = indices;
        return c;
    }

    public static Color ItemColor(int i) { return Color.FromArgb(255, 6 * i, 100, 250 - 6 * i); }

    public Bitmap Shot()
    {
        Bitmap bmp = new Bitmap(160, 200);
        using (Graphics g = Graphics.FromImage(bmp)) OnPaint(new PaintEventArgs(g, ClientRectangle));
        return bmp;
    }

    /// <summary>True when cylinder n shows item i exactly in its middle row (80..119).</summary>
    public bool Centred(int n, int i)
    {
        using (Bitmap b = Shot())
            return b.GetPixel(80 * n + 40, 80) == ItemColor(i) && b.GetPixel(80 * n + 40, 119) == ItemColor(i);
    }

    /// <summary>Drags cylinder n by dy pixels in steps of 10 px every pauseMs, rests restMs, releases.</summary>
    public void Drag(int n, int dy, int pauseMs, int restMs)
    {
        int x = 80 * n + 40, y = dy < 0 ? 180 : 20;
        OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        for (int d = 10; d <= Math.Abs(dy); d += 10)
        {
            Thread.Sleep(pauseMs);
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y + Math.Sign(dy) * d, 0));
        }
        Thread.Sleep(restMs);
        OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y + dy, 0));
    }

    public static void Settle(Cylinder c)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!c.IsSpun && sw.ElapsedMilliseconds < 15000) { Application.DoEvents(); Thread.Sleep(2); }
        Assert.True(c.IsSpun);
    }
}

public class WheelTests
{
    [Fact]
    public void CylindersShowTheirImagesOverShadedEnds()
    {
        TestWheel w = new TestWheel();
        w.AddCylinder(4, false).SelectedIndex = 1;
        w.AddCylinder(3, true).SelectedIndex = 0;
        Assert.True(w.Centred(0, 1) && w.Centred(1, 0));
        using (Bitmap b = w.Shot())
        {
            Assert.Equal(TestWheel.ItemColor(0), b.GetPixel(40, 60));
            Assert.Equal(TestWheel.ItemColor(2), b.GetPixel(120, 60)); // wraps: 2 above 0
            // Behind the items: shaded at the ends (the black shadow blended at 150/255), plain in the middle.
            Assert.InRange(b.GetPixel(3, 0).R, 95, 115);
            Assert.Equal(Color.White.ToArgb(), b.GetPixel(3, 100).ToArgb());
            Assert.True(b.GetPixel(3, 199).R < 140);
        }
    }

    [Fact]
    public void DragMovesAndFlickSpinsThenSettlesCentred()
    {
        TestWheel w = new TestWheel();
        ImageCylinder c = w.AddCylinder(40, false);
        c.SelectedIndex = 5;
        List<string> changes = new List<string>();
        c.SelectedIndexChanged += (s, e) => changes.Add(e.OriginalIndex + ">" + e.NewIndex);
        w.Drag(0, -40, 10, 200);  // one item up, then a rest: no flick
        TestWheel.Settle(c);
        Assert.Equal(new[] { "5>6" }, changes);
        Assert.True(w.Centred(0, 6));
        w.Drag(0, -60, 5, 0);     // a flick
        TestWheel.Settle(c);
        Assert.True(c.SelectedIndex >= 9, "spun on past the drag: " + c.SelectedIndex);
        Assert.True(w.Centred(0, c.SelectedIndex));
        Assert.Equal(c.SelectedIndex.ToString(), changes[changes.Count - 1].Split('>')[1]);
    }

    [Fact]
    public void SelectedIndexInCodeCentresTheItem()
    {
        TestWheel w = new TestWheel();
        ImageCylinder c = w.AddCylinder(10, false);
        IndexChangedEventArgs args = null;
        c.SelectedIndexChanged += (s, e) => args = e;
        c.SelectedIndex = 3;
        Assert.True(w.Centred(0, 3));
        Assert.Equal(new[] { 9, 3 }, new[] { args.OriginalIndex, args.NewIndex });
    }

    [Fact]
    public void CylinderChangesReachTheWheel()
    {
        TestWheel w = new TestWheel();
        List<string> changes = new List<string>();
        w.CylinderChanged += (s, e) => changes.Add(e.ChangeType + " " + e.CylinderIndex);
        ImageCylinder a = w.AddCylinder(3, false);
        ImageCylinder b = new ImageCylinder { Width = 80 };
        w.Cylinders.Insert(0, b);
        Assert.True(w.Centred(1, 2)); // a moved right
        a.Width = 60;
        w.Cylinders.Remove(b);
        ImageCylinder d = TestWheel.NewCylinder(10, false);
        d.SelectedIndex = 5;
        w.Cylinders[0] = d;           // replaces a
        Assert.True(w.Centred(0, 5));
        d.BreakingFunctionAdditiveTerm = 1000;
        w.Drag(0, -60, 5, 0);         // a flick braked to settle within the wait, cleared while it spins
        w.Cylinders.Clear();
        Stopwatch sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < 500) { Application.DoEvents(); Thread.Sleep(2); }
        Assert.Equal(new[] { "CylinderInserted 0", "CylinderInserted 0", "DimensionsChanged 1", "OneCylinderRemoved 0",
                "OneCylinderRemoved 0", "CylinderInserted 0", "AllCylindersRemoved -1" },
            changes.FindAll(x => !x.StartsWith("ContentChanged")));
    }

    [Fact]
    public void LargeImagesAreCroppedToTheirRowAndNegativeIndicesLeftEmpty()
    {
        // 100x60 images in 70x40 rows, centred: each row shows the image's middle 70x40 (blue),
        // none of its red border, and nothing past the row.
        TestWheel w = new TestWheel();
        ImageCylinder c = new ImageCylinder { Width = 80, ImageList = new ImageList { ImageSize = new Size(100, 60), ColorDepth = ColorDepth.Depth32Bit } };
        Bitmap image = new Bitmap(100, 60);
        using (Graphics g = Graphics.FromImage(image))
        {
            g.Clear(Color.Red);
            g.FillRectangle(Brushes.Blue, 15, 10, 70, 40);
        }
        image.SetPixel(0, 0, Color.Magenta);
        c.ImageList.Images.Add(image);
        c.ImageIndices = new[] { 0, -1, 0 };  // bounded: the last item centred, empty rows below it
        w.Cylinders.Add(c);
        using (Bitmap b = w.Shot())
        {
            Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(6, 80).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(74, 119).ToArgb());
            Assert.Equal(Color.White.ToArgb(), b.GetPixel(77, 100).ToArgb()); // right margin
            Assert.Equal(Color.White.ToArgb(), b.GetPixel(40, 125).ToArgb()); // empty row below
            Assert.Equal(Color.White.ToArgb(), b.GetPixel(40, 60).ToArgb());  // the -1 row
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    struct MallInfo { public int arena, ordblks, smblks, hblks, hblkhd, usmblks, fsmblks, uordblks, fordblks, keepcost; }

    [DllImport("libc")]
    static extern MallInfo mallinfo();

    [Fact]
    public void PaintsReleaseTheImagesTheyDraw()
    {
        TestWheel w = new TestWheel();
        w.AddCylinder(10, false).SelectedIndex = 5;
        w.Shot().Dispose();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        int before = mallinfo().uordblks;
        // 50 paints of 6 items: the two 40x40 copies (6.4 kB each) read per item, if kept, hold about 4 MB.
        for (int i = 0; i < 50; i++)
        {
            w.Shot().Dispose();
        }
        Assert.InRange(mallinfo().uordblks - before, -(1 << 20), 1 << 19);
    }

    [Fact]
    public void HeavyBrakingStopsTheFlickSooner()
    {
        TestWheel w = new TestWheel();
        ImageCylinder free = w.AddCylinder(40, false), braked = w.AddCylinder(40, false);
        free.SelectedIndex = braked.SelectedIndex = 0;
        braked.BreakingFunctionAdditiveTerm = 1000;
        w.Drag(0, -60, 5, 0);
        w.Drag(1, -60, 5, 0);
        TestWheel.Settle(free);
        TestWheel.Settle(braked);
        Assert.InRange(braked.SelectedIndex, 2, 3);
        Assert.True(free.SelectedIndex > 4, "free spin: " + free.SelectedIndex);
    }

    [Fact]
    public void ReleaseCentresTheClosestItemAndReportsTheStop()
    {
        TestWheel w = new TestWheel();
        ImageCylinder c = w.AddCylinder(10, false);
        c.SelectedIndex = 5;
        List<int> stops = new List<int>();
        w.CylinderSpinningComplete += (s, e) => stops.Add(e.CylinderIndex);
        w.Drag(0, -10, 10, 200);  // a quarter item: back to 5
        TestWheel.Settle(c);
        Assert.True(w.Centred(0, 5));
        w.Drag(0, 30, 10, 200);   // three quarters down: on to 4
        TestWheel.Settle(c);
        Assert.True(w.Centred(0, 4));
        Assert.Equal(new[] { 0, 0 }, stops);
    }

    [Fact]
    public void ContinuousListWrapsAndBoundedListStopsAtItsEnds()
    {
        TestWheel w = new TestWheel();
        ImageCylinder bounded = w.AddCylinder(10, false), wrapping = w.AddCylinder(10, true);
        bounded.SelectedIndex = 1;
        wrapping.SelectedIndex = 1;
        List<string> changes = new List<string>();
        wrapping.SelectedIndexChanged += (s, e) => changes.Add(e.OriginalIndex + ">" + e.NewIndex);
        w.Drag(0, 120, 5, 0);     // a flick down, past the first item
        w.Drag(1, 120, 5, 0);
        TestWheel.Settle(bounded);
        TestWheel.Settle(wrapping);
        Assert.True(w.Centred(0, 0));
        Assert.Contains("0>9", changes);
        Assert.True(w.Centred(1, wrapping.SelectedIndex));
        bounded.SelectedIndex = 9;
        w.Drag(0, -60, 10, 200);
        TestWheel.Settle(bounded);
        Assert.True(w.Centred(0, 9));
        ImageCylinder empty = TestWheel.NewCylinder(0, true);
        w.Cylinders[1] = empty;
        w.Drag(1, -60, 10, 200);      // past half an item, with no items
        TestWheel.Settle(empty);
        Assert.Equal(-1, empty.SelectedIndex);
    }
}
