using System;

// what ConfigItem reads where its configuration names no value
public static class DefaultValues
{
	public static readonly int DefaultRecordIndex = -1;
	public static readonly string DefaultRecordName = "";
	public static readonly string DefaultRecordPath = "";
	public static readonly string DefaultRecordComment = "";
	public static readonly bool DefaultRecordEnabled = true;
	public static readonly bool DefaultRecordVisible = true;
	public static readonly bool DefaultRecordPinned = false;
	public static readonly string DefaultRecordLabel = "";
	public static readonly string DefaultRecordOwner = "";
	public static readonly string DefaultRecordCategory = "";
	public static readonly string DefaultRecordSource = "";
	public static readonly string DefaultRecordTarget = "";
	public static readonly string DefaultRecordAlias = "";
	public static readonly string DefaultRecordTag = "";
	public static readonly UtilityCommon.eNetVersion DefaultNetVersion = UtilityCommon.eNetVersion.Unknown;
	public static readonly UtilityCommon.eVCRedistVersion DefaultVCRedistVersion = UtilityCommon.eVCRedistVersion.None;
	public static readonly Version DefaultProductVersion = new Version(0, 0, 0, 0);
	public static readonly Version w = new Version(0, 0, 0, 0);
	public static readonly string x = "";
	public static readonly bool z = false;
	public static readonly int DefaultCount = 1;
	public static readonly string aa = "";
	public static readonly ConnectionState ab = ConnectionState.Enabled;
	public static readonly bool DefaultFlag = false;
	public static readonly int af = 0;
	public static readonly string ag = "";
	public static readonly bool ah = false;
	public static readonly int au = 0;
}
