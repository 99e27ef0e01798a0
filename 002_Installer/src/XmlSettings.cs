/*
 * Keeps one XML settings file in static state. Initialize records the location parts, default XML
 * and field descriptors, and ActivePath builds a path from them and caches it. Load reads the
 * file, or falls back to the default XML, parses it and saves it back when defaults were used or
 * the result reports changes. Parsing passes the XML to the base class, then LoadNodes matches
 * each descriptor to an element under the root and calls the descriptor's Container callback to
 * repair an enabled one that is missing or short. FindNode later returns those matched nodes by
 * name.
 */
using System;
using System.IO;
using System.Xml;

public class XmlSettings : ConfigurationBase
{
    /// <summary>
    /// Shared by every instance; LoadNodes writes each descriptor's Node, which FindNode reads
    /// back.
    /// </summary>
    private static FieldDescriptor[] descriptors;
    private static string defaultXml;
    /// <summary>
    /// Parallel to descriptors by index and rebuilt on each LoadNodes pass.
    /// </summary>
    private static XmlNode[] nodes;
    private static string activePath;
    private static string baseDirectory;
    private static string subFolder;
    private static string fileName;

    /// <summary>
    /// activePath is not reset here, so a path already computed or assigned stays in use.
    /// </summary>
    public static void Initialize(string baseDir, string folder, string file, string defaults, FieldDescriptor[] fields)
    {
        descriptors = fields;
        baseDirectory = baseDir;
        subFolder = folder;
        fileName = file;
        defaultXml = defaults;
    }

    /// <summary>
    /// The comparison ignores case, and the first matching descriptor wins when names repeat; the
    /// result reflects the last LoadNodes pass.
    /// </summary>
    public XmlNode FindNode(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        if (descriptors == null) return null;

        foreach (FieldDescriptor descriptor in descriptors) {
            if (descriptor == null) continue;
            if (string.Compare(descriptor.Name, name, true) == 0) return descriptor.Node;
        }
        return null;
    }

    public static string Directory
    {
        get {
            // For example, base "C:\App" and folder "cfg" give "C:\App\cfg"; with only the base
            // set it is returned alone, otherwise subFolder, which may be null.
            if (!string.IsNullOrEmpty(baseDirectory) && !string.IsNullOrEmpty(subFolder)) return Path.Combine(baseDirectory, subFolder);
            if (!string.IsNullOrEmpty(baseDirectory)) return baseDirectory;
            return subFolder;
        }
    }

    public static string ActivePath
    {
        get {
            if (!string.IsNullOrEmpty(activePath)) return activePath;
            // Computed once and cached; Path.Combine throws if Directory or fileName is null, so
            // Initialize must supply them first.
            return activePath = Path.Combine(Directory, fileName);
        }
        set {
            // Assigning null or empty makes the next read rebuild the path from the parts.
            activePath = value;
        }
    }

    public static XmlSettings Create()
    {
        return new XmlSettings();
    }

    public static XmlSettings Load(string path)
    {
        string xml;
        bool useDefaults;
        XmlSettings settings;

        ConfigurationBase.LogInfo(Logger.Decode("dY+kQu31XI4ShNMMMPSWUkgQAHd4HeD3FijKKaxWmuklw3H7yLPVhnqfK9XPkV", 11) + path);
        if (string.IsNullOrEmpty(path)) throw new Exception(Logger.Decode("I+LLtRNZt6aoEMK3qyGHPKYehsIhI6NtSf4rO7", 11));

        xml = null;
        useDefaults = false;
        if (File.Exists(path)) xml = File.ReadAllText(path);

        // Contents under 20 characters count as absent, so an empty or 10-character file gets the
        // default XML.
        if (string.IsNullOrEmpty(xml) || xml.Length < 20) {
            xml = defaultXml;
            useDefaults = true;
        }

        try {
            // This throwaway document only validates the text; malformed XML is replaced by the
            // defaults, which are not checked here.
            new XmlDocument().LoadXml(xml);
        }
        catch {
            xml = defaultXml;
            useDefaults = true;
        }

        settings = null;
        try {
            settings = Parse(xml);
            // Set only after parsing succeeds, so Refresh writes back to the file that was loaded.
            ActivePath = path;
            if (useDefaults || ((ConfigurationBase)settings).IsDirty()) {
                ((ConfigurationBase)settings).Save(path);
            }
            return settings;
        }
        catch (Exception ex) {
            // Errors from Parse or Save are logged and swallowed rather than rethrown.
            ConfigurationBase.LogError(Logger.Decode("", 11) + path + Logger.Decode("", 11) + ex.Message);
        }

        // Non-null only when Parse succeeded but Save failed; otherwise an empty instance is
        // returned.
        if (settings != null) return settings;
        return Create();
    }

