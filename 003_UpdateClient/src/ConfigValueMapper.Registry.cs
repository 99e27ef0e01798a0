/*
 * Converts between text from configuration and the registry enums, in both directions. The Parse
 * methods take a string and a fallback. Null, empty or unmatched text yields the fallback, and any
 * other text is compared case-insensitively against constants from UtilityCommon, with the first
 * matching arm deciding. The To and Get extension methods go the other way, turning an enum value
 * into a fixed string and returning an empty string for values not listed. The methods share no
 * state and can be called in any order.
 */
using System;
using System.Management;
using Microsoft.Win32;


public static partial class ConfigValueMapper
{
    public static string ToRegistryTypeName (this RegistryValueKind value) => value switch
    {
        RegistryValueKind.Unknown       => "",
        RegistryValueKind.None          => "",
        RegistryValueKind.String        => "",
        RegistryValueKind.ExpandString  => "",
        RegistryValueKind.Binary        => "",
        RegistryValueKind.DWord         => "",
        RegistryValueKind.MultiString   => "",
        RegistryValueKind.QWord         => "",
        _                               => "",
    };

    /// <summary>
    /// Both null and "" return defaultValue before any comparison, so a missing setting and an
    /// empty one behave alike. string.Compare with ignoreCase true uses the current culture, so
    /// text that differs from a constant only in case still matches its RegistryValueKind. Arms are
    /// checked top to bottom and the first hit wins. Text that matches none quietly yields
    /// defaultValue rather than throwing.
    /// </summary>
    public static RegistryValueKind ParseRegistryValueKind (string text, RegistryValueKind defaultValue) => text switch
    {
        null                                                                => defaultValue,
        ""                                                                  => defaultValue,
        _ when string.Compare( text, UtilityCommon.eVCRedist.RegNone, true ) == 0  => RegistryValueKind.None,
        _ when string.Compare( text, UtilityCommon.eVCRedist.RegMultiSz, true ) == 0  => RegistryValueKind.MultiString,
        _ when string.Compare( text, UtilityCommon.eVCRedist.RegQword, true ) == 0  => RegistryValueKind.QWord,
        _ when string.Compare( text, UtilityCommon.eVCRedist.RegBinary, true ) == 0  => RegistryValueKind.Binary,
        _ when string.Compare( text, UtilityCommon.eVCRedist.RegSz, true ) == 0  => RegistryValueKind.String,
        _ when string.Compare( text, UtilityCommon.eVCRedist.RegExpandSz, true ) == 0  => RegistryValueKind.ExpandString,
        _ when string.Compare( text, UtilityCommon.eVCRedist.RegDword, true ) == 0  => RegistryValueKind.DWord,
        _                                                                   => defaultValue,
    };



    /// <summary>
    /// Produces a qualified label such as "RegistryView.Registry32" for the three defined views,
    /// and any other numeric value cast to RegistryView yields an empty string. ParseRegistryView
    /// matches against the eRegistryView constants instead of these literals, so whether a label
    /// parses back depends on those constants' values.
    /// </summary>
    public static string ToRegistryViewName (this RegistryView view) => view switch
    {
         RegistryView.Registry64   => "RegistryView.Registry64",
         RegistryView.Registry32   => "RegistryView.Registry32",
         RegistryView.Default      => "RegistryView.Default",
        _                           => "",
    };

    /// <summary>
    /// Follows the same pattern as ParseRegistryValueKind: null or empty gives defaultValue, and
    /// otherwise the text is matched case-insensitively against three eRegistryView constants. For
    /// example, ParseRegistryView("", RegistryView.Registry64) returns Registry64 without comparing
    /// anything. Unmatched text also returns the caller's default, so the default decides the view
    /// whenever the setting is absent or unrecognised.
    /// </summary>
    public static RegistryView ParseRegistryView (string text, RegistryView defaultValue) => text switch
    {
        null                                                                                => defaultValue,
        ""                                                                                  => defaultValue,
        _ when string.Compare( text, UtilityCommon.eRegistryView.RegistryView64, true ) == 0  => RegistryView.Registry64,
        _ when string.Compare( text, UtilityCommon.eRegistryView.RegistryView32, true ) == 0  => RegistryView.Registry32,
        _ when string.Compare( text, UtilityCommon.eRegistryView.RegistryViewDefault, true ) == 0  => RegistryView.Default,
        _                                                                                   => defaultValue,
    };



