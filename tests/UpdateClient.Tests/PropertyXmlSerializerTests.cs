extern alias Installer;
using System.ComponentModel;
using System.Xml;
using Xunit;

public class PropertyXmlSerializerTests
{
    public class Settings
    {
        [PropertyText("Host", "localhost")] public string Host { get; set; }
        [PropertyText("Port")] public int Port { get; set; }
        [PropertyText("Mode")] public Installer::UtilityCommon.eProtocolSequence Mode { get; set; }
        [PropertyText("Enabled"), PropertyType(typeof(BooleanConverter))] public bool Enabled { get; set; }
        public string NotSaved { get; set; }
    }

    static XmlElement Root()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<config/>");
        return doc.DocumentElement;
    }

    // Save writes the object's values under the named element; Load reads them back into an object
    [Fact]
    public void PropertyObjectWrittenAndReadBack()
    {
        XmlElement root = Root();
        Settings written = new Settings { Host = null, Port = 8443, Mode = Installer::UtilityCommon.eProtocolSequence.FtpsThenHttps, Enabled = true, NotSaved = "x" };
        PropertyXmlSerializer.Save(written, root, "wcf");
        PropertyXmlSerializer.Save(new Settings { Port = 1 }, root, "other");

        Settings read = new Settings();
        PropertyXmlSerializer.Load(read, root, "wcf");

        Assert.Equal("localhost", read.Host);
        Assert.Equal(8443, read.Port);
        Assert.Equal(Installer::UtilityCommon.eProtocolSequence.FtpsThenHttps, read.Mode);
        Assert.True(read.Enabled);
        Assert.Null(read.NotSaved);
        Assert.Equal(2, root.ChildNodes.Count);
    }

    [Fact]
    public void BadValueIsReportedAndTheOthersStillRead()
    {
        XmlElement root = Root();
        PropertyXmlSerializer.Save(new Settings { Host = "h", Port = 80 }, root, "wcf");
        ((XmlElement)root.SelectSingleNode("*/*[@name='Port']")).SetAttribute("value", "eighty");
        string logged = "";
        PropertyXmlSerializer.MessageLogger = m => logged += m;
        try
        {
            Settings read = new Settings();
            PropertyXmlSerializer.Load(read, root, "wcf");
            Assert.Equal("h", read.Host);
            Assert.Equal(0, read.Port);
            Assert.Contains("eighty", logged);
        }
        finally
        {
            PropertyXmlSerializer.MessageLogger = null;
        }
    }

    [Fact]
    public void MissingSectionLeavesTheObjectAsItIs()
    {
        Settings read = new Settings { Port = 5 };
        PropertyXmlSerializer.Load(read, Root(), "wcf");
        Assert.Equal(5, read.Port);
    }
}
