using System;
using System.Drawing;


namespace PocketFrogNet
{
	/// <summary>
	/// The high level Point class for use on the PocketPC.
	/// Represents a Point in C#, or dll reference in C or C++
	// If Create Point fails, uobj won't be changed.
	/// </summary>
	public class Point
	{
		/// <summary>
		/// The handle to the Unmanaged memory that is the point.
		private IntPtr uobj;
		/// <summary>
		/// Returns the raw handle, which is zero when native creation failed.
		/// </summary>
		public IntPtr uObject() { return uobj; }

		/// <summary>
		/// Default Point constructor.
		/// </summary>
		public Point()
		{
			// On a zero result uobj keeps its default IntPtr.Zero, and later calls pass that zero
			// on.
			IntPtr ptrtemp;
			ptrtemp = PF.point_create();
			if ( ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}

		/// <summary>
		/// Create point from an IntPtr ( internal use only )
		/// </summary>
		public Point( IntPtr iuobj )
		{
			// Wraps the handle as is with no copy, so two Points can share one native point.
			uobj = iuobj;
		}

		/// <summary>
		/// Create a Point from 2 int coordinates
		/// </summary>
		/// <param name="ax">X point</param>
		/// <param name="ay">Y point</param>
		public Point( Int32 ax, Int32 ay )
		{
			IntPtr ptrtemp;
			ptrtemp = PF.point_createfromcoords( ax, ay );
			if ( ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}


		/// <summary>
		/// Create a Point from a System.Drawing.Point.
		/// </summary>
		/// <param name="point"></param>
		public Point( System.Drawing.Point point )
		{
			IntPtr ptrtemp;
			// Only X and Y are copied, so later changes to the source struct are not seen.
			ptrtemp = PF.point_createfromcoords(point.X, point.Y);
			if (ptrtemp.ToInt32() != 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				uobj = ptrtemp;
		}


		/// <summary>
		/// Set the X and Y coordinates, using (0, 0) for the default upper-left corner of the coordinate system. 
		/// </summary>
		/// <param name="ax">A int value specifying the x-coordinate, with positive x to the right.</param>
		/// <param name="ay">A int value specifying the y-coordinate, with positive y down.</param>
		public void Set( Int32 ax, Int32 ay )
		{
			// Acts on the shared handle, so every wrapper over it sees the change.
			PF.point_set( uobj, ax, ay );
		}

		/// <summary>
		/// Translate horizontally and vertically by an Int32 value.
		/// </summary>
		/// <param name="dx">An integer offset value that specifies the coordinate movement along the x-axis, with positive x to the right and negative x to the left.</param>
		/// <param name="dy">An integer offset value that specifies the coordinate movement along the y-axis, with positive x down and negative y up.</param>
		public void Translate( Int32 dx, Int32 dy )
		{
			PF.point_translate( uobj, dx, dy );
		}

		/// <summary>
		/// Adds the points adding the x and y coords.
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		public static Point operator +(Point p1, Point p2)
		{
			IntPtr ptrtemp;
			// Both operands must be non-null; a null one throws NullReferenceException before
			// native code runs.
			ptrtemp = PF.point_opoverrideplus(p1.uObject(), p2.uObject());
			// A zero result gives null rather than a Point with an unset handle.
			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;
			return new Point( ptrtemp );
		}
	}
}
