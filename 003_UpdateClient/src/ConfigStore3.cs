using System;
using System.IO;
using System.Xml;

// Derive from Config base class.
public class ConfigStore3 : ConfigurationBase
{
    static FieldDescriptor[] xmlProps = null;
    static string defaultXml = "<configuration />";
    static XmlNode[] xmlNodes = null;
    static string configPath = null;
    static string configDir = null;
    static string configSubDir = null;
    static string configFile = null;

    [NonSerialized]
    internal string Description;

    // Set the base directory, the sub directory and the file name of the configuration file,
    // the default XML content and the nodes to load
    public static void Configure(
        string baseDir,
        string subDir,
        string fileName,
        string defaultText,
        FieldDescriptor[] props
    )
    {
        xmlProps = props;
        configDir = baseDir;
        configSubDir = subDir;
        configFile = fileName;
        defaultXml = defaultText;
    }

    public XmlNode FindNode(string xpath)
    {
        if (string.IsNullOrEmpty(xpath))
            return (null);

        if (xmlProps != null)
        {
            foreach (FieldDescriptor prop in xmlProps)
            {
                if (prop == null)
                    continue;
                if (string.Compare(prop.Name, xpath, true) == 0)
                    // return the XmlNode that was matched
                    return (prop.Node);
            }
        }
        return (null);
    }

    // This property returns the directory holding the config file
    public static string BasePath
    {
        get
        {
            if (!string.IsNullOrEmpty(configDir) && !string.IsNullOrEmpty(configSubDir))
                return (Path.Combine(configDir, configSubDir));
            if (string.IsNullOrEmpty(configDir))
                return (configSubDir);
            return (configDir);
        }
    }

    // This property returns the config file name
    public static string FileName
    {
        get
        {
            return (configFile);
        }
    }

    // This property is used to get or set the current config file path
    public static string FullPath
    {
        get
        {
            if (string.IsNullOrEmpty(configPath))
                configPath = Path.Combine(BasePath, configFile);
            return (configPath);
        }
        set
        {
            configPath = value;
        }
    }

    // This static method creates an empty instance
    public static ConfigStore3 Create()
    {
        return (new ConfigStore3());
    }

    // This static method gets an instance of the class loaded from the given file,
    // falling back to the default XML when the file is missing or not valid
    public static ConfigStore3 Load(string path)
    {
        LogInfo("Loading configuration file " + path);

        if (string.IsNullOrEmpty(path) == true)
            throw new Exception("Defaults XML not in proper format");

        string xmlText = null;
        bool usedDefaults = false;

        if (File.Exists(path) == true)
            xmlText = File.ReadAllText(path);

        if (string.IsNullOrEmpty(xmlText) || xmlText.Length < 20)
        {
            xmlText = defaultXml;
            usedDefaults = true;
        }

        try
        {
            new XmlDocument().LoadXml(xmlText);
        }
        catch
        {
            xmlText = defaultXml;
            usedDefaults = true;
        }

        ConfigStore3 config = null;
        try
        {
            config = FromXml(xmlText);
            FullPath = path;

            // Write the file back when defaults were used or nodes were added.
            if (usedDefaults == true || config.IsDirty() == true)
                config.Save(path);

            return (config);
        }
        catch (Exception ex)
        {
            LogError("Cannot read or parse the configuration file " + path + " - Error: " + ex.Message);
        }

        if (config == null)
            config = Create();
        return (config);
    }

    private static ConfigStore3 FromXml(string xmlText)
    {
        ConfigStore3 config = new ConfigStore3() { Level = Severity.First };
        config.LoadXml(xmlText);
        config.Populate();
        return (config);
    }

    private ConfigStore3()
    {
        base.SetDocument((XmlDocument)null);
        Owner = null;
        SetDirty(false);
    }

    // Load the xmlnodes from XmlDocument, creating required nodes that are missing
    public bool Populate()
    {
        bool changed = false;
        try
        {
            LogInfo("Loading XML config nodes");

            // Verify xDoc was initialized.
            if (GetDocument() == null)
                throw new Exception("The configuration document was not loaded");

            XmlNode root = GetDocument().DocumentElement;
            if (root == null)
                throw new Exception("The configuration document has no root element");

            xmlNodes = null;
            if (xmlProps != null && xmlProps.Length != 0)
            {
                // Initialize the Node array.
                xmlNodes = new XmlNode[xmlProps.Length];
                int i = 0;
                foreach (FieldDescriptor prop in xmlProps)
                {
                    int childCount = 0;

                    // Load the appropriate xpath node based upon the configured path.
                    XmlNode found = XmlHelper.FindElement(root, prop.Name);
                    if (found != null)
                        childCount = XmlHelper.CountChildElements(found);
                    xmlNodes[i] = found;

                    if ((found == null || childCount < prop.Position) && prop.Enabled == true)
                    {
                        if (prop.Container == null)
                            throw new Exception("No handler was set to create the required node " + prop.Name + ".");

                        if (prop.Container.Invoke(root, prop.Name) == true)
                            changed = true;
                        xmlNodes[i] = XmlHelper.FindElement(root, prop.Name);
                    }

                    prop.Node = xmlNodes[i];
                    i++;
                }
            }

            LogInfo("Loaded XML config nodes");
        }
        catch (Exception ex)
        {
            LogError("Failed to load XML config nodes");
            LogError("Error: " + ex.Message);
        }
        return (changed);
    }

    // Save the configuration file when it was changed
    public void Refresh()
    {
        if (base.IsDirty() == true)
            base.Save(FullPath);
    }
}
