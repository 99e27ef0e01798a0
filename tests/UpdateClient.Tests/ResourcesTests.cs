using System.Xml;
using UpdateClient.Properties;
using Xunit;

public class ResourcesTests
{
    [Fact]
    public void SettingsTemplatesAndImagesLoad()
    {
        foreach (string template in new[] { Resources.App_settings, Resources.Ftps_Proxy_settings, Resources.Https_Proxy_settings })
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(template);
            Assert.NotEmpty(document.DocumentElement.SelectNodes("Property"));
        }

        Assert.Equal(16, Resources.HvdcBitmap.Width);
        Assert.Equal(16, Resources.Refresh.Height);
        Assert.Equal(16, Resources.hvdcIcon.Width);
        Assert.Equal(16, Resources.belveliaIcon.Height);
    }
}
