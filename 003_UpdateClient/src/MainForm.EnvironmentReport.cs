/*
 * Writes an environment report to the log through three methods that share the logPrefix field.
 * ReadFrameworkVersions probes a series of subkeys under HKEY_LOCAL_MACHINE and logs each version
 * string whose install flag is 1. LogProcessDetails records the current process's id and main
 * window handle through LogQuietly. LogEnvironmentDetails records machine, domain, OS, process
 * bitness, time zone offset and culture. Each probe sits in its own try block, so a missing key or
 * a failed read skips that item without stopping the rest.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class MainForm : Form
{
    private void ReadFrameworkVersions()
    {
        LogInfo(Localizer.b("", 4));
        LogInfo(Localizer.b("", 4));
        // Every version found is logged as this prefix followed by the raw value read from the
        // key.
        string prefix = Localizer.b("", 4);
        string path = null;
        RegistryKey key = null;
        string value = "";
        RegistryKey root = Registry.LocalMachine;

        // Each probe builds a subkey path, opens it, and reads the version value only when the
        // install value equals 1. Any exception from opening, casting or reading is swallowed, so
        // that probe logs nothing.
        try
        {
            value = Localizer.b("", 4);
            path = Localizer.b("", 4) + value;
            key = root.OpenSubKey(path);
            if (key != null)
            {
                object install = (int)key.GetValue(Localizer.b("", 4));
                if (install != null && (int)install == 1)
                {
                    value = (string)key.GetValue(Localizer.b("", 4));
                    LogInfo(prefix + value);
                }
            }
        }
        catch
        {
        }

        try
        {
            value = Localizer.b("", 4);
            path = Localizer.b("", 4) + value + Localizer.b("", 4);
            key = root.OpenSubKey(path);
            if (key != null)
            {
                object install = key.GetValue(Localizer.b("", 4));
                if (install != null && (int)install == 1)
                {
                    value = (string)key.GetValue(Localizer.b("", 4));
                    LogInfo(prefix + value);
                }
            }
        }
        catch
        {
        }

        try
        {
            value = Localizer.b("", 4);
            path = Localizer.b("", 4) + value;
            key = root.OpenSubKey(path);
            if (key != null)
            {
                object install = key.GetValue(Localizer.b("", 4));
                if (install != null && (int)install == 1)
                {
                    value = (string)key.GetValue(Localizer.b("", 4));
                    LogInfo(prefix + value);
                }
            }
        }
        catch
        {
        }

        try
        {
            value = Localizer.b("", 4);
            path = Localizer.b("", 4) + value;
            key = root.OpenSubKey(path);
            if (key != null)
            {
                object install = key.GetValue(Localizer.b("", 4));
                if (install != null && (int)install == 1)
                {
                    value = (string)key.GetValue(Localizer.b("", 4));
                    LogInfo(prefix + value);
                }
            }
        }
        catch
        {
        }

        // These bounds split the probes below into two half-open ranges: [4.0.30319, 4.5.50131)
        // and [4.5.50709, 5.0.0). A version between 4.5.50131 and 4.5.50709 falls in neither range
        // and is not logged.
        Version net40 = new Version(4, 0, 30319);
        Version net45Pre = new Version(4, 5, 50131);
        Version net45 = new Version(4, 5, 50709);
        Version net50 = new Version(5, 0, 0);

        try
        {
            value = Localizer.b("", 4);
            path = Localizer.b("", 4) + value + Localizer.b("", 4);
            key = root.OpenSubKey(path);
            if (key != null)
            {
                object install = key.GetValue(Localizer.b("", 4));
                if (install != null && (int)install == 1)
                {
                    value = (string)key.GetValue(Localizer.b("", 4));
                    // Surrounding whitespace is trimmed because the Version constructor rejects
                    // it. A null, empty or malformed value makes the constructor throw, and the
                    // catch below drops the entry.
                    if (!string.IsNullOrEmpty(value))
                        value = value.Trim();
                    Version version = new Version(value);
                    // For example, "4.0.30319" is at least net40 and below net45Pre, so it is
                    // logged here. "4.5.51209" is at least net45Pre, so it is not logged here.
                    if (version.CompareTo(net40) >= 0 && version.CompareTo(net45Pre) < 0)
                        LogInfo(prefix + value);
                }
            }
        }
        catch
        {
        }

        try
        {
            value = Localizer.b("", 4);
            path = Localizer.b("", 4) + value + Localizer.b("", 4);
            key = root.OpenSubKey(path);
            if (key != null)
            {
                object install = key.GetValue(Localizer.b("", 4));
                if (install != null && (int)install == 1)
                {
                    value = (string)key.GetValue(Localizer.b("", 4));
                    if (!string.IsNullOrEmpty(value))
                        value = value.Trim();
                    Version version = new Version(value);
                    // Continuing the example, "4.5.51209" is at least 4.5.50709 and below 5.0.0,
                    // so it is logged here.
                    if (version.CompareTo(net45) >= 0 && version.CompareTo(net50) < 0)
                        LogInfo(prefix + value);
                }
            }
        }
        catch
        {
        }
    }

    private void LogProcessDetails()
    {
        Process process = Process.GetCurrentProcess();
        if (process == null)
            return;
        LogQuietly(Localizer.b("", 10));
        LogQuietly(Localizer.b("", 10));
        LogQuietly(logPrefix + Localizer.b("", 10) + process.Id.ToString());
        // MainWindowHandle is zero when the process has no main window, so a zero here is a normal
        // result.
        LogQuietly(logPrefix + Localizer.b("", 10) + process.MainWindowHandle.ToString());
    }

    private void LogEnvironmentDetails()
    {
        NotifyEmptyInfo();
        LogInfo(Localizer.b("", 1));
        try
        {
            // If reading the machine name throws, the fallback format is given only logPrefix.
            LogInfo(string.Format(Localizer.b("", 1), logPrefix, HostInfo.GetMachineName()));
        }
        catch
        {
            LogInfo(string.Format(Localizer.b("", 1), logPrefix));
        }
        try
        {
            // If reading Environment.UserDomainName throws, a fixed fallback line is logged
            // instead.
            LogInfo(logPrefix + "Computer domain OS: " + Environment.UserDomainName);
        }
        catch
        {
            LogInfo(logPrefix + Localizer.b("", 1));
        }
        LogInfo(string.Format(Localizer.b("", 1), logPrefix, WindowsVersion.GetOsDescription()));
        LogInfo(string.Format(Localizer.b("", 1), logPrefix, WindowsVersion.GetOsCaption()));
        try
        {
            // Either branch logs one fixed line, chosen by whether the process runs as 64-bit.
            if (Environment.Is64BitProcess)
                LogInfo(logPrefix + Localizer.b("", 1));
            else
                LogInfo(logPrefix + Localizer.b("", 1));
        }
        catch
        {
            LogInfo(logPrefix + Localizer.b("", 1));
        }
        LogInfo(string.Format(Localizer.b("", 1), logPrefix, global::SystemInfo.GetThirdSwitchName()));
        try
        {
            // The offset comes from the older TimeZone API for the current local time, so it
            // includes daylight saving when that is in effect.
            TimeSpan offset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
            string utcOffset = offset.ToString();
            // TimeSpan.ToString writes a leading minus for negative offsets but no sign for
            // positive ones, for example "02:00:00". When the string starts with neither of the
            // two checked prefixes, a prefix is prepended before logging.
            if (!utcOffset.StartsWith(Localizer.b("", 1)) && !utcOffset.StartsWith(Localizer.b("", 1)))
                utcOffset = Localizer.b("", 1) + utcOffset;
            LogInfo(logPrefix + Localizer.b("", 1) + utcOffset);
        }
        catch
        {
        }
        try
        {
            // The culture's English name is logged regardless of the UI language. If reading it
            // throws, the exception message is logged instead.
            string culture = Thread.CurrentThread.CurrentCulture.EnglishName;
            LogInfo(logPrefix + "System Language: " + culture);
        }
        catch (Exception ex)
        {
            LogInfo(logPrefix + Localizer.b("", 1) + ex.Message);
        }
    }
}
