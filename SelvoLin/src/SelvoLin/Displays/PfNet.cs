/*
 * Implements the drawing interface on a PocketFrogNet Display created for the form, forwarding
 * each primitive to one Display call. A frame is GetBackBuffer in beginDraw, the draw calls, then
 * Update in finishDraw. Images are surfaces loaded from an images folder under the application
 * directory, with magenta masked when asked; colors are 16-bit values and rectangles are kept in
 * corner form. As in the GDI back end, every override casts to this class's own nested types.
 */
using System;
using System.Windows.Forms;
using PocketFrogNet;

namespace SelvoLin.Displays
{
    /// <summary>
    /// PocketFrogNet back end, set up for the device's own portrait orientation, discarding the back
    /// buffer on each swap.
    /// </summary>
    class PfNet : Base
    {
        public Display display;
        public PfNet(Form form)
        {
            DisplayParameters parameters = new DisplayParameters(PocketFrogNet.Orientation.ORIENTATION_NORMAL, SwapEffect.SWAP_DISCARD);
            display = Display.Create(form, parameters);
        }

        public override Base.Image loadImage(string name, bool hidePink)
        {
            // Together with the Image constructor the file read is applicationPath\images\name,
            // whereas the GDI back end reads from the application directory itself.
            return new PfNet.Image("images\\" + name, (hidePink ? new PfNet.Color(255, 0, 255) : null));
        }
        public override Base.Rectangle getRect(int x, int y, int width, int height)
        {
            return new PfNet.Rectangle(x, y, width, height);
        }
        public override Base.Rectangle getRect(int x0, int y0, int x1, int y1, object toBeNull)
        {
            return new PfNet.Rectangle(x0, y0, x1, y1, null);
        }
        public override Base.Point getPoint(int x, int y)
        {
            return new PfNet.Point(x, y);
        }
        public override Base.Color getColor(byte R, byte G, byte B)
        {
            return new PfNet.Color(R, G, B);
        }

        public override void clear(Base.Color color)
        {
            display.Clear(((PfNet.Color)color).color);
        }
        public override void drawImage(Base.Image image, int dX, int dY, Base.Rectangle src)
        {
            display.Blit(dX, dY, ((PfNet.Image)image).surface, ((PfNet.Rectangle)src).rect);
        }
        public override void drawImage(Base.Image image, int dX, int dY)
        {
            // A new full-image rectangle is built on each call to blit the whole surface.
            display.Blit(dX, dY, ((PfNet.Image)image).surface, ((PfNet.Rectangle)((PfNet.Image)image).fullRect).rect);
        }
        public override void drawImageRotated(Base.Image image, int dX, int dY, double angle)
        {
            // The angle is passed on as a float with dX, dY unchanged, whereas the GDI version
            // offsets the position itself.
            display.BlitRotated(dX, dY, (float)angle, ((PfNet.Image)image).surface);
        }
        public override void drawLineH(int x, int y, int length, Base.Color color)
        {
            display.DrawHLine(x, y, length, ((PfNet.Color)color).color);
        }
        public override void drawPixel(int x, int y, Base.Color color)
        {
            display.SetPixel(x, y, ((PfNet.Color)color).color);
        }

        public override void beginDraw()
        {
            // The returned buffer is not kept; drawing goes through display.
            display.GetBackBuffer();
        }
        public override void finishDraw()
        {
            display.Update();
        }
        public override void dispose()
        {
            // The game calls this once, after its loop ends.
            display.Dispose();
        }
        public class Image : Base.Image
        {
            public PocketFrogNet.Surface surface;
            public Image(string name, PfNet.Color transparentColor)
            {
                surface = PocketFrogNet.Image.LoadImageFromFile(Utilities.applicationPath + "\\" + name);
                // A null surface is treated as a load failure.
                if (surface == null)
                    throw new System.Exception("Unable to load image: " + name);
                if (transparentColor != null)
                    surface.SetColorMask(transparentColor.color);
                height = surface.Height;
                width = surface.Width;
            }
            public override Base.Rectangle fullRect
            {
                get
                {
                    return new PfNet.Rectangle(0, 0, width, height);
                }
            }
        }
        public class Rectangle : Base.Rectangle
        {
            public PocketFrogNet.Rect rect;
            public Rectangle(int x, int y, int width, int height)
            {
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
                // Rect takes left, top, right, bottom, so (5, 5, 10, 20) becomes (5, 5, 15, 25).
                rect = new PocketFrogNet.Rect(x, y, x + width, y + height);
            }
            /// <summary>
            /// Corner form: x1 and y1 go to Rect unchanged, while width and height are their
            /// differences from x0 and y0; toBeNull is ignored.
            /// </summary>
            public Rectangle(int x0, int y0, int x1, int y1, object toBeNull)
            {
                x = x0;
                y = y0;
                width = x1 - x0;
                height = y1 - y0;
                rect = new PocketFrogNet.Rect(x0, y0, x1, y1);
            }
            public override bool contains(int pX, int pY)
            {
                return rect.Contains(new PocketFrogNet.Point(pX, pY));
            }
        }
        public class Color : Base.Color
        {
            /// <summary>
            /// 16-bit color produced by PFUtility.color; clear, line and pixel calls take it
            /// directly.
            /// </summary>
            public ushort color;
            public Color(byte red, byte green, byte blue)
            {
                color = PocketFrogNet.PFUtility.color(red, green, blue);
            }
        }
        public class Point : Base.Point
        {
            private int x;
            private int y;
            public Point(int X, int Y)
            {
                x = X;
                y = Y;
            }
            public override int X
            {
                get { return x; }
            }
            public override int Y
            {
                get { return y; }
            }
        }
    }
}
