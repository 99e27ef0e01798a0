/*
 * Finds the single "*.update" file in the directory named by Label, parses it into a
 * ContentChecker and accepts it only if it validates and every file its Filter() entries name
 * exists beside it. CanSave copies every top-level file of that directory into the entry's
 * Suffix() directory and advances the shared ProgressTracker once per file. Save copies the
 * entry's values into a cache record keyed by the entry's Name(), creating the record if needed.
 * The cache is written only when ShowProgress is set and at least one value changed.
 */
using Microsoft.Win32;
using SocketTools;
using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net.Sockets;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

public class DirectoryImporter : ArchiveJob
{
    /// <summary>
    /// Excluded from serialization, so it does not survive a serialize and deserialize round trip.
    /// </summary>
    [NonSerialized]
    internal string cachedPath;

    public DirectoryImporter()
    {
        Transport = Channel2.CONTENT;
    }

    /// <summary>
    /// Each failure logs a warning and returns null instead of throwing, so a null result is the
    /// caller's only sign that the scan was rejected.
    /// </summary>
    public override ContentChecker LoadEntry(string A_0)
    {
        string text = Label;
        ArchiveJob.LogInfo("Scan Directory: " + text + "");
        if (string.IsNullOrEmpty(text))
        {
            ArchiveJob.LogWarning("Scan directory is not set");
            return null;
        }
        if (!Directory.Exists(text))
        {
            ArchiveJob.LogWarning("Scan directory not found");
            return null;
        }
        // Declared outside the try so the single match can still be read after the directory
        // checks.
        string[] files = null;
        try
        {
            files = Directory.GetFiles(text, "*.update");
            if (files == null)
            {
                ArchiveJob.LogWarning("Reading directory failed");
                return null;
            }
            if (files.Length == 0)
            {
                ArchiveJob.LogWarning("Reading directory: update file not found");
                return null;
            }
            // Zero matches and more than one match are both rejected, so an entry is loaded only
            // when exactly one update file is present.
            if (files.Length > 1)
            {
                ArchiveJob.LogWarning("Directory can only have one update file. Check directory contents");
                return null;
            }
        }
        catch (Exception ex)
        {
            ArchiveJob.LogWarning("Directory Exception: " + ex.Message);
            return null;
        }
        ContentChecker entry;
        try
        {
            entry = ContentChecker.FromText(files[0]);
            ArchiveJob.LogInfo("Update Xml found: " + files[0]);
            // The empty catch means an error from Command() only loses this log line, not the
            // entry.
            try
            {
                ArchiveJob.LogInfo("Update File type: " + entry.Command());
            }
            catch
            {
            }
        }
        catch (Exception ex2)
        {
            ArchiveJob.LogWarning("XmlDocument Exception: " + ex2.Message);
            return null;
        }
        if (entry == null)
        {
            ArchiveJob.LogWarning("Update Xml could not be read");
            return null;
        }
        ArchiveJob.LogInfo("Checking update file");
        StringBuilder stringBuilder = new StringBuilder();
        // When validation returns false, whatever it wrote into the builder under the given prefix
        // is logged as the warning.
        if (!entry.WriteXmlNodes(stringBuilder, "Update file: "))
        {
            ArchiveJob.LogWarning(stringBuilder.ToString());
            return null;
        }
        // The loop does not stop at the first missing file, so every missing name is logged. For
        // example, with three entries and two missing files there are two warnings and the result
        // is null.
        bool complete = true;
        foreach (CopyOperation dt in entry.Filter())
        {
            // Appending "" turns a null name into an empty string. Path.Combine then returns the
            // directory itself, and File.Exists is false for a directory, so that entry counts as
            // missing.
            string text2 = Path.Combine(text, dt.DisplayName() + "");
            if (!File.Exists(text2))
            {
                ArchiveJob.LogWarning("Category directory not found: " + text2);
                complete = false;
            }
        }
        if (complete)
        {
            return entry;
        }
        return null;
    }

    protected override bool CanSave(ContentChecker A_0)
    {
        ArchiveJob.LogInfo("Download to: " + Label);
        DirectoryInfo directoryInfo = new DirectoryInfo(Label);
        DirectoryInfo directoryInfo2 = new DirectoryInfo(A_0.Suffix());
        // Only files directly in the directory are listed, not subdirectories. The count is fixed
        // before copying starts so the tracker's total matches the number of AdvanceBy calls.
        FileInfo[] files = directoryInfo.GetFiles();
        ProgressTracker.ResetWithTotal(files.Length);
        foreach (FileInfo fileInfo in files)
        {
            string destFileName = Path.Combine(directoryInfo2.FullName, fileInfo.Name);
            // The destination directory is not created here, and no exception is caught. A missing
            // target or a failed copy escapes the method instead of returning false.
            fileInfo.CopyTo(destFileName, overwrite: true);
            ProgressTracker.AdvanceBy(1L);
        }
        ArchiveJob.LogInfo("Downloaded " + files.Length + " file(s)");
        return true;
    }

