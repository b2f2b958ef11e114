using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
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
            ((IList)options.GetType().GetProperty("Customizations").GetValue(options, null)).Add(Activator.CreateInstance(Lib.GetType("KeySortOptions"), true));
        return Activator.CreateInstance(Lib.GetType("Serializer"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { options }, null);
    }

    static object RoundTrip(object graph, string file, bool keyboardNames)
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
            }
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
