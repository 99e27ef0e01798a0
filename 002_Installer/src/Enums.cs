/// <summary>
/// Named value sets shared by the installer code. Every member has an explicit number, so moving
/// members around changes no stored or compared value, but renumbering does. Several enums give one
/// number two names. Such aliases compare equal, a switch cannot list both as separate cases, and
/// Enum.ToString returns only one of them with no guaranteed choice. In every enum here, default(T)
/// is the member numbered zero, which is not always the first one declared.
/// </summary>
public enum Alignment
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
}

public enum Direction
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
}

public enum Orientation
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
}

/// <summary>
/// UserReg and PublicReg reuse the numbers of HKCU and HKLM, so a stored 1 or 2 reads back as
/// either name. UserFile and PublicFile continue the sequence at 3 and 4 and have no alias.
/// </summary>
public enum StorageScope
{
  Unknown = 0,
  HKCU = 1,
  HKLM = 2,
  UserReg = 1,
  PublicReg = 2,
  UserFile = 3,
  PublicFile = 4,
}

public enum ToggleState
{
  First = 0,
  Second = 1,
}

/// <summary>
/// Default is 0 here and in the two proxy enums below, so an unassigned proxy setting reads as
/// Default.
/// </summary>
public enum ProxyType
{
  Default = 0,
  Specified = 1,
  None = 2,
}

public enum ProxyAuthType
{
  Default = 0,
  None = 1,
  Basic = 2,
  Digest = 3,
  NTLM = 4,
  Windows = 5,
}

public enum ProxyCredentialsMode
{
  Default = 0,
  None = 1,
  Network = 2,
  System = 3,
}

/// <summary>
/// All is 3, which is numerically User | Machine (1 | 2). A mask test such as (scope &amp; User) !=
/// 0 is therefore true for both User and All.
/// </summary>
public enum AccountScope
{
  Unknown = 0,
  User = 1,
  Machine = 2,
  All = 3,
}

public enum SelectionMode
{
  First = 0,
  Second = 1,
  Third = 2,
}

public enum Density
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
}

public enum WriteMode
{
  /// <summary>
  /// An unassigned WriteMode is Update (0).
  /// </summary>
  Update = 0,
  Append = 1,
  Overwrite = 2,
}

public enum Stage
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
  Fifth = 4,
}

/// <summary>
/// Unknown is the highest value (6), not zero, so an unset UpdateStatus reads as Added. The numbers
/// run from 0 to 6 with no gaps.
/// </summary>
public enum UpdateStatus
{
  Added = 0,
  Newer = 1,
  Patch = 2,
  Same = 3,
  Outdated = 4,
  Deleted = 5,
  Unknown = 6,
}

public enum Phase
{
  First = 0,
  Second = 1,
  Third = 2,
}

public enum Visibility
{
  First = 0,
  Second = 1,
}

public enum Polarity
{
  First = 0,
  Second = 1,
  /// <summary>
  /// Leaf is an alias of Second (1), so Polarity has only two distinct values.
  /// </summary>
  Leaf = Second,
}

public enum Corner
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
}

public enum Anchor
{
  First = 0,
  Second = 1,
  Third = 2,
}

public enum Weight
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
}

public enum Grade
{
  First = 0,
  Second = 1,
  Third = 2,
}

public enum Switch
{
  First = 0,
  Second = 1,
}

/// <summary>
/// Unknown is 2 rather than 0, so a default or unassigned channel reads as Beta.
/// </summary>
public enum ReleaseChannel
{
  Beta = 0,
  Regular = 1,
  Unknown = 2,
}

/// <summary>
/// An unassigned InstallAction is Install (0), not None (2).
/// </summary>
public enum InstallAction
{
  Install = 0,
  Copy = 1,
  None = 2,
}

/// <summary>
/// File, Directory and Shortcut alias SystemFiles, RootFiles and AllFiles (0, 1, 3). OnlyFiles (2)
/// has no alias, so the type holds four distinct values under seven names.
/// </summary>
public enum FileScope
{
  SystemFiles = 0,
  RootFiles = 1,
  OnlyFiles = 2,
  AllFiles = 3,
  File = SystemFiles,
  Directory = RootFiles,
  Shortcut = AllFiles,
}

public enum Strategy
{
  First = 0,
  Second = 1,
  Third = 2,
}

/// <summary>
/// Add is 0, so an unassigned ItemAction is Add, not NoAction.
/// </summary>
public enum ItemAction
{
  Add = 0,
  NoAction = 1,
}

