/*
 * Implements the drawing interface with System.Drawing, rendering each frame into an off-screen
 * bitmap sized to the form's client area at construction, then copying it to the form in one
 * DrawImage call in finishDraw, so beginDraw has nothing to do. Transparency is a color key on
 * pure magenta held in one shared ImageAttributes; images loaded with a transparent color are
 * drawn through it, others are drawn directly. Each override casts its arguments to the GDI nested
 * types, so only objects made by this class may be passed in.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace SelvoLin.Displays
{
    public class GDI : Base
    {
        public class Image : Base.Image
        {
            public Bitmap image;
            public bool useTransparancy;
            /// <summary>
            /// Only whether transparentColor is null matters here; the key applied when drawing is
            /// the magenta set in the GDI constructor.
            /// </summary>
            public Image(string name, Color transparentColor)
            {
                useTransparancy = !(transparentColor == null);
                try
                {
                    // The path is the application directory plus name; any failure from the Bitmap
                    // constructor becomes an exception naming the file.
                    image = new Bitmap(Utilities.applicationPath + System.IO.Path.DirectorySeparatorChar + name);
                }
                catch
                {
                    throw new System.Exception("Unable to load image: " + name);
                }
                height = image.Height;
                width = image.Width;
            }
            public override Base.Rectangle fullRect
            {
                get
                {
                    return new GDI.Rectangle(0, 0, width, height);
                }
            }
        }
        public class Rectangle : Base.Rectangle
        {
            public System.Drawing.Rectangle rect;
            public Rectangle(int x, int y, int width, int height)
            {
                this.x = x;
                this.y = y;
                this.width = width;
                this.height = height;
                rect = new System.Drawing.Rectangle(x, y, width, height);
            }
            /// <summary>
            /// Corner form: (10, 20, 30, 50) gives width 20 and height 30; toBeNull is ignored.
            /// </summary>
            public Rectangle(int x0, int y0, int x1, int y1, object toBeNull)
                : this(x0, y0, x1 - x0, y1 - y0)
            {
            }
            /// <summary>
            /// System.Drawing.Rectangle.Contains excludes the right and bottom edges.
            /// </summary>
            public override bool contains(int pX, int pY)
            {
                return rect.Contains(pX, pY);
            }
        }
        public class Color : Base.Color
        {
            public System.Drawing.Color color;
            public Color(byte red, byte green, byte blue)
            {
                // FromArgb with three components gives an opaque color.
                color = System.Drawing.Color.FromArgb(red, green, blue);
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
        private Graphics screenGraphics;
        private Graphics bufferGraphics;
        private Bitmap bufferBmp;
        private ImageAttributes imgAtt;
        public GDI(Form form)
        {
            // The buffer keeps the client size of this moment; later resizes of the form don't
            // change it.
            bufferBmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            screenGraphics = form.CreateGraphics();
            bufferGraphics = Graphics.FromImage(bufferBmp);
            imgAtt = new ImageAttributes();
            // Low and high keys are both magenta, so only that exact color is made transparent.
            imgAtt.SetColorKey(System.Drawing.Color.FromArgb(255, 0, 255),
                                System.Drawing.Color.FromArgb(255, 0, 255));
        }

        public override void beginDraw()
        { }
        public override void finishDraw()
        {
            // Presents the frame: everything drawn since the last call reaches the screen only
            // here.
            screenGraphics.DrawImage(bufferBmp, 0, 0);
        }
        public override void clear(Base.Color color)
        {
            using (SolidBrush brush = new SolidBrush(((Color)color).color))
                bufferGraphics.FillRectangle(brush, 0, 0, bufferBmp.Width, bufferBmp.Height);
        }
        public override Base.Color getColor(byte R, byte G, byte B)
        {
            return new GDI.Color(R, G, B);
        }
        public override void drawImage(Base.Image image, int dX, int dY)
        {
            // The keyed path needs the destination-rectangle overload, given the image's own size
            // so nothing is scaled.
            if (((Image)image).useTransparancy)
                bufferGraphics.DrawImage(((Image)image).image, new System.Drawing.Rectangle(dX, dY, image.width, image.height),
                    0, 0, image.width, image.height, GraphicsUnit.Pixel, imgAtt);
            else
                bufferGraphics.DrawImage(((Image)image).image, dX, dY);
        }
        public override void drawImage(Base.Image image, int dX, int dY, Base.Rectangle src)
        {
            // The destination matches the source size, so the part is copied unscaled; this path
            // reads the base x, y, width and height fields, the other reads the System.Drawing
            // rect.
            if (((Image)image).useTransparancy)
                bufferGraphics.DrawImage(((Image)image).image, new System.Drawing.Rectangle(dX, dY, src.width, src.height),
                    src.x, src.y, src.width, src.height, GraphicsUnit.Pixel, imgAtt);
            else
                bufferGraphics.DrawImage(((Image)image).image, dX, dY, ((Rectangle)src).rect, GraphicsUnit.Pixel);
        }
        public override void drawImageRotated(Base.Image image, int dX, int dY, double angle)
        {
            // Centres the image on (dX, dY), with the color key where the image uses transparency.
            bufferGraphics.DrawImage(((Image)image).image, new System.Drawing.Rectangle(dX - image.width / 2, dY - image.height / 2, image.width, image.height),
                0, 0, image.width, image.height, GraphicsUnit.Pixel, ((Image)image).useTransparancy ? imgAtt : null);
        }
        public override void drawLineH(int x, int y, int length, Base.Color color)
        {
            using (Pen pen = new Pen(((Color)color).color))
                bufferGraphics.DrawLine(pen, x, y, x + length, y);
        }
        public override void drawPixel(int x, int y, Base.Color color)
        {
            // Writes straight into the buffer bitmap, so the pixel shows up with the next
            // finishDraw like the Graphics calls.
            bufferBmp.SetPixel(x, y, ((Color)color).color);
        }
        public override void dispose()
        {
            // The buffer's Graphics is released before the bitmap it draws on.
            bufferGraphics.Dispose();
            screenGraphics.Dispose();
            bufferBmp.Dispose();
            imgAtt.Dispose();
        }
        public override Base.Rectangle getRect(int x, int y, int width, int height)
        {
            return new GDI.Rectangle(x, y, width, height);
        }
        public override Base.Rectangle getRect(int x0, int y0, int x1, int y1, object toBeNull)
        {
            return new GDI.Rectangle(x0, y0, x1, y1, null);
        }
        public override Base.Point getPoint(int x, int y)
        {
            return new GDI.Point(x, y);
        }
        public override Base.Image loadImage(string name, bool hidePink)
        {
            // The magenta color only switches transparency on; see the Image constructor.
            return new GDI.Image(name, (hidePink ? new GDI.Color(255, 0, 255) : null));
        }
    }
}
