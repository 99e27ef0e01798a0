/*
 * Extension and helper methods turn several enum types into display text and turn text back into
 * enum values. Each Describe method branches on the enum value and returns what Logger.Decode
 * yields for a string and that method's integer key. Each Parse method compares the input
 * case-insensitively against decoded candidates and falls back to a caller-supplied default. Two
 * Is methods test which Orientation values belong to a set, and none of the methods read the
 * class's fields.
 */
using System;

public static partial class EnumTextExtensions
{
	private static readonly string FirstLabel;
	private static readonly string SecondLabel;
	private static readonly string StoredValueThree;
	[NonSerialized]
	internal static string Tag;

	/// <summary>
	/// Tests Date, Decimal, Integer and Text in turn; any other value, including an undefined one,
	/// falls through to the final decode.
	/// </summary>
	public static string DescribeViewMode(this XmlSetting.ValueKind kind)
	{
		int key = 17;
		if (kind == XmlSetting.ValueKind.Date)
		{
			return Logger.Decode("", key);
		}
		if (kind == XmlSetting.ValueKind.Decimal)
		{
			return Logger.Decode("", key);
		}
		if (kind == XmlSetting.ValueKind.Integer)
		{
			return Logger.Decode("", key);
		}
		if (kind == XmlSetting.ValueKind.Text)
		{
			return Logger.Decode("", key);
		}
		return Logger.Decode("", key);
	}

	public static string DescribeSortOrder(this Direction direction)
	{
		int key = 6;
		// Text starts from a decode, so Direction.First and any value without a case keep this
		// initial text; the switch overwrites it only for Second, Third and Fourth.
		string text = Logger.Decode("", key);
		switch (direction)
		{
		case Direction.Second:
			text = Logger.Decode("", key);
			break;
		case Direction.Third:
			text = Logger.Decode("", key);
			break;
		case Direction.Fourth:
			text = Logger.Decode("", key);
			break;
		}
		return text;
	}

	public static string DescribeLinkState(this Orientation state)
	{
		int key = 3;
		// Any Orientation other than the four tested values reaches the last return.
		if (state == Orientation.First)
		{
			return Logger.Decode("", key);
		}
		if (state == Orientation.Second)
		{
			return Logger.Decode("", key);
		}
		if (state == Orientation.Third)
		{
			return Logger.Decode("", key);
		}
		if (state == Orientation.Fourth)
		{
			return Logger.Decode("", key);
		}
		return Logger.Decode("", key);
	}

	public static Orientation ParseLinkState(string text, Orientation defaultValue)
	{
		int key = 10;
		// Null or empty text and text matching no candidate both give defaultValue; passing true
		// to string.Compare ignores case, and the first candidate that matches decides the result
		// even if a later one would match too.
		if (string.IsNullOrEmpty(text))
		{
			return defaultValue;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Orientation.First;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Orientation.Second;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Orientation.Third;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Orientation.Fourth;
		}
		return defaultValue;
	}

	public static bool IsLinkStateVisible(this Orientation state)
	{
		// True for Second, Third and Fourth; First and any other value give false.
		return state == Orientation.Second || state == Orientation.Third || state == Orientation.Fourth;
	}

	public static bool IsLinkStateActive(this Orientation state)
	{
		// Overlaps IsLinkStateVisible only at Fourth: First is active but not visible, while
		// Second and Third are visible but not active.
		return state == Orientation.First || state == Orientation.Fourth;
	}

	public static Stage ParseColorScheme(string text, Stage defaultValue)
	{
		int key = 11;
		// Follows the ParseLinkState pattern but maps the four candidates to Stage.First through
		// Stage.Fourth.
		if (string.IsNullOrEmpty(text))
		{
			return defaultValue;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Stage.First;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Stage.Second;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Stage.Third;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Stage.Fourth;
		}
		return defaultValue;
	}

	public static bool IsChangeNewer(this UpdateStatus status)
	{
		// default(UpdateStatus) is the value whose underlying number is zero, and it counts as
		// newer alongside Newer itself.
		return status == default(UpdateStatus) || status == UpdateStatus.Newer;
	}

	public static string DescribeChangeState(this UpdateStatus status)
	{
		int key = 4;
		switch (status)
		{
		case UpdateStatus.Added:
			return Logger.Decode("", key);
		case UpdateStatus.Newer:
			return Logger.Decode("", key);
		case UpdateStatus.Same:
			return Logger.Decode("", key);
		case UpdateStatus.Outdated:
			return Logger.Decode("", key);
		case UpdateStatus.Deleted:
			return Logger.Decode("", key);
		case UpdateStatus.Unknown:
			return Logger.Decode("", key);
		default:
			// A value outside the six cases gets a decoded prefix, then the enum's ToString (its
			// name, or its number if undefined), then a decoded suffix.
			return Logger.Decode("", key) + status.ToString() + Logger.Decode("", key);
		}
	}

	public static string DescribeBuildStage(this Visibility visibility)
	{
		int key = 2;
		// Only Visibility.Second takes this branch; every other value returns the second decode.
		if (visibility == Visibility.Second)
		{
			return Logger.Decode("", key);
		}
		return Logger.Decode("", key);
	}

	public static Polarity ParseRetryPolicy(string text, Polarity defaultValue)
	{
		int key = 9;
		// There are only two candidates here; null, empty and unmatched text return defaultValue.
		if (string.IsNullOrEmpty(text))
		{
			return defaultValue;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Polarity.First;
		}
		if (string.Compare(text, Logger.Decode("", key), true) == 0)
		{
			return Polarity.Second;
		}
		return defaultValue;
	}

	public static string DescribeExportFormat(this Anchor anchor)
	{
		int key = 8;
		switch (anchor)
		{
		case Anchor.First:
			return Logger.Decode("", key);
		case Anchor.Second:
			return Logger.Decode("", key);
		case Anchor.Third:
			return Logger.Decode("", key);
		// Any Anchor other than First, Second and Third, including undefined values, uses this
		// branch.
		default:
			return Logger.Decode("", key);
		}
	}

	public static string DescribeAlignment(this Switch value)
	{
		int key = 19;
		// Switch.First and Switch.Second have their own branches; any other value gets the last
		// decode.
		if (value == Switch.First)
		{
			return Logger.Decode("", key);
		}
		if (value == Switch.Second)
		{
			return Logger.Decode("", key);
		}
		return Logger.Decode("", key);
	}
}
