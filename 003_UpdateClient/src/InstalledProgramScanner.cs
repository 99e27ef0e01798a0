/*
 * Reads a branch of the 64-bit local-machine registry, storing a formatted text line for each
 * value and a Version for each value that parses as one. A single static instance holds both
 * lists. StartScan creates it when missing and then scans. HasVersionAtLeast scans on first use
 * and checks the parsed versions against a minimum. ReportEntries prints the stored lines.
 */
using System;
using System.Collections;
using Microsoft.Win32;

public class InstalledProgramScanner : ComponentBase, CacheBase
{
	private static InstalledProgramScanner instance;

	public static bool IsScanEnabled;

	private static readonly string registryPath;

	private ArrayList entries;

	private ArrayList versions;

	[NonSerialized]
	internal string CachedValue;

	public static InstalledProgramScanner GetInstance()
	{
		return InstalledProgramScanner.instance;
	}

	private static void SetInstance(InstalledProgramScanner value)
	{
		InstalledProgramScanner.instance = value;
	}

	public InstalledProgramScanner()
	{
		// Registers the new object as the shared instance, so any later construction replaces the
		// earlier one.
		InstalledProgramScanner.SetInstance(this);
		this.entries = new ArrayList();
		this.versions = new ArrayList();
	}

	public override void ScanRegistry()
	{
		if (InstalledProgramScanner.IsScanEnabled)
		{
			ComponentBase.WriteInfoLine(new object[]
			{
				Localizer.b("", 8)
			});
		}
		// Only the version list is replaced per scan; entries keeps lines from earlier scans.
		this.versions = new ArrayList();
		try
		{
			// On a 32-bit OS the scan ends with no versions, so HasVersionAtLeast then returns
			// false for any non-null minimum.
			if (!Environment.Is64BitOperatingSystem)
			{
				return;
			}
			RegistryKey baseKey = null;
			RegistryKey productsKey = null;
			try
			{
				// Any exception ends the walk silently; versions and lines gathered before it are
				// kept.
				try
				{
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
					if (baseKey == null)
					{
						return;
					}
					productsKey = baseKey.OpenSubKey(InstalledProgramScanner.registryPath, false);
					if (productsKey == null || productsKey.SubKeyCount <= 0)
					{
						return;
					}
					string[] subKeyNames = productsKey.GetSubKeyNames();
					for (int i = 0; i < subKeyNames.Length; i++)
					{
						string subKeyName = subKeyNames[i];
						using (RegistryKey entryKey = productsKey.OpenSubKey(subKeyName))
						{
							if (entryKey.SubKeyCount <= 0)
							{
								continue;
							}
							RegistryKey valuesKey = entryKey.OpenSubKey(Localizer.b("", 8));
							if (valuesKey == null)
							{
								continue;
							}
							string[] valueNames = valuesKey.GetValueNames();
							for (int j = 0; j < valueNames.Length; j++)
							{
								string valueName = valueNames[j];
								string valueData = valuesKey.GetValue(valueName) as string;
								string marker;
								// The name match ignores case, and only a matching value gets the
								// marker prefix in its line.
								if (string.Compare(valueName, Localizer.b("", 8), true) == 0)
								{
									marker = ComponentBase.aae;
								}
								else
								{
									marker = "";
								}
								string entry = string.Format(Localizer.b("", 8), marker, valueName, valueData);
								this.entries.Add(entry);
								// Empty or non-string data still yields a text line but no
								// version.
								if (string.IsNullOrEmpty(valueData))
								{
									continue;
								}
								// Trimming lets " 4.2.1 " parse as 4.2.1; a single number such as
								// "4" fails Version.TryParse and is skipped.
								valueData = valueData.Trim();
								Version version = null;
								if (Version.TryParse(valueData, out version))
								{
									this.versions.Add(version);
								}
							}
						}
					}
				}
				catch
				{
				}
			}
			finally
			{
				if (productsKey != null)
				{
					productsKey.Close();
				}
			}
		}
		catch
		{
		}
	}

	public override void Refresh()
	{
	}

	protected override void OnStart()
	{
	}

	public override void ReportEntries()
	{
		try
		{
			ComponentBase.WriteBlankLine();
			ComponentBase.WriteInfoLine(new object[]
			{
				Localizer.b("", 5),
				true
			});
			// The fallback line depends on the version count, so stored lines are not printed when
			// no value parsed as a version.
			if (this.versions == null || this.versions.Count == 0)
			{
				ComponentBase.WriteInfoLine(new object[]
				{
					ComponentBase.aae + Localizer.b("", 5)
				});
				return;
			}
			foreach (string text in this.entries)
			{
				ComponentBase.WriteInfoLine(new object[]
				{
					ComponentBase.aae + text
				});
			}
		}
		catch
		{
		}
	}

	public static void StartScan(bool force)
	{
		if (InstalledProgramScanner.GetInstance() == null)
		{
			new InstalledProgramScanner();
			force = true;
		}
		// A fresh instance always scans; an existing one rescans only when force is true.
		if (force)
		{
			InstalledProgramScanner.GetInstance().ScanRegistry();
		}
	}

	public static bool HasVersionAtLeast(Version minimum)
	{
		// A null minimum counts as satisfied without scanning.
		if (minimum == null)
		{
			return true;
		}
		InstalledProgramScanner.StartScan(false);
		if (InstalledProgramScanner.GetInstance() == null || InstalledProgramScanner.GetInstance().versions == null)
		{
			return false;
		}
		foreach (Version version in InstalledProgramScanner.GetInstance().versions)
		{
			// With versions 1.5 and 2.0, minimum 2.0 returns true (CompareTo gives 0); minimum 2.1
			// returns false.
			if (version != null && version.CompareTo(minimum) >= 0)
			{
				return true;
			}
		}
		return false;
	}

	static InstalledProgramScanner()
	{
		InstalledProgramScanner.IsScanEnabled = true;
		InstalledProgramScanner.registryPath = Localizer.b("", 12);
	}
}
