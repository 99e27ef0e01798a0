using System.IO;
using System.Xml;

// the page of a session kept in a file: SetPage reads it and hands it on (PageChanged: the Applications data
// store listens); ApplySource takes the data store's changes back and, while dirty, writes them to the file
public static class PageCache3
{
    public delegate void PageChangedHandler(object sender, PageSource source);

    public static event PageChangedHandler PageChanged;

    public static bool IsEnabled;

    public static bool IsDirty;

    private static string path;

    public static void Initialize()
    {
        path = null;
    }

    public static void SetPage(string file)
    {
        path = file;
        XmlDocument document = new XmlDocument();
        if (IsEnabled && File.Exists(file))
        {
            document.Load(file);
        }
        PageChangedHandler handler = PageChanged;
        if (handler != null)
        {
            handler(null, new PageSource(file, document.DocumentElement));
        }
    }

    public static void ApplySource(object sender, XmlNodeContainer container)
    {
        if (!IsEnabled || !IsDirty || path == null || container == null || container.GetNode() == null)
        {
            return;
        }
        XmlDocument document = new XmlDocument();
        document.AppendChild(document.ImportNode(container.GetNode(), true));
        document.Save(path);
    }
}
