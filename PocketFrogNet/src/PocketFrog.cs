/*
 * Declares the native entry points of the PocketFrog C wrapper library as P/Invoke stubs, plus a
 * helper that packs 8-bit channels into a 16-bit 565 color. Native objects cross the boundary as
 * opaque IntPtr handles: creators return a handle, and the managed wrappers (Display, Surface,
 * Rect, Point, Rasterizer) store it and pass it back on each later call. Those wrappers treat a
 * zero handle from a creator as failure and either return null or leave their field zero. Colors
 * cross as UInt16 values in the layout that Defs describes.
 */
using System;
using System.Runtime.InteropServices;

namespace PocketFrogNet
{
    /// <summary>
    /// Holds only static extern methods; a missing library or entry point shows up as an exception
    /// at the first call that needs it, not when the class loads.
    /// </summary>
    public class PF
    {
        /// <summary>
        /// Takes and returns plain Int32 values with no handle, so nothing beyond the integers is
        /// marshalled.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern int increment(int num);

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern int decrement(int num);

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern int seven();

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern int blonde(int num);


        // Display functions
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr display_createdefault(IntPtr hWnd);

        /// <summary>
        /// Returns a display handle, or zero on failure; Display.Create turns zero into null.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr display_createwidthheight(IntPtr hWnd, UInt32 width, UInt32 height);

        /// <summary>
        /// The struct is passed by reference, so the field order and sizes of DisplayParameters
        /// (two UInt32, then two enums) must match the native structure.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr display_create(IntPtr hWnd, ref DisplayParameters dparams);

        /// <summary>
        /// Called by Display.Dispose, which then sets its handle to zero.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void display_destroy(IntPtr display);

        /// <summary>
        /// Display.GetBackBuffer wraps each result in a new Surface; calling Dispose on that
        /// wrapper runs surface_destroy on the returned handle.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr display_getbackbuffer(IntPtr display);

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern UInt32 display_getorientation(IntPtr display);

        /// <summary>
        /// Display.Update uses width and height to build an inclusive full rect, so a 240 by 320
        /// display gives (0, 0, 239, 319).
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern Int32 display_getwidth(IntPtr display);

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern Int32 display_getheight(IntPtr display);

        /// <summary>
        /// Returns a surface handle or zero, which Display.SetRenderTarget maps to null.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr display_setrendertarget(IntPtr display, IntPtr target);

        /// <summary>
        /// Takes a rect handle; the parameterless Display.Update allocates a new full-display Rect
        /// on each call.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void display_update(IntPtr display, IntPtr rect);

        // General

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern UInt32 gettickcount();

        // Image Functions

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr image_loadimagefromfile(String filename);

        /// <summary>
        /// Loads from a module resource named by numeric ID and resource class;
        /// Image.LoadImageFromResource maps a zero result to null.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr image_loadimagefromresource(UInt32 resourceID, String resclass, IntPtr hModule);

        /// <summary>
        /// Each ref Byte marshals as a pointer to that single byte, so the pair arrives as two
        /// addresses bounding the encoded image in memory.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr image_loadimagefrommem(ref Byte pBegin, ref Byte pEnd);

        /// <summary>
        /// Takes the surface handle rather than a Surface, so Image.SaveImage unwraps it with
        /// uObject first.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern bool image_saveimage(IntPtr surface, String filename);

        // Surface

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr surface_create(UInt32 width, UInt32 height);

        /// <summary>
        /// Surface.Dispose calls this before clearing its handle.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void surface_destroy(IntPtr surface);

        /// <summary>
        /// Surface.Clone wraps the result in a separate Surface and turns zero into null.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr surface_clone(IntPtr surface);

        // Accessors functions

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern UInt32 surface_getwidth(IntPtr surface);

        /// <summary>
        /// Unsigned on the native side; Surface.Height and Width cast it to int, while GetHeight
        /// and GetWidth return it unchanged.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern UInt32 surface_getheight(IntPtr surface);

        /// <summary>
        /// The mask travels as a signed Int32 in both directions.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void surface_setcolormask(IntPtr surface, Int32 mask);

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern Int32 surface_getcolormask(IntPtr surface);

        // Locks the surface for direct access with lockinfo. A lock can be either
        // discarding, meaning the client will redraw every pixel and the top left
        // corner of the lock must be the top left of the surface, or non-discarding,
        // in which case the lock must involve read/modify/write access features like
        // alpha blending that may require the previous contents of the surface. 
        // bDiscard - If true, the previous contents of the surface may be discarded.
        // rect - An optional lock rectangle, where NULL implies the entire surface.
        // Returns true if the lock operation was successful, otherwise false.
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern bool surface_lock(IntPtr surface, ref LockInfo lockinfo, bool bDiscard, IntPtr rect);

