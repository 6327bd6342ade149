using System;

namespace PocketFrogNet
{
    /// <summary>
    /// The loaders return null when the native call returns zero, rather than throwing.
    /// </summary>
    public class Image
    {
        /// <summary>
        /// Create a new PFSurface from the file indicated by filename.
        /// </summary>
        public static Surface LoadImageFromFile( String filename )
        {
            IntPtr ptrtemp;
            ptrtemp = PF.image_loadimagefromfile( filename );
            if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
                return null;
            return new Surface( ptrtemp );
        }

        /// <summary>
        /// Create a new PFSurface from the resourceID and resource class indicated.
        /// </summary>
        public static Surface LoadImageFromResource( UInt32 resourceID, String resclass, IntPtr hModule )
        {
            IntPtr ptrtemp;
            // hModule selects the module whose resources are searched for resourceID and resclass.
            ptrtemp = PF.image_loadimagefromresource( resourceID, resclass, hModule );
            if ( ptrtemp.ToInt32() == 0 ) // On Windows .NET use .ToPointer() instead of .ToInt32()
                return null;
            return new Surface( ptrtemp );
        }

        /// <summary>
        /// Saves the image in surface into a file with the filename supplied.
        /// </summary>
        public static Boolean SaveImage( Surface surface, String filename )
        {
            // surface must be non-null; its handle goes to native code as is and the native result
            // is returned.
            return PF.image_saveimage( surface.uObject(), filename );
        }
    }
}
