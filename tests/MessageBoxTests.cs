using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvreRex.MessageBox;
using Xunit;
using Box = EvreRex.MessageBox.MessageBox;

/// <summary>
/// Runs the message box tests on one thread of their own, since the shared modal form answers only
/// the thread that made it; a dialog is driven from a timer inside its modal loop.
/// </summary>
public static class MessageBoxUi
{
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

    static MessageBoxUi()
    {
        Thread t = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
    }

    public static void Run(Action test)
    {
        Exception error = null;
        using (ManualResetEventSlim done = new ManualResetEventSlim())
        {
            work.Add(() => { try { test(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            Assert.True(done.Wait(30000), "the dialog did not close");
        }
        if (error != null) throw new Exception(error.Message, error);
    }

    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static object Get(object o, string field) { return (o as Type ?? o.GetType()).GetField(field, Any).GetValue(o is Type ? null : o); }
    public static object Call(object o, string method, params object[] args) { return (o as Type ?? o.GetType()).GetMethod(method, Any).Invoke(o is Type ? null : o, args); }

    /// <summary>The shared dialog's panel.</summary>
    public static Control Panel { get { return (Control)Get(Get(typeof(MessageBoxModal), "_MessageBoxModal"), "MessageView"); } }

    /// <summary>Does <paramref name="step"/> once the dialog is up and painted.</summary>
    public static void WhenShown(Action<Control> step)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            if (!Panel.Visible) return;
            Panel.Refresh();
            if (Get(Panel, "bufferOpaque") == null) return; // not painted yet: the next tick tries again
            timer.Dispose();
            step(Panel);
        };
        timer.Start();
    }

    /// <summary>A finger tap on button <paramref name="index"/>: the pointer goes there and the panel takes the click.</summary>
    public static void Tap(Control panel, int index)
    {
        RectangleF r = ((RectangleF[])Get(panel, "buttonRectangles"))[index];
        Cursor.Position = panel.PointToScreen(new Point((int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2)));
        Call(panel, "OnClick", EventArgs.Empty);
    }

    public static void Press(Control panel, params Keys[] keys)
    {
        foreach (Keys k in keys)
        {
            Call(panel, "OnKeyDown", new KeyEventArgs(k));
            Call(panel, "OnKeyUp", new KeyEventArgs(k));
        }
    }

    /// <summary>A pixel of the frame the panel draws (a countdown tick may have dropped it since the last paint).</summary>
    public static Color Pixel(Control panel, int x, int y)
    {
        if (Get(panel, "bufferSmooth") == null)
            Call(panel, "CreateSmoothBuffer");
        return ((Bitmap)Get(panel, "bufferSmooth")).GetPixel(x, y);
    }
}

public class MessageBoxTests
{
    static readonly string[] Choices = { "Yes", "No", "Later" };

    [Fact]
    public void ShowReturnsTheTappedButtonsIndex()
    {
        MessageBoxUi.Run(() =>
        {
            using (Form parent = new Form())
            {
                MessageBoxUi.WhenShown(p => MessageBoxUi.Tap(p, 1));
                Assert.Equal(1, MessageBoxModal.Show(parent, "Leave the receipt?", "Receipt", Choices, MessageBoxDefaultButton.Button1));
                MessageBoxUi.WhenShown(p => MessageBoxUi.Tap(p, 1));
                Assert.Equal(1, MessageBoxModal.Show(parent, "Retry the upload?", "Upload", System.Windows.Forms.MessageBoxButtons.YesNoCancel));
                Assert.Equal(new[] { "Yes", "No", "Cancel" }, (string[])MessageBoxUi.Call(MessageBoxUi.Panel, "GetButtonLabels"));
            }
        });
    }

    [Fact]
    public void ArrowKeysMoveTheSelectionWrappingAndEnterChoosesIt()
    {
        MessageBoxUi.Run(() =>
        {
            MessageBoxUi.WhenShown(p => MessageBoxUi.Press(p, Keys.Right, Keys.Right, Keys.Left, Keys.Enter));
            Assert.Equal(2, MessageBoxModal.Show(new Form(), "Leave the receipt?", "Receipt", Choices, MessageBoxDefaultButton.Button2));
        });
    }

    [Fact]
    public void AutoCloseCountsDownOnTheSelectedButtonThenPicksIt()
    {
        MessageBoxUi.Run(() =>
        {
            int shown = -1;
            MessageBoxUi.WhenShown(p => shown = (int)MessageBoxUi.Get(p, "timeoutCounter"));
            DateTime start = DateTime.Now;
            MessageBoxModal.AutoCloseDelay = 1;
            Assert.Equal(1, MessageBoxModal.Show(new Form(), "Leave the receipt?", "Receipt", Choices, MessageBoxDefaultButton.Button2));
            Assert.True(DateTime.Now - start > TimeSpan.FromSeconds(1.5));
            Assert.Equal(1, shown);
        });
    }

    [Fact]
    public void MessageBoxComponentShowsItsSettingsAndThemeAndKeepsTheChoice()
    {
        MessageBoxUi.Run(() =>
        {
            Box box = new Box { Text = "Leave the receipt?", Title = "Receipt", Buttons = Choices, Theme = Theme.DarkRed, Radius = 12, Opacity = 80,
                TitleFont = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold), FontButtons = new Font(FontFamily.GenericSansSerif, 9), Font = new Font(FontFamily.GenericSansSerif, 10) };
            Color body = Color.Empty;
            MessageBoxUi.WhenShown(p =>
            {
                body = MessageBoxUi.Pixel(p, 6, p.Height / 2);
                MessageBoxUi.Tap(p, 2);
            });
            box.ShowDialog(new Form());
            Assert.Equal(2, box.ClickedButtonIndex);
            Assert.Equal(Color.FromArgb(86, 12, 5).ToArgb(), body.ToArgb());
            Assert.Equal(new object[] { "Receipt", 12f, (byte)80, 11f, 9f, 10f },
                new object[] { MessageBoxModal.Title, MessageBoxModal.Radius, MessageBoxModal.Opacity, MessageBoxModal.TitleFont.Size, MessageBoxModal.FontButtons.Size, MessageBoxModal.Font.Size });

            box.Theme = Theme._Custom;
            box.ThemeColors.BackColor = Color.FromArgb(0, 128, 0);
            MessageBoxUi.WhenShown(p =>
            {
                body = MessageBoxUi.Pixel(p, 6, p.Height / 2);
                MessageBoxUi.Press(p, Keys.Enter);
            });
            box.ShowDialog(new Form());
            Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), body.ToArgb());
        });
    }

    [Fact]
    public void TheSharedDialogLetsGoOfAReleasedIconAndReplacesADisposedPanel()
    {
        MessageBoxUi.Run(() =>
        {
            MessageBoxUi.Call(typeof(MessageBoxModal), "SetCurrentIcon", Activator.CreateInstance(Internal("ImageWrapper"), true));
            MessageBoxModal.DeInit();
            Assert.Null(MessageBoxUi.Call(MessageBoxUi.Panel, "GetPngImage"));

            MessageBoxUi.Panel.Dispose();
            Box box = new Box { Text = "Leave the receipt?", Title = "Receipt", Buttons = Choices, Font = new Font(FontFamily.GenericSerif, 12) };
            MessageBoxUi.WhenShown(p => MessageBoxUi.Tap(p, 2));
            box.ShowDialog(new Form());
            Assert.Equal(2, box.ClickedButtonIndex);
            Assert.True(Control.DefaultFont.GetHeight() > 0);
        });
    }

    [Fact]
    public void ThemeSetsTheComponentsColours()
    {
        Assert.Equal(Color.FromArgb(77, 77, 77), new Box { Theme = Theme.Gray }.ThemeColors.BackColor);
        Assert.Equal(Color.FromArgb(47, 108, 151), new Box { Theme = Theme.LightBlue }.ThemeColors.BackColor);
        Box box = new Box { Theme = Theme.DarkRed };
        Assert.Equal(new[] { Color.FromArgb(167, 128, 127), Color.FromArgb(122, 56, 51), Color.FromArgb(204, 174, 173) },
            new[] { box.ThemeColors.GradientFillFromColor, box.ThemeColors.GradientFillToColor, box.ThemeColors.BorderColor });
        box.Theme = Theme._Default;
        Assert.Equal(Color.FromArgb(24, 45, 88), box.ThemeColors.BackColor);
    }

    static Type Internal(string name) { return typeof(Box).Assembly.GetType(name); }

    [Fact]
    public void TextWrapsAtItsBreakMarksAndHardBreaksWhatIsTooLongToTheWidth()
    {
        using (Bitmap b = new Bitmap(1, 1))
        using (Graphics g = Graphics.FromImage(b))
        using (Font font = new Font(FontFamily.GenericSansSerif, 10))
        {
            int width = (int)g.MeasureString("aa aa ", font).Width + 2;
            string[] lines = (string[])MessageBoxUi.Call(Internal("TextWrapper"), "WrapText", g, font, "aa |aa |aa |aa", width);
            Assert.Equal(new[] { "aa aa ", "aa aa" }, lines);
            lines = (string[])MessageBoxUi.Call(Internal("TextWrapper"), "WrapText", g, font, "abcdefghijklmnopqrstuvwxyz", width);
            Assert.True(lines.Length > 1);
            Assert.Equal("abcdefghijklmnopqrstuvwxyz", string.Concat(lines));
            Assert.All(lines, l => Assert.True(g.MeasureString(l, font).Width <= width));
            Assert.Equal(new[] { "short" }, (string[])MessageBoxUi.Call(Internal("TextWrapper"), "WrapText", g, font, "short", width));
        }
    }

    [Fact]
    public void TheManagedGradientRunsTheWayItsDirectionSays()
    {
        try
        {
            WinCESettings.UseManagedGradient = true;
            using (Bitmap b = new Bitmap(20, 20))
            using (Graphics g = Graphics.FromImage(b))
            {
                EvreRex.Common.Drawing.GradientFill.Fill(g, new Rectangle(0, 0, 20, 20), Color.Black, Color.White, EvreRex.Common.Drawing.GradientFill.FillDirection.Vertical);
                Assert.Equal(new[] { true, true }, new[] { b.GetPixel(2, 2).R == b.GetPixel(17, 2).R, b.GetPixel(2, 2).R + 100 < b.GetPixel(2, 17).R });
                EvreRex.Common.Drawing.GradientFill.Fill(g, new Rectangle(0, 0, 20, 20), Color.Black, Color.White, EvreRex.Common.Drawing.GradientFill.FillDirection.HorizontalFromLeft);
                Assert.Equal(new[] { true, true }, new[] { b.GetPixel(2, 2).R == b.GetPixel(2, 17).R, b.GetPixel(2, 2).R + 100 < b.GetPixel(17, 2).R });
            }
        }
        finally
        {
            WinCESettings.UseManagedGradient = false;
        }
    }

    [Fact]
    public void ASoundPlayedFromMemoryKeepsItsBufferWhileItPlays()
    {
        WeakReference playing = PlayFromMemory();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Assert.True(playing.IsAlive);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static WeakReference PlayFromMemory()
    {
        object player = Activator.CreateInstance(Internal("SoundPlayer"), new object[] { new System.IO.MemoryStream(new byte[4096]) });
        MessageBoxUi.Call(player, "Play");
        return new WeakReference(MessageBoxUi.Get(player, "soundData"));
    }

    [Fact]
    public void ButtonsSitSideBySideAndATapBetweenThemChoosesNone()
    {
        MessageBoxUi.Run(() =>
        {
            Control panel = (Control)Activator.CreateInstance(Internal("MessageBoxPanel"), true);
            panel.Size = new Size(240, 150);
            MessageBoxUi.Call(panel, "SetButtonLabels", new object[] { new[] { "A", "B" } });
            RectangleF[] r = (RectangleF[])MessageBoxUi.Get(panel, "buttonRectangles");
            Assert.Equal(new[] { 8f, r[0].Right + 5, r[0].Width }, new[] { r[0].X, r[1].X, r[1].Width });
            Assert.True(r[1].Right <= 240 - 3);
            int y = (int)r[0].Y + 1, right0 = (int)Math.Ceiling(r[0].Right);
            Assert.Equal(new object[] { 0, 0, -1, 1 }, Array.ConvertAll(new[] { (int)r[0].X, right0 - 1, right0, (int)Math.Ceiling(r[1].X) },
                x => MessageBoxUi.Call(panel, "MouseOverButton", new Point(x, y))));
            panel.Dispose();
        });
    }

    [Fact]
    public void CountdownPicksTheSelectedButtonOnTheTickAfterZeroAndAKeyStopsIt()
    {
        MessageBoxUi.Run(() =>
        {
            Control panel = (Control)Activator.CreateInstance(Internal("MessageBoxPanel"), true);
            int chosen = -1;
            MessageBoxUi.Call(panel, "AddChosenHandler", new EventHandler((s, e) => chosen = (int)MessageBoxUi.Call(panel, "GetChosenIndex")));
            MessageBoxUi.Call(panel, "SetSelectedIndex", 1);
            MessageBoxUi.Call(panel, "SetCountdownSeconds", 2);
            MessageBoxUi.Call(panel, "TimerTick", null, EventArgs.Empty);
            MessageBoxUi.Call(panel, "TimerTick", null, EventArgs.Empty);
            Assert.Equal(new object[] { -1, 0 }, new object[] { chosen, MessageBoxUi.Get(panel, "timeoutCounter") });
            MessageBoxUi.Call(panel, "TimerTick", null, EventArgs.Empty);
            Assert.Equal(1, chosen);

            chosen = -1;
            MessageBoxUi.Call(panel, "SetCountdownSeconds", 2);
            MessageBoxUi.Call(panel, "StartCountdown");
            System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)MessageBoxUi.Get(panel, "timer");
            Assert.True(timer.Enabled);
            MessageBoxUi.Call(panel, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Assert.Equal(new object[] { false, 0 }, new object[] { timer.Enabled, MessageBoxUi.Call(panel, "GetCountdownSeconds") });
            Assert.Equal(-1, chosen);
            panel.Dispose();
        });
    }
}

