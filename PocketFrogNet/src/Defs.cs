/*
 * Names the RGB565 pixel layout as masks, shifts and bit widths, and adds four integer codes
 * numbered 0 to 3.
 */
namespace PocketFrogNet
{
    public class Defs
    {

        /// <summary>
        /// Red takes bits 11 to 15, so 0xF800 &gt;&gt; 11 gives 31, the 5-bit maximum.
        /// </summary>
        public static ushort RED_MASK = 0xF800;
        public const ushort GREEN_MASK = 0x07e0;
        public const ushort BLUE_MASK = 0x001f;

        public const int RED_SHIFT = 11;
        public const int GREEN_SHIFT = 5;
        public const int BLUE_SHIFT = 0;

        public const int RED_BITS = 5;
        public const int GREEN_BITS = 6;
        public const int BLUE_BITS = 5;


        public const int DVT_NONE = 0;
        public const int DVT_LEFT = 1;
        public const int DVT_CENTER = 2;
        public const int DVT_RIGHT = 3;
    }
}
