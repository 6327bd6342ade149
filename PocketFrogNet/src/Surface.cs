using System;


namespace PocketFrogNet
{
	/// <summary>
	/// The high level Surface class for use on the PocketPC.
	/// Represents a Surface ("a region of memory which can be manipulated,
	/// usually as an image") in C#, or dll reference in C or C++
	/// </summary>
	public class Surface : IDisposable
	{
		/// <summary>
		/// The pointer to unmanaged memory that is the surface.
		private IntPtr uobj;
		public IntPtr uObject() { return uobj; }

		/// <summary>
		/// Create a new PFSurface with width and height specified.
		/// </summary>
		public Surface(UInt32 width, UInt32 height)
		{
			// A zero result from native creation leaves uobj zero.
			uobj = PF.surface_create(width, height);
		}

		public void Dispose()
		{
			// Destroys the native surface and clears uobj; wrappers sharing the handle are not told.
			PF.surface_destroy( uobj );
			uobj = IntPtr.Zero;
		}


		public Surface( IntPtr iuobj )
		{
			// Wraps an existing handle without copying; Display, Rasterizer and Image hand out
			// such wrappers.
			uobj = iuobj;
		}

		/// <summary>
		/// Create a new PFSurface that is a copy of this PFSurface.
		/// </summary>
		/// <returns></returns>
		public Surface Clone()
		{
			IntPtr ptrtemp;
			ptrtemp = PF.surface_clone( uobj );
			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;
			return new Surface( ptrtemp );
		}

		/// <summary>
		/// An int value that maps to the GetHeight() method.
		/// </summary>
		public int Height
		{
			// The unsigned size is cast unchecked, so values above int.MaxValue turn negative.
			get { return (int)PF.surface_getheight( uobj ); }
		}

		/// <summary>
		/// An int value that maps to the GetWidth() method.
		/// </summary>
		public int Width
		{
			get { return (int)PF.surface_getwidth( uobj ); }
		}

		/// <summary>
		/// Returns the height of the surface.
		/// See also: Height, GetWidth
		/// </summary>
		public uint GetHeight()
		{
			return PF.surface_getheight( uobj );
		}

		/// <summary>
		/// Returns the width of the surface.
		/// See also: Width, GetHeight
		/// </summary>
		public uint GetWidth()
		{
			return PF.surface_getwidth( uobj );
		}

		/// <summary>
		/// Set a new color mask for the surface.
		/// </summary>
		/// <param name="mask">Mask</param>
		public void SetColorMask( Int32 mask )
		{
			PF.surface_setcolormask( uobj, mask );
		}

		/// <summary>
		/// Gets the color mask for this Surface.
		/// </summary>
		/// <returns></returns>
		public Int32 GetColorMask()
		{
			return PF.surface_getcolormask( uobj );
		}

		/// <summary>
		/// Unlocks a lock.
		/// </summary>
		/// <param name="discard">If true, indicates whether the previous surface data may be discarded. Must match the discard flag used when it was locked.</param>
		/// <returns>sucess or failure</returns>
		public bool Unlock( bool discard )
		{
			// discard must match the flag passed to surface_lock for this lock.
			return PF.surface_unlock( uobj, discard );
		}

		/// <summary>
		/// A new Rect covering the whole surface.
		/// </summary>
		public Rect rect
		{
			// Allocates a new native Rect on each read. Right and bottom are width and height, so
			// 240 by 320 gives (0, 0, 240, 320).
			get { return new Rect( 0, 0, (int)GetWidth(), (int)GetHeight() ); }
		}
	}
}
