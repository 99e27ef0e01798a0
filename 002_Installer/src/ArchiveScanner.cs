/*
 * Extracts a zip archive into a target directory and records each failure as a text message.
 * ScanEntry resets the per-run state, connects the FastZipEvents callbacks to the private
 * handlers, and then runs the extraction. While it runs, the handlers set failure flags, count
 * processed files and add messages. Afterwards the flags and the count decide the boolean result,
 * and callers read the details through ErrorLog and State.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

internal class ArchiveScanner
{
    /// <summary>
    /// Cleared at the start of every ScanEntry call, so it only holds messages from the most recent
    /// run.
    /// </summary>
    private StringCollection errors;
    private bool directoryFailed;
    private bool fileFailed;
    private int processedCount;
    private ScanState state;
    [NonSerialized]
    private string description;

    public ArchiveScanner()
    {
        this.errors = new StringCollection();
        this.SetState(new ScanState());
    }
    public StringCollection ErrorLog()
    {
        return this.errors;
    }

    public ScanState State()
    {
        return this.state;
    }

    private void SetState(ScanState value)
    {
        this.state = value;
    }

    private void OnDirectoryFailure(object sender, ScanFailureEventArgs args)
    {
        this.directoryFailed = true;
        // The format string is decoded at runtime and is filled, in order, with the entry name and
        // the exception message.
        string text = string.Format(Logger.Decode("®—­«¨—¬‚‹‚˜¨‚ª–ƒ‚…³‚ªò", 10), args.Name, args.Exception.Message);
        this.errors.Add(text);
    }

    private void OnFileFailure(object sender, ScanFailureEventArgs args)
    {
        this.fileFailed = true;
        string text = string.Format(Logger.Decode("È›‘‰ˆ›‘šŠ‰”§ˆ›‘š‰”§", 2), args.Name, args.Exception.Message);
        this.errors.Add(text);
    }

    private void OnProcessFile(object sender, ScanEventArgs args)
    {
        // This count lets ScanEntry tell when an archive yielded no processed files.
        this.processedCount++;
    }

    /// <summary>
    /// Returns false when extraction throws or when a failure event fires, with the exception that
    /// the zero-file case below can still return true.
    /// </summary>
    public bool ScanEntry(string archivePath, string targetDirectory)
    {
        bool flag = true;
        this.SetState(new ScanState());
        this.errors.Clear();
        this.directoryFailed = false;
        this.fileFailed = false;
        this.processedCount = 0;
        FastZipEvents fastZipEvents = new FastZipEvents();
        fastZipEvents.DirectoryFailure += this.OnDirectoryFailure;
        fastZipEvents.FileFailure += this.OnFileFailure;
        fastZipEvents.ProcessFile += this.OnProcessFile;
        try
        {
            ZipExtractor extractor = new ZipExtractor(fastZipEvents);
            extractor.SetCreateEmptyDirectories(true);
            extractor.SetRestoreDateTimeOnExtract(true);
            extractor.ExtractArchive(archivePath, targetDirectory, null);
        }
        catch (IOException e2)
        {
            // IOException derives from SystemException, so it must be caught first; the exception
            // is kept on State for callers to inspect.
            this.State().extractIOException = e2;
            string text = string.Format(Logger.Decode("³„›ˆ‘‡’‚ƒ‚¬‰†ªŸ©ª—„‚", 0), archivePath, e2.GetType(), e2.Message);
            this.errors.Add(text);
            flag = false;
        }
        catch (SystemException ex)
        {
            this.State().extractSystemException = ex;
            string text2 = string.Format(Logger.Decode("³„›ˆ‘‡’‚ƒ‚¬‰†ªŸ©ª—„‚", 0), archivePath, ex.GetType(), ex.Message);
            this.errors.Add(text2);
            flag = false;
        }
        // For example, if no files were processed and no file failure fired, the method logs a
        // message and returns true at once, skipping the directory-failure check below.
        if (flag && this.processedCount == 0)
        {
            string text = string.Format(Logger.Decode("ÊŸ©ª——„‚³—„®„±ŠŸ›ž‚±¬Š»", 0), archivePath);
            this.errors.Add(text);
            if (!this.fileFailed)
            {
                return true;
            }
            flag = false;
        }
        // Failures reported through events do not throw, so they become a false result here.
        if (this.directoryFailed || this.fileFailed)
        {
            flag = false;
        }
        return flag;
    }
}
