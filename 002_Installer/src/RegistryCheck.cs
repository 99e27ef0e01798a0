using Microsoft.Win32;

public class RegistryCheck
{
	private readonly int flags;

	private readonly RegistryKey hive;

	private readonly RegistryView view;

	private readonly string keyPath;

	private readonly string valueName;

	public RegistryCheck(RegistryKey hive, string keyPath, string valueName)
		: this(0, hive, RegistryView.Default, keyPath, valueName)
	{
	}

	public RegistryCheck(RegistryKey hive, RegistryView view, string keyPath, string valueName)
		: this(0, hive, view, keyPath, valueName)
	{
	}

	public RegistryCheck(int flags, RegistryKey hive, string keyPath, string valueName)
		: this(flags, hive, RegistryView.Default, keyPath, valueName)
	{
	}

	public RegistryCheck(int flags, RegistryKey hive, RegistryView view, string keyPath, string valueName)
	{
		this.flags = flags;
		this.hive = hive;
		this.view = view;
		this.keyPath = keyPath;
		this.valueName = valueName;
	}

	public string GetValueName()
	{
		return valueName;
	}

	public string GetKeyPath()
	{
		return keyPath;
	}

	public RegistryView GetRegistryView()
	{
		return view;
	}

	public RegistryKey GetHive()
	{
		return hive;
	}

	public int GetCheckFlags()
	{
		return flags;
	}
}
