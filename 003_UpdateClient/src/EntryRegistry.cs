using System;
using System.Collections;

public class EntryRegistry
{
	private static SortedList entries;

	private static int lastId;

	public static bool IsInitialized;

	[NonSerialized]
	internal string Label;

	static EntryRegistry()
	{
		entries = null;
		lastId = 0;
		IsInitialized = true;
		Reset();
	}

	public static int NextId()
	{
		lastId++;
		return lastId;
	}

	public static void Reset()
	{
		lastId = 1;
		entries = new SortedList();
	}

	public static int Register(TimedEntry entry)
	{
		int num = NextId();
		entries.Add(num, entry);
		return num;
	}

	public static TimedEntry Find(int id)
	{
		TimedEntry result = null;
		if (id == -1)
		{
			return new InfoStep();
		}
		if (id == -3)
		{
			return new PermanentEntry();
		}
		if (id == -2)
		{
			return new PermanentEntry();
		}
		if (id <= 0 || entries == null)
		{
			return result;
		}
		int index = entries.IndexOfKey(id);
		if (index < 0)
		{
			return result;
		}
		object byIndex = entries.GetByIndex(index);
		if (byIndex == null)
		{
			return result;
		}
		result = (TimedEntry)byIndex;
		return result;
	}

	public static bool IsValid(object value)
	{
		if (!IsInitialized)
		{
			return true;
		}
		DateTime now = DateTime.Now;
		TimedEntry entry = null;
		bool result = false;
		try
		{
			if (value == null)
			{
				return result;
			}
			int num = (int)value;
			if (num == -1)
			{
				entry = new InfoStep();
			}
			else if (num == -3)
			{
				entry = new PermanentEntry();
			}
			else if (num == -2)
			{
				entry = new PermanentEntry();
			}
			else
			{
				entry = Find(num);
			}
			if (entry == null)
			{
				return result;
			}
			if (now <= entry.GetCreated())
			{
				result = true;
			}
			else if (entry.GetExpires() <= now)
			{
				result = true;
			}
			else
			{
				result = entry.IsExpired();
			}
		}
		catch
		{
		}
		return result;
	}
}
