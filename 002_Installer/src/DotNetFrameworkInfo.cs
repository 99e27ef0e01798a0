/*
 * Works out whether one chosen .NET Framework version is installed and reports it. The caller
 * picks the version with UpdateFramework. DetectFromRegistry then reads that version's keys under
 * HKEY_LOCAL_MACHINE and fills the private fields: version text, release number, service pack and
 * the enabled flag. Report writes a line through EventBus only when detection set the flag.
 * GetFullName and GetDisplayName turn the stored fields into text. Detection is the only step that
 * changes most of the state, so it must run after UpdateFramework and before Report.
 */
using System;
using Microsoft.Win32;

internal class DotNetFrameworkInfo : EventBus
{
	public DotNetVersion GetFramework()
	{
		return this.framework;
	}

	/// <summary>
	/// The setters are private, so outside code changes state only through the constructor,
	/// UpdateFramework and DetectFromRegistry.
	/// </summary>
	private void SetFramework(DotNetVersion value)
	{
		this.framework = value;
	}

	public string GetPrefix()
	{
		return this.prefix;
	}

	private void SetPrefix(string value)
	{
		this.prefix = value;
	}

	public int GetReleaseKey()
	{
		return this.releaseKey;
	}

	private void SetReleaseKey(int value)
	{
		this.releaseKey = value;
	}

	public string GetNote()
	{
		return this.note;
	}

	private void SetNote(string value)
	{
		this.note = value;
	}

	public bool GetIsEnabled()
	{
		return this.isEnabled;
	}

	private void SetIsEnabled(bool value)
	{
		this.isEnabled = value;
	}

	/// <summary>
	/// Static lookup that needs no instance. Only the listed enum values get their own text; every
	/// other value, including NET_3_0 and the Client/Full variants not listed, returns "Unknown".
	/// </summary>
	public static string ToVersionName(DotNetVersion version)
	{
		string result;
		switch (version)
		{
		case DotNetVersion.NET_2_0:
			// For NET_2_0 the result depends on EventBus.d(): when it returns false the plain
			// "2.0" is used, otherwise the Logger.Decode2 result.
			result = !EventBus.d() ? "2.0" : Logger.Decode2("", 3);
			break;
		case DotNetVersion.NET_3_5:
			result = "3.5";
			break;
		case DotNetVersion.NET_3_5_SP1:
			result = "3.5 SP1";
			break;
		case DotNetVersion.NET_4_0_Client:
			result = "4.0 Client";
			break;
		case DotNetVersion.NET_4_0_Full:
			result = "4.0 Full";
			break;
		case DotNetVersion.NET_4_5_Full:
			result = "4.5 Full";
			break;
		case DotNetVersion.NET_4_6_1_Full:
			result = "4.6.1 Full";
			break;
		case DotNetVersion.NET_4_7_2_Full:
			result = "4.7.2 Full";
			break;
		case DotNetVersion.NET_4_8_Full:
			// The 4.8 text comes from AppInfo.Net48FullName rather than a literal, so changing it
			// there changes this result too.
			result = AppInfo.Net48FullName;
			break;
		default:
			result = "Unknown";
			break;
		}
		return result;
	}

	/// <summary>
	/// Starts from Unknown with empty text, zero numbers and detection off. A new instance reports
	/// nothing until UpdateFramework and DetectFromRegistry have run.
	/// </summary>
	public DotNetFrameworkInfo()
	{
		this.SetFramework(DotNetVersion.Unknown);
		this.SetPrefix("");
		this.SetReleaseKey(0);
		this.SetNote("");
		this.servicePack = 0;
		this.SetIsEnabled(false);
	}

