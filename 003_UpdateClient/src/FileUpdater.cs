/*
 * Downloads one remote file over a DataPageReader into a local path, checks it, and keeps a trace
 * of the transfer. DownloadFile first validates the server context and channel options, then
 * prepares the target path. It opens the reader and reads the whole named range into memory before
 * writing it. Its finally block always closes the reader and flushes the collected trace lines.
 * The static helper a wraps the full sequence for a single call, and OnMessageLogged feeds the
 * reader's static log events into the same trace source.
 */
using System;
using System.IO;
using System.Text;

public class FileUpdater : FileDownloaderBase
{
    /// <summary>
    /// Required before DownloadFile; ValidateChannel throws when it is null, and Open receives it
    /// both as parts and as a whole.
    /// </summary>
    private ChannelOptions channelOptions;
    /// <summary>
    /// Created lazily by OpenReader and set back to null by CloseConnection, so a non-null value
    /// means a connection may be open.
    /// </summary>
    private DataPageReader reader;
    /// <summary>
    /// Page size handed to reader.Open; nothing here changes it.
    /// </summary>
    private int pageSize = 4096;
    /// <summary>
    /// Guards the subscription to the static DataPageReader.MessageLogged event so the handler is
    /// attached at most once per instance.
    /// </summary>
    private bool messageHandlerAdded;

    [NonSerialized]
    internal string savedPath;

    /// <summary>
    /// Leaves the server context unset, so ValidateServer throws in DownloadFile unless
    /// SetServerContext is called first.
    /// </summary>
    public FileUpdater()
    {
        int num = 7;
        SetDownloaderName(Localizer.b("UC.updates", num));
        SetDownloaderDescription(Localizer.b("UC.updates", num));
        channelOptions = null;
        reader = null;
    }

    public FileUpdater(ClientContext context, ChannelOptions options)
    {
        int num = 1;
        SetDownloaderName(Localizer.b("UC.updates", num));
        SetDownloaderDescription(Localizer.b("UC.updates", num));
        SetServerContext(context);
        channelOptions = options;
        reader = null;
    }

