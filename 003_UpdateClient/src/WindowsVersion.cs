/*
 * Reports which Windows version the process runs on, as a Version, product names, service-pack
 * text, a build description and a WMI caption. GetTrueOsVersion and GetOsDescription start from
 * Environment.OSVersion and, when its version string contains a localized marker, take the numbers
 * from RtlGetVersion in ntdll instead. Product names come from a major/minor/build lookup in
 * GetProductName, and service-pack text comes from a registry value that is read only when the
 * major version is 10. The version, description and service-pack name are cached in static fields
 * after the first successful lookup, so later changes are not seen.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;

public static class WindowsVersion
{
    /// <summary>
    /// Set once by GetTrueOsVersion and never reset.
    /// </summary>
    private static Version _trueOsVersion;
    /// <summary>
    /// Cached only when non-empty, so an empty result is recomputed on the next call.
    /// </summary>
    private static string _osDescription;
    private static readonly string VersionKeyPath = Localizer.b("", 7);
    private static readonly string PrimaryValueName = Localizer.b("", 7);
    private static readonly string FallbackValueName = Localizer.b("", 7);
    /// <summary>
    /// Stays null until the registry yields a non-empty value, so each call before that reads the
    /// registry again.
    /// </summary>
    private static string _servicePackName;
    /// <summary>
    /// Returned by GetBuildDescription when reading the OS version throws.
    /// </summary>
    private static string FallbackText = Localizer.b("", 7);

    /// <summary>
    /// Sequential Unicode layout that matches the extended OS version structure RtlGetVersion
    /// fills; StructSize must hold the marshalled size before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct OsVersionInfo
    {
        internal int StructSize;
        internal int MajorVersion;
        internal int MinorVersion;
        internal int BuildNumber;
        internal int PlatformId;
        /// <summary>
        /// Marshalled as an inline buffer of 128 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        internal string CsdVersion;
        internal ushort ServicePackMajor;
        internal ushort ServicePackMinor;
        internal short SuiteMask;
        internal byte ProductType;
        internal byte Reserved;
    }

    /// <summary>
    /// A return value of 0 means success; callers read the struct only in that case.
    /// </summary>
    [DllImport("ntdll.dll", EntryPoint = "RtlGetVersion", CharSet = CharSet.Unicode, SetLastError = true)]
    [SecurityCritical]
    internal static extern int RtlGetVersion(ref OsVersionInfo versionInfo);

    /// <summary>
    /// Returns true only when the major version is exactly 10; any exception while finding the
    /// version gives false.
    /// </summary>
    public static bool IsWindows10OrLater()
    {
        try
        {
            if (GetTrueOsVersion().Major == 10)
            {
                return true;
            }
        }
        catch
        {
        }
        return false;
    }

    public static Version GetTrueOsVersion()
    {
        // The first result is kept for the life of the process, including a fallback from
        // Environment.OSVersion.
        if (_trueOsVersion != null)
        {
            return _trueOsVersion;
        }

        Version version = Environment.OSVersion.Version;
        // RtlGetVersion is consulted only when the reported version string contains the marker; a
        // failed call keeps the Environment.OSVersion value.
        if (Environment.OSVersion.VersionString.Contains(Localizer.b("", 15)))
        {
            Version rtlVersion = GetRtlVersion();
            if (rtlVersion != null)
            {
                version = rtlVersion;
            }
        }

        _trueOsVersion = version;
        return _trueOsVersion;
    }

    private static Version GetRtlVersion()
    {
        Version result = null;
        try
        {
            // StructSize is set before the call, as RtlGetVersion requires.
            OsVersionInfo info = new OsVersionInfo { StructSize = Marshal.SizeOf(typeof(OsVersionInfo)) };
            if (RtlGetVersion(ref info) == 0)
            {
                // Revision is always 0; any failure, including a thrown interop exception, returns
                // null.
                result = new Version(info.MajorVersion, info.MinorVersion, info.BuildNumber, 0);
            }
        }
        catch
        {
        }
        return result;
    }

    public static string GetOsDescription()
    {
        if (!string.IsNullOrEmpty(_osDescription))
        {
            return _osDescription;
        }

        string text = Environment.OSVersion.VersionString;
        if (text.Contains(Localizer.b("", 6)))
        {
            string rtlDescription = GetRtlDescription();
            // The RTL text is used only when it is longer than 5 characters; otherwise the plain
            // version string stays.
            if (!string.IsNullOrEmpty(rtlDescription) && rtlDescription.Length > 5)
            {
                text = rtlDescription;
            }
        }
        else
        {
            Version version = Environment.OSVersion.Version;
            // Builds the product name from the Environment numbers, then wraps any service-pack
            // text in its own format before all three parts are joined.
            string productName = string.Format(Localizer.b("", 6), FormatVersion(version.Major, version.Minor, version.Build));
            string servicePack = GetServicePackName();
            if (!string.IsNullOrEmpty(servicePack))
            {
                servicePack = string.Format(Localizer.b("", 6), servicePack);
            }
            // An empty service pack is passed through unchanged, so the format receives an empty
            // third argument.
            text = string.Format(Localizer.b("", 6), text, productName, servicePack);
        }

        _osDescription = text;
        return _osDescription;
    }

    private static string GetRtlDescription()
    {
        string result = null;
        try
        {
            OsVersionInfo info = new OsVersionInfo { StructSize = Marshal.SizeOf(typeof(OsVersionInfo)) };
            if (RtlGetVersion(ref info) == 0)
            {
                string productName = string.Format(Localizer.b("", 11), FormatVersion(info.MajorVersion, info.MinorVersion, info.BuildNumber));
                string servicePack = GetServicePackName();
                if (!string.IsNullOrEmpty(servicePack))
                {
                    servicePack = string.Format(Localizer.b("", 11), servicePack);
                }
                // The format receives major, minor and build plus the product name and the wrapped
                // service pack, in that order; any exception yields null.
                result = string.Format(Localizer.b("", 11), new object[] { info.MajorVersion, info.MinorVersion, info.BuildNumber, productName, servicePack });
            }
        }
        catch
        {
        }
        return result;
    }

    public static string GetServicePackName()
    {
        if (!string.IsNullOrEmpty(_servicePackName))
        {
            return _servicePackName;
        }

        string value = "";
        // On anything other than major version 10 the cached field is returned, which is null
        // here, since no non-empty value has been cached yet.
        if (!IsWindows10OrLater())
        {
            return _servicePackName;
        }

        // The 64-bit registry view is tried first and the 32-bit view only when that gives
        // nothing.
        value = ReadVersionValue(RegistryView.Registry64);
        if (string.IsNullOrEmpty(value))
        {
            value = ReadVersionValue(RegistryView.Registry32);
        }

        if (!string.IsNullOrEmpty(value))
        {
            _servicePackName = value;
        }
        return _servicePackName;
    }

    private static string ReadVersionValue(RegistryView registryView)
    {
        string value = null;
        // A 64-bit view cannot exist on a 32-bit OS, so this returns null without touching the
        // registry.
        if (!Environment.Is64BitOperatingSystem && registryView == RegistryView.Registry64)
        {
            return value;
        }

        RegistryKey subKey = null;
        try
        {
            RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);
            if (baseKey != null)
            {
                subKey = baseKey.OpenSubKey(VersionKeyPath);
                if (subKey != null)
                {
                    value = (string)subKey.GetValue(PrimaryValueName);
                    if (value != null)
                    {
                        // Trimming makes a whitespace-only primary value count as empty, which
                        // sends the read to the fallback value.
                        value = value.Trim();
                    }
                    if (string.IsNullOrEmpty(value))
                    {
                        value = (string)subKey.GetValue(FallbackValueName);
                        if (value != null)
                        {
                            value = value.Trim();
                        }
                    }
                }
            }
        }
        catch
        {
            // Any failure, including a value that is not a string, gives null rather than a
            // partial result.
            value = null;
        }
        finally
        {
            // Only the subkey is closed here.
            if (subKey != null)
            {
                subKey.Close();
            }
        }
        return value;
    }

    public static string GetVersionString()
    {
        // Uses the unadjusted Environment.OSVersion numbers, not the RtlGetVersion ones.
        return GetProductName(Environment.OSVersion.Version);
    }

    public static string FormatVersion(int major, int minor, int build)
    {
        return GetProductName(new Version(major, minor, build));
    }

    public static string GetProductName(Version version)
    {
        if (version == null)
        {
            return Localizer.b("", 11);
        }

        if (version.Major == 10 && version.Minor == 0)
        {
            // Within 10.0 the build number alone picks the name: 22000 and above, 21000 to 21999,
            // and anything lower each get their own string.
            if (version.Build >= 22000)
            {
                return Localizer.b("", 11);
            }
            if (version.Build >= 21000)
            {
                return Localizer.b("", 11);
            }
            return Localizer.b("", 11);
        }

        if (version.Major == 6)
        {
            string name = Localizer.b("", 11);
            if (version.Minor == 3)
            {
                name = Localizer.b("", 11);
            }
            else if (version.Minor == 2)
            {
                name = Localizer.b("", 11);
            }
            else if (version.Minor == 1)
            {
                name = Localizer.b("", 11);
            }
            else if (version.Minor == 0)
            {
                name = Localizer.b("", 11);
            }

            // The last decimal digit of the build is treated as the service-pack number: build
            // 7601 gives 1, so the suffix and "1" are appended, while build 7600 gives 0 and adds
            // nothing.
            int servicePack = version.Build % 10;
            if (servicePack > 0)
            {
                name = name + Localizer.b("", 11) + servicePack.ToString();
            }
            return name;
        }

        if (version.Major == 5)
        {
            if (version.Minor == 2)
            {
                return Localizer.b("", 11);
            }
            if (version.Minor == 1)
            {
                return Localizer.b("", 11);
            }
            if (version.Minor == 0)
            {
                return Localizer.b("", 11);
            }
        }

        // Any version not matched above, including 5.x with an unlisted minor, is formatted from
        // major and minor only.
        return string.Format(Localizer.b("", 11), version.Major, version.Minor);
    }

    public static string GetBuildDescription()
    {
        string text = FallbackText;
        try
        {
            text = Environment.OSVersion.VersionString;
            string versionString = GetVersionString();
            if (!string.IsNullOrEmpty(versionString))
            {
                // Appends the product name between two copies of the same localized string.
                text = text + Localizer.b("", 8) + versionString + Localizer.b("", 8);
            }
        }
        catch
        {
            text = FallbackText;
        }
        return text;
    }

    public static string GetWmiCaption()
    {
        string caption = "";
        try
        {
            caption = "";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery(Localizer.b("", 8)));
            ManagementObjectCollection results = searcher.Get();
            if (results.Count > 0)
            {
                // Text from every returned object is concatenated into one caption.
                foreach (ManagementObject item in results)
                {
                    object value = item[Localizer.b("", 8)];
                    if (value != null)
                    {
                        caption += value.ToString();
                    }
                    else
                    {
                        // A missing caption property adds a fixed replacement so the product-type
                        // suffix still follows.
                        caption += Localizer.b("", 8);
                    }

                    value = item[Localizer.b("", 8)];
                    if (value != null)
                    {
                        // The unboxing requires the property to be a uint; any other type throws,
                        // and the catch returns whatever was appended so far.
                        uint productType = (uint)value;
                        // Product types 1, 2 and 3 each add their own suffix, and any other value
                        // adds a default one.
                        if (productType == 1u)
                        {
                            caption += Localizer.b("", 8);
                        }
                        else if (productType == 2u)
                        {
                            caption += Localizer.b("", 8);
                        }
                        else if (productType == 3u)
                        {
                            caption += Localizer.b("", 8);
                        }
                        else
                        {
                            caption += Localizer.b("", 8);
                        }
                    }
                }
            }
        }
        catch
        {
        }
        return caption;
    }

    [Obsolete("This method may return an incorrect Windows version number")]
    public static string GetOsCaption()
    {
        // The description is computed but not used; the returned text comes only from WMI.
        GetBuildDescription();
        return GetWmiCaption();
    }
}
