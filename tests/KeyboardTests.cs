using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using EvreRex.Keyboard;
using Xunit;

/// <summary>The keyboard control as a program uses it; Paint renders one frame through OnPaint.</summary>
public class KeyboardProbe : KeyboardControl
{
    public KeyboardProbe(string file) { Bounds = new Rectangle(0, 0, 240, 90); BKDFile = file; }

    public Bitmap Paint()
    {
        Bitmap shot = new Bitmap(Width, Height);
        using (Graphics g = Graphics.FromImage(shot)) OnPaint(new PaintEventArgs(g, ClientRectangle));
        return shot;
    }

    public Key KeyOf(string name)
    {
        Keyboard keyboard = (Keyboard)typeof(KeyboardControl).GetProperty("_Keyboard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this, null);
        return keyboard.Keys.Find(k => k.Name == name);
    }

    /// <summary>A finger tap on the named key: press and release at its centre.</summary>
    public void Tap(params string[] names)
    {
        foreach (string name in names)
        {
            Key key = KeyOf(name);
            TapAt(key.Location.X + key.Size.Width / 2, key.Location.Y + key.Size.Height / 2);
        }
    }

    public void TapAt(int x, int y)
    {
        MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        OnMouseDown(at);
        OnMouseUp(at);
    }

    /// <summary>A key that reaches the focused control.</summary>
    public void Press(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
}

/// <summary>A shown form: a focused multi-line TextBox that the keyboard below it types into.</summary>
public sealed class TypingForm : IDisposable
{
    public readonly Form Form = new Form { ClientSize = new Size(260, 150) };
    public readonly TextBox Box = new TextBox { Multiline = true, AcceptsReturn = true, Bounds = new Rectangle(0, 0, 240, 50) };
    public readonly KeyboardProbe Keyboard;

    public TypingForm(string file = "Sample.bkd")
    {
        Keyboard = new KeyboardProbe(file) { Top = 55, DestinationControl = Box };
        Form.Controls.Add(Box);
        Form.Controls.Add(Keyboard);
        Form.Show();
        Pump(() => false, 300);
        Box.Focus();
    }

    public static void Pump(Func<bool> done, int ms)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
    }

    /// <summary>Waits for the injected keys to arrive, then checks the TextBox.</summary>
    public void Expect(string text)
    {
        Pump(() => Box.Text == text, 3000);
        Pump(() => false, 200);
        Assert.Equal(text, Box.Text);
    }

    public void Dispose() { Form.Dispose(); }
}

/// <summary>A graph holding each node kind GraphWriter writes, and shared objects.</summary>
public class LayoutGraph
{
    public int[] Row { get; set; }
    public int[,] Grid { get; set; }
    public Dictionary<string, int> Map { get; set; }
    public List<object> Items { get; set; }
    public LayoutGraph Self { get; set; }
    public string Text { get; set; }
    public Point Spot { get; set; }
}

public class KeyboardLayoutTests
{
    static readonly Assembly Lib = typeof(Keyboard).Assembly;

    static object Serializer(bool keyboardNames)
    {
        object options = Activator.CreateInstance(Lib.GetType("BaseOptions"), true);
        if (keyboardNames)
            ((IList)options.GetType().GetProperty("Customizations").GetValue(options, null)).Add(Activator.CreateInstance(Lib.GetType("KeyboardTypeNameOptions"), true));
        return Activator.CreateInstance(Lib.GetType("Serializer"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { options }, null);
    }

    internal static object RoundTrip(object graph, string file, bool keyboardNames)
    {
        object serializer = Serializer(keyboardNames);
        serializer.GetType().GetMethod("Serialize").Invoke(serializer, new[] { graph, file });
        return serializer.GetType().GetMethod("Deserialize", new[] { typeof(string) }).Invoke(serializer, new object[] { file });
    }

    static Key Select(KeyboardControl control, string name)
    {
        Assert.True(control.SelectKeyByName(name));
        return control.SelectedKey;
    }

