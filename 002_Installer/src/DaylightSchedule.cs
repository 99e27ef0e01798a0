using System;
using System.Globalization;

public class DaylightSchedule
{
	private readonly DateTime date;

	private readonly DaylightTime changes;

	public DaylightSchedule(DateTime date)
	{
		this.date = date;
		changes = TimeZone.CurrentTimeZone.GetDaylightChanges(date.Year);
	}

	public bool IsInDaylightSavingTime()
	{
		return TimeZone.CurrentTimeZone.IsDaylightSavingTime(date);
	}

	public string Describe()
	{
		return string.Format("Daylight saving time is in effect from {0:g} to {1:g} (clock moved by {2}).", changes.Start, changes.End, changes.Delta);
	}
}
