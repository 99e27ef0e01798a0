using System;
using System.IO;
using System.Xml;
using Xunit;

// The settings file (XmlSettings on ConfigurationBase): created from the defaults, missing sections added by
// their descriptors, saved, read back; saved again only when changed.
[Collection("Log")]
public class SettingsFileTests
{
    private int created;

    private string Prepare()
    {
        string folder = Path.Combine(Path.GetTempPath(), "installer-tests-settings-" + Guid.NewGuid().ToString("N"));
        FieldDescriptor paths = new FieldDescriptor("Paths", 0, true, (root, name) =>
        {
            created++;
            root.AppendChild(root.OwnerDocument.CreateElement(name));
            return true;
        });
        XmlSettings.Initialize(folder, "cfg", "settings.xml", "<Settings><Version>1</Version></Settings>", new FieldDescriptor[] { paths });
        return Path.Combine(folder, "cfg", "settings.xml");
    }

    [Fact]
    public void SettingsAreWrittenFromTheDefaultsAndReadBack()
    {
        string path = Prepare();

        XmlSettings first = XmlSettings.Load(path);
        Assert.True(File.Exists(path));
        Assert.Same(first.GetDocument().SelectSingleNode("/Settings/Paths"), first.FindNode("Paths"));

        XmlSettings again = XmlSettings.Load(path);
        Assert.Equal(1, created);
        Assert.False(again.IsDirty());
        Assert.NotNull(again.GetDocument().SelectSingleNode("/Settings/Paths"));
        Assert.Equal("1", again.GetDocument().SelectSingleNode("/Settings/Version").InnerText);

        again.GetDocument().DocumentElement.AppendChild(again.GetDocument().CreateElement("Proxy"));
        Assert.True(again.IsDirty());
        again.Refresh();
        Assert.False(again.IsDirty());
        Assert.NotNull(XmlSettings.Load(path).GetDocument().SelectSingleNode("/Settings/Proxy"));
    }

    [Fact]
    public void ABrokenSettingsFileIsReplacedByTheDefaults()
    {
        string path = Prepare();
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "<Settings><Version>2</Version>");

        XmlSettings.Load(path);

        XmlDocument saved = new XmlDocument();
        saved.Load(path);
        Assert.Equal("1", saved.SelectSingleNode("/Settings/Version").InnerText);
        Assert.NotNull(saved.SelectSingleNode("/Settings/Paths"));
    }
}
