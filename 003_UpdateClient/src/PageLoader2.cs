// the update service's reply for one named update description, asked for under the signed-in user
public static partial class PageLoader2
{
	public static string LoadItemWithTag(string userName, string password, string name)
	{
		ChannelOptions options = ChannelOptions.CreateDefaultOptions();
		CertifiedChannelClient client = new CertifiedChannelClient(ChunkKind.Automatic, options, options.GetPrimaryServiceAddress());
		try
		{
			ErrorCode2 status = client.GetDefaultStatus();
			if (status != ErrorCode2.Success)
			{
				throw new System.Exception(ConfigStrings.FormatErrorCode(status));
			}
			XmlSettings request = XmlSettings.CreateDefault();
			request.Save();
			request.SetNameValue(name);
			request.WriteEntry("user", userName);
			request.WriteEntry("password", password);
			return client.LogMessage(request.ToXmlString());
		}
		finally
		{
			client.TryCloseChannel();
		}
	}

	// the connection test's page: the named description (by default the service's), only for a server-signed-in user
	public static string LoadPage(ref string pageName)
	{
		if (AuthManager.GetLoginState() != UtilityCommon.eLoginState.ServerLogin)
			return null;
		return LoadItemWithTag(AppConfig.f(), AppConfig.e(), pageName);
	}
}
