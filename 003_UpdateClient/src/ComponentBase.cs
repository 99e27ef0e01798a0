using System;

public abstract class ComponentBase
{
	public static string aad = "";

	public static string aae = "    ";

	public static string aaf = "        ";

	public static string aag = "            ";

	public static string IndentLevel4 = "                ";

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

	public static string NullToEmpty(string text)
	{
		return text ?? "";
	}

	public static void WriteLogEntry(LogEntry entry)
	{
		Logger.Write(entry);
	}

	public static void WriteErrorLine(object[] items)
	{
		if (items == null || items.Length == 0)
		{
			return;
		}
		if (items.Length > 1)
		{
			WriteLogEntry(new LogEntry(items[0], LogLevel2.h, Convert.ToString(items[1])));
			return;
		}
		WriteLogEntry(new LogEntry(LogLevel2.h, Convert.ToString(items[0])));
	}

	public static void WriteWarningLine(object[] items)
	{
		if (items != null && items.Length != 0)
		{
			WriteLogEntry(new LogEntry(LogLevel2.g, Convert.ToString(items[0])));
		}
	}

	public static void WriteBlankLine()
	{
		WriteLogEntry(new LogEntry(LogLevel2.a, ""));
	}

	public static void WriteInfoLine(object[] items)
	{
		if (items == null || items.Length == 0)
		{
			return;
		}
		bool emphasize = items.Length > 1 && items[1] is bool && (bool)items[1];
		WriteLogEntry(new LogEntry(LogLevel2.a, Convert.ToString(items[0]), emphasize));
	}
}
