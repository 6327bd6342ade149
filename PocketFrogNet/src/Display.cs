using System;
using System.Windows.Forms;

namespace PocketFrogNet
{
	/// <summary>
	/// A Rasterizer over a native display; Dispose releases it through display_destroy.
	/// </summary>
	public class Display : Rasterizer, IDisposable
	{
		public Display(IntPtr iuobj ) : base(iuobj) { }

		/// <summary>
		/// Every Create overload returns null rather than throwing when native creation returns
		/// zero.
		/// </summary>
		public static Display Create( IntPtr hWnd, DisplayParameters dp )
		{
			IntPtr ptrtemp;

			ptrtemp = PF.display_create( hWnd, ref dp );

			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;

			return new Display( ptrtemp );
		}

		public static Display Create( IntPtr hWnd )
		{
			IntPtr ptrtemp;

			ptrtemp = PF.display_createdefault( hWnd );

			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;

			return new Display( ptrtemp );
		}

		public static Display Create( IntPtr hWnd, uint width, uint height )
		{
			IntPtr ptrtemp;

			ptrtemp = PF.display_createwidthheight( hWnd, width, height );

			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;

			return new Display( ptrtemp );
		}

		/// <summary>
		/// Control overloads get the window handle through WinAPI.GetHWnd, which briefly takes
		/// mouse capture.
		/// </summary>
		public static Display Create( Control ctrl )
		{
			IntPtr ptrtemp;

			ptrtemp = PF.display_createdefault( WinAPI.GetHWnd( ctrl ) );

			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;

			return new Display( ptrtemp );
		}

		public static Display Create( Control ctrl, DisplayParameters dp )
		{
			IntPtr ptrtemp;

			ptrtemp = PF.display_create( WinAPI.GetHWnd( ctrl ), ref dp );

			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;

			return new Display( ptrtemp );
		}

		public static Display Create( Control ctrl, uint width, uint height )
		{
			IntPtr ptrtemp;

			ptrtemp = PF.display_createwidthheight( WinAPI.GetHWnd( ctrl ), width, height );

			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;

			return new Display( ptrtemp );
		}

		public void Dispose()
		{
			PF.display_destroy( uobj );
			uobj = IntPtr.Zero;
		}

		#region Display Methods
		
		/// <summary>
		/// Disposing the returned wrapper would destroy the display's back buffer surface.
		/// </summary>
		public Surface GetBackBuffer()
		{
			IntPtr ptrtemp;
			ptrtemp = PF.display_getbackbuffer( uobj );
			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;
			return new Surface( ptrtemp );
		}
		
		public int GetWidth()
		{
			return PF.display_getwidth( uobj );
		}
		
		public int GetHeight()
		{
			return PF.display_getheight( uobj );
		}
		
		/// <summary>
		/// Hides Rasterizer.SetRenderTarget; through a Rasterizer-typed reference the rasterizer
		/// version runs instead.
		/// </summary>
		public Surface SetRenderTarget( Surface target )
		{
			IntPtr ptrtemp;
			ptrtemp = PF.display_setrendertarget( uobj, target.uObject() );
			if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
				return null;
			return new Surface( ptrtemp );
		}
		
		public void Update( Rect rect )
		{
			PF.display_update( uobj, rect.uObject() ) ;
		}
		
		public void Update()
		{
			// Right and bottom are width-1 and height-1: a 240 by 320 display gives (0, 0, 239,
			// 319).
			Rect r = new Rect( 0, 0, GetWidth()-1, GetHeight()-1 );
			Update( r );
		}
		
		#endregion Display Methods
	}
}
