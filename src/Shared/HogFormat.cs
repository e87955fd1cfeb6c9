/*
 * Turns a byte count into a short size string in the current culture, picking GB or MB and how
 * many decimals by size band. SizeWithBytes adds the exact byte count, with group separators, in
 * parentheses.
 */
using System;
using System.Globalization;

namespace SyroMex
{
	class HogFormat
	{
		public static string SizeF(long FileSize)
		{
			String mString;
			// Bands are tested from largest down, so a size lands in the first band it meets. At
			// least twenty Gig shows whole GB, at least one Gig one decimal, at least ten Meg
			// whole MB, and anything smaller, zero or negative included, one decimal of MB.
			if (FileSize >= 20 * Utility.Gig)
				mString = String.Format(CultureInfo.CurrentCulture, "{0:F0} GB", Math.Round(((double)FileSize / Utility.Gig), 0));
			else if (FileSize >= Utility.Gig)
				mString = String.Format(CultureInfo.CurrentCulture, "{0:F1} GB", Math.Round(((double)FileSize / Utility.Gig), 1));
			else if (FileSize >= (10*Utility.Meg))
				mString = String.Format(CultureInfo.CurrentCulture, "{0} MB", Math.Round(((double)FileSize / Utility.Meg), 0));
			else
				mString = String.Format(CultureInfo.CurrentCulture, "{0:F1} MB", Math.Round(((double)FileSize / Utility.Meg), 1));

			return mString;
		}

		public static string SizeWithBytes(long FileSize)
		{
			String mString;
			// The strict greater-than here means exactly twenty Gig falls into the one-decimal GB
			// band, while SizeF shows it in whole GB.
			if (FileSize > 20 * Utility.Gig)
				mString = String.Format(CultureInfo.CurrentCulture, "{0:N0} GB    ({1:N0} Bytes)", Math.Round(((double)FileSize / Utility.Gig), 0), FileSize);
			else if (FileSize >= Utility.Gig)
				mString = String.Format(CultureInfo.CurrentCulture, "{0:N1} GB    ({1:N0} Bytes)", Math.Round(((double)FileSize / Utility.Gig), 1), FileSize);
			else if (FileSize >= (10 * Utility.Meg))
				mString = String.Format(CultureInfo.CurrentCulture, "{0:N0} MB    ({1:N0} Bytes)", Math.Round(((double)FileSize / Utility.Meg), 0), FileSize);
			else
				mString = String.Format(CultureInfo.CurrentCulture, "{0:N1} MB    ({1:N0} Bytes)", Math.Round(((double)FileSize / Utility.Meg), 1), FileSize);

			return mString;
		}

		/// <summary>
		/// The private constructor stops instances being made, so only the static methods are
		/// reachable.
		/// </summary>
		private HogFormat()
		{
		}
	}
}
