using System.Net.NetworkInformation;

// The connection checks of the report window: the network adapters with their state and addresses, and whether
// the computer has a network at all.
public class ConnectivityChecker : ReportBase
{
	public void RunNetworkDiagnostics()
	{
		ReportBase.a();
		foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
		{
			ReportBase.c(ReportBase.sa + adapter.Name + ": " + adapter.OperationalStatus);
			foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
				ReportBase.c(ReportBase.sb + address.Address);
		}
		ReportBase.a();
	}

	public void ValidateRequirements()
	{
		ReportBase.a();
		if (NetworkInterface.GetIsNetworkAvailable())
			ReportBase.c(ReportBase.sa + "network available");
		else
			ReportBase.a(null, "no network available");
		ReportBase.a();
	}
}
