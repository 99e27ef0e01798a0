using System;
using System.IO;
using System.Text;
using Xunit;

// An update description loaded into ContentChecker, compared with another version, validated and exported. Its
// section and header paths are hidden texts that read as the placeholder: every item list of a
// loaded description is empty here, its root and attribute names are set below.
public class ContentCheckerTests
{
    static ContentCheckerTests()
    {
        EncodedNames.Set(typeof(ConfigItem), "TypeAttribute", "update");
        EncodedNames.Set(typeof(ConfigItem), "NameField", "name");
        EncodedNames.Set(typeof(ConfigItem), "ValueField", "value");
    }

    static ContentChecker Load(string name, string value)
    {
        return ContentChecker.FromXml("<update name='" + name + "' value='" + value + "'/>");
    }

    [Fact]
    public void DescriptionLoadedFromAFileWithItsHeader()
    {
        string path = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(path, "<update name='Client' value='2.1.0.57'/>");
        try
        {
            ContentChecker checker = ContentChecker.FromText(path);

            Assert.Equal("Client", checker.Name());
            Assert.Equal("2.1.0.57", checker.Value());
            Assert.Empty(checker.Filter());
            Assert.Equal(0, checker.ItemCount());
            Assert.True(checker.HasItems());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void DescriptionThatCannotBeLoaded()
    {
        Assert.Throws<Exception>(() => ContentChecker.FromXml(""));
        Assert.Throws<Exception>(() => ContentChecker.FromXml("<package name='Client'/>"));
        Assert.Throws<Exception>(() => ContentChecker.FromText(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "update.xml")));
        // the path template is a hidden text: nothing is loaded from a path
        Assert.Null(ContentChecker.FromPath("update.xml"));
    }

    [Fact]
    public void TwoVersionsCompared()
    {
        ContentChecker current = Load("Client", "2.1.0.57");

        Assert.True(current.Diff(Load("Client", "2.1.0.56"), BuildContext.Full).HasUpdates());
        Assert.False(current.Diff(Load("Client", "2.1.0.57"), BuildContext.Full).HasUpdates());
        // the header counts in a full comparison only
        Assert.False(current.Diff(Load("Client", "2.1.0.56"), BuildContext.Default).HasUpdates());

        ItemCollector first = current.Diff(null, BuildContext.Full);
        Assert.Equal(1, first.Level);
        Assert.True(first.HasUpdates());
    }

    [Fact]
    public void ValidationReportsAMissingName()
    {
        StringBuilder report = new StringBuilder();
        Assert.True(Load("Client", "1.0").WriteXmlNodes(report, "  "));
        Assert.Equal("", report.ToString());

        Assert.False(Load("", "1.0").WriteXmlNodes(report, "  "));
        Assert.NotEqual("", report.ToString());

        Assert.False(new ContentChecker().WriteXmlNodes(null, null));
    }

    [Fact]
    public void ExportedToTheGivenFolderOrTheEarlierOne()
    {
        string folder = Path.GetTempPath();
        ContentChecker given = Load("Client", "1.0");
        Assert.True(given.TrySetPath(folder));
        Assert.True(given.ResolveState(false, false, null));
        Assert.Equal(folder, given.aa());

        ContentChecker next = Load("Client", "1.1");
        Assert.True(next.ExportDocument(false, false, given, null));
        Assert.Equal(folder, next.aa());

        // no folder known and no prompt allowed: nothing is exported
        ContentChecker unknown = Load("Client", "1.2");
        Assert.False(unknown.ExportDocument(false, false, null, null));
        Assert.Equal("", unknown.aa());
        Assert.False(unknown.HasContent());
    }

    // The local copies (ConfigFile): a description not kept yet is made from its name by FromPath's template (set
    // here) and kept in the shared documents folder (PUBLIC points at a temporary folder); the next load reads it.
    [Fact]
    public void DescriptionMadeOnceIsKeptAndLoadedFromItsLocalCopy()
    {
        string shared = Path.Combine(Path.GetTempPath(), "public-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PUBLIC", shared);
        Directory.CreateDirectory(Path.Combine(shared, "Documents"));
        string name = "client-" + Guid.NewGuid().ToString("N");
        EncodedNames.Set(typeof(ContentChecker), "prefix", "{name}");
        EncodedNames.Set(typeof(ContentChecker), "replaceTo", "<update name='{name}' value='1.0'/>");
        try
        {
            Assert.Null(ConfigFile.LoadDocument(name, false, false));
            Assert.NotNull(ConfigFile.LoadDocument(name, true, false));
            Assert.True(File.Exists(ConfigFile.ResolvePath(name)));
            Assert.Equal(name, ConfigFile.LoadDocument(name, false, false).Name());
            Assert.Throws<Exception>(() => ConfigFile.ResolvePath("a/b"));
        }
        finally
        {
            EncodedNames.Set(typeof(ContentChecker), "prefix", "");
            EncodedNames.Set(typeof(ContentChecker), "replaceTo", "");
            Directory.Delete(shared, true);
        }
    }

    // The directory import's save step (DirectoryImporter.Save): a description not in the grid's records yet becomes a
    // record with its name and version, and the records are kept (CacheManager) for the next run.
    [Fact]
    public void ImportedDescriptionBecomesAKeptRecord()
    {
        Environment.SetEnvironmentVariable("PUBLIC", Path.Combine(Path.GetTempPath(), "public-" + Guid.NewGuid().ToString("N")));
        string name = "Client" + Guid.NewGuid().ToString("N");
        // the records start empty: those kept by another test or run may hold the same version
        CacheManager.a(RecordStore.Create());
        new DirectoryImporter().Save(Load(name, "2.1.0.57"));
        RecordView record = CacheManager.b().FindRow(name);
        Assert.Equal("2.1.0.57", record.Path);
        Assert.False(record.Enabled);
        Assert.Contains(name, File.ReadAllText(Path.Combine(ConfigFile.GetText(), "RecordCache.xml")));
    }
}
