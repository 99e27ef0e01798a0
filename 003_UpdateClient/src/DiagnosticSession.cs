// NetworkDiagnostics' run of the proxy rules: CertificateReportHandler's steps under NetworkDiagnostics' names,
// headed by aqd; no trace is kept
public class DiagnosticSession : CertificateReportHandler
{
	public static string aqd;

	public static OutputMode aqe;

	public bool HasProxyToTest()
	{
		return this.EditSettings();
	}

	public void WriteProxySettings()
	{
		this.WriteLog();
	}

	public void BuildProxyRules()
	{
		this.RebuildEntries();
	}

	public int ProxyRuleCount()
	{
		return this.RuleCount();
	}

	public void ConnectToRulePorts()
	{
		ReportBase.WriteEmphasizedInfo(aqd, true);
		this.RunTransfer(null);
	}

	public void RequestRuleAnswers()
	{
		this.Run(null);
	}

	public void WriteRuleResults()
	{
		this.WriteEntries();
	}

	public void WriteResultCounts()
	{
		this.WriteAll();
	}

	public void WriteRuleList()
	{
		this.DumpEntries();
	}

	public bool ManualProxySucceeded()
	{
		return this.IsOpen();
	}

	public bool IsTestRunning()
	{
		return this.IsRunning();
	}

	public int SucceededRuleCount()
	{
		return this.PendingCount();
	}
}
