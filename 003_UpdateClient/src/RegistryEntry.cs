using System;

public class RegistryEntry
{
	private readonly string name;

	private readonly string versionText;

	public readonly Version d;

	public RegistryEntry(string name, string versionText, Version version)
	{
		this.name = name;
		this.versionText = versionText;
		d = version;
	}

	public string a()
	{
		return name;
	}

	public string b()
	{
		return versionText;
	}
}
