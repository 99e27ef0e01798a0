/*
 * Shared date bounds, three text values from Localizer.b and cache-size limits, plus helpers for
 * the local current time and culture-independent date formatting.
 */
using System;
using System.Globalization;

#region mclass : Date Defaults

public static class DateDefaults
{
	public static readonly DateTime MaximumTimestamp = DateTime.MaxValue;

	public static readonly DateTime FarFuture = new DateTime(9999, 1, 1);

	public static readonly DateTime Epoch2038Limit = new DateTime(2038, 1, 18);

	/// <summary>
	/// PrimaryText and TertiaryText are built from identical Localizer.b arguments.
	/// </summary>
	public static readonly string PrimaryText = Localizer.b(2624364, 14);

	public static readonly DateTime EpochStart = new DateTime(2000, 1, 1);

	public static readonly DateTime MinimumTime = DateTime.MinValue;

	public static readonly DateTime EarliestTime = DateTime.MinValue;

	public static readonly string SecondaryText = Localizer.b(960620, 14);

	/// <summary>
	/// Both cache limits are writable statics, not readonly, and start at 1073741824 bytes, which
	/// is 1024 × 1024 × 1024 (1 GiB).
	/// </summary>
	public static long MaxCacheBytes = 1073741824L;

	public static long MaxCacheBytesLimit = 1073741824L;

	public static readonly string TertiaryText = Localizer.b(2624364, 14);

	public static DateTime CurrentTime()
	{
		// Local time, not UTC.
		return DateTime.Now;
	}

	public static string FormatDate(DateTime date, string format)
	{
		// The invariant culture keeps output the same on every machine locale.
		return date.ToString(format, CultureInfo.InvariantCulture);
	}
}
#endregion
