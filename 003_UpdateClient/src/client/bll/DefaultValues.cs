using System;

// what ConfigItem reads where its configuration names no value
public static class DefaultValues
{
	public static readonly UtilityCommon.eNetVersion r = UtilityCommon.eNetVersion.Unknown;
	public static readonly UtilityCommon.eVCRedistVersion s = UtilityCommon.eVCRedistVersion.None;
	public static readonly Version v = new Version(0, 0, 0, 0);
	public static readonly Version w = new Version(0, 0, 0, 0);
	public static readonly string x = "";
	public static readonly bool z = false;
	public static readonly int o = 1;
	public static readonly string aa = "";
	public static readonly ConnectionState ab = ConnectionState.Enabled;
	public static readonly bool ae = false;
	public static readonly int af = 0;
	public static readonly string ag = "";
	public static readonly bool ah = false;
	public static readonly int au = 0;
}