        // Unlocks a lock.
        // bDiscard - If true, indicates whether the previous surface data may be discarded.
        //	Must match the bDiscard flag used when it was locked.
        // Returns true if the lock operation was successful, otherwise false.
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern bool surface_unlock(IntPtr surface, bool bDiscard);

        // Get a device context compatible with the surface for use in - bDiscard - If true,
        // the previous contents of the image may be discarded.  Returns NULL if this operation is
        // not supported.  Caller should release it immediately after use as it may inhibit some
        // processing while it is open typecast as an HDC.
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr surface_getdc( IntPtr surface, bool bDiscard );

        // Release a device context that was retrieved from this surface.
        // _dc - The context to free
        // Returns true if the context was freed.
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern bool surface_releasedc( IntPtr surface, IntPtr hdc );

        // Point
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr point_create();

        /// <summary>
        /// Returns a handle to a new native point; the Point constructors keep it only when it is
        /// non-zero.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr point_createfromcoords( Int32 ax, Int32 ay );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void point_set( IntPtr pPoint, Int32 ax, Int32 ay );

        /// <summary>
        /// Adds the deltas to the point in place; negative values move it left or up.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void point_translate( IntPtr pPoint, Int32 dx, Int32 dy );

        /// <summary>
        /// Returns a handle to a third point; the Point + operator wraps it, or yields null on
        /// zero.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr point_opoverrideplus( IntPtr pPoint, IntPtr pPointArg );

        // Rect
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rect_create();

        /// <summary>
        /// Arguments run left, top, right, bottom; Surface.rect passes the surface width and height
        /// as right and bottom.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rect_createfromcoords( Int32 l, Int32 t, Int32 r, Int32 b );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rect_createfromrect( IntPtr r );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rect_createfrompointwidthheight( IntPtr p, Int32 w, Int32 h );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rect_createfrompoints( IntPtr p1, IntPtr p2 );

        /// <summary>
        /// Since width is right minus left, the rect (0, 0, 239, 319) reports 239.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern Int32 rect_getwidth( IntPtr pRect );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern Int32 rect_getheight( IntPtr pRect );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern bool rect_isempty( IntPtr pRect );

        /// <summary>
        /// Takes the rect handle first, then the handle of the point to test.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern bool rect_contains( IntPtr pRect, IntPtr point );

        /// <summary>
        /// Grows the first rect in place and returns nothing.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_extendusingpoint( IntPtr pRect, IntPtr point );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_extendusingrect( IntPtr pRect, IntPtr rect );

        /// <summary>
        /// Narrows the first rect in place to its overlap with the second, which may leave it
        /// empty.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_intersect( IntPtr pRect, IntPtr rect );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_movetocoords( IntPtr pRect, Int32 x, Int32 y );

        /// <summary>
        /// Positions the top-left corner at the point, in place.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_movetopoint( IntPtr pRect, IntPtr p );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_set( IntPtr pRect, Int32 l, Int32 t, Int32 r, Int32 b );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_translateusingdeltas( IntPtr pRect, Int32 dx, Int32 dy );

        /// <summary>
        /// Shifts the rect in place, using the point's coordinates as deltas.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rect_translateusingpoint( IntPtr pRect, IntPtr p );

        // Rasterizer
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rasterizer_create( IntPtr renderTarget );

        /// <summary>
        /// srcRect is a rect handle for the part of the source surface that is drawn at destX,
        /// destY.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_blitusingcoords( IntPtr pRasterizer, Int32 destX, Int32 destY, IntPtr source, IntPtr srcRect );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_blitusingpoint( IntPtr pRasterizer, IntPtr dest, IntPtr source, IntPtr srcRect );

        /// <summary>
        /// The angle crosses as a pointer to a float rather than as a float value.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_blitrotated( IntPtr pRasterizer, Int32 destX, Int32 destY, ref Single angle, IntPtr source );

        /// <summary>
        /// Takes the destination as a rect handle rather than as a point.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_blitstretch( IntPtr pRasterizer, IntPtr dest, IntPtr source, IntPtr srcRect );

