using System;

// what ConfigItem reads where its configuration names no value
public static class DefaultValues
{
	public static readonly int c = -1;
	public static readonly string d = "";
	public static readonly string e = "";
	public static readonly string f = "";
	public static readonly bool g = true;
	public static readonly bool h = true;
	public static readonly bool i = false;
	public static readonly string m = "";
	public static readonly string n = "";
	public static readonly string p = "";
	public static readonly string q = "";
	public static readonly string t = "";
	public static readonly string u = "";
	public static readonly string at = "";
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