    [Fact]
    public void SampleLayoutLoadsWithKeysAndDraws()
    {
        using (KeyboardProbe control = new KeyboardProbe("Sample.bkd"))
        {
            Key back = Select(control, "Backspace");
            Assert.Equal(new Rectangle(201, 1, 38, 28), new Rectangle(back.Location, back.Size));
            Assert.Equal(Keys.Back, back.MappedKey);
            Assert.Equal(SpecialKey.Shift, Select(control, "Shift").SpecialKey);
            Key com = Select(control, "Com");
            Assert.Equal(".com", com.CustomText);
            Bitmap shot = control.Paint();
            Assert.Equal(Color.FromArgb(103, 103, 103).ToArgb(), shot.GetPixel(0, 0).ToArgb());
            Assert.Equal(com.NormalImage.GetPixel(5, 5).ToArgb(), shot.GetPixel(com.Location.X + 5, com.Location.Y + 5).ToArgb());
            Assert.Equal(back.NormalImage.GetPixel(5, 5).ToArgb(), shot.GetPixel(206, 6).ToArgb());
        }
    }

    [Fact]
    public void KeyboardBuiltInCodeReadsBackWithBinderNames()
    {
        Keyboard keyboard = new Keyboard { Size = new Size(80, 30) };
        keyboard.Keys.Add(new Key { Name = "Z", Location = new Point(0, 0), Size = new Size(40, 30), MappedKey = Keys.Z });
        keyboard.Keys.Add(new Key { Name = "Dot", Location = new Point(40, 0), Size = new Size(40, 30), CustomText = ".", Type = EvreRex.Keyboard.Type.CheckBox });
        Keyboard read = (Keyboard)RoundTrip(keyboard, "code.bkd", true);
        Assert.Equal(new Size(80, 30), read.Size);
        Assert.Equal(new[] { "Z", "Dot" }, read.Keys.ConvertAll(k => k.Name));
        Assert.Equal(Keys.Z, read.Keys[0].MappedKey);
        Assert.Equal(new Point(40, 0), read.Keys[1].Location);
        Assert.Equal(".", read.Keys[1].CustomText);
        Assert.Equal(EvreRex.Keyboard.Type.CheckBox, read.Keys[1].Type);
        object binder = Activator.CreateInstance(Lib.GetType("KeyboardTypeBinder"), true);
        string text = File.ReadAllText("code.bkd", System.Text.Encoding.GetEncoding(28591));
        foreach (System.Type type in new[] { typeof(Keyboard), typeof(Key) })
            Assert.Contains((string)binder.GetType().GetMethod("FormatTypeName").Invoke(binder, new object[] { type }), text);
        Assert.DoesNotContain(typeof(Key).FullName, text);
    }

    [Fact]
    public void MissingOrDamagedFileDrawsTheMessage()
    {
        byte[] sample = File.ReadAllBytes("Sample.bkd");
        File.WriteAllBytes("damaged.bkd", sample.Take(sample.Length / 2).ToArray());
        using (KeyboardProbe missing = new KeyboardProbe("no-such.bkd"))
        using (KeyboardProbe damaged = new KeyboardProbe("Sample.bkd"))
        {
            damaged.BKDFile = "damaged.bkd";
            foreach (KeyboardProbe control in new[] { missing, damaged })
            {
                Assert.False(control.SelectKeyByName("Q"));
                Bitmap shot = control.Paint();
                Assert.Equal(SystemColors.Control.ToArgb(), shot.GetPixel(0, 0).ToArgb());
                bool text = false;
                for (int x = 0; x < shot.Width; x++)
                    text |= shot.GetPixel(x, 45).GetBrightness() < 0.3f;
                Assert.True(text);
                control.Press(Keys.Enter);
                control.TapAt(20, 20);
            }
        }
    }

    [Fact]
    public void XmlLayoutFileLoads()
    {
        Keyboard layout = new Keyboard { Size = new Size(80, 30) };
        layout.Keys.Add(new Key { Name = "Z", Location = new Point(40, 0), Size = new Size(40, 30), MappedKey = Keys.Z });
        using (StreamWriter writer = new StreamWriter("layout.xml"))
            new System.Xml.Serialization.XmlSerializer(typeof(Keyboard)).Serialize(writer, layout);
        using (KeyboardProbe control = new KeyboardProbe("layout.xml"))
        {
            Key z = Select(control, "Z");
            Assert.Equal(Keys.Z, z.MappedKey);
            Assert.Equal(new Point(40, 0), z.Location);
        }
    }

