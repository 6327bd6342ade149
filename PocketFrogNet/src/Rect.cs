using System;

namespace PocketFrogNet
{
	/// <summary>
	/// The high level Rect class for use on the PocketPC.
	/// Represents a Rect in C#, or dll reference in C or C++
	/// If Create Rect fails, uobj won't be changed.
	/// </summary>
	public class Rect
	{
		/// <summary>
		/// The handle to the Unmanaged memory that is the rect.
		private IntPtr uobj;
		/// <summary>
		/// Returns the raw handle, which is zero when native creation failed.
		/// </summary>
		public IntPtr uObject() { return uobj; }

		/// <summary>
		/// Create a new Rect with l, t, r, b all 0
		/// </summary>
		public Rect()
		{
			// Any constructor whose native call returns zero leaves uobj as IntPtr.Zero.
			IntPtr ptrtemp;
			ptrtemp = PF.rect_create();
			if ( ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}

		/// <summary>
		/// Create Rect from an IntPtr (internal use only)
		/// </summary>
		public Rect( IntPtr iuobj )
		{
			// Wraps the handle as is; Rasterizer.GetClipping uses this, and two Rects may share
			// one native rect.
			uobj = iuobj;
		}

		/// <summary>
		/// Create a new rect from 4 Int32 values.
		/// </summary>
		/// <param name="l">Left</param>
		/// <param name="t">Top</param>
		/// <param name="r">Right</param>
		/// <param name="b">Bottom</param>
		public Rect( Int32 l, Int32 t, Int32 r, Int32 b )
		{
			IntPtr ptrtemp;
			// Display.Update passes width-1 and height-1 here, while Surface.rect passes width and
			// height.
			ptrtemp = PF.rect_createfromcoords( l, t, r, b );
			if ( ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}

		/// <summary>
		/// Create a new rect from a Point and a width and height.
		/// </summary>
		/// <param name="p">The topleft Point</param>
		/// <param name="w">The width of the rect.</param>
		/// <param name="h">The height of the rect.</param>
		public Rect( Point p, Int32 w, Int32 h )
		{
			IntPtr ptrtemp;
			// p must be non-null; its handle is read immediately.
			ptrtemp = PF.rect_createfrompointwidthheight( p.uObject(), w, h );
			if ( ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}

		/// <summary>
		/// Create a new rect from two Points.
		/// </summary>
		/// <param name="p1">The first point.</param>
		/// <param name="p2">The second point.</param>
		public Rect( Point p1, Point p2 )
		{
			IntPtr ptrtemp;
			// Both points must be non-null; their handles are read immediately.
			ptrtemp = PF.rect_createfrompoints( p1.uObject(), p2.uObject() );
			if ( ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}

		/// <summary>
		/// Get the width of the rect.
		/// </summary>
		/// <returns>Right - Left</returns>
		public Int32 GetWidth()
		{
			return PF.rect_getwidth( uobj );
		}

		/// <summary>
		/// Get the height of the rect.
		/// </summary>
		/// <returns>Bottom - Top</returns>
		public Int32 GetHeight()
		{
			return PF.rect_getheight( uobj );
		}

		/// <summary>
		/// If the rect has negative width or height it is empty.
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty()
		{
			return PF.rect_isempty( uobj );
		}

		/// <summary>
		/// Check if a Point is within a rect.
		/// </summary>
		/// <param name="p">The Point to check in rect</param>
		/// <returns>True or False</returns>
		public bool Contains(Point p)
		{
			// p must be non-null, or NullReferenceException is thrown before native code runs.
			return PF.rect_contains( uobj, p.uObject() );
		}

		/// <summary>
		/// A sufficiently large rectangle is created to include both the existing 
		/// rectangle and the specified point. If the rectangle is empty, it is 
		/// moved to make its top-left corner lie on the specified point but its 
		/// width and height are kept.
		/// </summary>
		/// <param name="p"></param>
		public void Extend( Point p )
		{
			// Returns nothing, so whatever the native call computes stays in the rect this object
			// wraps.
			PF.rect_extendusingpoint( uobj, p.uObject() );
		}

		/// <summary>
		/// A sufficiently large rectangle is created to include both the existing 
		/// rectangle and the specified rect. If the rectangle is empty, it is 
		/// moved to make its top-left corner lie on the specified point but its 
		/// width and height are kept.
		/// </summary>
		/// <param name="r"></param>
		public void Extend( Rect r )
		{
			PF.rect_extendusingrect( uobj, r.uObject() );
		}

		/// <summary>
		/// A new rectangle is created which is the intersection of the rect 
		/// and the rect given. The new rectangle can be empty if they don't 
		/// intersect.
		/// </summary>
		/// <param name="r">The other rect to intersect with.</param>
		public void Intersect( Rect r )
		{
			// Returns nothing, so the result replaces this rect's contents; copy it first if the
			// original is still needed.
			PF.rect_intersect( uobj, r.uObject() );
		}

		/// <summary>
		/// Moves the topleft corner of the Rect to the given x,y coords.
		/// </summary>
		/// <param name="x">The x coord.</param>
		/// <param name="y">The y coord.</param>
		public void MoveTo( Int32 x, Int32 y )
		{
			PF.rect_movetocoords( uobj, x, y );
		}

		/// <summary>
		/// Moves the topleft corner of the Rect to the given Point.
		/// </summary>
		/// <param name="p">The new position.</param>
		public void MoveTo( Point p )
		{
			PF.rect_movetopoint( uobj, p.uObject() );
		}

		/// <summary>
		/// If l is less than r, t is less than b and 
		/// l is less than r then l...r, t...b is copied into the Rect.
		/// </summary>
		/// <param name="l">Sets Left</param>
		/// <param name="t">Sets Top</param>
		/// <param name="r">Sets Right</param>
		/// <param name="b">Sets Bottom</param>
		public void Set( Int32 l, Int32 t, Int32 r, Int32 b )
		{
			// No managed check of l, t, r, b happens before the native call.
			PF.rect_set( uobj, l, t, r, b );
		}

		/// <summary>
		/// Translates the Rect by specified deltas.
		/// </summary>
		/// <param name="dx">X translation delta.</param>
		/// <param name="dy">Y translation delta.</param>
		public void Translate( Int32 dx, Int32 dy )
		{
			PF.rect_translateusingdeltas( uobj, dx, dy );
		}

		/// <summary>
		/// Translates the Rect by a specified Point.
		/// </summary>
		/// <param name="p">The displacement used when translating.</param>
		public void Translate( Point p )
		{
			PF.rect_translateusingpoint( uobj, p.uObject() );
		}
	}
}
