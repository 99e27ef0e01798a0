using System;

// The licensing client's connection settings: the server address, the binding limits and timeouts, and the proxy
// choices of the proxy settings (their names, as ServiceClientBase compares them).
public class ClientContext
{
    public static ProxySettings Settings = new ProxySettings();

    private string address;

    public string ClientCredentialType { get; set; }
    public string MessageCredentialType { get; set; }
    public string ProxyCredentialType { get; set; }
    public string ProxyAuthentication { get; set; }
    public string ProxyMode { get; set; }
    public string ProxyAddress { get; set; }
    public string ProxyUserName { get; set; }
    public string ProxyPassword { get; set; }
    public bool UseMessageSecurity { get; set; }
    public int MaxMessageSize { get; set; }
    public TimeSpan OpenTimeout { get; set; }
    public TimeSpan CloseTimeout { get; set; }
    public TimeSpan SendTimeout { get; set; }
    public TimeSpan ReceiveTimeout { get; set; }
    public bool Expect100Continue { get; set; }

    public static ClientContext CreateDefault()
    {
        ProxySettings settings = Settings;
        ClientContext context = new ClientContext();
        context.address = settings.ServerUrl1;
        context.ClientCredentialType = "None";
        context.MessageCredentialType = "None";
        context.ProxyMode = new UtilityCommon.PropertyGrid.EnumNameConverter<ProxyType, ProxyTypeNames>().ConvertToString(settings.HttpProxyType);
        context.ProxyAuthentication = new UtilityCommon.PropertyGrid.EnumNameConverter<ProxyCredentialsMode, ProxyCredentialsNames>().ConvertToString(settings.HttpDefaultProxyCredentials);
        context.ProxyCredentialType = new UtilityCommon.PropertyGrid.EnumNameConverter<ProxyAuthType, ProxyAuthNames>().ConvertToString(settings.HttpProxyAuthentication);
        context.ProxyAddress = settings.HttpProxyUrl;
        context.ProxyUserName = settings.HttpProxyUsername;
        context.ProxyPassword = settings.HttpProxyPassword;
        context.Expect100Continue = settings.HttpExpect100Continue;
        context.MaxMessageSize = 65536;
        context.OpenTimeout = TimeSpan.FromMinutes(1);
        context.CloseTimeout = TimeSpan.FromMinutes(1);
        context.SendTimeout = TimeSpan.FromMinutes(1);
        context.ReceiveTimeout = TimeSpan.FromMinutes(10);
        return context;
    }

    public string GetAddress()
    {
        return address;
    }

    public void SetAddress(string value)
    {
        address = value;
    }

    // Whether the service certificate is checked (it is, with message security).
    public bool m()
    {
        return UseMessageSecurity;
    }
}
