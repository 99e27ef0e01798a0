using System;

public abstract class ComponentBase
{
	public static string aad = "";

	public static string aae = "    ";

	public static string aaf = "        ";

	public static string aag = "            ";

	public static string f = "                ";

	public virtual void ScanRegistry()
	{
	}

	public virtual void Refresh()
	{
	}

	protected virtual void OnStart()
	{
	}

	public virtual void ReportEntries()
	{
	}

	public virtual void WriteReport()
	{
	}

	public virtual void CollectNetworkInfo()
	{
	}

	public static string a(string text)
	{
		return text ?? "";
	}

	public static void a(LogEntry entry)
	{
		Logger.Write(entry);
	}

	public static void a(object[] items)
	{
		if (items == null || items.Length == 0)
		{
			return;
		}
		if (items.Length > 1)
		{
			a(new LogEntry(items[0], LogLevel2.h, Convert.ToString(items[1])));
			return;
		}
		a(new LogEntry(LogLevel2.h, Convert.ToString(items[0])));
	}

	public static void b(object[] items)
	{
		if (items != null && items.Length != 0)
		{
			a(new LogEntry(LogLevel2.g, Convert.ToString(items[0])));
		}
	}

	public static void b()
	{
		a(new LogEntry(LogLevel2.a, ""));
	}

	public static void c(object[] items)
	{
		if (items == null || items.Length == 0)
		{
			return;
		}
		bool emphasize = items.Length > 1 && items[1] is bool && (bool)items[1];
		a(new LogEntry(LogLevel2.a, Convert.ToString(items[0]), emphasize));
	}
}
