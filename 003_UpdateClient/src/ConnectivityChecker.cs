using System.Net.NetworkInformation;

// The connection checks of the report window: the network adapters with their state and addresses, and whether
// the computer has a network at all.
public class ConnectivityChecker : ReportBase
{
	public void RunNetworkDiagnostics()
	{
		ReportBase.WriteBlankLine();
		foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
		{
			ReportBase.WriteInfo(ReportBase.ItemIndent + adapter.Name + ": " + adapter.OperationalStatus);
			foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
				ReportBase.WriteInfo(ReportBase.DetailIndent + address.Address);
		}
		ReportBase.WriteBlankLine();
	}

	public void ValidateRequirements()
	{
		ReportBase.WriteBlankLine();
		if (NetworkInterface.GetIsNetworkAvailable())
			ReportBase.WriteInfo(ReportBase.ItemIndent + "network available");
		else
			ReportBase.WriteError(null, "no network available");
		ReportBase.WriteBlankLine();
	}
}
