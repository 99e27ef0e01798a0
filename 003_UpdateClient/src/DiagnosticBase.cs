using System.IO;

// a located file of a diagnosis: TryInitialize splits the configured path (axl) into folder (h) and name (i),
// sets the search folder (j), the alternative name (k) and the label (m); b() then checks that the file is there
public abstract class DiagnosticBase
{
	public string axl;

	public string axm;

	public string configuredLabel;

	protected string configuredFolder;

	protected string searchFileName;

	protected string searchFolder;

	protected string alternativeFileName;

	protected string diagnosticLabel;

	protected bool isInitialized;

	public virtual bool TryInitialize()
	{
		return this.LocateFile();
	}

	public static void LogErrorMessage(string message)
	{
		Logger.Write(new LogEntry(LogLevel2.h, message));
	}

	public string GetDiagnosticLabel()
	{
		return this.diagnosticLabel ?? this.configuredLabel ?? this.GetType().Name;
	}

	protected bool LocateFile()
	{
		if (string.IsNullOrEmpty(this.searchFolder) || string.IsNullOrEmpty(this.searchFileName))
		{
			return false;
		}
		if (File.Exists(Path.Combine(this.searchFolder, this.searchFileName)))
		{
			return true;
		}
		if (!string.IsNullOrEmpty(this.alternativeFileName) && File.Exists(Path.Combine(this.searchFolder, this.alternativeFileName)))
		{
			this.searchFileName = this.alternativeFileName;
			return true;
		}
		DiagnosticBase.LogErrorMessage(this.GetDiagnosticLabel() + ": " + Path.Combine(this.searchFolder, this.searchFileName));
		return false;
	}
}