    [Fact]
    public void ReaderRebuildsEachNodeKindAndSharedObjects()
    {
        LayoutGraph shared = new LayoutGraph { Text = "shared" };
        LayoutGraph graph = new LayoutGraph
        {
            Row = new[] { 3, -300 },
            Grid = new[,] { { 1, 2, 3 }, { 4, 5, 6 } },
            Map = new Dictionary<string, int> { { "a", 1 }, { "b", 70000 } },
            Items = new List<object> { shared, null, 42, shared },
            Text = "",
            Spot = new Point(7, -8),
        };
        graph.Self = graph;
        LayoutGraph read = (LayoutGraph)RoundTrip(graph, "graph.bin", false);
        Assert.Equal(graph.Row, read.Row);
        Assert.Equal(graph.Grid, read.Grid);
        Assert.Equal(graph.Map, read.Map);
        Assert.Equal("shared", ((LayoutGraph)read.Items[0]).Text);
        Assert.Same(read.Items[0], read.Items[3]);
        Assert.Null(read.Items[1]);
        Assert.Equal(42, read.Items[2]);
        Assert.Same(read, read.Self);
        Assert.Equal("", read.Text);
        Assert.Equal(new Point(7, -8), read.Spot);
    }

    [Fact]
    public void CompactIntsTakeTheirWidthAndReadBack()
    {
        MethodInfo write = Lib.GetType("BinaryValueWriter").GetMethod("WriteCompactInt");
        MethodInfo read = Lib.GetType("BinaryValueReader").GetMethod("ReadCompactInt");
        foreach (int[] c in new[] { new[] { 0, 1 }, new[] { 200, 2 }, new[] { -5, 3 }, new[] { 300, 3 }, new[] { short.MinValue, 3 }, new[] { 70000, 5 }, new[] { int.MinValue, 5 } })
        {
            MemoryStream stream = new MemoryStream();
            write.Invoke(null, new object[] { c[0], new BinaryWriter(stream) });
            Assert.Equal(c[1], stream.Length);
            stream.Position = 0;
            Assert.Equal(c[0], read.Invoke(null, new object[] { new BinaryReader(stream) }));
        }
    }
}

public class KeyboardTypingTests
{
    static bool IsRed(Color c) { return c.R > 180 && c.G < 100 && c.B < 100; }

    [Fact]
    public void LetterKeysTypeIntoTheDestination()
    {
        using (TypingForm f = new TypingForm()) { f.Keyboard.Tap("Q", "W"); f.Expect("qw"); }
    }

    [Fact]
    public void ShiftLatchesForTheNextCharKeyOnly()
    {
        using (TypingForm f = new TypingForm())
        {
            f.Keyboard.Tap("Shift");
            Assert.True(f.Keyboard.KeyOf("Shift").IsChecked);
            f.Keyboard.Tap("E", "A");
            f.Expect("Ea");
            Assert.False(f.Keyboard.KeyOf("Shift").IsChecked);
        }
    }

    [Fact]
    public void BackspaceAndEnterAct()
    {
        using (TypingForm f = new TypingForm())
        {
            f.Keyboard.Tap("Q", "W", "Backspace", "Enter", "E");
            TypingForm.Pump(() => f.Box.Lines.Length == 2 && f.Box.Lines[1] == "e", 3000);
            Assert.Equal(new[] { "q", "e" }, f.Box.Lines);
        }
    }

    [Fact]
    public void CustomTextKeyTypesItsText()
    {
        using (TypingForm f = new TypingForm()) { f.Keyboard.Tap("Com"); f.Expect(".com"); }
    }

    [Fact]
    public void LastPressedKeyNamesTheKey()
    {
        using (TypingForm f = new TypingForm())
        {
            f.Keyboard.Tap("Q");
            Assert.Equal("Q", f.Keyboard.LastPressedKey);
            f.Keyboard.Tap("Backspace");
            Assert.Equal("Backspace", f.Keyboard.LastPressedKey);
            f.Keyboard.Tap("Com");
            Assert.Equal(".com", f.Keyboard.LastPressedKey);
        }
    }

