/*
 * Computes a weekly window that starts at 21:00 on the coming Sunday in a time zone looked up by
 * id and lasts 150 minutes, then tells whether a given moment falls inside it. The constructors
 * fix the input moment once. Initialize converts it into that zone, ComputeSystemWindow derives
 * the window there, and the bounds are converted back into UTC and local time. The query and
 * formatting methods check IsReady first and swallow failures, giving false, null or an empty
 * string.
 */
using System;
using System.Text;

public class ZoneTimeWindow
{
	private static readonly string systemZoneId = Localizer.b("", 2);

	private TimeZoneInfo localZone;

	private TimeZoneInfo utcZone;

	private TimeZoneInfo systemZone;

	private DateTime utcInputTime;

	[NonSerialized]
	internal string description;

	public DateTime InputTime { get; private set; }

	public DateTime SystemTime { get; private set; }

	public DateTime LocalStartTime { get; private set; }

	public DateTime LocalEndTime { get; private set; }

	public DateTime UtcStartTime { get; private set; }

	public DateTime UtcEndTime { get; private set; }

	public DateTime SystemStartTime { get; private set; }

	public DateTime SystemEndTime { get; private set; }

	/// <summary>
	/// True only once Initialize has finished every conversion; any exception there leaves it
	/// false.
	/// </summary>
	public bool IsReady { get; private set; }

	/// <summary>
	/// Compares SystemTime, fixed at construction rather than read from the clock, against
	/// inclusive bounds.
	/// </summary>
	public bool IsWithinPeriod()
	{
		try
		{
			if (!IsReady)
			{
				return false;
			}
			DateTime dateTime = SystemTime;
			if (dateTime.CompareTo(SystemStartTime) < 0)
			{
				return false;
			}
			dateTime = SystemTime;
			if (dateTime.CompareTo(SystemEndTime) > 0)
			{
				return false;
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	public string FormatLocalTimes(string caption)
	{
		try
		{
			if (!IsReady)
			{
				return null;
			}
			if (caption == null)
			{
				caption = Localizer.b("", 8);
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("", 8), caption, LocalStartTime, LocalEndTime, GetZoneName(localZone, LocalStartTime));
			return stringBuilder.ToString();
		}
		catch
		{
		}
		return null;
	}

	public string FormatUtcTimes(string caption)
	{
		try
		{
			if (!IsReady)
			{
				return null;
			}
			if (caption == null)
			{
				caption = Localizer.b("", 16);
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("", 16), caption, UtcStartTime, UtcEndTime, GetZoneName(utcZone, UtcStartTime));
			return stringBuilder.ToString();
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// Picks the daylight or standard name in effect at the given time; a null zone or any failure
	/// gives an empty string.
	/// </summary>
	private string GetZoneName(TimeZoneInfo zone, DateTime time)
	{
		try
		{
			if (zone == null)
			{
				return "";
			}
			if (zone.IsDaylightSavingTime(time))
			{
				return zone.DaylightName;
			}
			return zone.StandardName;
		}
		catch
		{
		}
		return "";
	}

	public ZoneTimeWindow()
	{
		Initialize(DateTime.Now);
	}

	public ZoneTimeWindow(DateTime inputTime)
	{
		Initialize(inputTime);
	}

	private void Initialize(DateTime inputTime)
	{
		IsReady = false;
		try
		{
			localZone = TimeZoneInfo.Local;
			utcZone = TimeZoneInfo.Utc;
			// FindSystemTimeZoneById throws if the id is unknown on this machine, leaving IsReady
			// false.
			systemZone = TimeZoneInfo.FindSystemTimeZoneById(systemZoneId);
			InputTime = inputTime;
			utcInputTime = InputTime.ToUniversalTime();
			// ConvertTime from the local zone throws for an input whose Kind is Utc or that falls
			// in a local daylight-saving gap, again leaving IsReady false.
			SystemTime = TimeZoneInfo.ConvertTime(InputTime, localZone, systemZone);
			ComputeSystemWindow();
			UtcStartTime = TimeZoneInfo.ConvertTime(SystemStartTime, systemZone, utcZone);
			UtcEndTime = TimeZoneInfo.ConvertTime(SystemEndTime, systemZone, utcZone);
			LocalStartTime = TimeZoneInfo.ConvertTime(SystemStartTime, systemZone, localZone);
			LocalEndTime = TimeZoneInfo.ConvertTime(SystemEndTime, systemZone, localZone);
			IsReady = true;
		}
		catch
		{
		}
	}

	private void ComputeSystemWindow()
	{
		// Days forward to the next Sunday. Sunday maps to 0, so on a Sunday the window is that
		// day's even after 23:30. Example: Wednesday gives 4, so Wednesday 10:00 yields Sunday
		// 21:00 to 23:30.
		int daysToAdd = 0;
		switch (SystemTime.DayOfWeek)
		{
		case DayOfWeek.Sunday:
			daysToAdd = 0;
			break;
		case DayOfWeek.Monday:
			daysToAdd = 6;
			break;
		case DayOfWeek.Tuesday:
			daysToAdd = 5;
			break;
		case DayOfWeek.Wednesday:
			daysToAdd = 4;
			break;
		case DayOfWeek.Thursday:
			daysToAdd = 3;
			break;
		case DayOfWeek.Friday:
			daysToAdd = 2;
			break;
		case DayOfWeek.Saturday:
			daysToAdd = 1;
			break;
		default:
			daysToAdd = -1;
			break;
		}
		DateTime dateTime = SystemTime.Date;
		if (daysToAdd > 0)
		{
			dateTime = dateTime.AddDays(daysToAdd);
		}
		SystemStartTime = dateTime.AddHours(21.0);
		SystemEndTime = SystemStartTime.AddMinutes(150.0);
	}

	/// <summary>
	/// Empty unless the input falls inside the window; both formatters get the same caption.
	/// </summary>
	public string BuildReport()
	{
		string report = "";
		try
		{
			if (IsWithinPeriod())
			{
				string caption = Localizer.b("", 9);
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(Localizer.b("", 9));
				stringBuilder.AppendLine();
				stringBuilder.AppendLine(FormatLocalTimes(caption));
				stringBuilder.AppendLine(FormatUtcTimes(caption));
				stringBuilder.AppendLine();
				report = stringBuilder.ToString();
			}
		}
		catch
		{
		}
		return report;
	}
}
