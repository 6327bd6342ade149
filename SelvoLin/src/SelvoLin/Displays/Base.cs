/*
 * Defines the drawing interface the game uses without knowing the back end: abstract factories for
 * images, rectangles, points and colors, and abstract primitives for blitting, rotated blits,
 * horizontal lines, pixels and clearing. A frame is bracketed by beginDraw and finishDraw, and
 * dispose releases the back end at shutdown. Each back end subclasses the nested Image, Rectangle,
 * Color and Point types and casts them back when drawing, so objects must come from the same back
 * end that draws them. drawNumber and drawPosition are shared helpers that lay out digits from a
 * glyph sheet through the abstract drawImage.
 */
using System.Windows.Forms;

namespace SelvoLin.Displays
{
    public abstract class Base
    {
        /// <summary>
        /// Values 0 to 3 index the suffix rectangles passed to drawPosition, so positionsRects must
        /// list st, nd, rd and th in that order.
        /// </summary>
        public enum Position : byte { st, nd, rd, th }
        /// <summary>
        /// Names which point of the drawn text the X, Y anchor is; the helpers shift it to the
        /// top-left corner.
        /// </summary>
        public enum Alignement { center, topLeft, topRight, bottomLeft, bottomRight, top, bottom }

        /// <summary>
        /// In both back ends shown, hidePink makes pure magenta (255, 0, 255) pixels transparent.
        /// </summary>
        public abstract Image loadImage(string name, bool hidePink);
        public abstract Rectangle getRect(int x, int y, int width, int height);
        /// <summary>
        /// Takes corners instead of a size, so width is x1 - x0 and height is y1 - y0; the extra
        /// object argument only tells this overload apart, and the implementations shown ignore it.
        /// </summary>
        public abstract Rectangle getRect(int x0, int y0, int x1, int y1, object toBeNull);
        public abstract Point getPoint(int x, int y);
        public abstract Color getColor(byte R, byte G, byte B);

        public abstract void drawImage(Image image, int dX, int dY, Rectangle src);
        public abstract void drawImage(Image image, int dX, int dY);
        public abstract void drawLineH(int x, int y, int length, Color color);
        public abstract void drawPixel(int x, int y, Color color);
        public abstract void drawImageRotated(Image image, int dX, int dY, double angle);

        public abstract void clear(Color color);
        public abstract void beginDraw();
        public abstract void finishDraw();
        public abstract void dispose();
        /// <summary>
        /// Draws a non-negative number from a sheet of digit glyphs, where numbersRects[d] is the
        /// rectangle of digit d; negative numbers draw nothing. Each digit cell is a fixed 14
        /// pixels wide and as tall as numbersRects[0].
        /// </summary>
        public void drawNumber(long number, int X, int Y, Alignement alignement, Image numbers, Rectangle[] numbersRects)
        {
            if (number >= 0)
            {
                int length = 1;
                // The digit count is the first power of ten that truncates the number to zero: 345
                // gives 34, 3, then 0 at i = 3, so length is 3; 0 gives length 1.
                for (int i = 1; ; i++)
                {
                    if ((int)(number / System.Math.Pow(10, i)) == 0)
                    {
                        length = i;
                        break;
                    }
                }
                int width = 14 * length;
                int height = numbersRects[0].height;
                // Moves the anchor to the top-left corner; for 345 centred, width is 42, so X
                // moves left 21 and Y moves up half a glyph height.
                switch (alignement)
                {
                    case Alignement.bottom:
                        Y -= height;
                        X -= width / 2;
                        break;
                    case Alignement.bottomLeft:
                        Y -= height;
                        break;
                    case Alignement.bottomRight:
                        Y -= height;
                        X -= width;
                        break;
                    case Alignement.center:
                        Y -= height / 2;
                        X -= width / 2;
                        break;
                    case Alignement.top:
                        X -= width / 2;
                        break;
                    case Alignement.topLeft:
                        break;
                    case Alignement.topRight:
                        X -= width;
                        break;
                }
                // Draws the most significant digit first, left to right; number / 10^i % 10 picks
                // digit i, e.g. 345 with i = 1 gives 34.5 % 10 = 4.5, truncated to 4.
                for (int i = length - 1, j = 0; i >= 0; i--, j++)
                    drawImage(numbers, X + j * 14 - 1, Y, numbersRects[(int)(number / System.Math.Pow(10, i) % 10)]);
            }
        }
        /// <summary>
        /// Like drawNumber, but cells are as wide as numbersRects[0], and an ordinal suffix from
        /// positionsRects is appended and counted in the width used for alignment.
        /// </summary>
        public void drawPosition(long number, int X, int Y, Alignement alignement, Image numbers, Rectangle[] numbersRects, Image positions, Rectangle[] positionsRects)
        {
            if (number >= 0)
            {
                int length = 1;
                for (int i = 1; ; i++)
                {
                    if ((int)(number / System.Math.Pow(10, i)) == 0)
                    {
                        length = i;
                        break;
                    }
                }
                int width = numbersRects[0].width * length + positionsRects[0].width;
                int height = numbersRects[0].height;
                switch (alignement)
                {
                    case Alignement.bottom:
                        Y -= height;
                        X -= width / 2;
                        break;
                    case Alignement.bottomLeft:
                        Y -= height;
                        break;
                    case Alignement.bottomRight:
                        Y -= height;
                        X -= width;
                        break;
                    case Alignement.center:
                        Y -= height / 2;
                        X -= width / 2;
                        break;
                    case Alignement.top:
                        X -= width / 2;
                        break;
                    case Alignement.topLeft:
                        break;
                    case Alignement.topRight:
                        X -= width;
                        break;
                }
                for (int i = length - 1, j = 0; i >= 0; i--, j++)
                    drawImage(numbers, X + j * numbersRects[0].width, Y, numbersRects[(int)(number / System.Math.Pow(10, i) % 10)]);
                Rectangle currentRect;
                // The suffix is chosen from the last digit: 1 takes st, 2 takes nd, 3 takes rd, and
                // anything else, or 11 to 13 in the last two digits, takes th.
                switch ((int)(number % 100 / 10 == 1 ? 0 : number % 10))
                {
                    case 1:
                        currentRect = positionsRects[(byte)Position.st];
                        break;
                    case 2:
                        currentRect = positionsRects[(byte)Position.nd];
                        break;
                    case 3:
                        currentRect = positionsRects[(byte)Position.rd];
                        break;
                    default:
                        currentRect = positionsRects[(byte)Position.th];
                        break;
                }
                drawImage(positions, X + length * numbersRects[0].width, Y, currentRect);
            }
        }
        /// <summary>
        /// height and width are set by each back end when the file is loaded; fullRect covers the
        /// whole image.
        /// </summary>
        public abstract class Image
        {
            public int height;
            public int width;
            public abstract Rectangle fullRect
            {
                get;
            }
        }
        public abstract class Rectangle
        {
            public int x;
            public int y;
            public int height;
            public int width;
            public abstract bool contains(int pX, int pY);
        }
        public abstract class Color
        {
        }
        public abstract class Point
        {
            public abstract int X
            {
                get;
            }
            public abstract int Y
            {
                get;
            }
        }
    }
}