    [Fact]
    public void KeyEventsAreRaisedAndHandledStopsTheKey()
    {
        using (TypingForm f = new TypingForm())
        {
            List<string> seen = new List<string>();
            f.Keyboard.KeyDown += (s, e) => seen.Add("down " + e.KeyCode);
            f.Keyboard.KeyPress += (s, e) => seen.Add("press " + e.KeyChar);
            f.Keyboard.KeyUp += (s, e) => seen.Add("up " + e.KeyCode);
            f.Keyboard.Tap("Q", "Com");
            Assert.Equal(new[] { "down Q", "press Q", "up Q", "down NoName", "press \0", "up NoName" }, seen);
            f.Keyboard.KeyDown += (s, e) => e.Handled = true;
            f.Keyboard.Tap("W");
            f.Expect("q.com");
        }
    }

    [Fact]
    public void CapsLockAndCheckBoxKeysToggleAndKeepState()
    {
        Keyboard layout = new Keyboard { Size = new Size(120, 30) };
        layout.Keys.Add(new Key { Name = "Caps", Size = new Size(40, 30), Type = EvreRex.Keyboard.Type.CheckBox, SpecialKey = SpecialKey.CapsLock, MappedKey = Keys.CapsLock });
        layout.Keys.Add(new Key { Name = "Q", Location = new Point(40, 0), Size = new Size(40, 30), MappedKey = Keys.Q });
        layout.Keys.Add(new Key { Name = "Check", Location = new Point(80, 0), Size = new Size(40, 30), Type = EvreRex.Keyboard.Type.CheckBox, MappedKey = Keys.Scroll });
        KeyboardLayoutTests.RoundTrip(layout, "caps.bkd", true);
        using (TypingForm f = new TypingForm("caps.bkd"))
        {
            f.Keyboard.Tap("Caps", "Q");
            f.Expect("Q");
            Assert.True(f.Keyboard.KeyOf("Caps").IsChecked);
            using (KeyboardProbe another = new KeyboardProbe("caps.bkd"))
                Assert.True(another.KeyOf("Caps").IsChecked);
            f.Keyboard.Tap("Caps", "Q");
            f.Expect("Qq");
            Assert.False(f.Keyboard.KeyOf("Caps").IsChecked);
            f.Keyboard.Tap("Check", "Q");
            Assert.True(f.Keyboard.KeyOf("Check").IsChecked);
            f.Keyboard.Tap("Check");
            Assert.False(f.Keyboard.KeyOf("Check").IsChecked);
        }
    }

    [Fact]
    public void SelectionIsFramedAndMovesCircularOrNot()
    {
        using (KeyboardProbe c = new KeyboardProbe("Sample.bkd"))
        {
            List<ArrowKey> failed = new List<ArrowKey>();
            c.MovingSelectionFailed += (s, e) => failed.Add(e.LastPressedArrowKey);
            c.SelectionVisible = true;
            Assert.False(c.SelectKeyByName("Nope"));
            Assert.True(c.SelectKeyByName("Backspace"));
            Bitmap shot = c.Paint();
            Assert.True(Enumerable.Range(198, 6).Any(x => IsRed(shot.GetPixel(x, 15))));
            Assert.False(Enumerable.Range(38, 6).Any(x => IsRed(shot.GetPixel(x, 15))));
            Assert.True(c.MoveSelection(ArrowKey.Right));
            Assert.Equal("Q", c.SelectedKey.Name);
            Assert.True(c.MoveSelection(ArrowKey.Down));
            Assert.Equal("Shift", c.SelectedKey.Name);
            c.NavigationTypeHorizontal = NavigationType.NonCircular;
            Assert.False(c.MoveSelection(ArrowKey.Left));
            Assert.Equal("Shift", c.SelectedKey.Name);
            Assert.Equal(ArrowKey.Left, Assert.Single(failed));
        }
    }

