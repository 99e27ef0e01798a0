using System.ComponentModel;
using System.Xml;
using UtilityCommon.PropertyGrid;
using Xunit;

// I12: the proxy settings as a property object, written to XML by the Serializer and read back.
public class ProxySettingsTests
{
    [Fact]
    public void SettingsRoundTripThroughTheSerializerWithTheirEnumNames()
    {
        ProxySettings settings = new ProxySettings();
        settings.ServerUrl1 = "net.tcp://127.0.0.1:8123/PingService";
        settings.HttpExpect100Continue = false;
        settings.HttpProxyType = ProxyType.Specified;
        settings.HttpProxyUrl = "http://127.0.0.1:3128/";
        settings.HttpProxyAuthentication = ProxyAuthType.NTLM;
        settings.HttpDefaultProxyCredentials = ProxyCredentialsMode.Network;
        settings.HttpProxyUsername = "user";
        settings.HttpProxyPassword = "secret";
        XmlDocument document = new XmlDocument();
        document.LoadXml("<settings/>");

        Serializer.WriteObject(settings, document.DocumentElement, "proxy");
        ProxySettings read = new ProxySettings();
        Serializer.ReadObject(read, document.DocumentElement, "proxy");

        Assert.True(ProxySettings.SettingsEqual(settings, read));
        Assert.Equal("", settings.BuildReport(read, "proxy"));
        XmlElement type = (XmlElement)document.SelectSingleNode("settings/paramlist[@name='proxy']/param[@name='HttpProxyType']");
        Assert.Equal("Specified", type.GetAttribute("value"));
        Assert.False(ProxySettings.SettingsEqual(settings, new ProxySettings()));
    }

    [Fact]
    public void AMissingListLeavesTheObjectAsItIs()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<settings/>");
        ProxySettings settings = new ProxySettings();
        settings.HttpProxyType = ProxyType.None;

        Serializer.ReadObject(settings, document.DocumentElement, "proxy");

        Assert.Equal(ProxyType.None, settings.HttpProxyType);
        Assert.Null(document.DocumentElement.FirstChild);
    }

    [Fact]
    public void PropertyGridShowsTheSettingsInOrderAndLocksWhatTheProxyTypeTurnsOff()
    {
        ProxySettings settings = new ProxySettings();
        TypeConverter converter = TypeDescriptor.GetConverter(settings);
        Assert.IsType<SettingConverter>(converter);

        PropertyDescriptorCollection properties = converter.GetProperties(settings);
        string[] authentication = new string[4];
        int index = 0;
        foreach (PropertyDescriptor property in properties)
        {
            if (property.Category == "4. Proxy User Authentication")
                authentication[index++] = property.Name;
        }
        Assert.Equal(new[] { "HttpProxyAuthentication", "HttpDefaultProxyCredentials", "HttpProxyUsername", "HttpProxyPassword" }, authentication);

        Assert.True(properties["HttpProxyUrl"].IsReadOnly);
        Assert.True(properties["HttpProxyAuthentication"].IsReadOnly);
        Assert.False(properties["HttpDefaultProxyCredentials"].IsReadOnly);
        settings.HttpProxyType = ProxyType.Specified;
        Assert.False(properties["HttpProxyUrl"].IsReadOnly);
        Assert.False(properties["HttpProxyAuthentication"].IsReadOnly);
        Assert.True(properties["HttpDefaultProxyCredentials"].IsReadOnly);

        properties["HttpProxyType"].SetValue(settings, properties["HttpProxyType"].Converter.ConvertFromString("none"));
        Assert.Equal(ProxyType.None, settings.HttpProxyType);
        Assert.False(properties["HttpProxyAuthentication"].IsReadOnly);
    }
}