        /// <summary>
        /// Takes the source plus a second surface handle, stretch_surface, with the angle passed by
        /// reference as in blitrotated.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_blitrotatedstretchusingcoords( IntPtr pRasterizer, Int32 destX, Int32 destY, ref Single angle, IntPtr source, IntPtr stretch_surface, IntPtr src_rect );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_blitrotatedstretchusingpoint( IntPtr pRasterizer, IntPtr point, ref Single angle, IntPtr source, IntPtr stretch_surface, IntPtr src_rect );

        /// <summary>
        /// Colors are single UInt16 values in the 565 layout, as PFUtility.color produces them.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_clear( IntPtr pRasterizer, UInt16 color );

        /// <summary>
        /// Most primitives have a coordinate variant and a point-handle variant; the point variants
        /// need a live native point handle.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_setpixelusingcoords( IntPtr pRasterizer, Int32 x, Int32 y, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_setpixelusingpoint( IntPtr pRasterizer, IntPtr point, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawcircleusingcoords( IntPtr pRasterizer, Int32 x, Int32 y, Int32 radius, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawcircleusingpoints( IntPtr pRasterizer, IntPtr point, Int32 radius, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawlineusingcoords( IntPtr pRasterizer, Int32 x1, Int32 y1, Int32 x2, Int32 y2, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawlineusingpoints( IntPtr pRasterizer, IntPtr point1, IntPtr point2, UInt16 color );

        /// <summary>
        /// Horizontal and vertical lines take a start position and a length rather than an end
        /// point.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawhlineusingcoords( IntPtr pRasterizer, Int32 x, Int32 y, Int32 length, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawhlineusingpoint( IntPtr pRasterizer, IntPtr point, Int32 length, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawvlineusingcoords( IntPtr pRasterizer, Int32 x, Int32 y, Int32 length, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawvlineusingpoint( IntPtr pRasterizer, IntPtr point, Int32 length, UInt16 color );

        /// <summary>
        /// In the coordinate form, the four values give two corners, x1, y1 and x2, y2.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawrectusingcoords( IntPtr pRasterizer, Int32 x1, Int32 y1, Int32 x2, Int32 y2, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawrectusingrect( IntPtr pRasterizer, IntPtr rect, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_fillrectusingcoords( IntPtr pRasterizer, Int32 x1, Int32 y1, Int32 x2, Int32 y2, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_fillrectusingrect( IntPtr pRasterizer, IntPtr rect, UInt16 color );

        /// <summary>
        /// pFont is passed as a reference to a Char, so native code receives the address of that
        /// character; text and align are passed as given.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_drawvgatext( IntPtr pRasterizer, ref Char pFont, String text, Int32 align, Int32 locX, Int32 locY, UInt16 color );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern UInt16 rasterizer_getpixel( IntPtr pRasterizer, Int32 x, Int32 y );

        /// <summary>
        /// Returns a rect handle; Rasterizer.GetClipping wraps it in a new Rect, or returns null on
        /// zero.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rasterizer_getclipping( IntPtr pRasterizer );

        /// <summary>
        /// Alpha travels as one byte, so its range is 0 to 255.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_setblending( IntPtr pRasterizer, Byte alpha );
        
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_setclipping( IntPtr pRasterizer, IntPtr rect );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_setdefaultshader( IntPtr pRasterizer );

        [DllImport("PocketFrogCWrapper.dll")]
        public static extern void rasterizer_setpixelshader( IntPtr pRasterizer, IntPtr shader );

        /// <summary>
        /// Returns the previous target handle, which Rasterizer.SetRenderTarget wraps.
        /// </summary>
        [DllImport("PocketFrogCWrapper.dll")]
        public static extern IntPtr rasterizer_setrendertarget( IntPtr pRasterizer, IntPtr target );
    }
    /// <summary>
    /// Static helpers built on the Defs constants.
    /// </summary>
    public class PFUtility
    {
        /// <summary>
        /// Keeps the top 5, 6 and 5 bits of 8-bit channels and places them at the 565 shifts; &amp;
        /// binds tighter than |, so each mask applies to its own term. Example: (255, 128, 64)
        /// gives 0xF800 | 0x0400 | 0x0008 = 0xFC08. Blue is shifted but not masked, so a blue value
        /// above 255 reaches the green bits; the OR never exceeds 0xFFFF, so Convert.ToUInt16 does
        /// not throw.
        /// </summary>
        public static UInt16 color( UInt16 red, UInt16 green, UInt16 blue )
        {
            // Assuming 565
            return Convert.ToUInt16((red << 8) & Defs.RED_MASK | (green << 3) & Defs.GREEN_MASK | (blue >> 3));
        }

    }
    /// <summary>
    /// Declares no members.
    /// </summary>
    public class PocketPC
    {
    }
}
