/*
 * Exercises the PocketFrogNet drawing layer: 5-6-5 colour packing, rectangle geometry, surfaces
 * and their colour key, the Rasterizer's blits, shapes, clipping and blending, image files, and
 * the Display that shows a back buffer in a window. Results are read back as pixels through a
 * Rasterizer, or off the real screen through Screenshot.At.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PocketFrogNet;
using Xunit;
using Orientation = PocketFrogNet.Orientation;
using Point = PocketFrogNet.Point;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PocketFrogNetTests
{
    static readonly ushort white = PFUtility.color(255, 255, 255);
    static readonly ushort red = PFUtility.color(255, 0, 0);
    static readonly ushort blue = PFUtility.color(0, 0, 255);
    static readonly ushort magenta = PFUtility.color(255, 0, 255);

    [Fact]
    public void ColorPacksFiveSixFive()
    {
        // 255 keeps 5 bits of red (31 << 11 = 0xF800), 128 keeps 6 bits of green (32 << 5 =
        // 0x0400) and 64 keeps 5 bits of blue (8), which add up to 0xFC08.
        Assert.Equal(0xFC08, PFUtility.color(255, 128, 64));
    }

    [Fact]
    public void RectsAndPointsKeepTheirGeometry()
    {
        // Right and bottom edges are exclusive: the 5-wide rect starting at x 10 holds x 10 but
        // not 15.
        Rect r = new Rect(new Point(10, 20), 5, 5);
        Assert.True(r.Contains(new Point(10, 20)));
        Assert.False(r.Contains(new Point(15, 20)));

        Point p = new Point(3, 4) + new Point(14, 26);
        // Extending to the point (17, 30) makes it the last covered pixel, so the edges become 18
        // and 31 and the size 8 by 11.
        r.Extend(p);
        Assert.True(r.Contains(p));
        Assert.Equal(8, r.GetWidth());
        Assert.Equal(11, r.GetHeight());

        // The four-number Rect is left, top, right, bottom; the overlap with 12..100 by 0..22 is
        // 12..18 by 20..22, the 6 by 2 checked below.
        r.Intersect(new Rect(12, 0, 100, 22));
        r.Set(5, 5, 1, 1);
        Assert.Equal(6, r.GetWidth());
        Assert.Equal(2, r.GetHeight());
        r.Translate(new Point(-12, -20));
        Assert.True(r.Contains(new Point(0, 0)));
        Assert.False(r.Contains(new Point(6, 1)));
        r.MoveTo(new Point(4, 4));
        Assert.True(r.Contains(new Point(9, 5)));
        Assert.False(r.Contains(new Point(3, 4)));

        // An empty rect is moved, not grown, by Extend.
        r.Intersect(new Rect(50, 50, 60, 60));
        Assert.True(r.IsEmpty());
        r.Extend(new Rect(new Point(7, 8), new Point(9, 9)));
        Assert.Equal(-40, r.GetWidth());
    }

    [Fact]
    public void CloneKeepsPixelsAndColorMask()
    {
        Surface s = new Surface(4, 3);
        new Rasterizer(s).SetPixel(1, 2, red);
        s.SetColorMask(magenta);

        // Clearing the source after cloning shows the clone holds its own copy of the pixels as
        // well as the colour mask.
        Surface c = s.Clone();
        new Rasterizer(s).Clear(0);
        Assert.Equal(4, c.Width);
        Assert.Equal(magenta, c.GetColorMask());
        Assert.Equal(red, new Rasterizer(c).GetPixel(1, 2));
    }

    [Fact]
    public void BlitsSkipTheColorKeyAndTurnCounterClockwise()
    {
        // Left half red, right half blue, with a keyed magenta pixel at the top left.
        Surface source = new Surface(4, 2);
        Rasterizer rs = new Rasterizer(source);
        rs.FillRect(0, 0, 2, 2, red);
        rs.FillRect(2, 0, 4, 2, blue);
        rs.SetPixel(0, 0, magenta);
        source.SetColorMask(magenta);

        Rasterizer r = new Rasterizer(new Surface(20, 20));
        r.Clear(white);
        // The keyed magenta at source (0, 0) leaves the white at (5, 5), while source (0, 1) lands
        // at (5, 6) and source (3, 0) at (8, 5).
        r.Blit(5, 5, source, source.rect);
        Assert.Equal(white, r.GetPixel(5, 5));
        Assert.Equal(red, r.GetPixel(5, 6));
        Assert.Equal(blue, r.GetPixel(8, 5));

        // A quarter turn counter-clockwise puts the right (blue) half on top.
        r.BlitRotated(10, 14, (float)(Math.PI / 2), source);
        Assert.Equal(blue, r.GetPixel(10, 12));
        Assert.Equal(red, r.GetPixel(10, 15));
        Assert.Equal(white, r.GetPixel(9, 15));
    }

    [Fact]
    public void LinesCirclesAndFillsReadBack()
    {
        Rasterizer r = new Rasterizer(new Surface(20, 20));
        r.DrawLine(0, 0, 4, 2, white);
        Assert.Equal(white, r.GetPixel(0, 0));
        Assert.Equal(white, r.GetPixel(2, 1));
        Assert.Equal(white, r.GetPixel(4, 2));

        r.DrawCircle(10, 10, 3, red);
        Assert.Equal(red, r.GetPixel(13, 10));
        Assert.Equal(red, r.GetPixel(10, 7));
        // Only the outline is drawn, so the centre keeps the zero a new surface starts with.
        Assert.Equal(0, r.GetPixel(10, 10));

        r.FillRect(new Rect(2, 5, 4, 7), blue);
        Assert.Equal(blue, r.GetPixel(3, 6));
        Assert.Equal(0, r.GetPixel(4, 6));
        Assert.Equal(0, r.GetPixel(-1, 0));
    }

    [Fact]
    public void ClippingBlendingAndRenderTarget()
    {
        Surface a = new Surface(10, 10), b = new Surface(10, 10);
        Rasterizer r = new Rasterizer(a);
        // The requested clip is cut down to the surface, leaving 0..3 on each axis, and Clear
        // honours it so (3, 3) stays black.
        r.SetClipping(new Rect(-5, -5, 3, 3));
        Assert.Equal(3, r.GetClipping().GetWidth());
        r.Clear(red);
        Assert.Equal(red, r.GetPixel(2, 2));
        Assert.Equal(0, r.GetPixel(3, 3));

        r.Clear(0);
        r.SetBlending(128);
        r.SetPixel(0, 0, white);
        // Blending at 128 mixes white onto black to a mid grey, and SetDefaultShader goes back to
        // plain overwrites.
        Assert.Equal(PFUtility.color(128, 128, 128), r.GetPixel(0, 0));
        r.SetDefaultShader();
        r.SetPixel(0, 0, white);
        Assert.Equal(white, r.GetPixel(0, 0));

        // SetRenderTarget hands back the previous target and resets the clip to the whole new
        // surface, so later draws reach b and leave a untouched.
        Assert.Equal(a.uObject(), r.SetRenderTarget(b).uObject());
        Assert.Equal(10, r.GetClipping().GetWidth());
        r.SetPixel(5, 5, blue);
        Assert.Equal(blue, new Rasterizer(b).GetPixel(5, 5));
        Assert.Equal(0, new Rasterizer(a).GetPixel(5, 5));
    }

    [Fact]
    public void SavedImagesLoadBackTheSamePixels()
    {
        Surface s = new Surface(3, 2);
        Rasterizer r = new Rasterizer(s);
        r.SetPixel(0, 0, PFUtility.color(255, 128, 64));
        r.SetPixel(2, 1, blue);
        string dir = Path.Combine(Path.GetTempPath(), "pfnet-tests");
        Directory.CreateDirectory(Path.Combine(dir, "BMP"));

        Assert.True(PocketFrogNet.Image.SaveImage(s, Path.Combine(dir, "saved.png")));
        // The file named 101 inside a BMP folder is what LoadImageFromResource(101, "BMP", ...) is
        // expected to read once the current directory is the test folder.
        Assert.True(PocketFrogNet.Image.SaveImage(s, Path.Combine(dir, "BMP", "101")));
        Surface png = PocketFrogNet.Image.LoadImageFromFile(dir + "\\saved.png");
        Directory.SetCurrentDirectory(dir);
        Surface bmp = PocketFrogNet.Image.LoadImageFromResource(101, "BMP", IntPtr.Zero);
        // Both formats must give back every pixel exactly, including the packed (255, 128, 64).
        foreach (Surface loaded in new[] { png, bmp })
        {
            Assert.Equal(3, loaded.Width);
            for (int y = 0; y < 2; y++)
                for (int x = 0; x < 3; x++)
                    Assert.Equal(r.GetPixel(x, y), new Rasterizer(loaded).GetPixel(x, y));
        }
        Assert.Null(PocketFrogNet.Image.LoadImageFromFile(Path.Combine(dir, "missing.png")));
    }

    [Fact]
    public void DisplayShowsItsBackBufferInTheWindow()
    {
        Assert.Null(Display.Create(IntPtr.Zero));
        using (Form form = new Form())
        {
            form.Show();
            // Pumping messages lets the form appear on screen before the display is attached and
            // the screenshot is taken.
            Application.DoEvents();
            DisplayParameters dp = new DisplayParameters(Orientation.ORIENTATION_NORMAL, SwapEffect.SWAP_DISCARD);
            dp.m_width = 64;
            dp.m_height = 48;
            Display display = Display.Create(form.Handle, dp);
            Assert.Equal(64, display.GetWidth());
            Assert.Equal(48, display.GetBackBuffer().Height);

            display.Clear(red);
            display.Update();
            // Update presents the back buffer, so the screen itself must show pure red inside the
            // form.
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), Screenshot.At(form, 10, 10));
            display.Dispose();
        }
    }

    [Fact]
    public void GetHWndAnswersTheWindowAndLeavesNoCapture()
    {
        using (Form form = new Form())
        {
            form.Show();
            Assert.Equal(form.Handle, WinAPI.GetHWnd(form));
            Assert.False(form.Capture);
        }
    }

    [Fact]
    public void DisplayMadeOnAControlShowsInItsWindow()
    {
        using (Form form = new Form())
        {
            form.Show();
            Application.DoEvents();
            Display display = Display.Create(form);
            // With no parameters the display is 240 pixels wide.
            Assert.Equal(240, display.GetWidth());
            display.Clear(blue);
            display.Update();
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), Screenshot.At(form, 10, 10));
            display.Dispose();
        }
    }
}

static class Screenshot
{
    /// <summary>
    /// The colour that the X screen shows at (x, y) of the form's client area.
    /// </summary>
    public static int At(Control control, int x, int y)
    {
        // One pixel is copied from the screen at the client point turned into screen coordinates,
        // so whatever window is on top there decides the result.
        using (var shot = new System.Drawing.Bitmap(1, 1))
        {
            using (var g = System.Drawing.Graphics.FromImage(shot))
                g.CopyFromScreen(control.PointToScreen(new System.Drawing.Point(x, y)), System.Drawing.Point.Empty, shot.Size);
            return shot.GetPixel(0, 0).ToArgb();
        }
    }
}
