using System;

public class RegistryEntry
{
	private readonly string name;

	private readonly string versionText;

	public readonly Version EntryVersion;

	public RegistryEntry(string name, string versionText, Version version)
	{
		this.name = name;
		this.versionText = versionText;
		EntryVersion = version;
	}

	public string GetComponentName()
	{
		return name;
	}

	public string GetVersionLabel()
	{
		return versionText;
	}
}
