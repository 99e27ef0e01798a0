/*
 * Thin entry points that force a fresh registry scan or ask whether any found version meets a
 * minimum.
 */
using System;

public class ScanLauncher
{
    [NonSerialized]

    internal string scanTag;
    public ScanLauncher()
    {
    }

    public void Trigger()
    {
        InstalledSoftwareScanner.Refresh(true);
    }

    public static bool CheckVersion(Version minimumVersion)
    {
        return InstalledSoftwareScanner.ContainsVersion(minimumVersion);
    }
}
