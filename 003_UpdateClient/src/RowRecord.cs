using System;
using System.IO;

// The result grid's summary of one catalog record: what the catalog offers (the record) against what this machine has
// installed (the package's own document in ConfigFile's folder, which the install job writes and RemoveEntry deletes).
// The record carries no release date and no reminder period: e() and f() give none, so the grid's outdated reminder
// and its launch block do not fire.
public class RowRecord
{
	private readonly RecordView record;
	private readonly string installedPath;
	private readonly bool installed;
	private readonly Version installedVersion;

	public RowRecord(RecordView record)
	{
		this.record = record;
		try
		{
			installedPath = ConfigFile.ResolvePath(record.Name);
			installed = File.Exists(installedPath);
			if (installed)
			{
				ContentChecker document = ConfigFile.LoadDocument(record.Name, false, false);
				installedVersion = document == null ? null : document.ReadProductVersion();
			}
		}
		catch
		{
			installed = false;
		}
	}

	// installed, and the catalog's product version is newer
	public bool IsOutdated()
	{
		Version latest;
		return installedVersion != null && Version.TryParse(record.Target, out latest) && latest > installedVersion;
	}

	public bool IsPackageInstalled()
	{
		return installed;
	}

	// the installed version, as the grid shows it
	public string GetInstalledVersionText()
	{
		return ArchiveJob.VersionToString(installedVersion);
	}

	public DateTime e()
	{
		return DateTime.MinValue;
	}

	public int GetUpdateReminderWeeks()
	{
		return 0;
	}

	// the package's command line for the grid's helper
	public string GetHelperArguments()
	{
		return string.IsNullOrEmpty(record.Tag) ? null : record.Tag;
	}

	// offered by the catalog
	public bool IsOfferedByCatalog()
	{
		return record.Enabled;
	}

	// when it was installed
	public DateTime j()
	{
		return installed ? File.GetLastWriteTime(installedPath) : DateTime.MinValue;
	}

	public bool HasReleaseNotes()
	{
		return !string.IsNullOrEmpty(record.Notes);
	}
}
