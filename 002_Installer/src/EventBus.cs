using System;

public class EventBus
{
	public static string age = "    ";

	public virtual void Initialize()
	{
		DetectFromRegistry();
	}

	public virtual void Shutdown()
	{
		Reset();
	}

	public virtual void Refresh()
	{
		Report();
	}

	public virtual void Report()
	{
	}

	public virtual void DetectFromRegistry()
	{
	}

	protected virtual void Reset()
	{
	}

	protected virtual void Release()
	{
	}

	protected void InvokeRelease()
	{
		Release();
	}

	public static bool d()
	{
		return false;
	}

	public static void WriteBlankLine()
	{
		Logger.Write(new LogEntry(LogLevel.a, ""));
	}

	public static void WriteMessage(object[] items)
	{
		if (items == null || items.Length == 0)
		{
			return;
		}
		bool emphasize = items.Length > 1 && items[1] is bool && (bool)items[1];
		Logger.Write(new LogEntry(LogLevel.a, Convert.ToString(items[0]), emphasize));
	}
}
