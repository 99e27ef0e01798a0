using System.Collections;

/// <summary>
/// Collects redistributable detectors from the configured probes and writes their reports.
/// </summary>
public partial class VcRedistDetector2 : CacheBase
{
    /// <summary>
    /// Loads the detector entries, logging a note first when enabled.
    /// </summary>
    public void LoadEntries()
    {
        if (VcRedistDetector2.IsEnabled)
        {
            this.LogLine(Localizer.b("", 15));
        }

        this.BuildIndex();
    }

    /// <summary>
    /// Builds the index of detectors from every probe that initializes successfully.
    /// </summary>
    private void BuildIndex()
    {
        VcRedistDetector2.entryIndex = new SortedList(20);
        int key = 0;

        foreach (ItemHandler probe in this.entries)
        {
            if (probe == null)
            {
                continue;
            }

            VcRedistDetector detector = new VcRedistDetector();
            if (!detector.TryInitialize(probe))
            {
                continue;
            }

            detector.ScanRegistry();

            try
            {
                if (!VcRedistDetector2.entryIndex.Contains(key))
                {
                    VcRedistDetector2.entryIndex.Add(key, detector);
                }
            }
            catch
            {
            }

            key++;
        }
    }

    public void ResetState()
    {
    }

    /// <summary>
    /// Writes the report of every indexed detector, followed by the recorded hints.
    /// </summary>
    public void DumpEntries()
    {
        this.LogBlankLine();
        this.LogLineEmphasized(Localizer.b("", 1), true);

        if (VcRedistDetector2.entryIndex == null)
        {
            return;
        }

        foreach (DictionaryEntry entry in VcRedistDetector2.entryIndex)
        {
            try
            {
                VcRedistDetector detector = (VcRedistDetector)entry.Value;
                if (detector != null)
                {
                    detector.WriteReport();
                }
            }
            catch
            {
            }
        }

        if (DiagnosticLog.Hints == null || DiagnosticLog.Hints.Count <= 0)
        {
            return;
        }

        this.LogBlankLine();
        this.LogLineEmphasized(Localizer.b("", 1), true);

        foreach (string hint in DiagnosticLog.Hints)
        {
            this.LogLine(Localizer.b("", 1) + hint);
        }
    }
}
