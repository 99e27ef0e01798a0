/*
 * Builds text descriptions of the running operating system and its version from three sources: the
 * runtime's `Environment.OSVersion`, the native `RtlGetVersion` call, and registry values under
 * `HKEY_LOCAL_MACHINE`. `GetOsVersion` caches its result, which feeds `IsWindows10`, and that in
 * turn gates `GetProductName`'s registry lookup. `GetOsDescription` combines the runtime version
 * string with a name that `GetWindowsName` picks from the major, minor and build numbers. Every
 * public query catches its own exceptions and returns a fallback, null or partial text instead of
 * throwing.
 */
using System;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;
public static class OsInfo
{
	/// <summary>
	/// Sequential layout mirroring the block that `RtlGetVersion` fills; `Size` must hold the
	/// struct's marshalled size before the call.
	/// </summary>
	internal struct NativeOsVersionInfo
	{
		internal int Size;

		internal int MajorVersion;

		internal int MinorVersion;

		internal int BuildNumber;

		internal int PlatformId;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		internal string CsdVersion;

		internal ushort ServicePackMajor;

		internal ushort ServicePackMinor;

		internal short SuiteMask;

		internal byte ProductType;

		internal byte Reserved;
	}

	/// <summary>
	/// Set once on the first `GetOsVersion` call and returned from then on.
	/// </summary>
	private static Version os_version_;

	private static string product_name_;

	private static readonly string RegKey = Strings.RegKeyString;

	private static readonly string RegMachValueName = Strings.RegMachValueString;

	private static readonly string RegFallbackValueName = Strings.RegFallbackValueString;

