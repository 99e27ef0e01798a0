extern alias Installer;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using ComponentPro.Net;
using Xunit;

// U8-U10: the settings file that holds the application, WCF and proxy settings (ConfigStore3 on the shared
// ConfigurationBase), the application settings compared before and after an edit, the proxy password kept
// protected, and the proxy value tables.
public class ConnectionSettingsTests
{
    private static string Prepare(string defaults)
    {
        string folder = Path.Combine(Path.GetTempPath(), "updateclient-tests-settings-" + Guid.NewGuid().ToString("N"));
        Installer::FieldDescriptor app = new Installer::FieldDescriptor("AppSettings", 16, false, null);
        ConfigStore3.Configure(folder, "cfg", "client.xml", defaults, new Installer::FieldDescriptor[] { app });
        ConfigStore3.FullPath = null;
        return Path.Combine(folder, "cfg", "client.xml");
    }

    [Fact]
    public void SettingsFileIsWrittenFromTheDefaultsSavedWhenChangedAndReadBackEqual()
    {
        string path = Prepare("<configuration><AppSettings/></configuration>");
        Assert.Equal(path, ConfigStore3.FullPath);

        ConfigStore3 first = ConfigStore3.Load(path);
        Assert.True(File.Exists(path));
        Assert.False(first.IsDirty());
        Assert.Null(first.FindNode(null));

        XmlDocument document = first.GetDocument();
        document.DocumentElement.FirstChild.AppendChild(document.CreateElement("UseProxy")).InnerText = "False";
        Assert.True(first.IsDirty());
        first.Refresh();
        Assert.False(first.IsDirty());

        ConfigStore3 again = ConfigStore3.Load(path);
        Assert.False(again.IsDirty());
        Assert.Equal(document.OuterXml, again.GetDocument().OuterXml);
    }

    [Fact]
    public void ABrokenSettingsFileIsReplacedByTheDefaults()
    {
        string path = Prepare("<configuration><AppSettings/></configuration>");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "<configuration><AppSettings>");

        ConfigStore3 store = ConfigStore3.Load(path);

        Assert.Equal("<configuration><AppSettings /></configuration>", store.GetDocument().OuterXml);
        XmlDocument saved = new XmlDocument();
        saved.Load(path);
        Assert.Equal(store.GetDocument().OuterXml, saved.OuterXml);
    }

    [Fact]
    public void AppSettingsComparedBeforeAndAfterAnEditNameEachChange()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<configuration><AppSettings/></configuration>");
        ConnectionSettings3 before = ConnectionSettings3.Load(document.DocumentElement.FirstChild);
        Assert.True(ConnectionSettings3.AreEqual(before, ConnectionSettings3.CreateDefault()));
        Assert.Null(ConnectionSettings3.Load(null, false));
        Installer::UtilityCommon.eViewMode view = Environment.Is64BitOperatingSystem ? Installer::UtilityCommon.eViewMode.x64 : Installer::UtilityCommon.eViewMode.x86;
        Assert.Equal(view, before.ViewMode);

        ConnectionSettings3 after = ConnectionSettings3.Load(null);
        after.UseProxy = false;
        after.ProtocolSequence = Installer::UtilityCommon.eProtocolSequence.FtpsOnly;

        Assert.False(ConnectionSettings3.AreEqual(before, after));
        Assert.False(ConnectionSettings3.AreEqual(before, null));
        Assert.Equal("! " + Environment.NewLine + "! " + Environment.NewLine, ConnectionSettings3.Describe(before, after, "! "));
        Assert.Equal("", ConnectionSettings3.Describe(before, null, "! "));
    }

    [Fact]
    public void ProxyPasswordIsStoredProtectedAndReadBack()
    {
        string stored = ProxyConfig.RemoveNode("s3cret");

        Assert.NotEqual("s3cret", stored);
        Assert.Equal("s3cret", ProxyConfig.ReadValue(stored));
        Assert.Equal("", ProxyConfig.RemoveNode(null));
        Assert.Equal("plain", ProxyConfig.ReadValue("plain"));
    }

    [Fact]
    public void ProxyTypesAreNamedByTheirTableAndTimeoutsKeptToItsSteps()
    {
        MethodInfo text = typeof(ProxySettings).GetMethod("FtpProxyTypeToText", BindingFlags.NonPublic | BindingFlags.Static);
        for (FtpProxyType type = FtpProxyType.Socks4; type <= FtpProxyType.Http10; type++)
        {
            Assert.Equal(text.Invoke(null, new object[] { type }), RecordLookup.FindName((int)type, ProxySettings.FtpProxyTypes, 0));
        }
        Assert.Equal(FtpProxyType.Http11, (FtpProxyType)RecordLookup.FindOrDefault(6, ProxySettings.FtpProxyTypes, 0));
        Assert.Equal(3, RecordLookup.FindOrDefault(7, new[] { new SourceLocation(7, 3, "STR_COMMON_NOPROXY") }, 0));
        Assert.Equal("STR_COMMON_NTLM", RecordLookup.FindName((int)ProxyHttpConnectAuthMethod.Ntlm, ProxySettings.HttpConnectAuthMethods, 0));

        Assert.Equal(new[] { 0, 10000, 30000, 60000, 120000, 300000 },
            new[] { 9999, 10000, 59999, 119999, 299999, 3600000 }.Select(ProxySettings.ClampValue));
        Assert.Equal(new[] { 0, 15, 30, 60 }, new[] { 14, 29, 59, 600 }.Select(ProxySettings.NormalizeTimeout));
        Assert.Equal(80, ProxySettings.ParsePort(" http "));
        Assert.Equal(3128, ProxySettings.ParsePort(" 3128 "));
    }
}
