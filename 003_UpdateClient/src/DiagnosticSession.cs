// NetworkDiagnostics' run of the proxy rules: CertificateReportHandler's steps under NetworkDiagnostics' names,
// headed by aqd; no trace is kept
public class DiagnosticSession : CertificateReportHandler
{
	public static string aqd;

	public static OutputMode aqe;

	public bool i()
	{
		return this.EditSettings();
	}

	public void f()
	{
		this.WriteLog();
	}

	public void h()
	{
		this.RebuildEntries();
	}

	public int v()
	{
		return this.RuleCount();
	}

	public void g()
	{
		ReportBase.a(aqd, true);
		this.RunTransfer(null);
	}

	public void d()
	{
		this.Run(null);
	}

	public void c()
	{
		this.WriteEntries();
	}

	public void b()
	{
		this.WriteAll();
	}

	public void e()
	{
		this.DumpEntries();
	}

	public bool m()
	{
		return this.IsOpen();
	}

	public bool l()
	{
		return this.IsRunning();
	}

	public int s()
	{
		return this.PendingCount();
	}
}
