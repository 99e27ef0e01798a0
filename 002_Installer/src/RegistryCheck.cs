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

	public string a()
	{
		return valueName;
	}

	public string b()
	{
		return keyPath;
	}

	public RegistryView c()
	{
		return view;
	}

	public RegistryKey d()
	{
		return hive;
	}

	public int e()
	{
		return flags;
	}
}
