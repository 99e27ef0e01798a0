/*
 * Prepares a file search from the configured path in axl by splitting it into folder and file
 * name. It then copies axm and the configured label into working fields and delegates the search
 * to LocateFile. An empty path or a failed split logs an error and returns false.
 */
using System;
using System.IO;

public class FileLocator : DiagnosticBase
{
	/// <summary>
	/// Excluded from serialization.
	/// </summary>
	[NonSerialized]
	internal string Location;

	public FileLocator()
	{
	}

	public override bool TryInitialize()
	{
		// Returns before any field is changed.
		if (string.IsNullOrEmpty(this.axl))
		{
			DiagnosticBase.LogErrorMessage(Localizer.b("", 6) + this.GetDiagnosticLabel() + Localizer.b("", 6));
			return false;
		}
		try
		{
			this.configuredFolder = Path.GetDirectoryName(this.axl);
		}
		catch (Exception ex)
		{
			// Reset so that a failed split leaves no stale folder.
			this.configuredFolder = null;
			DiagnosticBase.LogErrorMessage(Localizer.b("", 6) + this.GetDiagnosticLabel() + Localizer.b("", 6) + ex.Message);
			return false;
		}
		try
		{
			this.searchFileName = Path.GetFileName(this.axl);
		}
		catch (Exception ex)
		{
			this.searchFileName = null;
			DiagnosticBase.LogErrorMessage(Localizer.b("", 6) + this.GetDiagnosticLabel() + Localizer.b("", 6) + ex.Message);
			return false;
		}
		this.searchFolder = this.configuredFolder;
		this.alternativeFileName = this.axm;
		this.diagnosticLabel = this.configuredLabel;
		// This is set only after both splits succeed; the overall result comes from LocateFile.
		this.isInitialized = true;
		return this.LocateFile();
	}
}
