using System;

// The computer's name for the environment report (not the Installer's HostInfo, which tells whether a host program runs).
public static class HostInfo
{
    public static string GetMachineName()
    {
        return Environment.MachineName;
    }
}
