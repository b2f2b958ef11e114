using System;
using System.Drawing;
using EvreRex.Common;
using EvreRex.TransparentControls;
using Xunit;

public class TransparentControlsTests
{
    // A 20x20 image in quarters: red, green / blue, yellow.
    static Bitmap Quads()
    {
        Bitmap b = new Bitmap(20, 20);
        using (Graphics g = Graphics.FromImage(b))
        {
            g.FillRectangle(Brushes.Red, 0, 0, 10, 10); g.FillRectangle(Brushes.Lime, 10, 0, 10, 10);
            g.FillRectangle(Brushes.Blue, 0, 10, 10, 10); g.FillRectangle(Brushes.Yellow, 10, 10, 10, 10);
        }
        return b;
    }

    // The colour a transparent child gets from the form at (x, y).
    static Color Under(IControlBitmap form, int x, int y)
    {
        using (Bitmap slice = new Bitmap(1, 1))
        {
            using (Graphics g = Graphics.FromImage(slice))
                form.GetMyBackground(g, new Rectangle(x, y, 1, 1));
            return slice.GetPixel(0, 0);
        }
    }

    static bool Near(Color a, Color b) { return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) < 90; }

    [Fact]
    public void TFormStretchesItsBackgroundOrFallsBackToTheStaticOne()
    {
        using (TForm unsized = new TForm { BackgroundImage = Quads() })
            Assert.True(Near(Color.Yellow, Under(unsized, unsized.Width - 10, unsized.Height - 10)));
        using (TForm form = new TForm { Size = new Size(200, 200), BackColor = Color.White })
        {
            form.BackgroundImage = Quads();
            Assert.True(Near(Color.Yellow, Under(form, 190, 190)) && Near(Color.Red, Under(form, 5, 5)));
            form.StretchBackground = false;
            Assert.Equal(Color.White.ToArgb(), Under(form, 190, 190).ToArgb());
            form.StretchBackground = true;
            form.BackgroundImage = null;
            TForm.StaticBackgroundImage = Quads();
            try
            {
                Assert.Same(TForm.StaticBackgroundImage, form.BackgroundImage);
                Assert.True(Near(Color.Blue, Under(form, 5, 190)));
                form.StretchBackground = false;
                Assert.Equal(Color.White.ToArgb(), Under(form, 190, 190).ToArgb());
                form.BackColor = Color.Black;
                Assert.Equal(Color.Black.ToArgb(), Under(form, 190, 190).ToArgb());
            }
            finally { TForm.StaticBackgroundImage = null; }
        }
    }

    [Fact]
    public void ChangeBackgroundEndsOnTheNewImageInEveryDirection()
    {
        using (TForm form = new TForm { Size = new Size(120, 120), BackgroundImage = Quads() })
        {
            form.Show();
            foreach (AnimationType type in Enum.GetValues(typeof(AnimationType)))
            {
                Color colour = type == AnimationType.MoveFromLeftToRight || type == AnimationType.MoveFromTopToBottom ? Color.Red : Color.Blue;
                Bitmap next = new Bitmap(4, 4);
                using (Graphics g = Graphics.FromImage(next)) g.Clear(colour);
                form.ChangeBackground(next, type, 60, type != AnimationType.MoveFromBottomToTop);
                Assert.Same(next, form.BackgroundImage);
                Assert.Equal(colour.ToArgb(), form.OffscreenImage.GetPixel(60, 60).ToArgb());
            }
        }
    }

    [Fact]
    public void ChangeBackgroundSlidesOntoABareFormAndClearsWithNull()
    {
        foreach (bool moveOld in new[] { true, false })
            using (TForm form = new TForm { Size = new Size(120, 120), BackColor = Color.White })
            {
                form.Show();
                Bitmap next = new Bitmap(4, 4);
                using (Graphics g = Graphics.FromImage(next)) g.Clear(Color.Red);
                form.ChangeBackground(next, AnimationType.MoveFromLeftToRight, 60, moveOld);
                Assert.Equal(Color.Red.ToArgb(), form.OffscreenImage.GetPixel(60, 60).ToArgb());
                form.ChangeBackground(null, AnimationType.MoveFromBottomToTop, 60, moveOld);
                Assert.Null(form.BackgroundImage);
                Assert.Equal(Color.White.ToArgb(), Under(form, 60, 60).ToArgb());
            }
    }

    [Fact]
    public void TransparentChildGetsItsSliceAndHearsGraphicsChanged()
    {
        using (TForm form = new TForm { Size = new Size(100, 100), BackColor = Color.White })
        {
            int changes = 0;
            form.GraphicsChanged += (s, e) => changes++;
            form.BackgroundImage = Quads();
            Assert.True(Near(Color.Lime, Under(form, 80, 10)));
            int afterImage = changes;
            form.BackColor = Color.Black;
            Assert.True(changes > afterImage);
            int afterColour = changes;
            form.BackgroundImage = null;
            Assert.True(changes > afterColour);
            Assert.Equal(Color.Black.ToArgb(), Under(form, 50, 50).ToArgb());
        }
    }

    [Fact]
    public void TFormLiteServesItsBackgroundUnstretched()
    {
        using (TFormLite form = new TFormLite { Size = new Size(100, 100), BackColor = Color.White })
        {
            int changes = 0;
            form.GraphicsChanged += (s, e) => changes++;
            form.BackgroundImage = Quads();
            Assert.Equal(1, changes);
            Assert.Equal(Color.Yellow.ToArgb(), Under(form, 15, 15).ToArgb());
            Assert.Same(form.BackgroundImage, form.OffscreenImage);
        }
    }
}
