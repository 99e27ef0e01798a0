/*
 * Collects product install properties from the 64-bit local-machine registry view into one shared
 * scanner instance. It keeps every value it reads as a text line, and every value that parses as a
 * Version. Initialize does the scan and Refresh prints the collected lines. The static
 * Refresh(bool) creates the instance on first use and rescans on request, and ContainsVersion uses
 * it to test whether any collected version reaches a minimum. Registry and output errors are
 * swallowed, so failures show up only as fewer or no results.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class InstalledSoftwareScanner : EventBus, IStateMachine
{
    /// <summary>
    /// Set by every constructor call, so the most recently constructed scanner is the one the
    /// static methods use.
    /// </summary>
    private static InstalledSoftwareScanner instance;

    [NonSerialized]
    internal string versionText;

    public static InstalledSoftwareScanner GetInstance()
    {
        return instance;
    }

    private static void SetInstance(InstalledSoftwareScanner value)
    {
        instance = value;
    }

    public static bool IsReady;

    /// <summary>
    /// Registry path under local machine whose subkeys are scanned; it is fixed once by the static
    /// constructor.
    /// </summary>
    private static readonly string productsKeyPath;

    /// <summary>
    /// Lines of the form prefix|valueName|value for each value read, kept for printing by Refresh.
    /// </summary>
    private System.Collections.ArrayList entries;

    /// <summary>
    /// Version objects parsed from value data; ContainsVersion tests only this list.
    /// </summary>
    private System.Collections.ArrayList versions;

    static InstalledSoftwareScanner()
    {
        InstalledSoftwareScanner.IsReady = true;
        InstalledSoftwareScanner.productsKeyPath = Logger.Decode("", 11);
    }

    public InstalledSoftwareScanner()
    {
        InstalledSoftwareScanner.SetInstance(this);
        this.entries = new System.Collections.ArrayList();
        this.versions = new System.Collections.ArrayList();
    }

    public override void Initialize()
    {
        if (InstalledSoftwareScanner.IsReady)
        {
            EventBus.WriteMessage(new object[]
            {
                Logger.Decode("", 11)
            });
        }
        // Only versions is reset here; entries keeps its lines, so a second Initialize call
        // appends the same lines again after the earlier ones.
        this.versions = new System.Collections.ArrayList();
        try
        {
            // On a 32-bit system nothing is scanned and versions stays empty.
            if (System.Environment.Is64BitOperatingSystem)
            {
                Microsoft.Win32.RegistryKey registryKey = null;
                Microsoft.Win32.RegistryKey registryKey2 = null;
                try
                {
                    // Any exception while walking the keys ends the scan, and whatever was already
                    // added to entries and versions stays.
                    try
                    {
                        registryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                        if (registryKey != null)
                        {
                            registryKey2 = registryKey.OpenSubKey(InstalledSoftwareScanner.productsKeyPath, false);
                            if (registryKey2 != null)
                            {
                                if (registryKey2.SubKeyCount > 0)
                                {
                                    // Each subkey is treated as one product; only products that
                                    // themselves have subkeys are examined, and those without an
                                    // InstallProperties subkey are skipped.
                                    string[] subKeyNames = registryKey2.GetSubKeyNames();
                                    for (int i = 0; i < subKeyNames.Length; i++)
                                    {
                                        string text = subKeyNames[i];
                                        Microsoft.Win32.RegistryKey registryKey3 = registryKey2.OpenSubKey(text);
                                        try
                                        {
                                            if (registryKey3.SubKeyCount > 0)
                                            {
                                                Microsoft.Win32.RegistryKey registryKey4 = registryKey3.OpenSubKey("InstallProperties");
                                                if (registryKey4 == null)
                                                {
                                                    continue;
                                                }
                                                string[] valueNames = registryKey4.GetValueNames();
                                                for (int j = 0; j < valueNames.Length; j++)
                                                {
                                                    string text2 = valueNames[j];
                                                    // Non-string values such as numbers or binary data
                                                    // come through as null here; they are kept in
                                                    // entries with an empty value part but never parsed.
                                                    string text3 = registryKey4.GetValue(text2) as string;
                                                    // The match ignores case, so displayname or
                                                    // DISPLAYNAME also gets the EventBus.age prefix,
                                                    // while all other names get none.
                                                    string text4 = string.Compare(text2, "DisplayName", true) == 0 ? EventBus.age : "";
                                                    string text5 = string.Format("{0}|{1}|{2}", text4, text2, text3);
                                                    this.entries.Add(text5);
                                                    if (string.IsNullOrEmpty(text3))
                                                    {
                                                        continue;
                                                    }
                                                    text3 = text3.Trim();
                                                    Version version;
                                                    // Any value name is parsed, not only version-like
                                                    // ones: a trimmed "10.0.19041" parses and is kept,
                                                    // while "1" or "abc" fail TryParse and add nothing.
                                                    if (Version.TryParse(text3, out version))
                                                    {
                                                        this.versions.Add(version);
                                                    }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            // This also runs on the continue above, so the product
                                            // key is released before moving to the next one.
                                            if (registryKey3 != null)
                                            {
                                                ((IDisposable)registryKey3).Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    // Closes the products key whether or not the walk failed.
                    if (registryKey2 != null)
                    {
                        registryKey2.Close();
                    }
                }
            }
        }
        catch
        {
        }
    }

    public override void Shutdown()
    {
    }

    protected override void Release()
    {
    }

    public override void Refresh()
    {
        try
        {
            // The header is always printed, followed either by every collected line or by a single
            // not-detected message.
            EventBus.WriteBlankLine();
            EventBus.WriteMessage(new object[]
                {
            "Checking for GALVILIA Client install...", true
            });
            // Presence is judged by versions, but the lines printed are all of entries, including
            // values that did not parse as a version.
            if (this.versions != null && this.versions.Count > 0)
            {
                IEnumerator enumerator = this.entries.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        string str = (string)enumerator.Current;
                        EventBus.WriteMessage(new object[]
                        {
                            age + str
                        });
                    }
                }
                finally
                {
                    IDisposable disposable;
                    if ((disposable = enumerator as IDisposable) != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            else
            {
                EventBus.WriteMessage(new object[]
                {
            age+"GALVILIA Client install not detected"
                });
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Creates the shared instance if none exists and then always scans; with an existing instance,
    /// reinitialize decides whether to rescan.
    /// </summary>
    public static void Refresh(bool reinitialize)
    {
        if (InstalledSoftwareScanner.GetInstance() == null)
        {
            new InstalledSoftwareScanner();
            reinitialize = true;
        }
        if (reinitialize)
        {
            InstalledSoftwareScanner.GetInstance().Initialize();
        }
    }

    /// <summary>
    /// Returns true for a null minimum without scanning. Otherwise it scans only if no instance
    /// exists yet, then returns true when any parsed version is at least the minimum: for versions
    /// 2.1 and 3.0.5, a minimum of 3.0 gives true because 3.0.5 compares greater, and 3.1 gives
    /// false.
    /// </summary>
    public static bool ContainsVersion(Version minimumVersion)
    {
        if (minimumVersion == null)
        {
            return true;
        }
        InstalledSoftwareScanner.Refresh(false);
        if (InstalledSoftwareScanner.GetInstance() == null)
        {
            return false;
        }
        if (InstalledSoftwareScanner.GetInstance().versions == null)
        {
            return false;
        }
        IEnumerator enumerator = InstalledSoftwareScanner.GetInstance().versions.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                Version version = (Version)enumerator.Current;
                if (version != null)
                {
                    if (version.CompareTo(minimumVersion) >= 0)
                    {
                        return true;
                    }
                }
            }
        }
        finally
        {
            IDisposable disposable;
            if ((disposable = (enumerator as IDisposable)) != null)
            {
                disposable.Dispose();
            }
        }
        return false;
    }
}