/// <summary>
/// Unknown is 0, so an unassigned RegistryHive2 reads as Unknown rather than ClassesRoot.
/// </summary>
public enum RegistryHive2
{
  Unknown = 0,
  ClassesRoot = 1,
  CurrentConfig = 2,
  CurrentUser = 3,
  LocalMachine = 4,
  Users = 5,
}

public enum Tier
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
  Fifth = 4,
  Sixth = 5,
  Seventh = 6,
}

/// <summary>
/// Zero is declared last but numbered 0, so it is the default value. Enum.GetValues sorts by
/// number, so it lists Zero first.
/// </summary>
public enum Kind
{
  First = 1,
  Second = 2,
  Third = 3,
  Zero = 0,
}

public enum Source2
{
  First = 0,
  Second = 1,
  Third = 2,
}

public enum Target
{
  First = 0,
  Second = 1,
  Third = 2,
}

/// <summary>
/// Unknown and None share 0. The remaining values climb from 1 to 32 with the version in their
/// names, NetFuture above all of them, and each Client/Full pair sits at adjacent even and odd
/// numbers. A numeric test such as v &gt;= NET_4_5_Full (11) therefore also accepts
/// NET_4_5_1_Client (12) and the 4.6 beta entries (16, 17).
/// </summary>
public enum DotNetVersion
{
  Unknown = 0,
  None = 0,
  NET_2_0 = 1,
  NET_3_0 = 2,
  NET_3_5 = 3,
  NET_3_5_SP1 = 4,
  NET_4_0 = 5,
  NET_4_0_Client = 6,
  NET_4_0_Full = 7,
  NET_4_5_Client_Beta = 8,
  NET_4_5_Full_Beta = 9,
  NET_4_5_Client = 10,
  NET_4_5_Full = 11,
  NET_4_5_1_Client = 12,
  NET_4_5_1_Full = 13,
  NET_4_5_2_Client = 14,
  NET_4_5_2_Full = 15,
  NET_4_6_Client_Beta = 16,
  NET_4_6_Full_Beta = 17,
  NET_4_6_Client = 18,
  NET_4_6_Full = 19,
  NET_4_6_1_Client = 20,
  NET_4_6_1_Full = 21,
  NET_4_6_2_Client = 22,
  NET_4_6_2_Full = 23,
  NET_4_7_Client = 24,
  NET_4_7_Full = 25,
  NET_4_7_1_Client = 26,
  NET_4_7_1_Full = 27,
  NET_4_7_2_Client = 28,
  NET_4_7_2_Full = 29,
  NET_4_8_Client = 30,
  NET_4_8_Full = 31,
  NetFuture = 32,
}

public enum Layout
{
  First = 0,
  Second = 1,
  Third = 2,
}

/// <summary>
/// Applied, Skipped and Failed alias First, Second and Third, so the type has three distinct values
/// and ToString may report either name.
/// </summary>
public enum Scope
{
  First = 0,
  Second = 1,
  Third = 2,
  Applied = First,
  Skipped = Second,
  Failed = Third,
}

public enum Severity
{
  First = 0,
  Second = 1,
  Third = 2,
}

public enum Flag
{
  First = 0,
  Second = 1,
}

public enum Channel2
{
  First = 0,
  Second = 1,
  Third = 2,
}

/// <summary>
/// Unknown is 4, above Admin (3), so a numeric test like level &gt;= Admin is true for Unknown as
/// well.
/// </summary>
public enum AccessLevel
{
  Guest = 0,
  User = 1,
  PowerUser = 2,
  Admin = 3,
  Unknown = 4,
}

/// <summary>
/// None is 0, and the other values climb with the year in their names, mostly in x86/x64 pairs.
/// eVCR2010x86SP1Beta (9) has no x64 partner. From 26 the names switch prefix, but the numbering
/// continues unbroken up to 29.
/// </summary>
public enum VcRedistVersion
{
  None = 0,
  eVCR2005x86sp1 = 1,
  eVCR2005x64sp1 = 2,
  eVCR2008x86 = 3,
  eVCR2008x64 = 4,
  eVCR2008x86sp1 = 5,
  eVCR2008x64sp1 = 6,
  eVCR2010x86 = 7,
  eVCR2010x64 = 8,
  eVCR2010x86SP1Beta = 9,
  eVCR2010x86sp1 = 10,
  eVCR2010x64sp1 = 11,
  eVCR2012x86 = 12,
  eVCR2012x64 = 13,
  eVCR2012x86up1 = 14,
  eVCR2012x64up1 = 15,
  eVCR2012x86up3 = 16,
  eVCR2012x64up3 = 17,
  eVCR2012x86up4 = 18,
  eVCR2012x64up4 = 19,
  eVCR2013x86 = 20,
  eVCR2013x64 = 21,
  eVCR2015x86 = 22,
  eVCR2015x64 = 23,
  eVCR2017x86 = 24,
  eVCR2017x64 = 25,
  VcRedist2019x86 = 26,
  VcRedist2019x64 = 27,
  VcRedist2022x86 = 28,
  VcRedist2022x64 = 29,
}