    /// <summary>
    /// Returns false when the written file is missing or fails the optional length or hash check.
    /// Argument and preparation errors are thrown, but failures after the reader step starts are
    /// caught, traced and turned into false.
    /// </summary>
    public override bool DownloadFile(string localPath, string remoteName, int length, string hash)
    {
        int num = 17;
        ValidateSettings();
        if (string.IsNullOrEmpty(downloadSource))
        {
            throw new Exception(Localizer.b("UC.msg.connectionError", num));
        }
        if (string.IsNullOrEmpty(remoteName))
        {
            throw new Exception(Localizer.b("UC.zipFileDownload.error1", num));
        }
        if (string.IsNullOrEmpty(localPath))
        {
            throw new Exception(Localizer.b("UC.localFile.error1", num));
        }
        try
        {
            // The directory is created up front because File.WriteAllBytes does not create missing
            // folders.
            string directoryName = Path.GetDirectoryName(localPath);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
        }
        catch (Exception ex)
        {
            throw new Exception(Localizer.b("UC.createDirectory.error", num) + ex.Message);
        }
        try
        {
            // Any existing file is removed first, so a failed download cannot leave the old copy
            // in place looking like the result.
            if (File.Exists(localPath))
            {
                File.Delete(localPath);
            }
        }
        catch (Exception ex2)
        {
            throw new Exception(Localizer.b("UC.updateFile.Name.error", num) + localPath + Localizer.b("UC.arguments.sep", num) + ex2.Message);
        }
        bool result = false;
        try
        {
            // Passing true allows a console trace source to be installed when tracing is enabled.
            OpenReader(true);
            SetTransferFlag();
            ErrorCode2 errorCode = reader.Open(channelOptions.ab(), channelOptions.aa(), downloadSource, pageSize, channelOptions);
            ReportOpenResult(base.GetTraceSource(), errorCode);
            if (errorCode != ErrorCode2.Success)
            {
                throw new Exception(Localizer.b("UC.open.error", num) + ConfigStrings.FormatErrorCode(errorCode));
            }
            byte[] data = null;
            // The whole remote file is read into one array, so memory use grows with the file
            // size.
            errorCode = reader.ReadRange(remoteName, length, hash, out data);
            ReportReadResult(base.GetTraceSource(), errorCode);
            if (errorCode != ErrorCode2.Success)
            {
                throw new Exception(ConfigStrings.FormatErrorCode(errorCode));
            }
            File.WriteAllBytes(localPath, data);
            if (!File.Exists(localPath))
            {
                ReportMessage(base.GetTraceSource(), base.GetLogPrefix() + FileDownloaderBase.LineIndent + Localizer.b("UC.Error.File.Missing", num));
                return false;
            }
            if (FileDownloaderBase.i)
            {
                // A negative length turns the size check off; for example, -1 skips it and 0
                // requires an empty file.
                if (length >= 0)
                {
                    FileInfo fileInfo = new FileInfo(localPath);
                    if (fileInfo.Length != length)
                    {
                        ReportMessage(base.GetTraceSource(), string.Format(base.GetLogPrefix() + FileDownloaderBase.LineIndent + Localizer.b("UC.Error.FileLengths.Differ", num), fileInfo.Length, length));
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(hash))
                {
                    string text = HashHelper.ComputeFileHash(localPath);
                    // Case-sensitive comparison, so the expected hash must use the same letter
                    // case as HashHelper's output.
                    if (string.Compare(hash, text, false) != 0)
                    {
                        ReportMessage(base.GetTraceSource(), base.GetLogPrefix() + FileDownloaderBase.LineIndent + Localizer.b("UC.Error.Hashes.Differ", num));
                        return false;
                    }
                }
            }
            result = true;
        }
        catch (Exception ex)
        {
            ReportException(base.GetTraceSource(), ex);
            result = false;
            FileDownloaderBase.WriteTraceError(base.GetLogPrefix() + Localizer.b("UC.updateFile.Name.error", num) + ex.Message);
        }
        finally
        {
            // Cleanup runs on every path, including the early false returns, so the reader is
            // closed and the trace is written out each time.
            CloseConnection();
            if (base.GetTraceSource() != null)
            {
                base.GetTraceSource().StopTrace();
            }
            FlushLog("");
        }
        return result;
    }

    /// <summary>
    /// Builds a throwaway updater from context A_1 and options A_2, sets the log prefix A_7 and
    /// source A_0, then downloads remote file A_4 to A_3 with expected length A_5 and hash A_6. The
    /// second CloseConnection in finally is harmless because the first call already cleared reader.
    /// </summary>
    public static bool a(string A_0, ClientContext A_1, ChannelOptions A_2, string A_3, string A_4, int A_5, string A_6, string A_7)
    {
        FileUpdater updater = null;
        try
        {
            updater = new FileUpdater(A_1, A_2);
            updater.SetLogPrefix(A_7);
            updater.downloadSource = A_0;
            return updater.DownloadFile(A_3, A_4, A_5, A_6);
        }
        finally
        {
            if (updater != null)
            {
                updater.CloseConnection();
            }
        }
    }

    /// <summary>
    /// Close errors are swallowed so cleanup in finally blocks cannot hide the real result.
    /// Unsubscribing matters because a static event keeps a reference to this instance and would
    /// keep forwarding log entries to it.
    /// </summary>
    protected override void CloseConnection()
    {
        if (reader != null)
        {
            try
            {
                reader.Close();
            }
            catch
            {
            }
            reader = null;
            DataPageReader.MessageLogged -= new DataPageReader.LogHandler(OnMessageLogged);
            messageHandlerAdded = false;
        }
    }

    /// <summary>
    /// A reader left open from a previous call is reused rather than replaced; logging is hooked up
    /// only once a reader exists.
    /// </summary>
    private void OpenReader(bool useConsole)
    {
        if (reader == null)
        {
            CreateReader();
        }
        if (reader != null)
        {
            AttachLogging(useConsole);
            PrepareChannel();
        }
    }

    private void CreateReader()
    {
        int num = 13;
        reader = null;
        if (FileDownloaderBase.VerboseLog)
        {
            FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("UC.proxy.in.use", num));
        }
        reader = new DataPageReader();
        // The trace source is cleared here, so until AttachLogging installs a console reporter,
        // every report helper sees null and writes nothing.
        base.SetTraceSource((HostListSource)null);
    }

    private void PrepareChannel()
    {
    }

