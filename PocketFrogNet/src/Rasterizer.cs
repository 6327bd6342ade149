/*
 * Wraps a native rasterizer handle and forwards each drawing call to the matching PF entry point,
 * passing its own handle first and then the handles of any Point, Rect or Surface arguments.
 * Display inherits from it through the IntPtr constructor, so the same methods draw with a display
 * handle. A Rasterizer built from a Surface keeps a zero handle if native creation fails, and
 * nothing here frees the handle. Each wrapper argument is dereferenced for its handle, so passing
 * null throws NullReferenceException before any native call.
 */
using System;
using System.Drawing;


namespace PocketFrogNet
{
	public class Rasterizer
	{
		/// <summary>
		/// The handle to the Unmanaged memory that is the object.
		protected IntPtr uobj;
		/// <summary>
		/// Exposes the raw handle so that other wrappers and PF calls can pass this rasterizer on.
		/// </summary>
		public IntPtr uObject() { return uobj; }

		/// <summary>
		/// Adopts an existing native handle without creating anything; the Display constructor goes
		/// through here.
		/// </summary>
		public Rasterizer( IntPtr iuobj ) { uobj = iuobj; }

		/// <summary>
		/// Create a new Rasterizer from a render target surface.
		// If Create Rasterizer fails, uobj won't be changed.
		/// </summary>
		/// <param name="renderTarget"></param>
		public Rasterizer( Surface renderTarget )
		{
			IntPtr ptrtemp;
			ptrtemp = PF.rasterizer_create( renderTarget.uObject() );
			// On a zero result the field stays at its default IntPtr.Zero, and later calls pass
			// that zero on.
			if ( ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}



		#region Rasterizer Methods

		public void Blit( int destX, int destY, Surface source, Rect srcRect )
		{
			PF.rasterizer_blitusingcoords( uobj, destX, destY, source.uObject(), srcRect.uObject() );
		}
		
		public void Blit( Point dest, Surface source, Rect srcRect )
		{
			PF.rasterizer_blitusingpoint( uobj, dest.uObject(), source.uObject(), srcRect.uObject() );
		}

		public void BlitRotated( int destX, int destY, float angle, Surface source )
		{
			// Passing angle by ref gives native code a pointer to this method's local copy, so the
			// caller's variable is not touched.
			PF.rasterizer_blitrotated( uobj, destX, destY, ref angle, source.uObject() );
		}
		
		public void BlitStretch( Rect dest, Surface source, Rect srcRect )
		{
			PF.rasterizer_blitstretch( uobj, dest.uObject(), source.uObject(), srcRect.uObject() );
		}
		
		public void BlitRotatedStretch( int destX, int destY, float angle, Surface source,
			Surface stretch_surface, Rect srcRect )
		{
			PF.rasterizer_blitrotatedstretchusingcoords( uobj, destX, destY, ref angle, source.uObject(), stretch_surface.uObject(), srcRect.uObject() );
		}
		
		public void BlitRotatedStretch( Point point, float angle, Surface source,
			Surface stretch_surface, Rect srcRect )
		{
			PF.rasterizer_blitrotatedstretchusingpoint( uobj, point.uObject(), ref angle, source.uObject(), stretch_surface.uObject(), srcRect.uObject() );
		}
		
		public void Clear( UInt16 color )
		{
			// For example, Clear(PFUtility.color(0, 0, 0)) packs to 0 and clears to black.
			PF.rasterizer_clear( uobj, color );
		}
		
		public void SetPixel( int x, int y, UInt16 color )
		{
			PF.rasterizer_setpixelusingcoords( uobj, x, y, color );
		}
		
		public void SetPixel( Point point, UInt16 color )
		{
			PF.rasterizer_setpixelusingpoint( uobj, point.uObject(), color );
		}
		
		public void DrawCircle( int x, int y, int radius, UInt16 color )
		{
			PF.rasterizer_drawcircleusingcoords( uobj, x, y, radius, color );
		}
		
		public void DrawCircle( Point point, int radius, UInt16 color )
		{
			PF.rasterizer_drawcircleusingpoints( uobj, point.uObject(), radius, color );
		}

		public void DrawCircle( System.Drawing.Point point, int radius, UInt16 color )
		{
			// Unpacks the System.Drawing.Point into coordinates, so no native point is allocated.
			PF.rasterizer_drawcircleusingcoords( uobj, point.X, point.Y, radius, color );
		}
		
		public void DrawLine( int x1, int y1, int x2, int y2, UInt16 color )
		{
			PF.rasterizer_drawlineusingcoords( uobj, x1, y1, x2, y2, color );
		}
		
		public void DrawLine( Point point1, Point point2, UInt16 color )
		{
			PF.rasterizer_drawlineusingpoints( uobj, point1.uObject(), point2.uObject(), color );
		}
		
		public void DrawHLine( int x, int y, int length, UInt16 color )
		{
			PF.rasterizer_drawhlineusingcoords( uobj, x, y, length, color );
		}
		
		public void DrawHLine( Point point, int length, UInt16 color )
		{
			PF.rasterizer_drawhlineusingpoint( uobj, point.uObject(), length, color );
		}
		
		public void DrawVLine( int x, int y, int length, UInt16 color )
		{
			PF.rasterizer_drawvlineusingcoords( uobj, x, y, length, color );
		}
		
		public void DrawVLine( Point point, int length, UInt16 color )
		{
			PF.rasterizer_drawvlineusingpoint( uobj, point.uObject(), length, color );
		}
		
		public void DrawRect( int x1, int y1, int x2, int y2, UInt16 color )
		{
			PF.rasterizer_drawrectusingcoords( uobj, x1, y1, x2, y2, color );
		}
		
		public void DrawRect( Rect rect, UInt16 color )
		{
			PF.rasterizer_drawrectusingrect( uobj, rect.uObject(), color );
		}
		
		public void FillRect( int x1, int y1, int x2, int y2, UInt16 color )
		{
			PF.rasterizer_fillrectusingcoords( uobj, x1, y1, x2, y2, color );
		}
		
		public void FillRect( Rect rect, UInt16 color )
		{
			PF.rasterizer_fillrectusingrect( uobj, rect.uObject(), color );
		}
		
		public UInt16 GetPixel( int x, int y )
		{
			return PF.rasterizer_getpixel( uobj, x, y );
		}
		
		public static UInt16 GetPixel( IntPtr intp, int x, int y )
		{
			// This static form takes any rasterizer handle, such as a Display's uObject(), without
			// needing a wrapper instance.
			return PF.rasterizer_getpixel( intp, x, y );
		}
		
		public Rect GetClipping()
		{
			IntPtr ptrtemp;
			ptrtemp = PF.rasterizer_getclipping( uobj );
			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;
			// Each call wraps the returned handle in a new Rect object.
			return new Rect( ptrtemp );
		}
		
		public void SetBlending( Byte alpha )
		{
			PF.rasterizer_setblending( uobj, alpha );
		}
		
		public void SetClipping( Rect rect )
		{
			PF.rasterizer_setclipping( uobj, rect.uObject() );
		}

		public void SetDefaultShader()
		{
			PF.rasterizer_setdefaultshader( uobj );
		}
		
		/// <summary>
		/// Returns the old render target.
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public Surface SetRenderTarget( Surface target )
		{
			IntPtr ptrtemp;
			ptrtemp = PF.rasterizer_setrendertarget( uobj, target.uObject() );
			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;
			// The old target comes back as a new Surface wrapper; calling Dispose on it runs
			// surface_destroy on that handle.
			return new Surface( ptrtemp );
		}
		
		#endregion Rasterizer Methods
	}
}
