/*
 * Wraps one XML configuration node that describes a prerequisite and reads its settings through
 * XmlHelper, using attribute and element names held in static fields. The derived checks build on
 * those reads: Node() decides from the install-path value, the two versions and VersionUtil
 * whether the prerequisite still needs installing, while IsReady and IsEmpty check that both file
 * names are set and that the first file exists under the executable's Temp folders. TryAppendList
 * lists every missing or invalid setting into a StringBuilder. CompareWith diffs two checks and
 * stores the outcome in loadState, which ReportStatus and DisposeAll read to pick their log
 * output, so CompareWith should run before reporting.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public class PrerequisiteCheck : ConfigNode
{
	/// <summary>
	/// Names of the node's attributes and elements, read by the accessors below; each is assigned
	/// once by the static constructor before any instance is used.
	/// </summary>
	public static readonly string DefaultRegistryKey;

	public static readonly string DetailValueName;

	public static readonly string InstallPathValueName;

	public static readonly string VersionKeyValueName;

	public static readonly string MinimumVersionValueName;

	public static readonly string InstalledVersionValueName;

	public static readonly string FileNameValueName;

	public static readonly string SecondaryFileNameValueName;

	public static readonly string EnabledValueName;

	public static readonly string ServicePackValueName;

	public static readonly string RegistryPathValueName;

	public static readonly string ExpectedValueName;

	public static readonly string ValuePresenceName;

	[NonSerialized]
	internal string CachedValue;

	static PrerequisiteCheck()
	{
		DefaultRegistryKey = Localizer.b("", 15);
		DetailValueName = Localizer.b("", 15);
		InstallPathValueName = Localizer.b("", 15);
		VersionKeyValueName = Localizer.b("", 15);
		MinimumVersionValueName = Localizer.b("", 15);
		InstalledVersionValueName = Localizer.b("", 15);
		FileNameValueName = Localizer.b("", 15);
		SecondaryFileNameValueName = Localizer.b("", 15);
		EnabledValueName = Localizer.b("", 15);
		ServicePackValueName = Localizer.b("", 15);
		RegistryPathValueName = Localizer.b("", 15);
		ExpectedValueName = Localizer.b("", 15);
		ValuePresenceName = Localizer.b("", 15);
	}

	public PrerequisiteCheck(XmlNode node)
	{
		// Stores the node in the base class; every accessor below reads from it on each call, so
		// later edits to the node show up immediately.
		this.Node(node);
	}

	[SpecialName]
	public string Detail()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.DetailValueName, null);
	}

	[SpecialName]
	public string InstallPath()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.InstallPathValueName, null);
	}

	[SpecialName]
	public bool HasInstallPath()
	{
		// Case-sensitive exact match against "4" or "11"; a missing attribute (null) gives false.
		string text = this.InstallPath();
		return text == "4" || text == "11";
	}

	[SpecialName]
	public bool IsPathMatch()
	{
		string text = this.InstallPath();
		// Accepts "3" as well as the two values HasInstallPath accepts, so any value passing
		// HasInstallPath also passes here; null compares unequal and gives false.
		return string.Compare(text, "4", true) == 0 || string.Compare(text, "11", true) == 0 || string.Compare(text, "3", true) == 0;
	}

	[SpecialName]
	public string VersionKey()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.VersionKeyValueName, null);
	}

	[SpecialName]
	public UtilityCommon.eVCRedistVersion RedistVersion()
	{
		// Stays None unless HasInstallPath is true; otherwise the VersionKey text is mapped, with
		// None as the fallback for an unknown key.
		UtilityCommon.eVCRedistVersion result = UtilityCommon.eVCRedistVersion.None;
		if (this.HasInstallPath())
		{
			result = ConfigValueMapper.MapKeyToVersion(this.VersionKey(), UtilityCommon.eVCRedistVersion.None);
		}
		return result;
	}

	[SpecialName]
	public Version MinimumVersion()
	{
		return XmlHelper.ReadVersion(base.Node(), PrerequisiteCheck.MinimumVersionValueName, null);
	}

	[SpecialName]
	public Version InstalledVersion()
	{
		return XmlHelper.ReadVersion(base.Node(), PrerequisiteCheck.InstalledVersionValueName, null);
	}

	[SpecialName]
	public string FileName()
	{
		return XmlHelper.ReadElementValue(base.Node(), PrerequisiteCheck.FileNameValueName, true, false);
	}

	[SpecialName]
	public string SecondaryFileName()
	{
		return XmlHelper.ReadElementValue(base.Node(), PrerequisiteCheck.SecondaryFileNameValueName, true, false);
	}

	[SpecialName]
	public bool IsEnabled()
	{
		bool result = false;
		try
		{
			string value = XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.EnabledValueName, null);
			// bool.Parse throws on null or on text other than true/false in any letter case, and
			// the empty catch turns that into false; "True" gives true, "yes" or a missing
			// attribute gives false.
			result = bool.Parse(value);
		}
		catch
		{
		}
		return result;
	}

	[SpecialName]
	protected int ServicePackLevel()
	{
		int result = 0;
		try
		{
			// Missing attribute gives 0, unparseable text gives 0 through the catch, and negatives
			// are clamped to 0; "3" gives 3, "-2" gives 0.
			string value = XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.ServicePackValueName, null);
			if (value != null)
			{
				result = int.Parse(value);
				if (result < 0)
				{
					result = 0;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	[SpecialName]
	public string RegistryPath()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.RegistryPathValueName, null);
	}

	[SpecialName]
	public ArrayList RegistryPathList()
	{
		return ConfigNode.ParseIds(this.RegistryPath());
	}

	[SpecialName]
	public string ExpectedValue()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.ExpectedValueName, null);
	}

	[SpecialName]
	public ArrayList ExpectedValues()
	{
		return ConfigNode.ParseIds(this.ExpectedValue());
	}

	[SpecialName]
	public bool IsValueSet()
	{
		bool result = false;
		try
		{
			string value = XmlHelper.ReadAttributeOr(base.Node(), PrerequisiteCheck.ValuePresenceName, null);
			result = bool.Parse(value);
		}
		catch
		{
		}
		return result;
	}

	[SpecialName]
	public string ResolveFilePath()
	{
		// Probes exeDir\Temp\Temp\name first, then exeDir\Temp\name, and returns the first that
		// exists or null. For an executable in C:\App and a.msi, that is C:\App\Temp\Temp\a.msi,
		// then C:\App\Temp\a.msi. A rooted FileName makes Path.Combine return it unchanged.
		if (string.IsNullOrEmpty(this.FileName()))
		{
			return null;
		}
		string path = Path.GetDirectoryName(Application.ExecutablePath);
		string result = Path.Combine(path, "Temp", "Temp", this.FileName());
		if (File.Exists(result))
		{
			return result;
		}
		result = Path.Combine(path, "Temp", this.FileName());
		if (File.Exists(result))
		{
			return result;
		}
		return null;
	}

	[SpecialName]
	public new bool Node()
	{
		// True means the requirement applies and is unmet. The first branch needs a known redist
		// version, both versions present and minimum not below installed. It then returns whether
		// VersionUtil reports that redist missing. With minimum 1.0 and installed 2.0 the result
		// is false; with 2.0 and 1.5 the VersionUtil check decides.
		if (this.HasInstallPath())
		{
			if (this.RedistVersion() == UtilityCommon.eVCRedistVersion.None)
			{
				return false;
			}
			if (this.InstalledVersion() == null || this.MinimumVersion() == null)
			{
				return false;
			}
			if (this.MinimumVersion().CompareTo(this.InstalledVersion()) < 0)
			{
				return false;
			}
			return !VersionUtil.IsRedistPresent(this.RedistVersion(), this.InstalledVersion());
		}
		// HasInstallPath already took "4" and "11", so in practice only "3" gets past this point
		// and reaches the component check below.
		if (!this.IsPathMatch())
		{
			return false;
		}
		if (this.InstalledVersion() == null || this.MinimumVersion() == null)
		{
			return false;
		}
		if (this.MinimumVersion().CompareTo(this.InstalledVersion()) < 0)
		{
			return false;
		}
		return !VersionUtil.IsComponentInstalled(this.InstalledVersion());
	}

	[SpecialName]
	public bool IsReady()
	{
		// Applies the same install-path gate as Node() without the version tests, then requires
		// both file names and a resolvable first file.
		if (this.HasInstallPath())
		{
			if (this.RedistVersion() == UtilityCommon.eVCRedistVersion.None)
			{
				return false;
			}
		}
		else if (!this.IsPathMatch())
		{
			return false;
		}
		if (string.IsNullOrEmpty(this.FileName()) || string.IsNullOrEmpty(this.SecondaryFileName()))
		{
			return false;
		}
		if (string.IsNullOrEmpty(this.ResolveFilePath()))
		{
			return false;
		}
		// Probes the disk again after ResolveFilePath did, so a file removed between the two calls
		// yields false.
		return File.Exists(this.ResolveFilePath());
	}

	[SpecialName]
	public new string IsEmpty()
	{
		// Hides the base bool IsEmpty. It returns a message for the first failing condition only,
		// in the order shown, and an empty string when all pass. Casting to ConfigNode, as
		// CompareWith and DisposeAll do, reaches the base version instead.
		if (string.IsNullOrEmpty(this.FileName()))
		{
			return Localizer.b("", 10);
		}
		if (string.IsNullOrEmpty(this.SecondaryFileName()))
		{
			return Localizer.b("", 10);
		}
		if (string.IsNullOrEmpty(this.ResolveFilePath()))
		{
			return Localizer.b("", 10);
		}
		if (!File.Exists(this.ResolveFilePath()))
		{
			return Localizer.b("", 10);
		}
		return string.Empty;
	}

	public override bool TryAppend(StringBuilder builder, string prefix)
	{
		return this.TryAppendList(builder, prefix, null);
	}

	public override bool TryAppendList(StringBuilder builder, string prefix, ArrayList list)
	{
		bool result = true;
		// A null builder is replaced by a local one, so the messages are then not visible to the
		// caller, though the return value still reports failure.
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		if (prefix == null)
		{
			prefix = "";
		}
		try
		{
			// The checks do not stop at the first failure, so one call lists every problem, each
			// prefixed, and returns false if any failed.
			if (base.IsEmpty())
			{
				builder.AppendLine(prefix + Localizer.b("", 14));
				result = false;
			}
			if (string.IsNullOrEmpty(this.Detail()))
			{
				builder.AppendLine(prefix + Localizer.b("", 14));
				result = false;
			}
			if (string.IsNullOrEmpty(this.InstallPath()))
			{
				builder.AppendLine(prefix + Localizer.b("", 14) + this.Detail() + Localizer.b("", 14));
				result = false;
			}
			if (this.MinimumVersion() == null)
			{
				builder.AppendLine(prefix + Localizer.b("", 14) + this.Detail() + Localizer.b("", 14));
				result = false;
			}
			if (this.InstalledVersion() == null)
			{
				builder.AppendLine(prefix + Localizer.b("", 14) + this.Detail() + Localizer.b("", 14));
				result = false;
			}
			if (string.IsNullOrEmpty(this.FileName()))
			{
				builder.AppendLine(prefix + Localizer.b("", 14) + this.Detail() + Localizer.b("", 14));
				result = false;
			}
			if (string.IsNullOrEmpty(this.SecondaryFileName()))
			{
				builder.AppendLine(prefix + Localizer.b("", 14) + this.Detail() + Localizer.b("", 14));
				result = false;
			}
			// Counts 0 as a failure, so a missing, unparseable or negative service-pack value is
			// reported.
			if (this.ServicePackLevel() <= 0)
			{
				builder.AppendLine(prefix + Localizer.b("", 14) + this.Detail() + Localizer.b("", 14));
				result = false;
			}
			if (string.IsNullOrEmpty(this.RegistryPath()))
			{
				builder.AppendLine(prefix + Localizer.b("", 14) + this.Detail() + Localizer.b("", 14));
				result = false;
			}
		}
		catch (Exception ex)
		{
			// Any exception thrown by an accessor ends the list early and is reported with its
			// message.
			builder.AppendLine(prefix + Localizer.b("", 14) + ex.Message);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns the first check whose Detail equals the target's, ignoring case; two null Details
	/// compare equal and match. An element that throws, such as a null entry, is skipped; a null
	/// array or target gives null.
	/// </summary>
	public static PrerequisiteCheck FindMatch(PrerequisiteCheck[] checks, PrerequisiteCheck target)
	{
		if (checks == null || target == null)
		{
			return null;
		}
		foreach (PrerequisiteCheck check in checks)
		{
			try
			{
				if (string.Compare(check.Detail(), target.Detail(), true) == 0)
				{
					return check;
				}
			}
			catch
			{
			}
		}
		return null;
	}

	public ItemKind CompareWith(PrerequisiteCheck other)
	{
		// Folder is returned as is when the other check is null or base-empty, and the other's
		// state is then left untouched.
		this.loadState = ItemKind.Folder;
		if (other == null || ((ConfigNode)other).IsEmpty())
		{
			return this.loadState;
		}
		bool changed = false;
		// Text fields compare ignoring case except ExpectedValue, which is case-sensitive. The
		// flags compare their parsed values, so a missing attribute equals "false".
		if (string.Compare(this.Detail(), other.Detail(), true) != 0)
		{
			changed = true;
		}
		if (string.Compare(this.InstallPath(), other.InstallPath(), true) != 0)
		{
			changed = true;
		}
		if (ConfigNode.CompareVersions(this.MinimumVersion(), other.MinimumVersion()) != 0)
		{
			changed = true;
		}
		if (ConfigNode.CompareVersions(this.InstalledVersion(), other.InstalledVersion()) != 0)
		{
			changed = true;
		}
		if (string.Compare(this.FileName(), other.FileName(), true) != 0)
		{
			changed = true;
		}
		if (string.Compare(this.SecondaryFileName(), other.SecondaryFileName(), true) != 0 || this.IsEnabled() != other.IsEnabled() || string.Compare(this.ExpectedValue(), other.ExpectedValue()) != 0 || this.ServicePackLevel() != other.ServicePackLevel())
		{
			changed = true;
		}
		if (string.Compare(this.RegistryPath(), other.RegistryPath(), true) != 0 || this.IsValueSet() != other.IsValueSet())
		{
			changed = true;
		}
		// Any difference marks this check File2 and the other Document2; otherwise both become
		// Archive.
		if (changed)
		{
			this.loadState = ItemKind.File2;
			other.loadState = ItemKind.Document2;
		}
		else
		{
			this.loadState = ItemKind.Archive;
			other.loadState = ItemKind.Archive;
		}
		return this.loadState;
	}

	public static void DisposeAll(ArrayList checks, bool compact)
	{
		// The foreach cast throws InvalidCastException on a non-PrerequisiteCheck element, and a
		// null list throws. Checks that are empty in the base sense are skipped.
		foreach (PrerequisiteCheck check in checks)
		{
			if (!((ConfigNode)check).IsEmpty())
			{
				ReportStatus(check, compact);
			}
		}
	}

	public static void ReportStatus(PrerequisiteCheck check, bool compact)
	{
		// In compact mode Folder, File2, Link and Archive are discarded, and any other state is
		// logged at level G with its kind name.
		if (compact)
		{
			switch (check.loadState)
			{
			case ItemKind.Folder:
			case ItemKind.File2:
			case ItemKind.Link:
			case ItemKind.Archive:
				ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", 7) + check.Detail() + Localizer.b("", 7));
				return;
			default:
				ConfigNode.LogAtLevelG(ConfigNode.FirstKey + Localizer.b("", 7) + check.Detail() + Localizer.b("", 7) + ConfigValueMapper.GetKindName(check.loadState));
				return;
			}
		}
		// Non-compact mode logs a header for these five states. Image gets only the header, and
		// Document2 gets nothing at all.
		switch (check.loadState)
		{
		case ItemKind.Folder:
		case ItemKind.File2:
		case ItemKind.Link:
		case ItemKind.Archive:
		case ItemKind.Image:
			ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("", 7) + check.Detail() + Localizer.b("", 7));
			break;
		}
		if (check.loadState != ItemKind.Folder && check.loadState != ItemKind.File2 && check.loadState != ItemKind.Archive && check.loadState != ItemKind.Link)
		{
			return;
		}
		// Only Folder, File2, Archive and Link reach here. One message is logged from Node(), and
		// then, only when Node() is true, one from IsReady.
		if (!check.Node())
		{
			if (!check.IsReady())
			{
				ConfigNode.LogAtLevelA(ConfigNode.SecondKey + Localizer.b("", 7));
			}
			else
			{
				ConfigNode.LogAtLevelA(ConfigNode.SecondKey + Localizer.b("", 7));
			}
			return;
		}
		ConfigNode.LogAtLevelA(ConfigNode.SecondKey + Localizer.b("", 7));
		if (!check.IsReady())
		{
			ConfigNode.LogAtLevelA(ConfigNode.ThirdKey + Localizer.b("", 7));
		}
		else
		{
			ConfigNode.LogAtLevelA(ConfigNode.ThirdKey + Localizer.b("", 7));
		}
	}
}
