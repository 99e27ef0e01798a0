/*
 * Runs one manifest item's external program and turns its result into success, failure or a reboot
 * request. TryRunProcess first checks whether anything needs to run: an empty path, an item below
 * the Ready state, a matching release check or a declined prompt all return early. Otherwise it
 * starts the program with expanded arguments and records it in PendingItems and IndexMap. It then
 * waits up to Order() milliseconds and matches RetryCount against the Node() and IsNodeMissing()
 * lists. Every problem is appended to the caller's failures list and logged rather than thrown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;


public partial class CacheManager : ManifestItem
{
    // Methods
    public bool TryRunProcess(ArrayList failures, ref bool rebootRequired)
    {
        // Stays false unless the result-matching block near the end sets it, so every early exit
        // from a catch reports failure.
        bool succeeded = false;
        RetryCount = 0;
        try
        {
            string filenameIncludingExtension = resultPath;
            string arguments;
            if (base.Location() != null)
            {
                arguments = base.Location();
            }
            else
            {
                arguments = string.Empty;
            }
            // Arguments come from Location() with tokens expanded against this.Key(); a null
            // location becomes an empty argument string before expansion.
            arguments = PathTokens.ExpandTokens(arguments, this.Key());

            // An item with no program path has nothing to run and counts as success, even before
            // the state check below.
            if (string.IsNullOrEmpty(filenameIncludingExtension))
            {
                return true;
            }
            PatchNode.ReportFailure(PatchNode.PageBody + Logger.Decode("", 8));

            // Items whose State2 is below Ready are never launched; they add a failure and return
            // false.
            if (this.State2 < ExecutionState.Ready)
            {
                failures.Add(string.Format(Logger.Decode("", 8), this.Title()));
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + filenameIncludingExtension + Logger.Decode("", 8));
                return false;
            }

            if (string.Compare(base.Note(), Logger.Decode("", 8), true) == 0
                && base.Release() != null
                && base.Release().CompareTo(new Version(0, 0, 0, 0)) > 0
                && EnvironmentPaths.IsSupported(base.Release()))
            {
                PatchNode.ReportFailure(string.Format(Logger.Decode("", 8), PatchNode.PageFooter, base.Release()));
                return true;
            }

            string prompt = base.Key();
            // A non-empty Key() is shown as a Yes/No question; any answer other than Yes skips the
            // item but still returns true.
            if (!string.IsNullOrEmpty(prompt)
                && MessageDialog.ShowMessageForResult(prompt, ResourceStrings.ErrorText, MessageBoxButtons.YesNo, base.Reply()) != DialogResult.Yes)
            {
                PatchNode.ReportInfo(PatchNode.PageFooter + Logger.Decode("", 8));
                return true;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Arguments = arguments;
            startInfo.FileName = filenameIncludingExtension;
            // With shell execution off, FileName is started directly as an executable rather than
            // opened through a file association.
            startInfo.UseShellExecute = false;
            PatchNode.ReportFailure(PatchNode.PageFooter + Logger.Decode("", 8) + filenameIncludingExtension + Logger.Decode("", 8));
            PatchNode.ReportFailure(PatchNode.PageFooter + Logger.Decode("", 8) + arguments + Logger.Decode("", 8));

            if (base.Order() > 0)
            {
                // Order() is a millisecond timeout; for example 90000 is logged as 90 seconds.
                // Zero or negative values are not logged but are still passed to WaitForExit
                // below.
                double timeoutSeconds = base.Order() / 1000d;
                PatchNode.ReportFailure(PatchNode.PageFooter + Logger.Decode("", 8) + timeoutSeconds.ToString(Logger.Decode("", 8)) + Logger.Decode("", 8));
            }

            PatchNode.ReportFailure(PatchNode.PageFooter + Logger.Decode("", 8) + filenameIncludingExtension + Logger.Decode("", 8) + arguments);
            // The current cursor is saved so the finally block restores it on every path,
            // including the early return when Start fails.
            Cursor cursor = Cursor.Current;
            try
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    DateTime now = DateTime.Now;
                    Process process = new Process();
                    process.StartInfo = startInfo;
                    process.EnableRaisingEvents = true;
                    // EnableRaisingEvents must be set for the Exited handler to fire.
                    process.Exited += new EventHandler(CacheManager.BuildProcessInfo);

                    if (!process.Start())
                    {
                        failures.Add(string.Format(Logger.Decode("", 8), this.Title()));
                        PatchNode.ReportWarning(PatchNode.PageHeader + Logger.Decode("", 8));
                        return succeeded;
                    }

                    // The started process is kept in PendingItems even if the wait below times
                    // out.
                    PendingItems.Add(process);
                    try
                    {
                        // Any entry already stored under this process id is removed first, so the
                        // Add below records the new name for that id.
                        IndexMap.Remove(process.Id);
                        string processName = "";
                        // A short name is used when the file path equals, ends with or contains
                        // the process name. For example, path C:\tmp\setup.exe with process name
                        // setup matches through Contains. Otherwise the name and full path are
                        // joined.
                        if (string.Compare(process.ProcessName, filenameIncludingExtension, true) == 0)
                        {
                            processName = process.ProcessName;
                        }
                        else if (filenameIncludingExtension.EndsWith(process.ProcessName))
                        {
                            processName = process.ProcessName;
                        }
                        else if (filenameIncludingExtension.Contains(process.ProcessName))
                        {
                            processName = process.ProcessName;
                        }
                        else
                        {
                            processName = process.ProcessName + Logger.Decode("", 8) + filenameIncludingExtension;
                        }
                        IndexMap.Add(process.Id, processName);
                    }
                    catch
                    {
                    }

                    PatchNode.ReportFailure(PatchNode.PageHeader + Logger.Decode("", 8));
                    // On timeout the process is neither killed nor closed; only a log line is
                    // written and RetryCount is still evaluated.
                    if (process.WaitForExit(base.Order()))
                    {
                        // Elapsed time is measured from just before Start, so it includes process
                        // startup as well as the wait.
                        TimeSpan span = DateTime.Now.Subtract(now);
                        try
                        {
                            string message = PatchNode.PageHeader + Logger.Decode("", 8);
                            double seconds = span.TotalSeconds;
                            PatchNode.ReportFailure(string.Format(message, seconds.ToString(Logger.Decode("", 8))));
                        }
                        catch
                        {
                        }
                        Thread.Sleep(250);
                        // After Close the Process object no longer exposes the exited process's
                        // details.
                        process.Close();
                        Thread.Sleep(250);
                    }
                    else
                    {
                        PatchNode.ReportFailure(PatchNode.PageHeader + Logger.Decode("", 8));
                    }

                    PatchNode.ReportFailure(string.Format(Logger.Decode("", 8), PatchNode.PageNotes, RetryCount));
                    // Values listed in Node() mean success. Values listed in IsNodeMissing() mean
                    // success that also sets the caller's rebootRequired flag. Any other value
                    // adds a failure.
                    if (base.Node().Contains(RetryCount))
                    {
                        succeeded = true;
                    }
                    else if (base.IsNodeMissing().Contains(RetryCount))
                    {
                        succeeded = true;
                        rebootRequired = true;
                    }
                    else
                    {
                        string failureMessage = string.Format(Logger.Decode("", 8), this.Title(), RetryCount);
                        // For the one RetryCount value 112, when Note() or Title() matches a fixed
                        // string, the failure text is wrapped in an extra format.
                        if ((string.Compare(base.Note(), Logger.Decode("", 8), true) == 0
                                || string.Compare(this.Title(), Logger.Decode("", 8), true) == 0)
                            && RetryCount == 112)
                        {
                            failureMessage = string.Format(Logger.Decode("", 8), failureMessage);
                        }
                        failures.Add(failureMessage);
                        succeeded = false;
                    }
                }
                catch (Win32Exception exception)
                {
                    string criticalErrorMessage = "";
                    failures.Add(string.Format(Logger.Decode("", 8), this.Title(), exception.NativeErrorCode, exception.Message));
                    if (exception.NativeErrorCode == 2)
                    {
                        string suffix;
                        // A null message short-circuits before EndsWith is called; the suffix is
                        // added only to a non-null message that lacks the expected ending.
                        if (exception.Message == null || exception.Message.EndsWith(Logger.Decode("", 8)))
                        {
                            suffix = "";
                        }
                        else
                        {
                            suffix = Logger.Decode("", 8);
                        }
                        // For native code 2 the message also names the program path that was
                        // tried.
                        criticalErrorMessage = string.Format(Logger.Decode("", 8), exception.NativeErrorCode, exception.Message, suffix, filenameIncludingExtension);
                    }
                    else
                    {
                        criticalErrorMessage = string.Format(Logger.Decode("", 8), exception.NativeErrorCode, exception.Message);
                    }
                    PatchNode.ReportWarning(PatchNode.PageHeader + criticalErrorMessage);
                }
                catch (Exception exception)
                {
                    failures.Add(string.Format(Logger.Decode("", 8), this.Title(), exception.Message));
                    PatchNode.ReportWarning(PatchNode.PageHeader + Logger.Decode("", 8) + exception.Message);
                }
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }
        catch (Win32Exception exception)
        {
            failures.Add(string.Format(Logger.Decode("", 8), this.Title(), exception.NativeErrorCode, exception.Message));
            if (exception.NativeErrorCode == 1)
            {
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8));
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + exception.Message);
            }
            else if (exception.NativeErrorCode == 2)
            {
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8));
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + exception.Message);
            }
            else if (exception.NativeErrorCode == 5)
            {
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8));
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + exception.Message);
            }
            else if (exception.NativeErrorCode == 14001 && exception.Message.Contains(Logger.Decode("", 8)))
            {
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8));
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + exception.Message);
                PatchNode.ReportDebug(PatchNode.PageFooter + Logger.Decode("", 8));
                PatchNode.ReportDebug(PatchNode.PageFooter + Logger.Decode("", 8));
            }
            else
            {
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8));
                PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + exception.Message);
            }
        }
        catch (ObjectDisposedException exception)
        {
            failures.Add(string.Format(Logger.Decode("", 8), this.Title()));
            PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8));
            PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + exception.Message);
        }
        catch (Exception exception)
        {
            failures.Add(string.Format(Logger.Decode("", 8), this.Title()));
            PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8));
            PatchNode.ReportWarning(PatchNode.PageFooter + Logger.Decode("", 8) + exception.Message);
        }
        // Reached after any handled exception with succeeded still false, or after the result
        // matching has set it.
        return succeeded;
    }
}
