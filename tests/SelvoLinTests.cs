/*
 * Checks the SelvoLin game built on pfCsGame: particle motion that wraps at the screen edges, the
 * lost fighter's turning pattern, a whole game run ended by a simulated click, and the GDI
 * display's number drawing and image loading. Private game state is read by reflection, and what
 * appears on screen is checked through Screenshot.At.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using pfCsGame;
using pfCsGame.Objects;
using SelvoLin;
using SelvoLin.Displays;
using Xunit;

public class SelvoLinTests
{
    [Fact]
    public void DoTurnWrapsRoundTheScreen()
    {
        Particle p = new Particle(0, 0);
        p.angle = 3 * Math.PI / 4;
        // At this angle and speed the step is 3 pixels on each axis, taking both coordinates below
        // zero so they wrap to width − 3 and height − 3.
        p.speed = 3 * Math.Sqrt(2);
        p.rotationSpeed = 0;
        p.doTurn();
        Assert.Equal(Screen.PrimaryScreen.Bounds.Width - 3, p.x, 6);
        Assert.Equal(Screen.PrimaryScreen.Bounds.Height - 3, p.y, 6);
    }

    [Fact]
    public void FighterKeepsATurnRateFor51FramesThenTurnsTheOtherWay()
    {
        using (Form form = new Form())
        {
            PfNet display = new PfNet(form);
            LostFighter fighter = new LostFighter(display);
            for (int i = 0; i < 51; i++)
                fighter.doTurn();
            Assert.Equal(0, fighter.rotationSpeed);

            double previous = 0;
            for (int change = 0; change < 2; change++)
            {
                int frames = 0;
                // Turns until the rate changes, giving up after 2000 frames; the first change must
                // be positive, each later one must flip sign after at least 51 frames, and no rate
                // may exceed π/30.
                while (fighter.rotationSpeed == previous && frames < 2000)
                {
                    fighter.doTurn();
                    frames++;
                }
                Assert.True(change == 0 || frames >= 51);
                Assert.True(Math.Abs(fighter.rotationSpeed) <= Math.PI / 30);
                Assert.True(previous > 0 ? fighter.rotationSpeed < 0 : fighter.rotationSpeed > 0);
                previous = fighter.rotationSpeed;
            }
            display.dispose();
        }
    }

    [Fact]
    public void GamePlaysUntilAClick()
    {
        GameForm game = new GameForm();
        game.Show();
        Timer click = new Timer { Interval = 700 };
        // A Windows Forms timer ticks on the UI thread, so it fires only while start is pumping
        // messages; the left-click OnMouseUp it invokes is what lets start return.
        click.Tick += delegate
        {
            typeof(GameForm).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(game, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        };
        click.Start();
        game.start();
        click.Stop();

        Color background = Color.FromArgb(Screenshot.At(game, 200, 200));
        Assert.True(background.B > background.R + 50);
        Assert.NotEqual(0, Field<pfCsGame.Objects.Base>(game, "fighter").x);
        Assert.InRange(Field<Queue>(game, "particles").Count, 1, 20);
        game.Dispose();
    }

    static T Field<T>(object o, string name)
    {
        // GetField gives null for an unknown name, so a wrong field name fails as a
        // NullReferenceException.
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>
    /// Keeps each digit image that Base draws, without drawing it.
    /// </summary>
    class Recorder : GDI
    {
        public List<int[]> drawn = new List<int[]>();
        public Recorder(Form form) : base(form) { }
        public override void drawImage(SelvoLin.Displays.Base.Image image, int dX, int dY, SelvoLin.Displays.Base.Rectangle src)
        {
            drawn.Add(new[] { dX, dY, src.x });
        }
    }

    [Fact]
    public void NumbersAndPositionsDrawTheirDigitsAndSuffix()
    {
        using (Form form = new Form())
        {
            Recorder r = new Recorder(form);
            SelvoLin.Displays.Base.Rectangle[] digits = new SelvoLin.Displays.Base.Rectangle[10];
            for (int d = 0; d < 10; d++)
                digits[d] = r.getRect(d * 10, 0, 10, 12);
            SelvoLin.Displays.Base.Rectangle[] suffixes = new SelvoLin.Displays.Base.Rectangle[4];
            for (int s = 0; s < 4; s++)
                suffixes[s] = r.getRect(s * 100, 0, s * 100 + 20, 12, null);

            r.drawNumber(407, 100, 50, SelvoLin.Displays.Base.Alignement.bottomRight, null, digits);
            r.drawNumber(-1, 0, 0, SelvoLin.Displays.Base.Alignement.topLeft, null, digits);
            // 407 aligned bottom right at (100, 50) gives the digits 4, 0 and 7 at x 57, 71 and 85
            // with tops at 38 = 50 − 12, and the negative number adds nothing.
            Assert.Equal(new[] { new[] { 57, 38, 40 }, new[] { 71, 38, 0 }, new[] { 85, 38, 70 } }, r.drawn);

            long[] numbers = { 21, 2, 3, 14, 12 };
            for (int i = 0; i < 5; i++)
            {
                r.drawn.Clear();
                r.drawPosition(numbers[i], 0, 0, SelvoLin.Displays.Base.Alignement.topLeft, null, digits, null, suffixes);
                int[] suffix = r.drawn[r.drawn.Count - 1];
                // The suffix is drawn last, at an x whose tens equal the digit count; its source
                // index is 0, 1 and 2 for 21, 2 and 3, and 3 for both 14 and 12.
                Assert.Equal(r.drawn.Count - 1, suffix[0] / 10);
                Assert.Equal(Math.Min(i, 3) * 100, suffix[2]);
            }
        }
    }

    [Fact]
    public void GdiLoadsImagesWithAndWithoutHiddenPink()
    {
        using (Bitmap art = new Bitmap(4, 4))
        {
            for (int y = 0; y < 4; y++)
                for (int x = 0; x < 4; x++)
                    art.SetPixel(x, y, x < 2 ? Color.Magenta : Color.Lime);
            art.Save(Path.Combine(Utilities.applicationPath, "gdi-test.png"));
        }
        using (Form form = new Form())
        {
            form.Show();
            Application.DoEvents();
            GDI gdi = new GDI(form);
            gdi.clear(gdi.getColor(255, 255, 255));
            // With hiding on, the magenta columns leave the white background showing at (1, 1)
            // while lime still draws at (3, 1); without it the magenta is drawn, as (1, 11)
            // checks.
            gdi.drawImage(gdi.loadImage("gdi-test.png", true), 0, 0);
            gdi.drawImage(gdi.loadImage("gdi-test.png", false), 0, 10);
            gdi.finishDraw();

            Assert.Equal(Color.White.ToArgb(), Screenshot.At(form, 1, 1));
            Assert.Equal(Color.Lime.ToArgb(), Screenshot.At(form, 3, 1));
            Assert.Equal(Color.Magenta.ToArgb(), Screenshot.At(form, 1, 11));
            gdi.dispose();
        }
    }
}