public enum Placement
{
  First = 0,
  Second = 1,
}

public enum Level
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
  Fifth = 4,
  Sixth = 5,
  Seventh = 6,
}

public enum Mode
{
  First = 0,
  Second = 1,
}

public enum Priority
{
  First = 0,
  Second = 1,
  Third = 2,
  Fourth = 3,
}

/// <summary>
/// Each member's name repeats its number, and the numbers have gaps (for example there is no 1, 3
/// or 10059). Casting an unlisted int gives an unnamed value: Enum.IsDefined returns false for it
/// and ToString prints the digits.
/// </summary>
public enum ErrorCode2
{
  /// <summary>
  /// Code0 is the default for an unassigned ErrorCode2.
  /// </summary>
  Code0 = 0,
  Code2 = 2,
  Code5 = 5,
  Code259 = 259,
  Code10004 = 10004,
  Code10013 = 10013,
  Code10014 = 10014,
  Code10022 = 10022,
  Code10024 = 10024,
  Code10035 = 10035,
  Code10036 = 10036,
  Code10037 = 10037,
  Code10038 = 10038,
  Code10039 = 10039,
  Code10040 = 10040,
  Code10041 = 10041,
  Code10042 = 10042,
  Code10043 = 10043,
  Code10044 = 10044,
  Code10045 = 10045,
  Code10046 = 10046,
  Code10047 = 10047,
  Code10048 = 10048,
  Code10049 = 10049,
  Code10050 = 10050,
  Code10051 = 10051,
  Code10052 = 10052,
  Code10053 = 10053,
  Code10054 = 10054,
  Code10055 = 10055,
  Code10056 = 10056,
  Code10057 = 10057,
  Code10058 = 10058,
  Code10060 = 10060,
  Code10061 = 10061,
  Code10064 = 10064,
  Code10065 = 10065,
  Code10067 = 10067,
  Code10091 = 10091,
  Code10092 = 10092,
  Code10093 = 10093,
  Code10101 = 10101,
  Code10109 = 10109,
  Code11001 = 11001,
  Code11002 = 11002,
  Code11003 = 11003,
  Code11004 = 11004,
  Code12000 = 12000,
  Code12001 = 12001,
  Code12002 = 12002,
  Code12003 = 12003,
  Code12004 = 12004,
  Code12005 = 12005,
  Code12006 = 12006,
  Code12007 = 12007,
  Code12008 = 12008,
  Code12009 = 12009,
  Code12010 = 12010,
  Code12011 = 12011,
  Code12012 = 12012,
  Code12013 = 12013,
  Code12014 = 12014,
  Code12015 = 12015,
  Code12016 = 12016,
  Code12017 = 12017,
  Code12018 = 12018,
  Code12019 = 12019,
  Code12800 = 12800,
  Code16000 = 16000,
  Code20000 = 20000,
  Code20001 = 20001,
  Code20002 = 20002,
  Code20003 = 20003,
  Code20004 = 20004,
  Code20005 = 20005,
  Code20006 = 20006,
  Code20007 = 20007,
  Code20008 = 20008,
  Code20009 = 20009,
  Code20010 = 20010,
  Code21000 = 21000,
  Code21001 = 21001,
  Code21002 = 21002,
  Code21003 = 21003,
  Code21004 = 21004,
  Code21005 = 21005,
  Code21006 = 21006,
  Code21007 = 21007,
  Code21008 = 21008,
  Code21009 = 21009,
  Code21010 = 21010,
  Code21011 = 21011,
  Code21012 = 21012,
  Code21013 = 21013,
  Code21014 = 21014,
  Code21015 = 21015,
  Code21016 = 21016,
  Code21017 = 21017,
  Code21018 = 21018,
  Code21019 = 21019,
  Code21020 = 21020,
  Code21021 = 21021,
  Code21022 = 21022,
  Code21023 = 21023,
  Code21024 = 21024,
  Code21025 = 21025,
  Code21026 = 21026,
  Code21027 = 21027,
  Code21028 = 21028,
  Code21029 = 21029,
  Code21030 = 21030,
  Code21800 = 21800,
  Code21801 = 21801,
  Code21802 = 21802,
  Code23000 = 23000,
  Code23001 = 23001,
  Code23002 = 23002,
  Code23003 = 23003,
  Code23004 = 23004,
  Code23005 = 23005,
  Code23006 = 23006,
  Code23007 = 23007,
  Code23008 = 23008,
  Code23009 = 23009,
  Code23010 = 23010,
  Code23011 = 23011,
  Code23012 = 23012,
  Code23014 = 23014,
  Code23015 = 23015,
  Code23016 = 23016,
  Code23017 = 23017,
  Code23018 = 23018,
  Code23019 = 23019,
  Code23020 = 23020,
  Code23021 = 23021,
  Code23022 = 23022,
  Code23023 = 23023,
  Code23024 = 23024,
  Code23025 = 23025,
  Code23026 = 23026,
  Code23027 = 23027,
  Code23028 = 23028,
  Code23029 = 23029,
  Code23030 = 23030,
  Code23031 = 23031,
  Code23032 = 23032,
  Code23033 = 23033,
  Code23034 = 23034,
  Code23035 = 23035,
  Code23036 = 23036,
  Code23037 = 23037,
  Code23038 = 23038,
  Code23039 = 23039,
  Code23040 = 23040,
  Code23041 = 23041,
  Code23042 = 23042,
  Code23043 = 23043,
  Code23044 = 23044,
  Code23045 = 23045,
  Code23046 = 23046,
  Code23047 = 23047,
  Code23048 = 23048,
  Code23500 = 23500,
  Code23501 = 23501,
  Code23502 = 23502,
  Code23503 = 23503,
  Code23504 = 23504,
  Code23505 = 23505,
  Code23506 = 23506,
  Code23507 = 23507,
  Code23508 = 23508,
  Code23509 = 23509,
  Code23510 = 23510,
  Code23511 = 23511,
  Code23512 = 23512,
  Code23513 = 23513,
  Code23514 = 23514,
  Code23515 = 23515,
  Code23516 = 23516,
  Code24000 = 24000,
  Code24001 = 24001,
  Code24002 = 24002,
  Code24003 = 24003,
  Code24004 = 24004,
  Code24005 = 24005,
  Code24006 = 24006,
  Code24007 = 24007,
  Code24008 = 24008,
  Code24009 = 24009,
  Code24010 = 24010,
  Code24011 = 24011,
  Code24012 = 24012,
  Code24013 = 24013,
  Code24014 = 24014,
  Code24015 = 24015,
  Code24016 = 24016,
  Code24017 = 24017,
  Code24018 = 24018,
  Code24019 = 24019,
  Code24020 = 24020,
  Code24021 = 24021,
  Code24022 = 24022,
  Code24023 = 24023,
  Code24024 = 24024,
  Code24025 = 24025,
  Code24026 = 24026,
  Code24027 = 24027,
  Code24028 = 24028,
  Code24029 = 24029,
  Code24030 = 24030,
  Code24031 = 24031,
  Code24032 = 24032,
  Code24033 = 24033,
  Code24034 = 24034,
  Code24035 = 24035,
  Code24036 = 24036,
  Code24037 = 24037,
  Code24038 = 24038,
  Code24039 = 24039,
  Code24040 = 24040,
  Code24041 = 24041,
  Code24042 = 24042,
  Code24043 = 24043,
  Code24044 = 24044,
  Code24045 = 24045,
  Code25000 = 25000,
  Code25001 = 25001,
  Code25002 = 25002,
  Code25003 = 25003,
  Code25004 = 25004,
  Code25005 = 25005,
  Code25006 = 25006,
  Code25007 = 25007,
  Code25008 = 25008,
  Code25009 = 25009,
  Code25010 = 25010,
  Code25011 = 25011,
  Code25012 = 25012,
  Code25013 = 25013,
  Code25014 = 25014,
  Code25015 = 25015,
  Code25016 = 25016,
  Code25502 = 25502,
  Code25504 = 25504,
  Code25505 = 25505,
  Code25506 = 25506,
  Code25507 = 25507,
  Code25508 = 25508,
  Code25509 = 25509,
  Code25510 = 25510,
  Code25511 = 25511,
  Code26400 = 26400,
  Code26401 = 26401,
  Code26403 = 26403,
  Code26404 = 26404,
  Code26407 = 26407,
  Code26408 = 26408,
  Code26417 = 26417,
  Code26419 = 26419,
  Code26500 = 26500,
  Code26501 = 26501,
  Code26502 = 26502,
  Code26503 = 26503,
  Code26504 = 26504,
  Code26505 = 26505,
  Code26511 = 26511,
  Code26550 = 26550,
  Code26598 = 26598,
  Code26599 = 26599,
  Code27404 = 27404,
  Code28501 = 28501,
  Code28502 = 28502,
  Code28530 = 28530,
  Code28534 = 28534,
  Code28550 = 28550,
  Code28552 = 28552,
  Code28553 = 28553,
  Code30000 = 30000,
  Code30001 = 30001,
  Code30002 = 30002,
  Code30003 = 30003,
  Code30004 = 30004,
  Code30005 = 30005,
  Code30006 = 30006,
  Code30007 = 30007,
  Code30008 = 30008,
  Code30009 = 30009,
  Code30010 = 30010,
  Code30011 = 30011,
  Code30012 = 30012,
  Code31000 = 31000,
  Code31001 = 31001,
  Code31002 = 31002,
  Code31003 = 31003,
  Code31004 = 31004,
  Code31005 = 31005,
  Code31006 = 31006,
  Code31007 = 31007,
  Code31008 = 31008,
  Code31009 = 31009,
  Code31010 = 31010,
  Code31011 = 31011,
  Code31012 = 31012,
  Code31013 = 31013,
  Code31014 = 31014,
  Code31015 = 31015,
  Code31016 = 31016,
  Code31017 = 31017,
  Code31018 = 31018,
  Code31019 = 31019,
  Code31020 = 31020,
  Code31021 = 31021,
  Code31022 = 31022,
  Code31023 = 31023,
  Code31024 = 31024,
  Code31100 = 31100,
  Code31101 = 31101,
  Code31102 = 31102,
  Code31103 = 31103,
  Code31104 = 31104,
  Code31105 = 31105,
  Code31106 = 31106,
  Code31107 = 31107,
  Code31108 = 31108,
  Code31109 = 31109,
  Code31110 = 31110,
  Code31111 = 31111,
  Code31112 = 31112,
  Code31113 = 31113,
  Code31114 = 31114,
  Code31500 = 31500,
  Code31501 = 31501,
  Code31502 = 31502,
  Code31503 = 31503,
  Code31504 = 31504,
  Code31505 = 31505,
  Code31506 = 31506,
  Code32000 = 32000,
  Code32001 = 32001,
  Code32002 = 32002,
  Code32003 = 32003,
  Code32004 = 32004,
  Code32005 = 32005,
  Code32006 = 32006,
  Code32007 = 32007,
  Code32008 = 32008,
  Code32009 = 32009,
  Code32010 = 32010,
  Code32011 = 32011,
  Code32012 = 32012,
  Code32013 = 32013,
  Code32014 = 32014,
  Code32015 = 32015,
  Code32016 = 32016,
  Code32500 = 32500,
  Code32501 = 32501,
  Code32502 = 32502,
  Code32503 = 32503,
  Code32504 = 32504,
  Code32505 = 32505,
  Code32506 = 32506,
  Code32507 = 32507,
  Code32508 = 32508,
  Code32509 = 32509,
  Code32510 = 32510,
  Code32511 = 32511,
  Code32512 = 32512,
  Code32513 = 32513,
  Code32514 = 32514,
  Code32515 = 32515,
  Code32516 = 32516,
  Code32517 = 32517,
  Code32600 = 32600,
  Code32601 = 32601,
  Code33000 = 33000,
  Code34000 = 34000,
  Code34500 = 34500,
  Code34501 = 34501,
  Code34502 = 34502,
  Code34503 = 34503,
  Code34504 = 34504,
  Code34505 = 34505,
  Code34506 = 34506,
  Code34507 = 34507,
  Code34508 = 34508,
  Code35000 = 35000,
  Code35001 = 35001,
  Code35002 = 35002,
  Code35003 = 35003,
  Code35004 = 35004,
  Code35005 = 35005,
  Code35006 = 35006,
  Code35007 = 35007,
  Code35008 = 35008,
  Code35009 = 35009,
  Code35010 = 35010,
  Code35011 = 35011,
  Code35012 = 35012,
  Code35013 = 35013,
  Code35014 = 35014,
  Code35015 = 35015,
  Code35016 = 35016,
  Code35017 = 35017,
  Code35018 = 35018,
}
