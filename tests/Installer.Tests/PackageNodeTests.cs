using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;

// A package description (Data/package.xml) read through the node classes, two versions of it compared item by
// item, and the checks each item writes out.
[Collection("Log")]
public class PackageNodeTests
{
    private static XmlDocument LoadSample()
    {
        XmlDocument document = new XmlDocument();
        document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "package.xml"));
        return document;
    }

    private static int LineCount(StringBuilder output)
    {
        return output.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Length - 1;
    }

    private static XmlElement SettingOf(XmlDocument document)
    {
        return (XmlElement)document.SelectSingleNode("/Package/Settings/Setting");
    }

    [Fact]
    public void ItemsOfThePackageAreReadThroughTheNodeClasses()
    {
        XmlDocument document = LoadSample();
        ManifestItem item = new ManifestItem(document.SelectSingleNode("/Package/Items/Item"));

        Assert.Equal(new Version(2, 1, 0, 0), item.Release());
        Assert.Equal("Runtime files", item.Note());
        Assert.Equal("core", item.Key());
        Assert.Equal(DialogResult.No, item.Reply());
        Assert.Equal(3, item.Order());
        Assert.Null(item.Title());
        Assert.Null(item.Path());
        Assert.Equal(new ArrayList { 0, 1603, 1638, 5100 }, item.Node());
        Assert.Equal(new ArrayList { 1641, 3010 }, item.IsNodeMissing());
        Assert.True(((PatchNode)item).HasUpdate());
        Assert.False(((PatchNode)new ManifestItem(null)).HasUpdate());

        ConfigEntry[] entries = XmlNodeWrapper.ToBaseArray(XmlNodeWrapper.WrapNodes(document.SelectNodes("/Package/Entries/Entry")));
        Assert.Single(entries);
        Assert.False(((PatchNode)entries[0]).IsNodeMissing());
    }

    [Fact]
    public void TwoVersionsAreComparedItemByItem()
    {
        XmlDocument mine = LoadSample();
        XmlDocument theirs = LoadSample();
        ManifestItem item = new ManifestItem(mine.SelectSingleNode("/Package/Items/Item"));
        ManifestItem other = new ManifestItem(theirs.SelectSingleNode("/Package/Items/Item"));
        ManifestItem match = ManifestItem.FindMatch(new ManifestItem[] { other }, item);

        Assert.Same(other, match);
        Assert.Equal(UpdateStatus.Same, item.Compare(match));
        Assert.Equal(UpdateStatus.Same, other.State);
        Assert.False(((PatchNode)item).HasUpdate());

        mine.SelectSingleNode("/Package/Items/Item/V").InnerText = "2.2.0.0";
        Assert.Equal(UpdateStatus.Newer, item.Compare(match));
        Assert.Equal(UpdateStatus.Outdated, other.State);
        Assert.True(((PatchNode)item).HasUpdate());
        Assert.Equal(UpdateStatus.Added, item.Compare(null));

        // a child element read by its name alone (the item's path, S) is compared too
        mine.SelectSingleNode("/Package/Items/Item/V").InnerText = "2.1.0.0";
        mine.SelectSingleNode("/Package/Items/Item").AppendChild(mine.CreateElement("S")).InnerText = "bin";
        Assert.Equal("bin", item.Path());
        Assert.Equal(UpdateStatus.Newer, item.Compare(match));

        XmlSettingNode setting = new XmlSettingNode(SettingOf(mine));
        XmlSettingNode theirSetting = new XmlSettingNode(SettingOf(theirs));
        Assert.Same(theirSetting, XmlSettingNode.Find(new XmlSettingNode[] { theirSetting }, setting));
        Assert.Equal(UpdateStatus.Same, setting.Compare(theirSetting));
    }

    [Fact]
    public void OnlyItemsToApplyAreReported()
    {
        XmlDocument document = LoadSample();
        XmlNode node = document.SelectSingleNode("/Package/Items/Item");
        ManifestItem changed = new ManifestItem(node) { State = UpdateStatus.Newer };
        ManifestItem same = new ManifestItem(node) { State = UpdateStatus.Same };
        ManifestItem missing = new ManifestItem(null) { State = UpdateStatus.Added };
        List<LogEntry> entries = new List<LogEntry>();
        Logger.LogHandler handler = (sender, entry) => entries.Add(entry);
        Logger.AddLogHandler(handler);
        try
        {
            ManifestItem.ReportAll(new ArrayList { changed, same, missing }, false);
        }
        finally
        {
            Logger.RemoveLogHandler(handler);
        }

        Assert.Single(entries);
        Assert.Equal(LogLevel.Error, entries[0].EntryLevel());
        Assert.StartsWith(PatchNode.InfoPrefix, entries[0].EntryText());
    }

    [Fact]
    public void TryWriteListsWhatEachItemLacks()
    {
        XmlDocument document = LoadSample();
        XmlNode node = document.SelectSingleNode("/Package/Items/Item");
        StringBuilder output = new StringBuilder();
        ArrayList seen = new ArrayList();

        Assert.False(new ManifestItem(node).TryWriteItems(output, "  ", seen));
        Assert.Equal(4, LineCount(output));
        Assert.False(new ManifestItem(node).TryWriteItems(output, "  ", seen));
        Assert.Equal(9, LineCount(output));

        output = new StringBuilder();
        Assert.False(new XmlSettingNode(SettingOf(document)).TryWrite(output, null));
        Assert.Equal(5, LineCount(output));

        output = new StringBuilder();
        Assert.False(new SyncItem(null).TryWrite(output, ""));
        Assert.Equal(4, LineCount(output));
    }

    // The whole package through ConfigChecker: its items bound, its content checked, and two versions compared
    // (Diff), as a deployment compares a package with the installed one. The registry item's attribute names are
    // hidden texts: it has none, so only the header tells the two versions apart.
    [Fact]
    public void PackageIsReadThroughConfigCheckerAndTwoVersionsCompared()
    {
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "package.xml");
        ConfigChecker mine = ConfigChecker.Load(path);
        ConfigChecker theirs = ConfigChecker.Load(path);

        Assert.Single(mine.RegistryEntries());
        Assert.Single(mine.Environments());
        Assert.Single(mine.GetEntries());
        Assert.Empty(mine.Caches());
        Assert.Equal("Galvilia Tools 2.1.0.0", mine.GetSummary());

        ChangeSet same = mine.Diff(theirs, CompareMode.b);
        Assert.False(same.HasPending());
        Assert.Equal(0, same.Revision);
        Assert.False(((PatchNode)mine.RegistryEntries()[0]).HasUpdate());

        ((XmlElement)theirs.Node()).SetAttribute("Version", "2.2.0.0");
        Assert.True(mine.Diff(theirs, CompareMode.b).Revision < 0);
        Assert.Equal(1, mine.Diff(null, CompareMode.b).Revision);
    }

    // The header rules of a package (the items' own checks fail here: their attribute names are encoded).
    [Fact]
    public void PackageHeaderIsChecked()
    {
        ConfigChecker package = ConfigChecker.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "package.xml"));
        StringBuilder output = new StringBuilder();
        Assert.False(package.RenderContent(output, ""));
        int itemLines = LineCount(output);

        ((XmlElement)package.Node()).SetAttribute("Date", "2999-01-01");
        ((XmlElement)package.Node()).SetAttribute("Settings", "flag=yes;interval=5");
        package.Node().RemoveChild(package.Node().SelectSingleNode("Options"));
        output = new StringBuilder();
        Assert.False(package.RenderContent(output, ""));
        Assert.Equal(itemLines + 4, LineCount(output));

        ((XmlElement)package.Node()).SetAttribute("Installed", "true");
        output = new StringBuilder();
        Assert.True(package.RenderContent(output, ""));
        Assert.Equal(0, LineCount(output));
    }
}