	[DllImport("ntdll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
	[SecurityCritical]
	internal static extern int RtlGetVersion(ref NativeOsVersionInfo versionInformation);

	public static string GetOsDescription()
	{
		// Kept as the result if the runtime query throws; the catch also resets to it.
		string text = Strings.PlatformString;
		try
		{
			text = Environment.OSVersion.VersionString;
			string text2 = GetCurrentWindowsName();
			if (!string.IsNullOrEmpty(text2))
			{
				// The result looks like the runtime version string, then a space, the chosen name
				// and a trailing space.
				text = text + ' ' + text2 + ' ';
			}
		}
		catch
		{
			text = Strings.PlatformString;
		}
		return text;
	}

	public static string ReadWmiOsDetails()
	{
		string text = "";
		try
		{
			text = "";
			ManagementObjectCollection managementObjectCollection = new ManagementObjectSearcher(new ObjectQuery(Strings.AttribsString)).Get();
			if (managementObjectCollection.Count > 0)
			{
				foreach (ManagementObject item in managementObjectCollection)
				{
					object obj = item[Strings.ProcessorString];
					if (obj != null)
					{
						text += obj.ToString();
					}
					else
					{
						text += Strings.CharString;
					}
					object obj2 = item[Strings.LevelString];
					if (obj2 != null)
					{
						// A level value that is not a boxed `uint` throws here, and the catch
						// below ends the loop.
						switch ((uint)obj2)
						{
						case 2u:
							text += Strings.L2String;
							break;
						case 1u:
							text += Strings.L1String;
							break;
						case 3u:
							text += Strings.L3String;
							break;
						default:
							text += Strings.CharString;
							break;
						}
					}
				}
			}
		}
		catch
		{
		}
		// After an exception this is whatever text was appended before the failure, possibly
		// empty.
		return text;
	}

	[SpecialName]
	public static bool IsWindows10()
	{
		try
		{
			if (GetOsVersion().Major == 10)
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public static Version GetOsVersion()
	{
		if (os_version_ == null)
		{
			Version version = Environment.OSVersion.Version;
			// The native version replaces the runtime one only when the version string contains
			// `Strings.WindowsString` and the native call succeeds.
			if (Environment.OSVersion.VersionString.Contains(Strings.WindowsString))
			{
				Version nativeVersion = GetNativeVersion();
				if (nativeVersion != (Version)null)
				{
					version = nativeVersion;
				}
			}
			os_version_ = version;
		}
		return os_version_;
	}

	private static Version GetNativeVersion()
	{
		Version result = null;
		try
		{
			NativeOsVersionInfo versionInformation = new NativeOsVersionInfo
			{
				Size = Marshal.SizeOf(typeof(NativeOsVersionInfo))
			};
			// Zero is the success status; otherwise the result stays null and the caller keeps the
			// runtime version.
			if (RtlGetVersion(ref versionInformation) == 0)
			{
				result = new Version(versionInformation.MajorVersion, versionInformation.MinorVersion, versionInformation.BuildNumber, 0);
			}
		}
		catch
		{
		}
		return result;
	}

	public static string GetProductName()
	{
		// Only a non-empty result is cached, so a miss repeats the registry lookup on the next
		// call.
		if (string.IsNullOrEmpty(product_name_))
		{
			if (IsWindows10())
			{
				// The 64-bit view is tried first; the 32-bit view is used when it gives null or
				// empty.
				string text = RegMachValue(RegistryView.Registry64);
				if (string.IsNullOrEmpty(text))
				{
					text = RegMachValue(RegistryView.Registry32);
				}
				if (!string.IsNullOrEmpty(text))
				{
					product_name_ = text;
				}
			}
		}
		return product_name_;
	}

	private static string RegMachValue(RegistryView rv)
	{
		// A 32-bit OS has no 64-bit view, so that request returns null at once.
		if (!Environment.Is64BitOperatingSystem && rv == RegistryView.Registry64)
		{
			return null;
		}
		RegistryKey registryKey = null;
		RegistryKey registryKey2 = null;
		try
		{
			registryKey2 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, rv);
			if (registryKey2 == null)
			{
				return null;
			}
			registryKey = registryKey2.OpenSubKey(RegKey);
			if (registryKey == null)
			{
				return null;
			}
			// A non-string value makes this cast throw, and the catch returns null.
			string text = (string)registryKey.GetValue(RegMachValueName);
			if (text != null)
			{
				text = text.Trim();
			}
			if (string.IsNullOrEmpty(text))
			{
				text = (string)registryKey.GetValue(RegFallbackValueName);
				if (text != null)
				{
					text = text.Trim();
				}
			}
			return text;
		}
		catch
		{
			return null;
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
	}

	public static string GetCurrentWindowsName()
	{
		// Uses the runtime version, not the native one from `GetOsVersion`.
		return GetWindowsName(Environment.OSVersion.Version);
	}

	public static string GetWindowsName(Version v)
	{
		string result = null;
		if (v != (Version)null)
		{
			switch (v.Major)
			{
			case 5:
				switch (v.Minor)
				{
				case 0:
					return Strings.PlatformWin2kString;
				case 1:
					return Strings.PlatformWinXpString;
				case 2:
					return Strings.PlatformWin8String;
				}
				break;
			case 6:
			{
				result = Strings.PlatformWin6String;
				switch (v.Minor)
				{
				case 0:
					result = Strings.PlatformWinVistaString;
					break;
				case 1:
					result = Strings.PlatformWin7String;
					break;
				case 2:
					return Strings.PlatformWin8String;
				case 3:
					result = Strings.PlatformWin81String;
					break;
				}
				// The last build digit becomes a suffix: 6.1 build 7601 gives 7601 % 10 = 1, so
				// the name gets the dot string plus "1". Build 7600 adds nothing, and minor 2
				// returns before this step.
				int num = v.Build % 10;
				if (num > 0)
				{
					result = result + Strings.DotString + num;
				}
				return result;
			}
			case 10:
				if (v.Minor == 0)
				{
					// Build 22000 or higher returns one string; every lower build returns the
					// other.
					if (v.Build >= 22000)
					{
						return Strings.PlatformWin11String;
					}
					if (v.Build >= 21000)
					{
						return Strings.PlatformWin10String;
					}
					return Strings.PlatformWin10String;
				}
				break;
			}
			// Reached for major 5 with an unlisted minor, major 10 with a nonzero minor, and any
			// other major, for example 4.0.
			result = string.Format(Strings.PlatformFormatString, v.Major, v.Minor);
		}
		else
		{
			result = Strings.PlatformUnknownString;
		}
		return result;
	}
}
