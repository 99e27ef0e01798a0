using System;
using Microsoft.Win32;

public static partial class EnumTextExtensions
{
	public static DotNetVersion ParseFrameworkVersion(string text, DotNetVersion defaultValue)
	{
		int key = 9;
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_2_0;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_3_0;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_3_5;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_3_5_SP1;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_0;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_0_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_0_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_Client_Beta;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_Full_Beta;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_1_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_1_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_2_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_5_2_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_Client_Beta;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_Full_Beta;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_1_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_1_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_2_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_6_2_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_7_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_7_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_7_1_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_7_1_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_7_2_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_7_2_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_8_Client;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NET_4_8_Full;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			return DotNetVersion.NetFuture;
		}
		return defaultValue;
	}

	public static string GetProfileName(this Layout value)
	{
		int key = 15;
		if (value == Layout.Third)
		{
			return Logger.Decode("", key);
		}
		if (value == Layout.Second)
		{
			return Logger.Decode("", key);
		}
		if (value == Layout.First)
		{
			return Logger.Decode("", key);
		}
		return Logger.Decode("", key);
	}

	public static string ToRegistryTypeName(this RegistryValueKind kind)
	{
		int key = 10;
		switch (kind)
		{
		case RegistryValueKind.Binary:
			return Logger.Decode("", key);
		case RegistryValueKind.DWord:
			return Logger.Decode("", key);
		case RegistryValueKind.ExpandString:
			return Logger.Decode("", key);
		case RegistryValueKind.MultiString:
			return Logger.Decode("", key);
		case RegistryValueKind.None:
			return Logger.Decode("", key);
		case RegistryValueKind.QWord:
			return Logger.Decode("", key);
		case RegistryValueKind.String:
			return Logger.Decode("", key);
		default:
			return Logger.Decode("", key);
		}
	}

	public static RegistryValueKind ParseRegistryValueKind(string text, RegistryValueKind defaultValue)
	{
		int key = 15;
		RegistryValueKind result = defaultValue;
		if (string.IsNullOrEmpty(text))
		{
			return result;
		}
		if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			result = RegistryValueKind.Binary;
		}
		else if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			result = RegistryValueKind.DWord;
		}
		else if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			result = RegistryValueKind.ExpandString;
		}
		else if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			result = RegistryValueKind.MultiString;
		}
		else if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			result = RegistryValueKind.None;
		}
		else if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			result = RegistryValueKind.QWord;
		}
		else if (string.Compare(text, Logger.Decode("", key), ignoreCase: true) == 0)
		{
			result = RegistryValueKind.String;
		}
		return result;
	}
}
