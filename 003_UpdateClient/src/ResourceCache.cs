/*
 * Resolves a group and name to a ClientContext by pulling a CacheItem from a sorted in-memory
 * cache, or loading and caching it on a miss, then finding the matching row in one of three tables
 * chosen by the lookup kind. Lookup, load and cache failures are not thrown to callers: they
 * become null results plus log messages. Each log message is wrapped in a LogEntry and passed to
 * whatever ChangeHandler delegates are subscribed. The cache and the handler list are static state
 * shared by all callers.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;

public static class ResourceCache
{
	public delegate void ChangeHandler(object sender, LogEntry entry);

	private static readonly string defaultKind;

	private static SortedList cache;

	private static string errorPrefix;

	private static string secondaryText;

	private static ChangeHandler changed;

	/// <summary>
	/// An empty kind falls back to defaultKind before lowercasing. For example, Execute("A", "B",
	/// null) takes the LookupKey2 branch and searches that table for the row keyed by {"A", "B"}. A
	/// kind matching no branch throws, and the catch below turns that into a log message and a null
	/// result.
	/// </summary>
	public static ClientContext Execute(string group, string name, string kind)
	{
		int messageId = 7;
		try
		{
			// The same two-part key is passed to FindRow in every branch.
			string[] keys = new string[2] { group, name };
			if (string.IsNullOrEmpty(kind))
			{
				kind = defaultKind;
			}
			kind = kind.ToLower();
			CacheItem item = GetOrLoad(group, name);
			if (item == null)
			{
				return null;
			}
			if (NullOrEmptyChecker.IsEmptyDataSet(item.GetDataSet()))
			{
				return null;
			}
			if (string.Compare(kind, LookupKeys.LookupKey2, ignoreCase: true) == 0)
			{
				if (item.GetFtpTable() == null)
				{
					return null;
				}
				ItemTable itemTable = item.GetFtpTable();
				DataRow itemData = itemTable.FindRow(keys);
				if (itemData == null)
				{
					return null;
				}
				ItemRow itemRow = new ItemRow(itemData);
				if (itemRow == null)
				{
					return null;
				}
				return ClientContext.FromItemRow(itemRow);
			}
			if (string.Compare(kind, LookupKeys.LookupKey3, ignoreCase: true) == 0 || string.Compare(kind, LookupKeys.LookupKey4, ignoreCase: true) == 0)
			{
				if (item.GetHttpTable() == null)
				{
					return null;
				}
				ItemDetailTable detailTable = item.GetHttpTable();
				DataRow detailData = detailTable.FindRow(keys);
				if (detailData == null)
				{
					return null;
				}
				ItemDetailRow detailRow = new ItemDetailRow(detailData);
				if (detailRow == null)
				{
					return null;
				}
				return ClientContext.FromItemDetailRow(detailRow);
			}
			if (string.Compare(kind, LookupKeys.LookupKey5, ignoreCase: true) != 0)
			{
				throw new Exception(string.Format(Localizer.b("", messageId), kind));
			}
			if (item.GetServiceTable() == null)
			{
				return null;
			}
			ProcedureRunner runner = item.GetServiceTable();
			DataRow procedureData = runner.FindRow(keys);
			if (procedureData == null)
			{
				return null;
			}
			ViewWrapper view = new ViewWrapper(procedureData);
			if (view == null)
			{
				return null;
			}
			return ClientContext.FromViewRow(view);
		}
		catch (Exception ex)
		{
			WriteLog(Localizer.b("", messageId) + group);
			WriteLog(errorPrefix + ex.Message);
		}
		return null;
	}

	/// <summary>
	/// A failed load returns null without being cached, so the next call for the same pair tries to
	/// load again.
	/// </summary>
	private static CacheItem GetOrLoad(string group, string name)
	{
		CacheItem item = Get(group, name);
		if (item != null)
		{
			return item;
		}
		item = Load(group, name);
		if (item == null)
		{
			return item;
		}
		Add(group, name, item);
		return item;
	}

	private static CacheItem Load(string group, string name)
	{
		int messageId = 13;
		CacheItem result = null;
		try
		{
			// Any exception from the export or conversion is logged here, and the caller sees it
			// only as a null result.
			result = CacheItem.FromDataSet(XmlStore.ExportFilteredSchema(group, name));
		}
		catch (Exception ex)
		{
			WriteLog(Localizer.b("", messageId) + group);
			WriteLog(errorPrefix + ex.Message);
			return null;
		}
		return result;
	}

	private static void Add(string group, string name, CacheItem item)
	{
		if (string.IsNullOrEmpty(group))
		{
			return;
		}
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		if (item == null)
		{
			return;
		}
		// SortedList.Add throws on a duplicate key, and this check avoids that. Empty group or
		// name values are never cached.
		if (Contains(group, name))
		{
			return;
		}
		if (cache == null)
		{
			return;
		}
		string key = BuildKey(group, name);
		cache.Add(key, item);
	}

	private static bool Contains(string group, string name)
	{
		int messageId = 12;
		try
		{
			if (string.IsNullOrEmpty(group))
			{
				return false;
			}
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			if (cache == null)
			{
				return false;
			}
			if (cache.Count <= 0)
			{
				return false;
			}
			string key = BuildKey(group, name);
			if (!cache.ContainsKey(key))
			{
				return false;
			}
			return true;
		}
		catch (Exception ex)
		{
			WriteLog(Localizer.b("", messageId) + group);
			WriteLog(errorPrefix + ex.Message);
		}
		return false;
	}

	private static CacheItem Get(string group, string name)
	{
		int messageId = 7;
		try
		{
			if (string.IsNullOrEmpty(group))
			{
				return null;
			}
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (cache == null)
			{
				return null;
			}
			if (cache.Count <= 0)
			{
				return null;
			}
			string key = BuildKey(group, name);
			if (!cache.ContainsKey(key))
			{
				return null;
			}
			return (CacheItem)cache[key];
		}
		catch (Exception ex)
		{
			WriteLog(Localizer.b("", messageId) + group);
			WriteLog(errorPrefix + ex.Message);
		}
		return null;
	}

	public static void Remove(string group, string name)
	{
		try
		{
			if (string.IsNullOrEmpty(group))
			{
				return;
			}
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			if (cache == null)
			{
				return;
			}
			if (cache.Count <= 0)
			{
				return;
			}
			string key = BuildKey(group, name);
			cache.Remove(key);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Both parts are lowercased, so "Group"/"Name" and "group"/"name" map to the same cache entry.
	/// An empty part yields "", which Get, Contains and Remove reach only after their own empty
	/// checks have already returned.
	/// </summary>
	private static string BuildKey(string group, string name)
	{
		int separatorId = 0;
		if (string.IsNullOrEmpty(group))
		{
			return "";
		}
		if (string.IsNullOrEmpty(name))
		{
			return "";
		}
		return group.ToLower() + Localizer.b("", separatorId) + name.ToLower();
	}

	/// <summary>
	/// Lock-free subscribe: if another thread replaced changed between the read and
	/// CompareExchange, the returned value differs from previous and the loop retries with the
	/// newer list.
	/// </summary>
	public static void AddChanged(ChangeHandler handler)
	{
		ChangeHandler current = changed;
		ChangeHandler previous;
		do
		{
			previous = current;
			ChangeHandler combined = (ChangeHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref changed, combined, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Same retry loop as AddChanged, but it removes the handler instead of adding it.
	/// </summary>
	public static void RemoveChanged(ChangeHandler handler)
	{
		ChangeHandler current = changed;
		ChangeHandler previous;
		do
		{
			previous = current;
			ChangeHandler reduced = (ChangeHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref changed, reduced, previous);
		}
		while (current != previous);
	}

	private static void Notify(LogEntry entry)
	{
		try
		{
			// Copying to a local means a concurrent unsubscribe cannot make the delegate null
			// between the check and the call.
			ChangeHandler handler = changed;
			if (handler == null)
			{
				return;
			}
			if (entry == null)
			{
				return;
			}
			// Handlers receive a null sender. Exceptions they throw are swallowed, so a failing
			// subscriber cannot break cache lookups.
			handler(null, entry);
		}
		catch
		{
		}
	}

	private static void Publish(LogEntry entry)
	{
		Notify(entry);
	}

	/// <summary>
	/// With no subscribers the message is dropped.
	/// </summary>
	private static void WriteLog(string message)
	{
		Publish(new LogEntry(LogLevel2.h, message));
	}

	static ResourceCache()
	{
		int messageId = 3;
		// defaultKind must be set here, before Execute can fall back to it.
		defaultKind = LookupKeys.LookupKey2;
		cache = new SortedList();
		errorPrefix = Localizer.b("", messageId);
		secondaryText = Localizer.b("", messageId);
	}
}
