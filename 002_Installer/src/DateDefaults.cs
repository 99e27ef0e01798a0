/*
 * Supplies shared date constants, format strings and size limits, all assigned once in the static
 * constructor, plus a live clock accessor and a culture-independent date formatter.
 */
using System;
using System.Globalization;

public static class DateDefaults
{
	public static readonly DateTime MaximumDate;

	public static readonly DateTime FarFutureDate;

	public static readonly DateTime Year2038Limit;

	public static readonly string PrimaryFormat;

	public static readonly DateTime EpochDate;

	public static readonly DateTime MinimumDate;

	public static readonly DateTime EmptyDate;

	public static readonly string SecondaryFormat;

	public static long SizeLimit;

	public static long SizeThreshold;

	public static readonly string TertiaryFormat;

	/// <summary>
	/// Reads the local clock on every access rather than caching a value.
	/// </summary>
	public static DateTime Now
	{
		get
		{
			return DateTime.Now;
		}
	}

	/// <summary>
	/// The invariant culture keeps output the same regardless of the machine's regional settings.
	/// </summary>
	public static string FormatDate(DateTime date, string format)
	{
		return date.ToString(format, CultureInfo.InvariantCulture);
	}

	static DateDefaults()
	{
		MaximumDate = DateTime.MaxValue;
		FarFutureDate = new DateTime(9999, 1, 1);
		Year2038Limit = new DateTime(2038, 1, 18);
		// Any exception from Logger.Decode here surfaces as a TypeInitializationException on first
		// use of the class.
		PrimaryFormat = Logger.Decode("", 13);
		EpochDate = new DateTime(2000, 1, 1);
		MinimumDate = DateTime.MinValue;
		// Holds the same value as MinimumDate, so the two cannot be told apart by comparison.
		EmptyDate = DateTime.MinValue;
		SecondaryFormat = Logger.Decode("", 13);
		// Both sizes start equal but, unlike the readonly fields, can be reassigned at run time.
		SizeLimit = 1073741824L;
		SizeThreshold = 1073741824L;
		TertiaryFormat = Logger.Decode("", 13);
	}
}
