/*
 * Wraps one package element: most header values are read on demand from its XML attributes through
 * Attr and Flag, and several getters are aliases returning the same attribute or field. The item
 * arrays are held here, replaced only through the private setters and returned directly, not
 * copied. InstallPath is run-time state that RunInstall resolves; it reaches the XML only when
 * MarkInstalled writes it back as Target. Persist then saves the owning document to a page cache
 * file named from the package's source, so the installed state can be read back later.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Microsoft.Win32;

// The header values of a package and the item lists that BindChildren fills.
public partial class ConfigChecker : BaseConfigNode
{
	/// <summary>
	/// The {0} slot takes the package name through string.Format.
	/// </summary>
	public static readonly string XmlTemplate = "<Package Name=\"{0}\"><Install /><Target /><Options /></Package>";

	public static readonly string Placeholder = "{0}";

	public static readonly string LogPrefix = "  ";

	/// <summary>
	/// Every item array starts empty, not null, so counts and RunInstall's loops work before any
	/// setter has run.
	/// </summary>
	private ShortcutItem[] shortcuts = new ShortcutItem[0];

	private EnvironmentSetting[] environment = new EnvironmentSetting[0];

	private RegistrySetting[] registry = new RegistrySetting[0];

	private XmlNodeWrapper[] entries = new XmlNodeWrapper[0];

	private PatchComponent[] components = new PatchComponent[0];

	private XmlSettingNode2[] requirements = new XmlSettingNode2[0];

	private CacheManager[] caches = new CacheManager[0];

	private ConfigChecker reference;

	/// <summary>
	/// When set, it overrides the Source attribute in GetSource and therefore also picks the page
	/// cache file in Persist.
	/// </summary>
	internal string source;

	public string InstallPath { get; set; }

	private void SetReference(ConfigChecker value)
	{
		reference = value;
	}

	private void SetShortcuts(ShortcutItem[] value) { shortcuts = value; }

	private void SetEnvironmentSettings(EnvironmentSetting[] value) { environment = value; }

	private void SetRegistrySettings(RegistrySetting[] value) { registry = value; }

	private void SetEntries(XmlNodeWrapper[] value) { entries = value; }

	private void SetComponents(PatchComponent[] value) { components = value; }

	private void SetRequirements(XmlSettingNode2[] value) { requirements = value; }

	private void SetCaches(CacheManager[] value) { caches = value; }

	public ShortcutItem[] GetShortcuts() { return shortcuts; }

	public EnvironmentSetting[] GetEnvironmentSettings() { return environment; }

	public RegistrySetting[] GetRegistrySettings() { return registry; }

	public XmlNodeWrapper[] GetEntries() { return entries; }

	public PatchComponent[] GetComponents() { return components; }

	public XmlSettingNode2[] GetRequirements() { return requirements; }

	public CacheManager[] GetCaches() { return caches; }

	public ShortcutItem[] Shortcuts() { return shortcuts; }

	public EnvironmentSetting[] Environments() { return environment; }

	public EnvironmentSetting[] EnvironmentSettings() { return environment; }

	public RegistrySetting[] Registries() { return registry; }

	public RegistrySetting[] RegistryEntries() { return registry; }

	public RegistrySetting[] RegistrySettings() { return registry; }

	public PatchComponent[] Patches() { return components; }

	public PatchComponent[] Components() { return components; }

	public XmlSettingNode2[] XmlSettings() { return requirements; }

	public CacheManager[] Caches() { return caches; }

	public CacheManager[] CacheEntries() { return caches; }

	public int GetCacheCount() { return caches.Length; }

	public int GetEnvironmentCount() { return environment.Length; }

	public int GetRegistryCount() { return registry.Length; }

	public int EntryCount() { return caches.Length; }

	public ChangeSet CompareWithPackage(BaseConfigNode other, CompareMode mode) { return Diff(other, mode); }

	/// <summary>
	/// Returns null instead of throwing when no element is loaded.
	/// </summary>
	public XmlNode ItemsNode() { return Node() == null ? null : Node().SelectSingleNode("Items"); }

	public string GetName() { return Attr("Name"); }

	public string PackageName() { return Attr("Name"); }

	public string a3() { return Attr("Name"); }

	public string GetTitle() { return Attr("Title"); }

	public string DisplayName() { return Attr("Title"); }

	public string a2() { return Attr("Title"); }

	public string GetSummary() { return GetTitle() + " " + GetVersion(); }

	public string GetVersion() { return Attr("Version"); }

	public string VersionText() { return Attr("Version"); }

	public string PackageVersion() { return Attr("Version"); }

	public string GetPackageId() { return Attr("Id"); }

	public string PackageId() { return Attr("Id"); }

	public string GetProductCode() { return Attr("ProductCode"); }

	public string GetPlatform() { return Attr("Platform"); }

	/// <summary>
	/// A missing or non-numeric Size, e.g. "abc", yields 0.
	/// </summary>
	public int GetSize() { int size; return int.TryParse(Attr("Size"), out size) ? size : 0; }

	public string SourceText() { return Attr("Source"); }

	public string SourcePath() { return Attr("SourcePath"); }

	public string SourceName() { return Attr("SourceName"); }

	public string a0() { return SourceFolder(); }

	/// <summary>
	/// The field wins; the Source attribute is used only while the field is null.
	/// </summary>
	public string GetSource() { return source ?? Attr("Source"); }

	public string PresetPath() { return Attr("Target"); }

	public string FolderName() { return Attr("Folder"); }

	public bool PromptForPath() { return Flag("Prompt", false); }

	public string InstallFolder() { return InstallPath; }

	public string TargetDirectory() { return InstallPath; }

	public string GetDefaultLocation() { return InstallPath; }

	public string GetDependencies() { return InstallPath; }

	/// <summary>
	/// E.g. InstallPath C:\App with DataFolder "Data" gives C:\App\Data; without DataFolder it
	/// combines with "" and returns InstallPath itself; no InstallPath gives null.
	/// </summary>
	public string DataDirectory() { return InstallPath == null ? null : Path.Combine(InstallPath, Attr("DataFolder") ?? ""); }

	public string GetTempFolder() { return Attr("TempFolder"); }

	public bool ShouldRemoveFolder() { return Flag("RemoveFolder", false); }

	public string RegistryKeyPath() { return Attr("RegistryKey"); }

	public string RegistryValueName() { return Attr("RegistryValue"); }

	public RegistryView GetRegistryView() { return EnumTextExtensions.ParseRegistryView(Attr("RegistryView"), RegistryView.Default); }

	public string Dependency() { return Attr("Dependency"); }

	public bool UsesLog() { return Flag("UsesLog", false); }

	public bool @as() { return UsesLog(); }

	public bool UsesCommonPaths() { return Flag("UsesCommonPaths", false); }

	public bool NeedsCommonPaths() { return UsesCommonPaths(); }

	public string PackageLogName() { return Attr("LogName"); }

	public bool UsesLogService() { return Flag("LogService", false); }

	public string GetRequiredLevel() { return Attr("Access"); }

	public string RequiredAccessText() { return Attr("Access"); }

	public Polarity GetPolarity() { return ModePolarity(); }

	/// <summary>
	/// Only the exact, case-sensitive text "Register" gives Polarity.Second; any other value,
	/// including a missing attribute, gives Polarity.First.
	/// </summary>
	public Polarity ModePolarity() { return Attr("Mode") == "Register" ? Polarity.Second : Polarity.First; }

	public int GetStage() { int stage; return int.TryParse(Attr("Stage"), out stage) ? stage : 0; }

	public bool IsLoaded() { return Node() != null; }

	public bool IsLocked() { return Flag("Locked", false); }

	public bool IsPackageLocked() { return IsLocked(); }

	public bool IsPinned() { return Flag("Pinned", false); }

	/// <summary>
	/// Silent and Enabled pass true as the default, unlike the other flags here.
	/// </summary>
	public bool IsSilent() { return Flag("Silent", true); }

	public bool HostCheckEnabled() { return Flag("HostCheck", false); }

	public string sections() { return Attr("Host"); }

	public bool IsPackageEnabled() { return Flag("Enabled", true); }

	public string SettingsText() { return Attr("Settings"); }

	/// <summary>
	/// Named values are pulled out of the single Settings attribute text, not from separate
	/// attributes.
	/// </summary>
	public string ReadSetting(string name, string defaultValue) { return ExtractValue(SettingsText(), name, defaultValue); }

	/// <summary>
	/// A missing or non-numeric interval setting yields 0.
	/// </summary>
	public int IntervalValue() { int value; return int.TryParse(ReadSetting(IntervalKey, null), out value) ? value : 0; }

	public string ReleaseDate() { return Attr("Date"); }

	public string ClockName() { return Attr("ClockName"); }

	public string ClockOption() { return Attr("ClockOption"); }

	public DotNetVersion DotNetRequirement() { return ParseEnum(Attr("DotNet"), DotNetVersion.Unknown); }

	public VcRedistVersion VcRedistRequirement() { return ParseEnum(Attr("VcRedist"), default(VcRedistVersion)); }

	public Version ReadVersion() { return new Version(Attr("MinOsVersion")); }

	public Version MinimumBuild() { string text = Attr("MinBuild"); return string.IsNullOrEmpty(text) ? new Version(0, 0, 0, 0) : new Version(text); }

	public ArrayList RequiredVcRedists() { return GetRequiredVcRedists(); }

	public DotNetVersion RequiredDotNetVersion() { return GetRequiredDotNetVersion(); }

	public Version RequiredOsVersion() { return TryGetVersion(); }

	public Version HighestRequiredBuild() { return GetHighestBuild(); }

	/// <summary>
	/// Null or empty input is ignored, so an existing path is never cleared here; a non-empty path
	/// makes RunInstall skip its folder resolution.
	/// </summary>
	public void SetInstallPath(string destination)
	{
		if (!string.IsNullOrEmpty(destination))
		{
			InstallPath = destination;
		}
	}

	// Header values that only the comparison of two versions reads.
	public string GetPublisher() { return Attr("Publisher"); }

	public string PackageUrl() { return Attr("Url"); }

	public string CultureName() { return Attr("Culture"); }

	public string fallbackVersion() { return Attr("FallbackVersion"); }

	public string sourcePath() { return SourcePath(); }

	public string separators() { return Attr("Separators"); }

	public ArrayList fallbacks() { return List("Fallbacks"); }

	public ArrayList defaultText() { return List("Defaults"); }

	public bool RequiresRestart() { return Flag("Restart", false); }

	public bool IsShared() { return Flag("Shared", false); }

	public bool IsPackageHidden() { return Flag("Hidden", false); }

	public bool RepairEnabled() { return Flag("Repair", false); }

	public bool IsSigned() { return Flag("Signed", false); }

	public bool IsPerUser() { return Flag("PerUser", false); }

	/// <summary>
	/// Splits on ';' and keeps empty pieces, e.g. "a;;b" gives three items, the middle one ""; a
	/// missing attribute gives an empty list.
	/// </summary>
	private ArrayList List(string name)
	{
		string text = Attr(name);
		return new ArrayList(string.IsNullOrEmpty(text) ? new string[0] : text.Split(';'));
	}

	/// <summary>
	/// Matching ignores case, and null or unknown text returns defaultValue instead of throwing.
	/// </summary>
	private static T ParseEnum<T>(string text, T defaultValue) where T : struct
	{
		T value;
		return Enum.TryParse(text, true, out value) ? value : defaultValue;
	}

	/// <summary>
	/// True means the path cannot be used as an install folder: "" gives false, "C:\" gives true
	/// because it is its own root, "Apps\X" gives true because it is not rooted, and "C:\Apps"
	/// gives false.
	/// </summary>
	public bool MatchesPattern(string path)
	{
		return !string.IsNullOrEmpty(path) && (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathRooted(path) || Path.GetPathRoot(path) == path);
	}

	/// <summary>
	/// Inherits the parent's folder only when the parent has one; otherwise InstallPath is left
	/// untouched.
	/// </summary>
	private bool TryProcess(ConfigChecker parent)
	{
		if (parent == null || string.IsNullOrEmpty(parent.InstallPath))
		{
			return false;
		}
		InstallPath = parent.InstallPath;
		return true;
	}

	/// <summary>
	/// Stores any folder, even null or empty, and reports success unconditionally.
	/// </summary>
	public bool TryRegister(string folder)
	{
		InstallPath = folder;
		return true;
	}

	// Marks the package as installed in its own document.
	public void MarkInstalled(bool installed)
	{
		((XmlElement)Node()).SetAttribute("Installed", installed ? "true" : "false");
		((XmlElement)Node()).SetAttribute("InstalledVersion", GetVersion() ?? "");
		// Target is only overwritten with a real path, so an earlier Target survives when
		// InstallPath is empty.
		if (!string.IsNullOrEmpty(InstallPath))
		{
			((XmlElement)Node()).SetAttribute("Target", InstallPath);
		}
	}

	// Keeps the installed package in the page cache, where the next run and the removal find it.
	public void Persist()
	{
		// Without a source there is no cache file name, so nothing is saved.
		if (string.IsNullOrEmpty(GetSource()))
		{
			return;
		}
		((XmlElement)Node()).SetAttribute("Source", GetSource());
		// The cache folder is created first because Save does not create missing directories;
		// CreateDirectory does nothing when it already exists.
		Directory.CreateDirectory(PageCache2.GetBasePath());
		Node().OwnerDocument.Save(PageCache2.GetFilePath(GetSource()));
	}
}
