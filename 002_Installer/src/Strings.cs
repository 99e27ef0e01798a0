internal static class Strings
{
	internal static readonly string PlatformWin2kString = "Windows 2000";
	internal static readonly string PlatformWinXpString = "Windows XP";
	internal static readonly string PlatformWinVistaString = "Windows Vista";
	internal static readonly string PlatformWin7String = "Windows 7";
	internal static readonly string PlatformWin8String = "Windows 8";
	internal static readonly string PlatformWin81String = "Windows 8.1";
	internal static readonly string PlatformWin10String = "Windows 10";
	internal static readonly string PlatformWin11String = "Windows 11";
	internal static readonly string PlatformWin6String = "Windows NT 6";
	internal static readonly string PlatformUnknownString = "Unknown";
	internal static readonly string PlatformFormatString = "Windows NT {0}.{1}";
	internal static readonly string PlatformString = "Unknown platform";
	internal static readonly string WindowsString = "Windows";
	internal static readonly string RegKeyString = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
	internal static readonly string RegMachValueString = "ProductName";
	internal static readonly string RegFallbackValueString = "EditionID";
	internal static readonly string AttribsString = "SELECT Caption, ProductType FROM Win32_OperatingSystem";
	internal static readonly string ProcessorString = "Caption";
	internal static readonly string LevelString = "ProductType";
	internal static readonly string L1String = " (Workstation)";
	internal static readonly string L2String = " (Domain Controller)";
	internal static readonly string L3String = " (Server)";
	internal static readonly string CharString = "?";
	internal static readonly string DotString = ".";
}