    /// <summary>
    /// Each target has two accepted spellings, a short and a long name from eWMIQueryRoot, and both
    /// map to the same result. The LocalMachine names give Architecture.b, the CurrentUser names
    /// give Architecture.c and the Users names give Architecture.a. The comparison ignores case,
    /// and null, empty or unmatched text returns defaultValue.
    /// </summary>
    public static Architecture ParseRegistryHive (string text, Architecture defaultValue) => text switch
    { 
        null                                                                    => defaultValue,
        ""                                                                      => defaultValue,
        _ when string.Compare( text, UtilityCommon.eWMIQueryRoot.LocalMachineShortName, true ) == 0  => Architecture.b,
        _ when string.Compare( text, UtilityCommon.eWMIQueryRoot.LocalMachineLongName, true ) == 0 => Architecture.b,
        _ when string.Compare( text, UtilityCommon.eWMIQueryRoot.CurrentUserShortName, true ) == 0 => Architecture.c,
        _ when string.Compare( text, UtilityCommon.eWMIQueryRoot.CurrentUserLongName, true ) == 0 => Architecture.c,
        _ when string.Compare( text, UtilityCommon.eWMIQueryRoot.UsersShortName, true ) == 0 => Architecture.a,
        _ when string.Compare( text, UtilityCommon.eWMIQueryRoot.UsersLongName, true ) == 0 => Architecture.a,
        _                                                                       => defaultValue,
    };



    /// <summary>
    /// Maps each listed eVCRedistVersion member to a fixed dotted version string. The x86 and x64
    /// members of one release share the same string, so the label alone does not tell the
    /// architecture apart. Members not listed return an empty string instead of throwing.
    /// </summary>
    public static string GetVCRedistLabel (this UtilityCommon.eVCRedistVersion version) => version switch
    {
        UtilityCommon.eVCRedistVersion.eVCR2005x86sp1       => "8.0.50727.6195",
        UtilityCommon.eVCRedistVersion.eVCR2005x64sp1       => "8.0.50727.6195",
        UtilityCommon.eVCRedistVersion.eVCR2008x86          => "9.0.30729.4148",
        UtilityCommon.eVCRedistVersion.eVCR2008x64          => "9.0.30729.4148",
        UtilityCommon.eVCRedistVersion.eVCR2008x86sp1       => "9.0.30729.6161",
        UtilityCommon.eVCRedistVersion.eVCR2008x64sp1       => "9.0.30729.6161",
        UtilityCommon.eVCRedistVersion.eVCR2010x86          => "10.0.40219.1",
        UtilityCommon.eVCRedistVersion.eVCR2010x64          => "10.0.40219.1",
        UtilityCommon.eVCRedistVersion.eVCR2010x86SP1Beta   => "10.0.30319.0",
        UtilityCommon.eVCRedistVersion.eVCR2010x86sp1       => "10.0.40219.325",
        UtilityCommon.eVCRedistVersion.eVCR2010x64sp1       => "10.0.40219.325",
        UtilityCommon.eVCRedistVersion.eVCR2012x86          => "11.0.50727.1",
        UtilityCommon.eVCRedistVersion.eVCR2012x64          => "11.0.50727.1",
        UtilityCommon.eVCRedistVersion.eVCR2012x86up1       => "11.0.51106.1",
        UtilityCommon.eVCRedistVersion.eVCR2012x64up1       => "11.0.51106.1",
        UtilityCommon.eVCRedistVersion.eVCR2012x86up3       => "11.0.60610.1",
        UtilityCommon.eVCRedistVersion.eVCR2012x64up3       => "11.0.60610.1",
        UtilityCommon.eVCRedistVersion.eVCR2012x86up4       => "11.0.61030.0",
        UtilityCommon.eVCRedistVersion.eVCR2012x64up4       => "11.0.61030.0",
        UtilityCommon.eVCRedistVersion.eVCR2013x86          => "12.0.30501.0",
        UtilityCommon.eVCRedistVersion.eVCR2013x64          => "12.0.30501.0",
        UtilityCommon.eVCRedistVersion.eVCR2015x86          => "14.0.23026.0",
        UtilityCommon.eVCRedistVersion.eVCR2015x64          => "14.0.23026.0",
        UtilityCommon.eVCRedistVersion.eVCR2017x86          => "14.0.24215.1",
        UtilityCommon.eVCRedistVersion.eVCR2017x64          => "14.0.24215.1",
        UtilityCommon.eVCRedistVersion.eVCR2019x86          => "14.20.27821.0",
        UtilityCommon.eVCRedistVersion.eVCR2019x64          => "14.20.27821.0",
        UtilityCommon.eVCRedistVersion.eVCR2022x86          => "14.38.33130.0",
        UtilityCommon.eVCRedistVersion.eVCR2022x64          => "14.38.33130.0",
        _ => "",
    };



}