    /// <summary>
    /// With tracing off or useConsole false, only the event subscription happens and no trace
    /// source is created.
    /// </summary>
    private void AttachLogging(bool useConsole)
    {
        int num = 0;
        if (!messageHandlerAdded)
        {
            DataPageReader.MessageLogged += new DataPageReader.LogHandler(OnMessageLogged);
            messageHandlerAdded = true;
        }
        if (FileDownloaderBase.TracingEnabled && useConsole)
        {
            // A trace that was already started only has its level reapplied, which avoids a second
            // console reporter and a repeated start message.
            if (traceStarted)
            {
                base.GetTraceSource().ApplyTraceLevel();
                return;
            }
            FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("UC.console.log.enabled", num));
            base.SetTraceSource(new ConsoleStatusReporter());
            base.GetTraceSource().StartTrace();
            base.GetTraceSource().fullTrace = true;
            base.GetTraceSource().ApplyTraceLevel();
            traceStarted = true;
        }
    }

    private void SetTransferFlag()
    {
        progressHandlerAttached = true;
    }

    private void ValidateSettings()
    {
        ValidateServer();
        ValidateChannel();
    }

    private void ValidateServer()
    {
        int num = 8;
        // The transfer kind must be present and equal the configured default value, ignoring case;
        // anything else is rejected before any network work.
        if (base.GetServerContext() == null)
        {
            throw new Exception(Localizer.b("UC.error.SSLInfo.null", num));
        }
        if (string.IsNullOrEmpty(base.GetServerContext().GetTransferKind()))
        {
            throw new Exception(Localizer.b("UC.cn.value.null", num));
        }
        if (string.Compare(base.GetServerContext().GetTransferKind(), Localizer.b("UC.cch.default", num), true) != 0)
        {
            throw new Exception(Localizer.b("UC.failed.equality.check", num) + base.GetServerContext().GetTransferKind() + Localizer.b("UC.no.default.check", num));
        }
    }

    private void ValidateChannel()
    {
        ErrorCode2 errorCode = ErrorCode2.Success;
        if (channelOptions == null)
        {
            throw new Exception(Localizer.b("UC.error.fi.sig.object.null", 1));
        }
        StringBuilder stringBuilder = new StringBuilder();
        // Both checks are requested, and any non-success code is raised as an exception carrying
        // the formatted error text.
        errorCode = ChannelOptions.Validate(channelOptions, true, true, stringBuilder);
        if (errorCode != ErrorCode2.Success)
        {
            throw new Exception(ConfigStrings.FormatErrorCode(errorCode));
        }
    }

    private static void ReportOpenResult(HostListSource source, ErrorCode2 errorCode)
    {
        int num = 4;
        if (source != null)
        {
            if (errorCode != ErrorCode2.Success)
            {
                source.AddTraceLine(string.Format(Localizer.b("UC.failure.error.string", num), (int)errorCode, ConfigStrings.FormatErrorCode(errorCode)));
            }
            else
            {
                source.AddTraceLine(Localizer.b("UC.success.error.string", num));
            }
        }
    }

    /// <summary>
    /// Same as ReportOpenResult except that lines are indented, which nests the read result under
    /// the open result in the trace.
    /// </summary>
    private static void ReportReadResult(HostListSource source, ErrorCode2 errorCode)
    {
        int num = 12;
        if (source != null)
        {
            if (errorCode != ErrorCode2.Success)
            {
                source.AddTraceLine(string.Format(FileDownloaderBase.LineIndent + Localizer.b("UC.failure.error.string", num), (int)errorCode, ConfigStrings.FormatErrorCode(errorCode)));
            }
            else
            {
                source.AddTraceLine(FileDownloaderBase.LineIndent + Localizer.b("UC.success.error.string", num));
            }
        }
    }

    private static void ReportMessage(HostListSource source, string message)
    {
        if (source != null && !string.IsNullOrEmpty(message))
        {
            source.AddTraceLine(FileDownloaderBase.LineIndent + message);
        }
    }

    /// <summary>
    /// Switches the source to full tracing before adding the line, so exception details are kept
    /// even at a lower trace level.
    /// </summary>
    private static void ReportException(HostListSource source, Exception exception)
    {
        if (source != null && exception != null)
        {
            source.fullTrace = true;
            source.ApplyTraceLevel();
            source.AddTraceLine(FileDownloaderBase.LineIndent + ExceptionFormatter.Describe(exception, null));
        }
    }

    /// <summary>
    /// Called through the static MessageLogged event while subscribed; entries are dropped when no
    /// trace source exists.
    /// </summary>
    public void OnMessageLogged(object sender, LogEntry entry)
    {
        if (base.GetTraceSource() != null && entry != null)
        {
            base.GetTraceSource().AddTraceLine(entry.EntryText());
        }
    }

    /// <summary>
    /// Copies the collected trace lines to the shared trace output, masking the tail of matching
    /// lines; the message argument is not used. The log level is switched around the loop and set
    /// again afterwards.
    /// </summary>
    private void FlushLog(string message)
    {
        int num = 15;
        if (base.GetTraceSource() == null)
        {
            return;
        }
        string[] lines = base.GetTraceSource().GetTraceLines();
        if (lines == null || lines.Length == 0)
        {
            return;
        }
        FileDownloaderBase.FlushTrace();
        FileDownloaderBase.WriteTraceLine(Localizer.b("UC.reset.count.message", num));
        base.SetLogLevel(LogLevel.c);
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            if (line != null && line.Contains(Localizer.b("UC.ps.string", num)))
            {
                int index = line.IndexOf(Localizer.b("UC.ds.string", num));
                if (index > 0)
                {
                    // Keeps the first five characters from the matched marker onward and stars out
                    // the rest; for example, a match at 10 in a 30-character line keeps 15
                    // characters and appends 15 stars. A match at position 0 is left unmasked
                    // because index must be greater than zero.
                    int start = index + 5;
                    int count = line.Length - start;
                    if (count < 1)
                    {
                        count = 1;
                    }
                    line = line.Substring(0, start) + new string('*', count);
                }
            }
            FileDownloaderBase.WriteTraceLine(line);
        }
        base.SetLogLevel(LogLevel.d);
    }
}
