using System;
using System.Collections;
using System.Text;
using System.Xml;

public abstract class PatchNode
{
	public static readonly string InfoPrefix = "  ";
	public static readonly string ErrorPrefix = "  ! ";
	public static readonly string PageTitle = "    > ";
	public static readonly string PageHeader = "    ";
	public static readonly string PageBody = "    | ";
	public static readonly string PageFooter = "    = ";
	public static readonly string PageNotes = "    * ";

	private XmlNode node;

	private UpdateStatus state;

	public UpdateStatus State
	{
		get { return state; }
		set { state = value; }
	}

	public XmlNode Node()
	{
		return node;
	}

	public void SetNode(XmlNode value)
	{
		node = value;
	}

	public bool IsNodeMissing()
	{
		return node == null;
	}

	public bool HasUpdate()
	{
		return !IsNodeMissing() && EnumTextExtensions.IsChangeNewer(state);
	}

	public abstract bool TryWrite(StringBuilder output, string prefix);

	public abstract bool TryWriteItems(StringBuilder output, string prefix, ArrayList seen);

	public static ArrayList ParseIdList(string text)
	{
		ArrayList ids = new ArrayList();
		if (string.IsNullOrEmpty(text))
		{
			return ids;
		}
		foreach (string part in text.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int id;
			if (int.TryParse(part.Trim(), out id))
			{
				ids.Add(id);
			}
		}
		return ids;
	}

	public static void ReportInfo(string text)
	{
		Logger.Write(new LogEntry(LogLevel.Info, text));
	}

	public static void ReportTrace(string text)
	{
		Logger.Write(new LogEntry(LogLevel.Notice, text));
	}

	public static void ReportDebug(string text)
	{
		Logger.Write(new LogEntry(LogLevel.Debug, text));
	}

	public static void ReportWarning(string text)
	{
		Logger.Write(new LogEntry(LogLevel.Warning, text));
	}

	public static void ReportFailure(string text)
	{
		Logger.Write(new LogEntry(LogLevel.Error, text));
	}

	// The prepare step of an item: works out its values for the folder the package goes to.
	public virtual bool Install(string path)
	{
		return true;
	}
}
