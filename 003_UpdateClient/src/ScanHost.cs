/*
 * Forces a fresh registry scan, or asks whether a scanned version meets a minimum.
 */
using System;

public class ScanHost
{
	[NonSerialized]
	internal string Label;

	public void RefreshScan()
	{
		InstalledProgramScanner.StartScan(true);
	}

	public static bool IsVersionPresent(Version minimum)
	{
		return InstalledProgramScanner.HasVersionAtLeast(minimum);
	}
}