    private static XmlSettings Parse(string xml)
    {
        XmlSettings settings = new XmlSettings() { Level = Severity.First };
        ((ConfigurationBase)settings).LoadXml(xml);
        // The changed flag from LoadNodes is discarded here; Load checks IsDirty instead.
        settings.LoadNodes();
        return settings;
    }

    private XmlSettings()
    {
        base.SetDocument(null);
        Owner = null;
        this.SetDirty(false);
    }

    public bool LoadNodes()
    {
        XmlNode root;
        int index;
        FieldDescriptor[] list;
        int position;
        FieldDescriptor descriptor;
        int count;
        XmlNode node;
        bool changed = false;

        try {
            ConfigurationBase.LogInfo(Logger.Decode("", 9));
            if (base.GetDocument() == null) throw new Exception(Logger.Decode("a+jPvXYndaMUXMOBoFaCvDrOQFJZ21Ym1uoBzcMl1a7oxQOC4DkPpqgbAKK0WYVaeSUg2xJ5BX", 9));
            root = base.GetDocument().DocumentElement;
            if (root == null) throw new Exception(Logger.Decode("I+LLtRNZt6aoEMK3qyGHPKYehsIhI6NtSf4rO7", 9));
            // Cleared first, so a pass that throws early leaves no array from an earlier pass.
            nodes = null;

            if (descriptors != null && descriptors.Length != 0) {
                nodes = new XmlNode[descriptors.Length];
                index = 0;
                list = descriptors;
                position = 0;

                while (position < list.Length) {
                    descriptor = list[position];
                    count = 0;
                    node = XmlHelper.FindNode(root, descriptor.Name);
                    if (node != null) count = XmlHelper.CountItems(node);
                    nodes[index] = node;

                    // Repair runs only for enabled descriptors; for example Position 3 with 2
                    // items found calls Container, while a disabled descriptor keeps whatever was
                    // found, even null.
                    if ((node == null || count < descriptor.Position) && descriptor.Enabled) {
                        if (descriptor.Container == null) {
                            // The exception is caught below and ends the loop, so later
                            // descriptors keep their earlier Node values.
                            throw new Exception(Logger.Decode("aCzttCY3nNzmsAj+SMbBqxOqkyQTKyhUExV9mvQQKOnQDC0zhDkaFEO/usb8NzJR8uxiEhTUV", 9) + descriptor.Name + Logger.Decode("xIYWVWHeF3BRKNFXq6EjlPSS7OgjKkCh1Et7s", 9));
                        }
                        if (descriptor.Container.Invoke(root, descriptor.Name)) changed = true;
                        // Looked up again because the callback may have added or replaced the
                        // element.
                        nodes[index] = XmlHelper.FindNode(root, descriptor.Name);
                    }

                    descriptor.Node = nodes[index];
                    index++;
                    position++;
                }
            }

            ConfigurationBase.LogInfo(Logger.Decode("aIm4ROzaRL55+td5yGsYGrdRaoc8AXfQOkJTlWRK7umvAgRfpo8qnwIzZQ1sybv91nPyLhpv5G", 9));
        }
        catch (Exception ex) {
            // Failures are logged, and the changes made before the failure are still reported.
            ConfigurationBase.LogError(Logger.Decode("a4QJE9Z6ayN2rykrSUPZChaWpGPYvkaxLC5ZZeM0k2rJsHFZlD6kXdrTKe4hXpEKBpeBvEf7j", 9));
            ConfigurationBase.LogError(Logger.Decode("GLPyX3S6OkxzYmpN/vYiUk9HadP55QnjvogRISAWpn3CkykbiGvlErOhKVdL51kRJLamzSiTw", 9) + ex.Message);
        }
        return changed;
    }

    public void Refresh()
    {
        // The file is written only when the base reports unsaved changes.
        if (base.IsDirty()) {
            base.Save(ActivePath);
        }
    }

    static XmlSettings()
    {
        descriptors = null;
        defaultXml = Logger.Decode("m3xbtu8VTkxyYGXnTU2qIcxtENhn+sY2QDIrSFN3j8goj5E5xACu11kj8jGXPMcWr3clX4YqL8HytQTyRf11H2QBkE3KSkpBp5KWB/OulvgnnPL/KXabVm8icSGibcNVTnedSNU0kKZtUzQ2NDlYiME", 12);
        nodes = null;
        activePath = null;
        baseDirectory = null;
        subFolder = null;
        fileName = null;
    }

    [NonSerialized]
    internal string Note;
}
