namespace SyroMex
{
	/// <summary>
	/// Sizes used when formatting file and disk sizes
	/// </summary>
	static class Utility
	{
		/// <summary>
		/// Bytes in a megabyte and in a gigabyte
		/// </summary>
		public const long Meg = 1024 * 1024;
		public const long Gig = 1024 * Meg;
	}
}
