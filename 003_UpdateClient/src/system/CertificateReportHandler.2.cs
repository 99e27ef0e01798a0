using System.Collections;

public partial class CertificateReportHandler
{
	// the proxy settings under test and the rules built from them
	public static string ProxyAddress;

	public static int Port;

	public static string ProxyDomain;

	public static string Account;

	public static string Password;

	public static string configPath;

	public static string RemotePrefix = "  ";

	private static ArrayList entries = new ArrayList();

	private TraceLevelController handle;

	public int RuleCount()
	{
		return CertificateReportHandler.entries.Count;
	}

	private void Publish()
	{
		Logger.Write(new LogEntry(LogLevel2.a, ""));
	}

	private void Publish(string text)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text));
	}

	private void Publish(string text, bool emphasized)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text, emphasized));
	}
}
