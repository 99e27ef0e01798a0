/*
 * Collects installed components from DiagnosticLog.Pages into a list and answers whether any has a
 * version at or above a requested one. HasEntryForVersion goes through EnsureLoaded, which resets
 * DiagnosticLog when it has no pages, creates the shared instance on first use and calls Reload
 * whenever something was missing. Reload keeps only descriptors whose name contains the filter
 * strings and whose version parses. All logging becomes LogEntry objects handed to the static
 * changed delegate, so messages reach only subscribers added through AddChangeHandler.
 */
using System;
using System.Collections;
using System.Threading;

public class ComponentRegistry : CacheBase
{
    private static ComponentRegistry instance;
    public static bool IsEnabled;
    private ArrayList entries;
    private static string title;
    private static ChangeHandler changed;

    public delegate void ChangeHandler(object sender, LogEntry entry);

    public static ComponentRegistry GetInstance()
    {
        return instance;
    }

    private static void SetInstance(ComponentRegistry value)
    {
        instance = value;
    }

    public ComponentRegistry()
    {
        // Each new instance replaces the shared one returned by GetInstance; entries stays null so
        // EnsureLoaded knows a Reload is still needed.
        SetInstance(this);
        this.entries = null;
    }

    public void Reload()
    {
        if (IsEnabled)
        {
            Log(string.Format(Localizer.b("", 4), Localizer.b("", 4)));
        }
        // The list is rebuilt from scratch, so entries from an earlier Reload are dropped.
        this.entries = new ArrayList();
        StringComparison comparisonType = StringComparison.InvariantCultureIgnoreCase;
        foreach (EntryDescriptor descriptor in DiagnosticLog.Pages)
        {
            if (descriptor == null || descriptor.ProgramName == null || descriptor.ProgramVersion == null)
            {
                continue;
            }
            // A descriptor is kept only if its name contains every filter string, compared
            // ignoring case; a single miss skips it.
            if (descriptor.ProgramName.IndexOf(Localizer.b("", 4), 0, comparisonType) < 0
                || descriptor.ProgramName.IndexOf(Localizer.b("", 4), 0, comparisonType) < 0
                || descriptor.ProgramName.IndexOf(Localizer.b("", 4), 0, comparisonType) < 0)
            {
                continue;
            }
            Version version = null;
            // Version.TryParse needs at least a major and minor part, so "2.1" parses but "2" does
            // not, and such descriptors are skipped.
            if (!Version.TryParse(descriptor.ProgramVersion, out version) || version == null)
            {
                continue;
            }
            RegistryEntry entry = new RegistryEntry(descriptor.ProgramName, descriptor.ProgramVersion, version);
            this.entries.Add(entry);
        }
    }

    public void Reset()
    {
    }

    public void ReportEntries()
    {
        LogHeader();
        Log(string.Format(Localizer.b("", 10), Localizer.b("", 10)), true);
        // A null list and an empty one both fall through to the single title line below.
        if (this.entries != null && this.entries.Count != 0)
        {
            foreach (RegistryEntry current in this.entries)
            {
                if (current != null)
                {
                    Log(string.Format(Localizer.b("", 10), title, ComponentBase.NullToEmpty(current.GetVersionLabel()), current.GetComponentName()));
                }
            }
            return;
        }
        Log(title + Localizer.b("", 10));
    }

    private static void EnsureLoaded()
    {
        bool result = false;
        if (DiagnosticLog.Pages == null || DiagnosticLog.Pages.Count == 0)
        {
            DiagnosticLog.Reset();
            result = true;
        }
        if (GetInstance() == null)
        {
            new ComponentRegistry();
            result = true;
        }
        if (GetInstance().entries == null)
        {
            result = true;
        }
        if (result)
        {
            GetInstance().Reload();
        }
    }

    public static bool HasEntryForVersion(Version A_0)
    {
        if (A_0 == null)
        {
            // A null version counts as satisfied without loading anything.
            return true;
        }
        EnsureLoaded();
        if (GetInstance() == null || GetInstance().entries == null)
        {
            return false;
        }
        foreach (RegistryEntry current in GetInstance().entries)
        {
            // Returns on the first match at or above A_0; for a request of 2.0, an entry of 2.1
            // matches but 1.9 does not.
            if (current != null && current.GetComponentName() != null && current.EntryVersion != null && current.EntryVersion.CompareTo(A_0) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    public static void AddChangeHandler(ChangeHandler A_0)
    {
        ChangeHandler mny = changed;
        ChangeHandler comparand;
        // Compare-and-swap loop that retries when another thread changed the delegate between the
        // read and the swap, so a concurrent subscription is not lost.
        do
        {
            comparand = mny;
            ChangeHandler combined = (ChangeHandler)Delegate.Combine(comparand, A_0);
            mny = Interlocked.CompareExchange(ref changed, combined, comparand);
        }
        while (mny != comparand);
    }

    public static void RemoveChangeHandler(ChangeHandler A_0)
    {
        ChangeHandler mny = changed;
        ChangeHandler comparand;
        do
        {
            // Same retry loop as AddChangeHandler, applied to removal.
            comparand = mny;
            ChangeHandler removed = (ChangeHandler)Delegate.Remove(comparand, A_0);
            mny = Interlocked.CompareExchange(ref changed, removed, comparand);
        }
        while (mny != comparand);
    }

    private static void RaiseChanged(LogEntry A_0)
    {
        try
        {
            // Reading into a local keeps a concurrent remove from nulling the delegate between the
            // check and the call; any exception a handler throws is swallowed so logging never
            // interrupts the caller.
            ChangeHandler handler = changed;
            if (handler != null && A_0 != null)
            {
                handler.Invoke(null, A_0);
            }
        }
        catch
        {
        }
    }

    private static void WriteEntry(LogEntry A_0)
    {
        RaiseChanged(A_0);
    }

    private static void LogHeader()
    {
        WriteEntry(new LogEntry(LogLevel2.a, Localizer.b("", 9)));
    }

    private static void Log(string A_0)
    {
        WriteEntry(new LogEntry(LogLevel2.a, A_0));
    }

    private static void Log(string A_0, bool A_1)
    {
        WriteEntry(new LogEntry(LogLevel2.a, A_0, A_1));
    }

    static ComponentRegistry()
    {
        // Logging in Reload is on by default.
        IsEnabled = true;
        title = Localizer.b("", 18);
    }
}