	/// <summary>
	/// Builds the label from Logger.Decode2 pieces, EventBus.age and the prefix stored by
	/// detection. Most versions share the same shape: leading piece + age + prefix + trailing
	/// piece. Only Unknown and other unmatched values fall to the default, which uses neither age
	/// nor the prefix.
	/// </summary>
	public string GetDisplayName()
	{
		string result = "";
		switch (this.GetFramework())
		{
		case DotNetVersion.NET_2_0:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix();
			// NET_2_0 and NET_3_0 append the service pack only when detection stored a positive
			// number. With servicePack 2 the suffix is the number "2" between two Logger.Decode2
			// pieces; with 0 nothing is added.
			if (this.servicePack > 0)
			{
				result = result + Logger.Decode2("", 2) + this.servicePack.ToString() + Logger.Decode2("", 2);
			}
			break;
		case DotNetVersion.NET_3_0:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix();
			if (this.servicePack > 0)
			{
				result = result + Logger.Decode2("", 2) + this.servicePack.ToString() + Logger.Decode2("", 2);
			}
			break;
		case DotNetVersion.NET_3_5:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix();
			break;
		case DotNetVersion.NET_3_5_SP1:
			// Unlike NET_2_0 and NET_3_0, 3.5 SP1 always appends the service-pack number, even
			// when it is still 0.
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2) + this.servicePack.ToString() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_0:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix();
			break;
		case DotNetVersion.NET_4_0_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_0_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_Client_Beta:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_Full_Beta:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_1_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_1_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_2_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_5_2_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_Client_Beta:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_Full_Beta:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_1_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_1_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_2_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_6_2_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_7_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_7_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_7_1_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_7_1_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_7_2_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_7_2_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_8_Client:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NET_4_8_Full:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		case DotNetVersion.NetFuture:
			result = Logger.Decode2("", 2) + EventBus.age + this.GetPrefix() + Logger.Decode2("", 2);
			break;
		default:
			result = Logger.Decode2("", 2);
			break;
		}
		return result;
	}

	/// <summary>
	/// The note is the release number as text once detection has found one. When it is empty the
	/// display name is returned alone. Otherwise the display name and note are passed as the two
	/// arguments to the format string from Logger.Decode2.
	/// </summary>
	public string GetFullName()
	{
		if (!string.IsNullOrEmpty(this.GetNote()))
		{
			return string.Format(Logger.Decode2("", 3), this.GetDisplayName(), this.GetNote());
		}
		return this.GetDisplayName();
	}

	/// <summary>
	/// Selects which version DetectFromRegistry probes and which label GetDisplayName builds. It
	/// clears nothing, so values from an earlier detection stay in place.
	/// </summary>
	public void UpdateFramework(DotNetVersion version)
	{
		this.SetFramework(version);
	}

	/// <summary>
	/// Three stages. The switch chooses the key path and value names for the selected version. The
	/// registry values are then read. Finally version or release ranges decide whether the version
	/// counts as present. Any failure returns early with isEnabled unchanged, but a service pack or
	/// release number read before the failure stays stored.
	/// </summary>
	public override void DetectFromRegistry()
	{
		string servicePackKeyPath = null;
		string versionName = "";
		string keyPath = null;
		string installValueName = "";
		string servicePackValueName = "";
		// Unknown and any value without a case reach the default and return before the registry is
		// touched.
		switch (this.GetFramework())
		{
		case DotNetVersion.NET_2_0:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName;
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_3_0:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			// Only NET_3_0 sets a separate key for the service-pack value. Every other version
			// reads the service pack from the same key as the install flag.
			servicePackKeyPath = Logger.Decode2("", 6) + versionName;
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_3_5:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName;
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_3_5_SP1:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName;
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_0:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName;
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_0_Client:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_0_Full:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			// NET_4_0_Full and NET_4_5_Full_Beta leave servicePackValueName empty, so the
			// service-pack stage is skipped for them.
			installValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_5_Client_Beta:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_5_Full_Beta:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			installValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_5_Client:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_5_Full:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_5_1_Client:
		case DotNetVersion.NET_4_5_2_Client:
		case DotNetVersion.NET_4_6_Client_Beta:
		case DotNetVersion.NET_4_6_Client:
		case DotNetVersion.NET_4_6_1_Client:
		case DotNetVersion.NET_4_6_2_Client:
		case DotNetVersion.NET_4_7_Client:
		case DotNetVersion.NET_4_7_1_Client:
		case DotNetVersion.NET_4_7_2_Client:
		case DotNetVersion.NET_4_8_Client:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		case DotNetVersion.NET_4_5_1_Full:
		case DotNetVersion.NET_4_5_2_Full:
		case DotNetVersion.NET_4_6_Full_Beta:
		case DotNetVersion.NET_4_6_Full:
		case DotNetVersion.NET_4_6_1_Full:
		case DotNetVersion.NET_4_6_2_Full:
		case DotNetVersion.NET_4_7_Full:
		case DotNetVersion.NET_4_7_1_Full:
		case DotNetVersion.NET_4_7_2_Full:
		case DotNetVersion.NET_4_8_Full:
		case DotNetVersion.NetFuture:
			versionName = Logger.Decode2("", 6);
			keyPath = Logger.Decode2("", 6) + versionName + Logger.Decode2("", 6);
			installValueName = Logger.Decode2("", 6);
			servicePackValueName = Logger.Decode2("", 6);
			break;
		default:
			return;
		}

		RegistryKey lm = Registry.LocalMachine;
		RegistryKey registryKey = null;
		try
		{
			// OpenSubKey returns null for a missing key, which ends detection with the version not
			// found.
			registryKey = lm.OpenSubKey(keyPath);
			if (registryKey == null)
			{
				return;
			}
			object installValue = registryKey.GetValue(installValueName);
			if (installValue == null)
			{
				return;
			}
			// The install value must be exactly the integer 1. A value stored as another type
			// fails the cast, and the outer catch ends detection.
			if ((int)installValue != 1)
			{
				return;
			}

			bool hasServicePack = false;
			// Errors here are swallowed, so a missing or non-integer service-pack value only
			// leaves hasServicePack false.
			try
			{
				if (!string.IsNullOrEmpty(servicePackValueName))
				{
					if (servicePackKeyPath != null)
					{
						// This replaces registryKey, so the release and "Version" reads below use
						// the service-pack key for NET_3_0. If that key is missing, the read fails
						// inside this try, and the later reads fail on the null key and end
						// detection through the outer catch.
						registryKey = lm.OpenSubKey(servicePackKeyPath);
					}
					object servicePackValue = registryKey.GetValue(servicePackValueName);
					if (servicePackValue != null)
					{
						int servicePackNumber = (int)servicePackValue;
						if (servicePackNumber > 0)
						{
							hasServicePack = true;
							this.servicePack = servicePackNumber;
						}
					}
				}
			}
			catch
			{
			}

			// A positive release number is stored both as the release key and as the note. For
			// example, 394254 makes the note "394254", which GetFullName then appends.
			try
			{
				object releaseValue = registryKey.GetValue(Logger.Decode2("", 6));
				if (releaseValue != null)
				{
					int release = (int)releaseValue;
					if (release > 0)
					{
						this.SetReleaseKey(release);
						this.SetNote(release.ToString());
					}
				}
			}
			catch
			{
			}

			string semVer1 = (string)registryKey.GetValue("Version");
			if (!string.IsNullOrEmpty(semVer1))
			{
				semVer1 = semVer1.Trim();
			}
			// An empty or whitespace "Version" ends detection for every version except NET_2_0
			// running on OS version 5.1.
			if (string.IsNullOrEmpty(semVer1))
			{
				if (this.GetFramework() != DotNetVersion.NET_2_0)
				{
					return;
				}
				if (Environment.OSVersion.Version.Major != 5)
				{
					return;
				}
				if (Environment.OSVersion.Version.Minor != 1)
				{
					return;
				}
				string servicePackText = (string)registryKey.GetValue(Logger.Decode2("", 6));
				if (!string.IsNullOrEmpty(servicePackText))
				{
					servicePackText = servicePackText.Trim();
				}
				if (string.IsNullOrEmpty(servicePackText))
				{
					return;
				}
				this.SetIsEnabled(true);
				// In this path the prefix is the version name, a separator and the trimmed text of
				// the other value, not a version number.
				this.SetPrefix(versionName + Logger.Decode2("", 6) + servicePackText);
				return;
			}

			// The Version constructor throws on text it cannot parse, and the outer catch then
			// ends detection silently. The boundaries below split the 4.x versions into half-open
			// ranges.
			Version semVer2 = new Version(semVer1);
			var framework40Version = new Version(4, 0, 30319);
			var framework45Version = new Version(4, 5, 50131);
			var framework451Version = new Version(4, 5, 50709);
			var framework452Version = new Version(4, 5, 50938);
			var framework453Version = new Version(4, 5, 51209);
			var framework460Version = new Version(4, 6, 0);
			var framework461Version = new Version(4, 6, 79);

			// NET_2_0 and NET_3_0 count as present once "Version" is non-empty, with no range
			// check.
			if (this.GetFramework() == DotNetVersion.NET_2_0 || this.GetFramework() == DotNetVersion.NET_3_0)
			{
				this.SetIsEnabled(true);
				this.SetPrefix(semVer1);
			}
			else if (this.GetFramework() == DotNetVersion.NET_3_5)
			{
				// The service-pack flag separates the two 3.5 entries. NET_3_5 needs no positive
				// service pack, and NET_3_5_SP1 needs one.
				if (!hasServicePack)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_3_5_SP1)
			{
				if (hasServicePack)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_0_Client || this.GetFramework() == DotNetVersion.NET_4_0_Full)
			{
				// Version comparison counts unset parts as lower. So "4.0.30319.17929" is above
				// 4.0.30319 and below 4.5.50131, and 4.0 Client/Full is enabled.
				if (semVer2.CompareTo(framework40Version) >= 0 && semVer2.CompareTo(framework45Version) < 0)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_5_Client_Beta || this.GetFramework() == DotNetVersion.NET_4_5_Full_Beta)
			{
				if (semVer2.CompareTo(framework45Version) == 0 && semVer2.CompareTo(framework451Version) < 0)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_5_Client || this.GetFramework() == DotNetVersion.NET_4_5_Full)
			{
				// For example, "4.5.50938" falls in [4.5.50709, 4.5.50938)? No: it equals the
				// upper bound, so it fails here and matches the 4.5.1 range instead.
				if (semVer2.CompareTo(framework451Version) >= 0 && semVer2.CompareTo(framework452Version) < 0)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_5_1_Client || this.GetFramework() == DotNetVersion.NET_4_5_1_Full)
			{
				if (semVer2.CompareTo(framework452Version) >= 0 && semVer2.CompareTo(framework453Version) < 0)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_5_2_Client || this.GetFramework() == DotNetVersion.NET_4_5_2_Full)
			{
				// For example, "4.5.51209" is at least 4.5.51209 and below 4.6.0, so the 4.5.2
				// entries are enabled.
				if (semVer2.CompareTo(framework453Version) >= 0 && semVer2.CompareTo(framework460Version) < 0)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_6_Client_Beta || this.GetFramework() == DotNetVersion.NET_4_6_Full_Beta)
			{
				if (semVer2.CompareTo(framework460Version) >= 0 && semVer2.CompareTo(framework461Version) < 0)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_6_Client || this.GetFramework() == DotNetVersion.NET_4_6_Full)
			{
				// From 4.6 on, the release number chooses the version, and the version text is
				// only stored. The ranges are half-open, so 394254 enables 4.6.1 and not 4.6.
				if (this.GetReleaseKey() >= 393295 && this.GetReleaseKey() < 394254)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_6_1_Client || this.GetFramework() == DotNetVersion.NET_4_6_1_Full)
			{
				if (this.GetReleaseKey() >= 394254 && this.GetReleaseKey() < 394802)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_6_2_Client || this.GetFramework() == DotNetVersion.NET_4_6_2_Full)
			{
				if (this.GetReleaseKey() >= 394802 && this.GetReleaseKey() < 460798)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_7_Client || this.GetFramework() == DotNetVersion.NET_4_7_Full)
			{
				if (this.GetReleaseKey() >= 460798 && this.GetReleaseKey() < 461308)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_7_1_Client || this.GetFramework() == DotNetVersion.NET_4_7_1_Full)
			{
				if (this.GetReleaseKey() >= 461308 && this.GetReleaseKey() < 461808)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_7_2_Client || this.GetFramework() == DotNetVersion.NET_4_7_2_Full)
			{
				if (this.GetReleaseKey() >= 461808 && this.GetReleaseKey() < 528040)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NET_4_8_Client || this.GetFramework() == DotNetVersion.NET_4_8_Full)
			{
				// 4.8 needs both a release in [528040, 533320) and version text that starts with
				// 4.8.
				if (this.GetReleaseKey() >= 528040 && this.GetReleaseKey() < 533320 && semVer2.Major == 4 && semVer2.Minor == 8)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else if (this.GetFramework() == DotNetVersion.NetFuture)
			{
				// NetFuture has no upper limit. Any release of 533320 or more with version 4.8 or
				// later matches, for example release 533325 with "4.8.09032".
				if (this.GetReleaseKey() >= 533320 && semVer2.Major == 4 && semVer2.Minor >= 8)
				{
					this.SetIsEnabled(true);
					this.SetPrefix(semVer1);
				}
			}
			else
			{
				// Among the versions the switch lets through, only NET_4_0 reaches this branch,
				// and it is enabled whenever "Version" is non-empty.
				this.SetIsEnabled(true);
				this.SetPrefix(semVer1);
			}
		}
		catch
		{
			return;
		}
	}

	/// <summary>
	/// Writes EventBus.age followed by the full name as one message, only when detection succeeded.
	/// Any exception while building or writing the message is dropped.
	/// </summary>
	public override void Report()
	{
		try
		{
			switch (this.GetIsEnabled())
			{
			case true:
				EventBus.WriteMessage(new object[]
				{
					EventBus.age + this.GetFullName()
				});
				break;
			}
		}
		catch
		{
			return;
		}
	}

	/// <summary>
	/// The version being probed. It is set by UpdateFramework and drives every switch in this
	/// class.
	/// </summary>
	private DotNetVersion framework;

	/// <summary>
	/// Version text from the registry, or the NET_2_0 fallback text. It is empty until detection
	/// succeeds.
	/// </summary>
	private string prefix;

	/// <summary>
	/// Release number from the registry. It is 0 when absent and is used for the ranges from 4.6
	/// on.
	/// </summary>
	private int releaseKey;

	/// <summary>
	/// Text form of the release number, appended by GetFullName when it is non-empty.
	/// </summary>
	private string note;

	/// <summary>
	/// True only after detection matched the selected version. Report writes nothing while it is
	/// false.
	/// </summary>
	private bool isEnabled;

	/// <summary>
	/// Positive service-pack number found during detection, otherwise 0. It is shown by
	/// GetDisplayName for 2.0, 3.0 and 3.5 SP1.
	/// </summary>
	private int servicePack;

	[NonSerialized]
	private string tag;
}
