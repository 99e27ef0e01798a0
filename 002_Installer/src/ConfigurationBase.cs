using System.IO;
using System.Xml;

public class ConfigurationBase
{
	private XmlDocument document;

	private bool dirty;

	public Severity Level;

	protected object Owner;

	public XmlDocument GetDocument()
	{
		return document;
	}

	public void SetDocument(XmlDocument value)
	{
		if (document != null)
		{
			document.NodeInserted -= OnDocumentChanged;
			document.NodeRemoved -= OnDocumentChanged;
			document.NodeChanged -= OnDocumentChanged;
		}
		document = value;
		if (document != null)
		{
			document.NodeInserted += OnDocumentChanged;
			document.NodeRemoved += OnDocumentChanged;
			document.NodeChanged += OnDocumentChanged;
		}
	}

	private void OnDocumentChanged(object sender, XmlNodeChangedEventArgs e)
	{
		dirty = true;
	}

	public bool IsDirty()
	{
		return dirty;
	}

	public void SetDirty(bool value)
	{
		dirty = value;
	}

	public void LoadXml(string xml)
	{
		XmlDocument loaded = new XmlDocument();
		loaded.LoadXml(xml);
		SetDocument(loaded);
		dirty = false;
	}

	public void Save(string path)
	{
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		document.Save(path);
		dirty = false;
	}

	public static void LogInfo(string text)
	{
		Logger.Write(new LogEntry(LogLevel.Info, text));
	}

	public static void LogError(string text)
	{
		Logger.Write(new LogEntry(LogLevel.Error, text));
	}
}
