extern alias Installer;
using System;
using System.Xml;
using Microsoft.Win32;
using Xunit;

// The install job's steps that run here (the job itself, ArchiveJob, waits for its subclasses' packages).
[Collection("Log")]
public class InstallJobTests
{
    static InstallJobTests()
    {
        TestRegistry.Use();
        EncodedNames.Set(typeof(RegistryItem), "csPathAttribute", "name");
        EncodedNames.Set(typeof(RegistryItem), "csSubKeyAttribute", "key");
        EncodedNames.Set(typeof(RegistryItem), "csDefaultValueAttribute", "value");
        EncodedNames.Set(typeof(RegistryItem), "csKindAttribute", "kind");
    }

    static Element Entry(string key, string value, string kind = null)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<registry name=\"InstallDir\" key=\"" + key + "\" value=\"" + value + "\"" + (kind == null ? "" : " kind=\"" + kind + "\"") + "/>");
        return new Element(doc.DocumentElement);
    }

    static object Read(RegistryItem item, string key)
    {
        using (RegistryKey opened = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, item.View).OpenSubKey(key))
        {
            return opened == null ? null : opened.GetValue("InstallDir");
        }
    }

    [Fact]
    public void RegistryValueWrittenThenFoundInPlaceAndRemoved()
    {
        string key = "Software\\Lordavia\\InstallJob" + Guid.NewGuid().ToString("N");
        Element entry = Entry(key, "C:\\Program Files\\Lordavia");
        Assert.Equal(ItemKind2.Primary, entry.KeyName());
        Assert.Equal(Mode.Write, entry.Node());

        Assert.True(entry.Apply(true));
        Assert.Equal("C:\\Program Files\\Lordavia", Read(entry, key));
        Assert.Equal(ItemKind2.None, entry.KeyName());
        Assert.Equal(Mode.None, entry.Node());
        Assert.True(entry.Apply(true));
        Assert.Equal("C:\\Program Files\\Lordavia", Read(entry, key));

        Assert.True(entry.Apply(false));
        Assert.Null(Read(entry, key));
    }

    [Fact]
    public void RegistryValueOfUnknownKindFailsAndIsReported()
    {
        string key = "Software\\Lordavia\\InstallJob" + Guid.NewGuid().ToString("N");
        Element entry = Entry(key, "x", "Link");
        string reported = null;
        ConfigNode.Logged = (sender, e) => reported = e.d();
        try
        {
            Assert.False(entry.Apply(true));
        }
        finally
        {
            ConfigNode.Logged = null;
        }
        Assert.False(string.IsNullOrEmpty(reported));
        Assert.Null(Read(entry, key));
    }
}