    [Fact]
    public void TallKeySelectedDirectlyMovesSidewaysInItsOwnBands()
    {
        Keyboard layout = new Keyboard { Size = new Size(120, 90) };
        foreach (string name in new[] { "A", "B", "C", "D", "E", "F" })
        {
            int i = name[0] - 'A';
            layout.Keys.Add(new Key { Name = name, Location = new Point(i % 2 * 40, i / 2 * 30), Size = new Size(40, 30) });
        }
        layout.Keys.Add(new Key { Name = "Tall", Location = new Point(80, 30), Size = new Size(40, 60) });
        KeyboardLayoutTests.RoundTrip(layout, "bands.bkd", true);
        using (KeyboardProbe c = new KeyboardProbe("bands.bkd"))
        {
            Assert.True(c.SelectKeyByName("Tall"));
            Assert.True(c.MoveSelection(ArrowKey.Left));
            Assert.Equal("D", c.SelectedKey.Name);
            Assert.True(c.MoveSelection(ArrowKey.Up));
            Assert.Equal("B", c.SelectedKey.Name);
            c.SelectedKey = c.KeyOf("Tall");
            Assert.True(c.MoveSelection(ArrowKey.Right));
            Assert.Equal("C", c.SelectedKey.Name);
        }
    }

    [DllImport("coredll")]
    static extern void keybd_event(byte vk, byte scan, int flags, int extra);

    [Fact]
    public void LettersStillTypeAfterTheDownArrowKey()
    {
        Keyboard layout = new Keyboard { Size = new Size(80, 30) };
        layout.Keys.Add(new Key { Name = "Down", Size = new Size(40, 30), MappedKey = Keys.Down });
        layout.Keys.Add(new Key { Name = "Q", Location = new Point(40, 0), Size = new Size(40, 30), MappedKey = Keys.Q });
        KeyboardLayoutTests.RoundTrip(layout, "down.bkd", true);
        using (TypingForm f = new TypingForm("down.bkd"))
        {
            try
            {
                f.Keyboard.Tap("Down", "Q");
                f.Expect("q");
            }
            finally
            {
                keybd_event((byte)Keys.Menu, 0, 2, 0);
            }
        }
    }

    /// <summary>A real key press and release, sent to the window that has the focus.</summary>
    static void Press(Keys key)
    {
        keybd_event((byte)key, 0, 0, 0);
        keybd_event((byte)key, 0, 2, 0);
    }

    /// <summary>Runs the form's message loop as the program does (DoEvents skips the dialog-key
    /// handling), one step a tick, then closes the form.</summary>
    static void RunSteps(Form form, params Action[] steps)
    {
        int next = 0;
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 })
        {
            timer.Tick += (s, e) => { if (next < steps.Length) steps[next++](); else form.Close(); };
            timer.Start();
            Application.Run(form);
        }
    }

    [Fact]
    public void ArrowKeysPressedOnTheFocusedKeyboardMoveTheSelection()
    {
        using (TypingForm f = new TypingForm())
        {
            string[] seen = new string[3];
            RunSteps(f.Form,
                () => { f.Keyboard.SelectKeyByName("Backspace"); f.Keyboard.Focus(); Press(Keys.Right); },
                () => { seen[0] = f.Keyboard.SelectedKey.Name; Press(Keys.Enter); },
                () => { seen[1] = f.Box.Text; Press(Keys.Down); },
                () => seen[2] = f.Keyboard.SelectedKey.Name);
            Assert.Equal(new[] { "Q", "q", "Shift" }, seen);
        }
    }

    [Fact]
    public void PerformClickTypesTheKey()
    {
        using (TypingForm f = new TypingForm())
        {
            Assert.True(f.Keyboard.PerformClick(f.Keyboard.KeyOf("W")));
            f.Expect("w");
        }
    }

    [Fact]
    public void DrawKeyExtensionIsCalledOncePerKey()
    {
        using (KeyboardProbe c = new KeyboardProbe("Sample.bkd"))
        {
            List<string> drawn = new List<string>();
            c.DrawKeyExtension = (g, k) => drawn.Add(k.Name);
            c.Paint();
            Assert.Equal(new[] { "Q", "W", "E", "R", "T", "Backspace", "Shift", "A", "S", "D", "F", "Enter", "Com" }, drawn);
        }
    }
}
