using System;


namespace PocketFrogNet
{
	/// <summary>
	/// The orientation that is desired.
	/// </summary>
	public enum Orientation
	{
		/// <summary>
		/// Values 0 to 4 reach native code inside DisplayParameters; keep their order and
		/// numbering.
		/// </summary>
		ORIENTATION_NORMAL = 0,
		ORIENTATION_ROTATE90CCW,
		ORIENTATION_ROTATE180,
		ORIENTATION_ROTATE90CW,
		ORIENTATION_UNKNOWN
	};

	/// <summary>
	/// The swap effect that is desired.
	/// </summary>
	public enum SwapEffect
	{
		/// <summary>
		/// keep the back buffer (better for partially re-rendering with post-alpha blitting stages).
		/// </summary>
		SWAP_NONE = 0,
		/// <summary>
		/// discard the back buffer (faster).
		/// </summary>
		SWAP_DISCARD,
		/// <summary>
		/// copy the back buffer (better for partially rerendering).
		/// </summary>
		SWAP_COPY
	};

	/// <summary>
	/// Filled by surface_lock through a ref, so the field layout must match the native struct.
	/// </summary>
	public struct LockInfo
	{
		public UInt32 pitch;

		// well it's just the pixel pointer.
		public IntPtr pixels;
	};
}
