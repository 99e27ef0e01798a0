/*
 * Downloads a list of files into a local folder by trying up to three transfer methods in turn
 * (FTP, HTTP and a secure FTP channel) until one of them succeeds. DownloadWithSettings reorders
 * and flattens a SortedList into FileRecord entries and hands them to ExecuteProtocolSequence,
 * which builds the order of steps from ProtocolSequence. Each DownloadVia method checks
 * EntryTable, resolves a ClientContext through ResourceCache and reads its settings from the
 * matching public XmlNode, so those nodes must be set before a download starts. Every stage
 * reports through LogMessage, LogError or LogWarning, which pass a LogEntry to any handlers
 * registered with AddProgressHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;

public class Downloader
{
    /// <summary>
    /// Set once in the static constructor and passed by each protocol method to
    /// ResourceCache.Execute together with that protocol's lookup key.
    /// </summary>
    private readonly static string cacheName;
    private static DateTime yesterday;
    private static DateTime today;

    /// <summary>
    /// Chooses which of FTP and HTTP are tried and in which order; the secure FTP step is appended
    /// after them in every case.
    /// </summary>
    public static UtilityCommon.eProtocolSequence ProtocolSequence;

    public static bool RetryOnFailure;

    public static bool IsCancelled;

    private static int maxRetries;

    public static bool IsVerbose;

    private static int maxReconnects;

    public static bool ValidateChecksums;
    private static string lastFile;
    private static DateTime lastRun;

    private static string lastMessage;
    /// <summary>
    /// Source of the FTP ConnectionSettings; each of the three nodes is null until the caller
    /// assigns it, and the matching DownloadVia method fails with ErrorCode2.je when its settings
    /// cannot be built.
    /// </summary>
    public static XmlNode FtpNode;
    public static XmlNode HttpNode;
    public static XmlNode SecureFtpNode;
    /// <summary>
    /// Prepended to most log messages written by the protocol methods and their Download overloads.
    /// </summary>
    private static string logPrefix;

    /// <summary>
    /// Multicast delegate changed only through the compare-exchange loops below, so handlers can be
    /// added and removed from several threads without losing one another.
    /// </summary>
    private static ProgressHandler progressChanged;

    /// <summary>
    /// The list is first reordered by OrderBySize and then flattened by ToFileRecords, so files are
    /// requested in ascending order of each record's b() value.
    /// </summary>
    public static ErrorCode2 DownloadWithSettings(string source, string target, SortedList fileList)
    {

        FileRecord[] files;

        fileList = OrderBySize(fileList);
        files = ToFileRecords(fileList);
        return ExecuteProtocolSequence(source, target, files);
    }

    /// <summary>
    /// Any null or empty argument throws before a step runs. Steps run in order and the loop stops
    /// at the first ErrorCode2.Success; if none succeeds, the code of the last step tried is
    /// returned. For example, HttpsThenFtps runs HTTP, then FTP, then secure FTP.
    /// </summary>
    public static ErrorCode2 ExecuteProtocolSequence(string source, string target, FileRecord[] files)
    {
        List<TransferStep> steps;
        ErrorCode2 result;

        if (string.IsNullOrEmpty(source))
        {
            throw new Exception(Localizer.b("", 18));
        }

        if (string.IsNullOrEmpty(target))
        {
            throw new Exception(Localizer.b("", 18));
        }

        if (files == null || files.Length == 0)
        {
            throw new Exception(Localizer.b("", 18));
        }

        // Capacity 3 is the largest number of steps any branch produces: two protocol steps plus
        // the secure FTP step.
        steps = new List<TransferStep>(3);
        if (ProtocolSequence == UtilityCommon.eProtocolSequence.FtpsThenHttps)
        {
            steps.Add(new TransferStep(DownloadViaFtp));
            steps.Add(new TransferStep(DownloadViaHttp));
        }
        else if (ProtocolSequence == UtilityCommon.eProtocolSequence.FtpsOnly)
        {
            steps.Add(new TransferStep(DownloadViaFtp));
        }
        else if (ProtocolSequence == UtilityCommon.eProtocolSequence.HttpsThenFtps)
        {
            steps.Add(new TransferStep(DownloadViaHttp));
            steps.Add(new TransferStep(DownloadViaFtp));
        }
        else if (ProtocolSequence == UtilityCommon.eProtocolSequence.HttpsOnly)
        {
            steps.Add(new TransferStep(DownloadViaHttp));
        }

        steps.Add(new TransferStep(DownloadViaSecureFtp));

        result = ErrorCode2.i9;
        foreach (TransferStep step in steps)
        {
            result = step(source, target, files);
            if (result == ErrorCode2.Success)
            {
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Each failing check returns its own code (jb when the lookup key is absent, jd when no
    /// context is found, ir when the context has no subfolder, je when the settings cannot be
    /// built). An exception is turned into a code by ExceptionFormatter.ResolveCode, which falls
    /// back to i9.
    /// </summary>
    public static ErrorCode2 DownloadViaFtp(string source, string target, FileRecord[] files)
    {
        ErrorCode2 result;
        ClientContext context;
        ConnectionSettings settings;

        result = ErrorCode2.i9;
        try
        {
            LogMessage(Localizer.b("", 11));
            // A missing entry is logged only as a warning, because the next step in the sequence
            // may still succeed.
            if (!EntryTable.Contains(LookupKeys.LookupKey2))
            {
                LogWarning(logPrefix + Localizer.b("", 11));
                return ErrorCode2.jb;
            }

            context = ResourceCache.Execute(source, cacheName, LookupKeys.LookupKey2);
            if (context == null)
            {
                LogError(string.Format(Localizer.b("", 11), logPrefix, LookupKeys.LookupKey2));
                return ErrorCode2.jd;
            }

            if (string.IsNullOrEmpty(context.GetSubFolder()))
            {
                LogError(logPrefix + Localizer.b("", 11));
                return ErrorCode2.ir;
            }

            settings = ConnectionSettings.FromSettingsNode(FtpNode, false);
            if (settings == null)
            {
                LogError(logPrefix + Localizer.b("", 11));
                return ErrorCode2.je;
            }

            // Runs after the null check, because it is called on the settings object built from
            // FtpNode.
            settings.ApplyDefaultTimeout();
            result = Download(context, settings, source, target, files, logPrefix);
            if (result == ErrorCode2.Success)
            {
                return result;
            }

            LogError(logPrefix + Localizer.b("", 11) + ConfigStrings.FormatErrorCode(result));
        }
        catch (Exception ex)
        {
            result = ExceptionFormatter.ResolveCode(ex, ErrorCode2.i9);
            LogError(logPrefix + Localizer.b("", 11) + ConfigStrings.FormatErrorCode(result));
            LogError(ExceptionFormatter.Describe(ex, Localizer.b("", 11)));
        }

        return result;
    }

    /// <summary>
    /// Follows the same checks and return codes as DownloadViaFtp, but uses LookupKey4, HttpNode
    /// and ProxyResolver, so it reaches the ProxyResolver overload of Download.
    /// </summary>
    public static ErrorCode2 DownloadViaHttp(string source, string target, FileRecord[] files)
    {
        ErrorCode2 result;
        ClientContext context;
        ProxyResolver settings;

        result = ErrorCode2.i9;
        try
        {
            LogMessage(Localizer.b("", 7));
            if (!EntryTable.Contains(LookupKeys.LookupKey4))
            {
                LogWarning(logPrefix + Localizer.b("", 7));
                return ErrorCode2.jb;
            }

            context = ResourceCache.Execute(source, cacheName, LookupKeys.LookupKey4);
            if (context == null)
            {
                LogError(string.Format(Localizer.b("", 7), logPrefix, LookupKeys.LookupKey4));
                return ErrorCode2.jd;
            }

            if (string.IsNullOrEmpty(context.GetSubFolder()))
            {
                LogError(logPrefix + Localizer.b("", 7));
                return ErrorCode2.ir;
            }

            settings = ProxyResolver.FromSettingsNode(HttpNode, false);
            if (settings == null)
            {
                LogError(logPrefix + Localizer.b("", 7));
                return ErrorCode2.je;
            }

            settings.ApplyDefaultTimeout();
            result = Download(context, settings, source, target, files, logPrefix);
            if (result == ErrorCode2.Success)
            {
                return result;
            }

            LogError(logPrefix + Localizer.b("", 7) + ConfigStrings.FormatErrorCode(result));
        }
        catch (Exception ex)
        {
            result = ExceptionFormatter.ResolveCode(ex, ErrorCode2.i9);
            LogError(logPrefix + Localizer.b("", 7) + ConfigStrings.FormatErrorCode(result));
            LogError(ExceptionFormatter.Describe(ex, Localizer.b("", 7)));
        }

        return result;
    }

    /// <summary>
    /// Unlike the FTP and HTTP paths, no subfolder check is made on the context, and the options
    /// are changed in place before use.
    /// </summary>
    public static ErrorCode2 DownloadViaSecureFtp(string source, string target, FileRecord[] files)
    {
        ClientContext context;
        ChannelOptions options;
        string placeholder;
        string replacement;
        ErrorCode2 result;

        result = ErrorCode2.i9;
        try
        {
            LogMessage(Localizer.b("", 14));
            if (!EntryTable.Contains(LookupKeys.LookupKey5))
            {
                LogWarning(logPrefix + Localizer.b("", 14));
                return ErrorCode2.jb;
            }

            context = ResourceCache.Execute(source, cacheName, LookupKeys.LookupKey5);
            if (context == null)
            {
                LogError(string.Format(Localizer.b("", 14), logPrefix, LookupKeys.LookupKey5));
                return ErrorCode2.jd;
            }

            options = ChannelOptions.FromSettingsNode(SecureFtpNode, false);
            if (options == null)
            {
                LogError(logPrefix + Localizer.b("", 14));
                return ErrorCode2.je;
            }

            // If either of the two values read by ab() and aa() is empty, both are replaced with
            // values from AppConfig, so they are never left half set.
            if (string.IsNullOrEmpty(options.ab()) || string.IsNullOrEmpty(options.aa()))
            {
                options.o(AppConfig.f());
                options.n(AppConfig.e());
            }

            options.SetCompressed(false);
            // The same placeholder text is replaced in each of the four addresses below; null
            // addresses are skipped, because calling Replace on them would throw.
            placeholder = Localizer.b("", 14);
            replacement = Localizer.b("", 14);

            if (options.GetPrimaryAddress() != null)
            {
                options.SetPrimaryAddress(options.GetPrimaryAddress().Replace(placeholder, replacement));
            }

            if (options.GetSecondaryAddress() != null)
            {
                options.SetSecondaryAddress(options.GetSecondaryAddress().Replace(placeholder, replacement));
            }

            if (options.GetBackupAddress() != null)
            {
                options.SetBackupAddress(options.GetBackupAddress().Replace(placeholder, replacement));
            }

            if (options.GetFallbackAddress() != null)
            {
                options.SetFallbackAddress(options.GetFallbackAddress().Replace(placeholder, replacement));
            }

            result = Download(context, options, source, target, files, logPrefix);
            if (result == ErrorCode2.Success)
            {
                return result;
            }

            LogError(logPrefix + Localizer.b("", 14) + ConfigStrings.FormatErrorCode(result));
        }
        catch (Exception ex)
        {
            result = ExceptionFormatter.ResolveCode(ex, ErrorCode2.i9);
            LogError(logPrefix + Localizer.b("", 14) + ConfigStrings.FormatErrorCode(result));
            LogError(ExceptionFormatter.Describe(ex, Localizer.b("", 14)));
        }

        return result;
    }

    /// <summary>
    /// FTP overload. The result starts as ErrorCode2.a and changes only on failure or exception, so
    /// an empty or all-null file list still returns ErrorCode2.a.
    /// </summary>
    private static ErrorCode2 Download(ClientContext context, ConnectionSettings settings, string source, string target, FileRecord[] files, string prefix)
    {
        string localPath;
        string remoteName;
        Stopwatch watch;

        ErrorCode2 result = ErrorCode2.a;
        // When IsCancelled is true, the names from GetFileNames are passed together to a single
        // FtpTransfer.RunDownloadFiles call; a false result maps to the numeric code 32008, and
        // the per-file loop below is not run.
        if (IsCancelled)
        {
            try
            {
                string[] names;
                names = GetFileNames(files);
                // Copies the retry count into FtpTransfer's static field before the batch call
                // reads it.
                FtpTransfer.MaxRetries = maxRetries;
                if (FtpTransfer.RunDownloadFiles(context, settings, target, names))
                {
                    result = ErrorCode2.Success;
                }
                else
                {
                    result = (ErrorCode2)32008;
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFormatter.ResolveCode(ex, ErrorCode2.i9);
                LogError(Localizer.b("", 8) + source);
                LogError(ExceptionFormatter.Describe(ex, Localizer.b("", 8)));
            }

            return result;
        }

        try
        {
            // Null records and records without a name are skipped; these include the unused
            // trailing slots that ToFileRecords leaves in the array.
            foreach (FileRecord file in files)
            {
                if (file == null || string.IsNullOrEmpty(file.GetRecordFileName()))
                {
                    continue;
                }

                LogMessage(prefix + Localizer.b("", 8) + file.GetRecordFileName());
                localPath = Path.Combine(target, file.GetRecordFileName());
                remoteName = file.GetRecordFileName();
                watch = Stopwatch.StartNew();
                // The first file that fails sets i9 and stops the loop, so the files after it are
                // not attempted.
                if (!FtpTransfer.RunDownload(context, settings, localPath, remoteName, file.b(), file.a(), prefix))
                {
                    result = ErrorCode2.i9;
                    break;
                }

                watch.Stop();
                // Reached only after a successful transfer; the rate uses wall-clock time measured
                // around that file alone.
                LogTransferRate(file.b(), watch.Elapsed.TotalSeconds, prefix + logPrefix);
            }
        }
        catch (Exception ex)
        {
            result = ExceptionFormatter.ResolveCode(ex, ErrorCode2.i9);
            LogError(prefix + Localizer.b("", 8) + source);
            LogError(ExceptionFormatter.Describe(ex, Localizer.b("", 8)));
        }

        return result;
    }

    /// <summary>
    /// HTTP overload; it matches the per-file loop of the FTP overload but has no batch path, and
    /// each file goes through HttpFileDownloader.DownloadFile.
    /// </summary>
    private static ErrorCode2 Download(ClientContext context, ProxyResolver settings, string source, string target, FileRecord[] files, string prefix)
    {
        string localPath;
        string remoteName;
        Stopwatch watch;

        ErrorCode2 result = ErrorCode2.a;
        try
        {
            foreach (FileRecord file in files)
            {
                if (file == null || string.IsNullOrEmpty(file.GetRecordFileName()))
                {
                    continue;
                }

                LogMessage(prefix + Localizer.b("", 11) + file.GetRecordFileName());
                localPath = Path.Combine(target, file.GetRecordFileName());
                remoteName = file.GetRecordFileName();
                watch = Stopwatch.StartNew();
                if (!HttpFileDownloader.DownloadFile(context, settings, localPath, remoteName, file.b(), file.a(), prefix))
                {
                    result = ErrorCode2.i9;
                    break;
                }

                watch.Stop();
                LogTransferRate(file.b(), watch.Elapsed.TotalSeconds, prefix + logPrefix);
            }
        }
        catch (Exception ex)
        {
            result = ExceptionFormatter.ResolveCode(ex, ErrorCode2.i9);
            LogError(prefix + Localizer.b("", 11) + source);
            LogError(ExceptionFormatter.Describe(ex, Localizer.b("", 11)));
        }

        return result;
    }

    /// <summary>
    /// Secure FTP overload; it also passes source to FileUpdater.a for each file, which the other
    /// two overloads do not.
    /// </summary>
    private static ErrorCode2 Download(ClientContext context, ChannelOptions options, string source, string target, FileRecord[] files, string prefix)
    {
        string localPath;
        string remoteName;
        Stopwatch watch;

        ErrorCode2 result = ErrorCode2.a;
        try
        {
            foreach (FileRecord file in files)
            {
                if (file == null || string.IsNullOrEmpty(file.GetRecordFileName()))
                {
                    continue;
                }

                LogMessage(prefix + Localizer.b("", 5) + file.GetRecordFileName());
                localPath = Path.Combine(target, file.GetRecordFileName());
                remoteName = file.GetRecordFileName();
                watch = Stopwatch.StartNew();
                if (!FileUpdater.a(source, context, options, localPath, remoteName, file.b(), file.a(), prefix))
                {
                    result = ErrorCode2.i9;
                    break;
                }

                watch.Stop();
                LogTransferRate(file.b(), watch.Elapsed.TotalSeconds, prefix + logPrefix);
            }
        }
        catch (Exception ex)
        {
            result = ExceptionFormatter.ResolveCode(ex, ErrorCode2.i9);
            LogError(prefix + Localizer.b("", 5) + source);
            LogError(ExceptionFormatter.Describe(ex, Localizer.b("", 5)));
        }

        return result;
    }

    /// <summary>
    /// Scales the rate to the largest binary unit that keeps it at 1 or above. For example,
    /// 5,242,880 bytes in 2 seconds gives 2,621,440 per second; that is at least 1,048,576, so the
    /// message receives 2.5.
    /// </summary>
    private static void LogTransferRate(int bytes, double seconds, string prefix)
    {
        double rate;

        try
        {
            // An empty file gets a message with the prefix only, because no rate can be computed.
            if (bytes == 0)
            {
                LogMessage(string.Format(Localizer.b("", 15), prefix));
                return;
            }

            // A zero duration is handled separately, since dividing by it would make the rate
            // infinite.
            if (seconds == 0d)
            {
                LogMessage(string.Format(Localizer.b("", 15), prefix, bytes));
                return;
            }

            rate = bytes / seconds;
            if (rate >= 1.073741824e+09d)
            {
                LogMessage(string.Format(Localizer.b("", 15), prefix, bytes, rate / 1.073741824e+09d));
                return;
            }

            if (rate >= 1.048576e+06d)
            {
                LogMessage(string.Format(Localizer.b("", 15), prefix, bytes, rate / 1.048576e+06d));
                return;
            }

            if (rate >= 1024d)
            {
                LogMessage(string.Format(Localizer.b("", 15), prefix, bytes, rate / 1024d));
                return;
            }

            LogMessage(string.Format(Localizer.b("", 15), prefix, bytes, rate));
        }
        catch
        {
            LogMessage(string.Format(Localizer.b("", 15), prefix));
        }
    }

    /// <summary>
    /// Builds numeric keys as b() × Count + index, so entries sort by b() and keep their original
    /// order when b() values are equal. With three entries of 10, 5 and 10, the keys are 30, 16 and
    /// 32, giving the order 5, 10 (first), 10 (second).
    /// </summary>
    private static SortedList OrderBySize(SortedList fileList)
    {
        SortedList ordered;
        long index;
        string name;
        FileRecord record;
        long key;

        SortedList result = fileList;
        try
        {
            // A null list or one with a single entry is returned unchanged, since nothing needs
            // reordering.
            if (fileList != null && fileList.Count > 1)
            {
                ordered = new SortedList(fileList.Count);
                index = 0L;
                foreach (DictionaryEntry entry in fileList)
                {
                    name = (string)entry.Key;
                    record = (FileRecord)entry.Value;
                    // Because index is always less than Count, two different b() values can never
                    // share a key, so the ContainsKey check below never drops a record here.
                    key = record.b() * (long)fileList.Count + index;
                    if (!ordered.ContainsKey(key))
                    {
                        ordered.Add(key, record);
                    }

                    index += 1L;
                }

                result = ordered;
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Accepts three shapes of entry: a FileRecord value, a string key with a numeric value, or a
    /// numeric key with a string value. Skipped entries leave null slots at the end of the array,
    /// because it is sized to Count before filtering.
    /// </summary>
    private static FileRecord[] ToFileRecords(SortedList fileList)
    {
        FileRecord[] records;
        int index;
        int count;
        object key;
        object value;
        FileRecord record;
        string name;
        int size;

        records = new FileRecord[0];
        if (fileList == null || fileList.Count <= 0)
        {
            return records;
        }

        records = new FileRecord[fileList.Count];
        count = 0;
        for (index = 0; index < fileList.Count; index++)
        {
            key = fileList.GetKey(index);
            value = fileList.GetByIndex(index);
            // Compares the exact runtime type, so only values whose type is exactly FileRecord
            // take this branch.
            if (value.GetType() == typeof(FileRecord))
            {
                record = (FileRecord)value;
                if (record == null || string.IsNullOrEmpty(record.GetRecordFileName()))
                {
                    continue;
                }

                records[count++] = record;
            }
            else
            {
                name = null;
                size = 0;
                if (key is string)
                {
                    name = (string)key;
                    size = ToInt32(value);
                }
                else if (value is string)
                {
                    name = (string)value;
                    size = ToInt32(key);
                }

                // Entries where neither the key nor the value is a string leave name null and are
                // skipped.
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                records[count++] = new FileRecord(name, size);
            }
        }

        return records;
    }

    /// <summary>
    /// Names are copied one for one, and StringArrayOps.RemoveEmpty then drops the empty ones.
    /// </summary>
    private static string[] GetFileNames(FileRecord[] files)
    {
        int index;

        string[] names = new string[0];
        if (files == null || files.Length == 0)
        {
            return names;
        }

        names = new string[files.Length];
        for (index = 0; index < files.Length; index++)
        {
            names[index] = files[index].GetRecordFileName();
        }

        return StringArrayOps.RemoveEmpty(names);
    }

    /// <summary>
    /// Accepts only boxed int or long and throws for anything else. A long is narrowed with a plain
    /// cast, so values beyond the int range wrap instead of failing (for example, 4,294,967,297
    /// becomes 1).
    /// </summary>
    private static int ToInt32(object value)
    {
        if (value is int)
        {
            return (int)value;
        }

        if (value is long)
        {
            return (int)(long)value;
        }

        throw new Exception(Localizer.b("", 2));
    }

    /// <summary>
    /// Reads the current delegate, combines it with the new handler and swaps the result in only if
    /// the field still holds what was read; otherwise it retries with the newer value, so a
    /// concurrent change is never overwritten.
    /// </summary>
    public static void AddProgressHandler(ProgressHandler handler)
    {
        ProgressHandler current = progressChanged;
        ProgressHandler original;
        ProgressHandler combined;
        do
        {
            original = current;
            combined = (ProgressHandler)Delegate.Combine(original, handler);
            current = Interlocked.CompareExchange(ref progressChanged, combined, original);
        }
        while (current != original);
    }

    /// <summary>
    /// Same retry loop as AddProgressHandler. Removing a handler that was never added leaves the
    /// delegate as it was.
    /// </summary>
    public static void RemoveProgressHandler(ProgressHandler handler)
    {
        ProgressHandler current = progressChanged;
        ProgressHandler original;
        ProgressHandler reduced;
        do
        {
            original = current;
            reduced = (ProgressHandler)Delegate.Remove(original, handler);
            current = Interlocked.CompareExchange(ref progressChanged, reduced, original);
        }
        while (current != original);
    }

    private static void OnLogEntry(LogEntry entry)
    {
        try
        {
            // Copies the field to a local first, so a handler removed on another thread between
            // the null check and Invoke cannot cause a null call.
            ProgressHandler handler = progressChanged;
            if (handler != null && entry != null)
            {
                handler.Invoke(null, entry);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Every log method goes through this single point, which only raises the progress event.
    /// </summary>
    private static void WriteLog(LogEntry entry)
    {
        OnLogEntry(entry);
    }

    public static void LogMessage(string message)
    {
        WriteLog(new LogEntry(LogLevel2.a, message));
    }

    public static void LogError(string message)
    {
        WriteLog(new LogEntry(LogLevel2.h, message));
    }

    private static void LogWarning(string message)
    {
        WriteLog(new LogEntry(LogLevel2.g, message));
    }
    /// <summary>
    /// Sets the defaults: HTTP before FTP, four retries and four reconnects. lastRun starts at
    /// midnight of the previous day.
    /// </summary>
    static Downloader()
    {
        cacheName = Localizer.b("", 0);
        yesterday = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0)).Date;
        today = DateTime.Now.Date;
        ProtocolSequence = UtilityCommon.eProtocolSequence.HttpsThenFtps;
        RetryOnFailure = true;
        IsCancelled = false;
        maxRetries = 4;
        IsVerbose = false;
        maxReconnects = 4;
        ValidateChecksums = true;
        lastFile = "";
        lastRun = yesterday;
        lastMessage = "";
        FtpNode = null;
        HttpNode = null;
        SecureFtpNode = null;
        logPrefix = Localizer.b("", 0);
    }

    /// <summary>
    /// Signature shared by the three public DownloadVia methods, so ExecuteProtocolSequence can
    /// hold any of them as a step.
    /// </summary>
    public delegate ErrorCode2 TransferStep(string source, string target, FileRecord[] files);

    /// <summary>
    /// Handlers receive a null sender and the LogEntry built by the log method that raised it.
    /// </summary>
    public delegate void ProgressHandler(object sender, LogEntry entry);
}