/// <summary>
/// The message box's GDI+ drawing helpers, drawn into a bitmap through their own native calls.
/// </summary>
public class MessageBoxDrawingTests
{
    static readonly Assembly Lib = typeof(Box).Assembly;
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static object New(string type, params object[] args) { return Activator.CreateInstance(Lib.GetType(type), Any, null, args, null); }

    static object Handle(string type, IntPtr value) { return Lib.GetType(type).GetMethod("op_Implicit", new[] { typeof(IntPtr) }).Invoke(null, new object[] { value }); }

    /// <summary>Starts GDI+ for the canvases, as the message box's own painter does; never disposed.</summary>
    readonly object painter = New("InkPainter");

    /// <summary>Draws on a white bitmap through a Canvas made from its device context.</summary>
    static Bitmap Draw(int width, int height, Action<object> draw)
    {
        Bitmap bitmap = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            IntPtr hdc = g.GetHdc();
            object canvas = MessageBoxUi.Call(Lib.GetType("Canvas"), "CreateCanvas", Handle("DeviceContextHandle", hdc));
            try { draw(canvas); }
            finally { ((IDisposable)canvas).Dispose(); g.ReleaseHdc(hdc); }
        }
        return bitmap;
    }

    static object Stops(string direction, params object[] positionsAndColours)
    {
        object stops = New("GradientStopCollection");
        stops.GetType().GetField("Direction").SetValue(stops, Enum.Parse(Lib.GetType("Direction"), direction));
        for (int i = 0; i < positionsAndColours.Length; i += 2)
            MessageBoxUi.Call(stops, "Add", New("GradientStop", positionsAndColours[i], positionsAndColours[i + 1]));
        return stops;
    }

    [Fact]
    public void SegmentedFillsDrawALeadingBandBeforeAFirstStopAboveZeroAndAHardEdgeWhereTwoStopsMeet()
    {
        RectangleF all = new RectangleF(0, 0, 100, 100);
        using (Bitmap b = Draw(100, 100, c => MessageBoxUi.Call(c, "FillSegmentedGradient", Stops("Vertical", 20, Color.Red, 50, Color.Lime, 100, Color.Blue), all, 0f)))
            Assert.Equal(Color.Red.ToArgb(), b.GetPixel(50, 10).ToArgb());
        using (Bitmap b = Draw(100, 100, c => MessageBoxUi.Call(c, "FillSegmentedGradient", Stops("Horizontal", 20, Color.Red, 50, Color.Lime, 100, Color.Blue), all, 0f)))
            Assert.Equal(Color.Red.ToArgb(), b.GetPixel(10, 50).ToArgb());
        using (Bitmap b = Draw(100, 100, c => MessageBoxUi.Call(c, "FillSegmentedGradient", Stops("Vertical", 0, Color.Red, 50, Color.Red, 50, Color.Blue, 100, Color.Blue), all, 0f)))
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, new[] { b.GetPixel(50, 25).ToArgb(), b.GetPixel(50, 75).ToArgb() });
        // A repeated end stop after the first band: that band reaches 100 and is the last.
        using (Bitmap b = Draw(100, 100, c => MessageBoxUi.Call(c, "FillSegmentedGradient", Stops("Vertical", 0, Color.Red, 100, Color.Blue, 100, Color.Blue), all, 0f)))
            Assert.NotEqual(Color.White.ToArgb(), b.GetPixel(50, 50).ToArgb());
    }

    [Fact]
    public void TopAndBottomRoundedOutlinesStayInsideARectangleBelowTheTop()
    {
        object pen = New("NativePen", Color.Black, 1f);
        // Rows 50 to 90; the narrow ones are as wide as the corners' diameter, so one arc rounds their end.
        using (Bitmap b = Draw(200, 120, c =>
        {
            MessageBoxUi.Call(c, "DrawTopRoundedRect", pen, 10f, 50f, 60f, 40f, 10f);
            MessageBoxUi.Call(c, "DrawTopRoundedRect", pen, 80f, 50f, 20f, 40f, 10f);
            MessageBoxUi.Call(c, "DrawBottomRoundedRect", pen, 110f, 50f, 60f, 40f, 10f);
            MessageBoxUi.Call(c, "DrawBottomRoundedRect", pen, 175f, 50f, 20f, 40f, 10f);
        }))
        {
            int outside = 0;
            for (int y = 0; y < b.Height; y++)
                for (int x = 0; x < b.Width; x++)
                    if ((y < 50 || y > 90) && b.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) outside++;
            // The left side of the first is drawn, and no line crosses the inside of the last.
            Assert.Equal(new[] { 0, Color.Black.ToArgb(), Color.White.ToArgb() }, new[] { outside, b.GetPixel(10, 70).ToArgb(), b.GetPixel(185, 75).ToArgb() });
        }
        ((IDisposable)pen).Dispose();
    }

    [Fact]
    public void ImageWidthAndHeightAreTheImagesOwn()
    {
        using (Bitmap bitmap = new Bitmap(40, 20))
        {
            // The bitmap keeps its native image: the wrapper is not disposed.
            object image = New("NativeImage", Handle("ImageHandle", (IntPtr)typeof(Image).GetField("nativeObject", Any).GetValue(bitmap)), Enum.ToObject(Lib.GetType("GdiPlusStatus"), 0));
            Assert.Equal(new[] { 40u, 20u }, new[] { (uint)MessageBoxUi.Call(image, "GetWidth"), (uint)MessageBoxUi.Call(image, "GetHeight") });
        }
    }

    [Fact]
    public void DisposingOnePainterLeavesGdiPlusStartedForTheOthers()
    {
        ((IDisposable)New("InkPainter")).Dispose();
        using (Bitmap b = new Bitmap(40, 40))
        {
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                MessageBoxUi.Call(painter, "DrawRectangleBorder", g, new Rectangle(5, 5, 30, 30), 0f, Color.Black, 1f);
            }
            Assert.Equal(Color.Black.ToArgb(), b.GetPixel(5, 20).ToArgb());
        }
    }
}