    /// <summary>
    /// Each block below compares one record value with the entry and, when they differ, copies the
    /// value over and sets changed. A failed HasField check also forces the copy.
    /// </summary>
    public override void Save(ContentChecker A_0)
    {
        if (A_0 == null)
        {
            return;
        }
        bool changed = false;
        RecordView record = CacheManager.GetRecords().FindRow(A_0.Name());
        if (record == null)
        {
            // A new record counts as changed. That guarantees the "Filter Test" comment is
            // replaced by "Updated by directory scan" before any save.
            changed = true;
            record = CacheManager.GetRecords().NewRow2();
            record.Name = A_0.Name();
            record.Path = A_0.Value();
            record.Comment = "Filter Test";
            record.Enabled = false;
            CacheManager.GetRecords().AddRow(record);
        }
        if (record != null)
        {
            record.SetReadOnly(false);
            // Path is only refilled when the record has none, so an existing non-empty path is
            // never overwritten by the entry's Value().
            if (string.IsNullOrEmpty(record.Path))
            {
                if (!record.HasField(ColumnNames.SummaryColumn) || string.Compare(record.Path, A_0.Value(), ignoreCase: false) != 0)
                {
                    record.Path = A_0.Value();
                    changed = true;
                }
            }
            if (!record.HasField(ColumnNames.OwnerColumn) || string.Compare(record.Label, A_0.EnumParser(), ignoreCase: false) != 0)
            {
                record.Label = A_0.EnumParser();
                changed = true;
            }
            if (!record.HasField(ColumnNames.CategoryColumn) || string.Compare(record.Owner, A_0.Version(), ignoreCase: false) != 0)
            {
                record.Owner = A_0.Version();
                changed = true;
            }
            // A zero from ReadInt() never overwrites Count. For example, an entry reading 0 leaves
            // a stored 5 untouched, while an entry reading 7 replaces it.
            if (A_0.ReadInt() != 0 && (!record.HasField(ColumnNames.VersionColumn) || record.Count != A_0.ReadInt()))
            {
                record.Count = A_0.ReadInt();
                changed = true;
            }
            // The raw version values are first mapped to display strings, and the comparison
            // ignores case. A difference only in letter case therefore does not mark the record
            // changed.
            if (!record.HasField(ColumnNames.LabelColumn) || string.Compare(record.Category, ConfigValueMapper.GetNetVersionName(A_0.ReadNetVersion()), ignoreCase: true) != 0)
            {
                record.Category = ConfigValueMapper.GetNetVersionName(A_0.ReadNetVersion());
                changed = true;
            }
            if (!record.HasField(ColumnNames.AliasColumn) || string.Compare(record.Source, ConfigValueMapper.GetVCRedistLabel(A_0.ReadVCRedistVersion()), ignoreCase: true) != 0)
            {
                record.Source = ConfigValueMapper.GetVCRedistLabel(A_0.ReadVCRedistVersion());
                changed = true;
            }
            if (!record.HasField(ColumnNames.PathColumn) || string.Compare(record.Target, ArchiveJob.VersionToString(A_0.ReadProductVersion()), ignoreCase: true) != 0)
            {
                record.Target = ArchiveJob.VersionToString(A_0.ReadProductVersion());
                changed = true;
            }
            if (!record.HasField(ColumnNames.AuthorColumn) || string.Compare(record.Alias, ArchiveJob.VersionToString(A_0.ReadVersionOrDefault()), ignoreCase: true) != 0)
            {
                record.Alias = ArchiveJob.VersionToString(A_0.ReadVersionOrDefault());
                changed = true;
            }
            // Unlike the other text fields, Notes is compared through TextNormalizer. Any nonzero
            // result replaces it with Culture().
            if (!record.HasField(ColumnNames.KeywordsColumn) || TextNormalizer.CompareTextWithPlaceholder(record.Notes, A_0.Culture(), true) != 0)
            {
                record.Notes = A_0.Culture();
                changed = true;
            }
            if (!record.HasField(ColumnNames.PublishedColumn) || record.Hidden != A_0.ReadBool())
            {
                record.Hidden = A_0.ReadBool();
                changed = true;
            }
            if (!record.HasField(ColumnNames.LocationColumn) || string.Compare(record.Key, A_0.ReadArchitecture(), ignoreCase: true) != 0)
            {
                record.Key = A_0.ReadArchitecture();
                changed = true;
            }
            if (!record.HasField(ColumnNames.ActiveColumn) || record.Flag != A_0.ReadFlag())
            {
                record.Flag = A_0.ReadFlag();
                changed = true;
            }
            if (!record.HasField(ColumnNames.PriorityColumn) || record.Level != A_0.ReadSize())
            {
                record.Level = A_0.ReadSize();
                changed = true;
            }
            if (!record.HasField(ColumnNames.CommentColumn) || string.Compare(record.Code, A_0.Label(), ignoreCase: true) != 0)
            {
                record.Code = A_0.Label();
                changed = true;
            }
            if (!record.HasField(ColumnNames.HiddenColumn) || record.Active != A_0.ReadEnabled())
            {
                record.Active = A_0.ReadEnabled();
                changed = true;
            }
            // Tag and Size have no HasField guard and are replaced only when their values differ.
            if (string.Compare(record.Tag, A_0.Command(), ignoreCase: true) != 0)
            {
                record.Tag = A_0.Command();
                changed = true;
            }
            if (record.Size != A_0.Priority())
            {
                record.Size = A_0.Priority();
                changed = true;
            }
            if (changed)
            {
                record.Comment = "Updated by directory scan";
            }
        }
        // When ShowProgress is off, the in-memory record keeps its edits but nothing is written,
        // even if changed is true.
        if (!ShowProgress)
        {
            ArchiveJob.LogInfo("Cache record checked" + ArchiveJob.BaseAddress + "Progress display is disabled");
            return;
        }
        if (!changed)
        {
            ArchiveJob.LogInfo("Cache record unchanged" + ArchiveJob.BaseAddress + "Nothing to save");
            return;
        }
        ArchiveJob.LogInfo("Cache record changed" + ArchiveJob.BaseAddress + "Saving cache");
        // The whole record set from GetRecords() is saved, not just this record.
        CacheManager.SaveRecords(CacheManager.GetRecords());
    }
}
