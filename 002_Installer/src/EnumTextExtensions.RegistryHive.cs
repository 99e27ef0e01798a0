using System;

public static partial class EnumTextExtensions
{
	public static RegistryHive2 ParseRegistryHive(string text, RegistryHive2 defaultValue)
	{
		RegistryHive2 hive;
		if (Enum.TryParse(text, true, out hive) && Enum.IsDefined(typeof(RegistryHive2), hive))
		{
			return hive;
		}
		return defaultValue;
	}

	public static string ToRegistryHiveName(this RegistryHive2 hive)
	{
		return hive.ToString();
	}

	public static WriteMode ParseWriteMode(string text, WriteMode defaultValue)
	{
		WriteMode mode;
		if (Enum.TryParse(text, true, out mode) && Enum.IsDefined(typeof(WriteMode), mode))
		{
			return mode;
		}
		return defaultValue;
	}

	public static string ToFilterLabel(this FileScope scope)
	{
		return scope.ToString();
	}
}
