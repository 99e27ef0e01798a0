extern alias Installer;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using Xunit;

[Collection("Log")]
public class ConfigNodeTests
{
    static ConfigNodeTests()
    {
        TestRegistry.Use();
    }

    static XmlNode Node(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    [Fact]
    public void XmlValuesWrittenAndReadBack()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<update/>");
        XmlNode file = XmlHelper.AppendElement(doc.DocumentElement, "file");
        XmlHelper.SetAttribute(file, "size", "1024", true);
        XmlHelper.SetAttribute(file, "required", "true", true);
        XmlHelper.SetAttribute(file, "version", "2.1.0.57", true);
        Assert.True(XmlHelper.TrySetAttribute(file, "path", " bin\\client.exe "));

        XmlNode read = Node(doc.OuterXml).FirstChild;

        Assert.Equal(1024, XmlHelper.ReadInt(read, "size", -1));
        Assert.True(XmlHelper.ReadBool(read, "required", false));
        Assert.Equal(new Version(2, 1, 0, 57), XmlHelper.ReadVersion(read, "version", null));
        Assert.Equal("bin\\client.exe", XmlHelper.ReadAttributeOr(read, "path", null));
        Assert.Equal("none", XmlHelper.ReadAttributeOr(read, "missing", "none"));
    }

    [Fact]
    public void UnreadableXmlValuesGiveTheDefault()
    {
        XmlNode node = Node("<file size='-5' required='yes' version='two' count='x'/>");

        Assert.Equal(7, XmlHelper.ReadInt(node, "size", 7));
        Assert.False(XmlHelper.ReadBool(node, "required", false));
        Assert.Null(XmlHelper.ReadVersion(node, "version", null));
        Assert.Equal(3, XmlHelper.ReadInt(node, "count", 3));
        Assert.Null(XmlHelper.AppendElement(null, "file"));
    }

    [Fact]
    public void EntryComparedWithTheOtherConfiguration()
    {
        EnvVarEntry entry = new EnvVarEntry(Node("<variable/>"));
        EnvVarEntry same = new EnvVarEntry(Node("<variable/>"));

        Assert.Equal(ItemKind.Folder, entry.Diff(null));
        Assert.True(entry.IsReady());
        Assert.Equal(ItemKind.Archive, entry.Diff(same));
        Assert.Equal(ItemKind.Archive, same.Kind);
        Assert.False(entry.IsReady());
        Assert.Same(same, EnvVarEntry.FindMatch(new[] { same, entry }, entry));
    }

    [Fact]
    public void InvalidEntryIsReported()
    {
        StringBuilder report = new StringBuilder();
        Assert.False(new EnvVarEntry(null).TryAppend(report, "  "));
        Assert.NotEqual("", report.ToString());

        ArrayList seen = new ArrayList();
        StringBuilder second = new StringBuilder();
        new EnvVarEntry(Node("<variable/>")).TryAppendList(new StringBuilder(), "", seen);
        Assert.Single(seen);
        Assert.False(new EnvVarEntry(Node("<variable/>")).TryAppendList(second, "", seen));
        Assert.Single(seen);
    }

    [Fact]
    public void WritingEntriesLogsEachChangedOne()
    {
        int logged = 0;
        DiagnosticLog.LogHandler handler = (sender, entry) => logged++;
        ConfigNode.Logged += handler;
        try
        {
            EnvVarEntry added = new EnvVarEntry(Node("<variable/>"));
            added.Diff(null);
            EnvVarEntry removed = new EnvVarEntry(Node("<variable/>"));
            removed.Kind = ItemKind.Image;
            EnvVarEntry.WriteAll(new ArrayList { added, removed, new EnvVarEntry(null) }, true);
            Assert.Equal(2, logged);
        }
        finally
        {
            ConfigNode.Logged -= handler;
        }
    }

    [Fact]
    public void ValidationItemFallsBackToTheDefaultExitCodes()
    {
        ValidationItem item = new ValidationItem(Node("<item/>"));
        Assert.Equal(new ArrayList { 0, 1603, 1638, 1707, 5100 }, item.Node());
        Assert.Equal(new ArrayList { 1641, 3010 }, item.IsEmpty());
        Assert.Equal(new ArrayList { 1, 2, 3 }, ConfigNode.ParseIds("1, 2;x 3"));
    }

    [Fact]
    public void MultiStringRegistryValueMergesIntoTheExistingOne()
    {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\UpdateClientTests"))
        {
            key.SetValue("Paths", new[] { "a", "b" }, RegistryValueKind.MultiString);
            RegistryValue value = RegistryValue.FromObject(new[] { "b", "c" });

            Assert.True(value.SaveTo(key, "Paths", CompareOptions.Default));
            Assert.Equal(new[] { "a", "b", "c" }, (string[])key.GetValue("Paths"));
            Assert.True(RegistryValue.AreEqual(RegistryValue.FromObject(key.GetValue("Paths")), value, CompareOptions.Default));
            Assert.False(RegistryValue.AreEqual(value, RegistryValue.FromObject(new[] { "a", "b", "c" }), CompareOptions.Exact));

            Assert.True(value.SaveTo(key, "Paths", CompareOptions.Exact));
            Assert.Equal(new[] { "b", "c" }, (string[])key.GetValue("Paths"));

            key.DeleteValue("Paths");
            Assert.True(value.SaveTo(key, "Paths", CompareOptions.Default));
            Assert.Equal(new[] { "b", "c" }, (string[])key.GetValue("Paths"));
        }
    }
}
