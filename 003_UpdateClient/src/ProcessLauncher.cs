/*
 * Runs a named entry as an external program after a chain of checks, and reports failures through
 * logs, message boxes and the main form's status event. RunCommand calls PrepareEntry, which loads
 * the entry into CurrentItem and checks requirements, missing versions, the user's role and the
 * executable path. It then calls ExcuteFile, which builds the argument string and starts the
 * program either directly or through a short-lived Task Scheduler task. Each started process goes
 * into the shared runningProcesses list, and Process_Exited removes it there and reports non-zero
 * exit codes.
 */
using System;
using System.IO;
using System.Text;
using System.ServiceProcess;
using System.IO.Compression;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Diagnostics;
using System.Threading;
using System.Security.Principal;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Security.Cryptography;
using UpdateClient;
using System.Net.NetworkInformation;
using System.Management;
using Microsoft.Win32.TaskScheduler;

public partial class ProcessLauncher : ArchiveJob
{
    /// <summary>
    /// Shared by every instance so the static Process_Exited handler can tell which processes this
    /// class started; each constructor call replaces it with a new empty list, so only processes
    /// added after the latest construction are recognised on exit.
    /// </summary>
    private static ArrayList runningProcesses;
    /// <summary>
    /// NonSerialized applies to the field below, so it is skipped by formatters that honour the
    /// attribute.
    /// </summary>
    [NonSerialized]
    internal string ScratchText;

    public ProcessLauncher()
    {
        runningProcesses = new ArrayList(100); //safe keeping
    }

    /// <summary>
    /// Returns true only when preparation and launch both succeed; the page-loaded event is raised
    /// with true before the launch and false after it, and only when preparation passed.
    /// </summary>
    public bool RunCommand(string entryName, bool isElevate, bool executeImmediately, bool writeHeader)
    {
        bool result;

        LogDebug("" + entryName + "");

        if (writeHeader)
        {
            WriteDefault();
            LogInfo("" + entryName);
        }

        // Cleared before PrepareEntry assigns CurrentItem.
        Item = null;
        result = PrepareEntry(entryName);

        if (result)
        {
            RaisePageLoaded(entryName, true);
            result = ExcuteFile(entryName, isElevate, executeImmediately);
            RaisePageLoaded(entryName, false);
        }

        // Any failure, whether in preparation or in the launch, raises an error status on the main
        // form singleton.
        if (!result)
        {
            LogDebug("");
            ErrorEventArgs errorArgs = new ErrorEventArgs("", "");
            MainForm.GetInstance().RaiseStatusChanged(errorArgs);
        }

        return result;
    }

    /// <summary>
    /// Runs the checks in a fixed order and stops at the first failure with false, so later checks
    /// may rely on CurrentItem being non-null; the interactive failures (missing versions, access)
    /// also show a message box.
    /// </summary>
    private bool PrepareEntry(string entryName)
    {
        // A true result here means the entry must not run.
        if (TryEmit(entryName))
        {
            LogWarning("");
            return false;
        }

        if (!ValidateInput(entryName, "", Argument.Quiet))
        {
            return false;
        }

        CurrentItem = TryOpen(entryName);
        if (CurrentItem == null)
        {
            return false;
        }

        // Any non-zero result counts as a failed requirement.
        if (CheckRequirement(CurrentItem, "") != 0)
        {
            return false;
        }

        if (!PrepareItem(CurrentItem, ""))
        {
            return false;
        }

        LogInfo("");
        // The framework version, version and entry list read here are compared by FindMissing; a
        // null result and an empty list are both treated as nothing missing.
        UtilityCommon.eNetVersion netVersion = CurrentItem.SelectEntries();
        Version version = CurrentItem.SelectLinks();
        ArrayList entries = CurrentItem.EntryCount();
        ArrayList missing = VersionUtil.FindMissing(netVersion, entries, version);

        if (missing != null && missing.Count > 0)
        {
            VersionUtil.Refresh();

            // The wording is chosen by whether exactly one item is missing, and it is used in both
            // the log and the message box.
            string countText = missing.Count == 1 ? "" : "";
            LogWarning("" + entryName + "" + countText + "");
            foreach (string item in missing)
            {
                LogWarning("" + item);
            }

            StringBuilder message = new StringBuilder();
            message.AppendLine("" + entryName);
            message.AppendLine();
            message.AppendLine("" + countText + "");
            foreach (string item in missing)
            {
                message.AppendLine("" + item);
            }

            MessageBox.Show(message.ToString(), AppStrings.HostLabel, MessageBoxButtons.OK);
            return false;
        }

        LogInfo("");
        string roleName = "";

        // The role comes from the item's label when it has one, otherwise from matching text in
        // the lowercased value; when neither applies the empty role name is parsed with Admin as
        // the fallback.
        if (CurrentItem.HasValue())
        {
            roleName = CurrentItem.Label();
        }
        else
        {
            string value = CurrentItem.Value().ToLower();
            if (value.Contains("") && (value.Contains("") || value.Contains("") || value.Contains("")))
            {
                roleName = "";
            }
        }

        UtilityCommon.eUserType userType = UserRoleNames.ParseRole(roleName, UtilityCommon.eUserType.Admin);

        // The warning text differs only for the Admin role; after it is shown OnInitialized runs
        // before the method fails.
        if (!AccessControl2.HasAccess(userType))
        {
            StringBuilder warning = new StringBuilder();

            if (userType == UtilityCommon.eUserType.Admin)
            {
                warning.AppendFormat("", UserRoleNames.GetRoleName(userType), CurrentItem.Value());
            }
            else
            {
                warning.AppendFormat("", UserRoleNames.GetRoleName(userType), CurrentItem.Value());
            }

            LogSourced(null, warning.ToString());
            string caption = "";
            MessageBox.Show(warning.ToString(), caption, MessageBoxButtons.OK);
            OnInitialized();
            return false;
        }

        // Separator supplies the file name, which must be non-empty and end with the required
        // suffix, compared in lower case.
        string fileName = ((ConfigItem)CurrentItem).Separator();

        if (string.IsNullOrEmpty(fileName))
        {
            LogError("" + entryName + "");
            return false;
        }

        if (!fileName.ToLower().EndsWith(""))
        {
            LogError("" + entryName + "");
            return false;
        }

        try
        {
            LogInfo("");
            // CreateFlag is switched on only for the duration of ResolveState.
            PathResolver.CreateFlag = true;
            bool resolved = CurrentItem.ResolveState(true, true, null);
            PathResolver.CreateFlag = false;

            if (!resolved)
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            LogWarning("" + ex.Message);
            return false;
        }

        try
        {
            // Checks the resolved executable path, not the file name above; an exception from the
            // path lookup is logged with the entry and file name and fails the check.
            if (!System.IO.File.Exists(CurrentItem.GetExecutablePath()))
            {
                LogWarning("" + entryName + "");
                LogWarning("" + ((ConfigItem)CurrentItem).Separator() + "");
                LogWarning("" + CurrentItem.GetExecutablePath() + "");
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            LogWarning("" + entryName + "" + ((ConfigItem)CurrentItem).Separator() + "");
            LogWarning("" + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Builds the argument string and picks the launch path; returns true only if a process was
    /// started and no step set failed.
    /// </summary>
    private bool ExcuteFile(string entryName, bool isElevate, bool executeImmediately)
    {
        bool failed = false;
        bool started = false;
        string arguments = "";

        try
        {
            string filterText = "";

            if (!string.IsNullOrEmpty(((ConfigItem)CurrentItem).Filter()))
            {
                filterText = "" + ((ConfigItem)CurrentItem).Filter();
            }

            LogInfo("" + ((ConfigItem)CurrentItem).Separator() + filterText + "");
            // A null filter still yields a string here, because concatenating null with a string
            // in C# gives the other operand.
            arguments = ((ConfigItem)CurrentItem).Filter();
            arguments += "";

            if (executeImmediately)
            {
                arguments += "";
            }

            // Appends the current process id and main window handle; if reading them throws, the
            // error is only logged and the launch goes ahead without them.
            if (CurrentItem.ReadEnabled())
            {
                try
                {
                    Process current = System.Diagnostics.Process.GetCurrentProcess();
                    string processInfo = string.Concat(new string[]
                    {
                        "",
                        current.Id.ToString(),
                        "",
                        current.MainWindowHandle.ToString(),
                        ""
                    });
                    arguments += processInfo;
                }
                catch (Exception ex)
                {
                    LogError("" + ex.Message);
                }
            }
        }
        catch (Exception ex)
        {
            failed = true;
            LogWarning("" + ex.Message);
        }

        if (!failed)
        {
            LogInfo("" + CurrentItem.GetExecutablePath());
            DiscardMessage("" + arguments);

            // An elevated launch always takes the direct path, since the task path registers the
            // task at the limited run level; the task path is used only when ConfigGate is active
            // and no elevation is asked for.
            if (!ConfigGate.IsActive() || isElevate)
            {
                ExcuteFile(arguments, isElevate, ref failed, ref started);
            }
            else
            {
                StartFileViaTask(arguments, ref failed, ref started);
            }
        }

        return started && !failed;
    }

    /// <summary>
    /// Sets started when Process.Start reports a new process and failed on any exception; when
    /// Start returns false neither flag is set, so the caller still returns false.
    /// </summary>
    private void ExcuteFile(string arguments, bool isElevate, ref bool failed, ref bool started)
    {
        Process process = null;

        try
        {
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            // Shell execute is needed for the Verb below to take effect.
            processStartInfo.UseShellExecute = true;
            processStartInfo.Arguments = arguments;
            processStartInfo.FileName = CurrentItem.GetExecutablePath();

            if (isElevate)
            {
                LogInfo("");
                processStartInfo.Verb = "";
            }
            else
            {
                LogInfo("");
            }

            process = new Process();
            process.StartInfo = processStartInfo;
            // Without EnableRaisingEvents the Exited handler would never be called.
            process.EnableRaisingEvents = true;
            process.Exited += new EventHandler(Process_Exited);

            if (process.Start())
            {
                // Registered so Process_Exited accepts the process when it ends.
                runningProcesses.Add(process);
                LogInfo("");
                string idPrefix = "";
                int processId = process.Id;
                LogInfo(idPrefix + processId.ToString());
                started = true;
            }
            else
            {
                LogWarning("");
            }
        }
        catch (Win32Exception ex)
        {
            failed = true;
            if (ex.NativeErrorCode == 2L)
            {
                LogWarning("" + ex.Message);
            }
            else if (ex.NativeErrorCode == 5L)
            {
                LogWarning("" + ex.Message);
            }
            else if (ex.NativeErrorCode == 14001L && ex.Message.Contains(""))
            {
                LogWarning("" + ex.Message);
                LogTrace("");
                LogTrace("");
            }
            else
            {
                LogWarning("" + ex.Message);
            }
        }
        catch (ObjectDisposedException ex2)
        {
            failed = true;
            LogWarning("" + ex2.Message);
        }
        catch (InvalidOperationException ex3)
        {
            failed = true;
            LogWarning("" + ex3.Message);
        }
        catch (Exception ex4)
        {
            failed = true;
            LogWarning("" + ex4.Message);
        }

        return;
    }

    /// <summary>
    /// Starts the program through a Task Scheduler task and then finds the matching process by
    /// name, so it can be tracked like a directly started one.
    /// </summary>
    private void StartFileViaTask(string arguments, ref bool failed, ref bool started)
    {
        string fileFullpath = CurrentItem.GetExecutablePath();

        string filenameNoExtension = Path.GetFileNameWithoutExtension(fileFullpath);

        // The task is named after the executable's file name with its extension, so two launches
        // of the same file share one task name.
        string taskName = Path.GetFileName(fileFullpath);

        Process launched = null;

        bool found = false;

        LogInfo("");

        try
        {
            // Create a Task Scheduler service object
            TaskService taskService = new TaskService();

            // Create a new task definition and assign properties
            TaskDefinition task = taskService.NewTask();
            task.RegistrationInfo.Description = filenameNoExtension + "";

            // Register the task in the root folder
            task.Actions.Add<ExecAction>(new ExecAction(fileFullpath, arguments, ""));
            task.Settings.Priority = ProcessPriorityClass.Normal;
            // LUA is the limited run level, so the program starts without elevation.
            task.Principal.RunLevel = TaskRunLevel.LUA;
            task.Settings.AllowDemandStart = true;
            task.Settings.DisallowStartIfOnBatteries = false;
            task.Settings.StopIfGoingOnBatteries = false;
            taskService.RootFolder.RegisterTaskDefinition(taskName, task);

            Microsoft.Win32.TaskScheduler.Task t = taskService.FindTask(taskName, true);

            // A missing or disabled task leaves found false, which logs a warning and returns with
            // both flags false.
            if (t != null && t.Enabled)
            {
                DateTime runTime = DateTime.Now;
                t.Run();
                // Waits one second so the new process exists before the name search; a program
                // slower to start than that is not found.
                Thread.Sleep(TimeSpan.FromSeconds(1));

                // Only processes with the file name minus its extension are considered, and the
                // first one started at or after the run time is taken; reading StartTime of a
                // process this one cannot access throws, which the outer catch turns into a
                // failure.
                Process[] candidates = System.Diagnostics.Process.GetProcessesByName(filenameNoExtension);

                for (int i = 0; i < candidates.Length; i++)
                {
                    Process candidate = candidates[i];
                    DateTime candidateStart = candidate.StartTime;

                    if (candidateStart.CompareTo(runTime) >= 0)
                    {
                        launched = candidate;
                        launched.EnableRaisingEvents = true;
                        launched.Exited += new EventHandler(Process_Exited);
                        found = true;
                        break;
                    }
                }
            }

            // The task is deleted whether or not a process was found, but not when an earlier step
            // threw.
            taskService.RootFolder.DeleteTask(taskName, true);

            if (found)
            {
                runningProcesses.Add(launched);
                LogInfo("");
                string idPrefix = "";
                int processId = launched.Id;
                LogInfo(idPrefix + processId.ToString());
                started = true;
            }
            else
            {
                LogWarning("");
            }
        }
        catch (Exception ex)
        {
            failed = true;

            LogWarning("" + ex.Message);
        }
    }

    /// <summary>
    /// Runs on whatever thread raises Exited, and its outer catch swallows every exception so none
    /// escapes from the event.
    /// </summary>
    private static void Process_Exited(object sender, EventArgs e)
    {
        Process process = null;
        string description = null;
        string information = null;
        uint exitCode = 0;

        try
        {
            if (sender == null)
            {
                return;
            }

            process = (Process)sender;

            if (process == null)
            {
                return;
            }

            // Ignores processes this class did not register or has already handled, so each
            // tracked exit is reported at most once.
            if (!runningProcesses.Contains(process))
            {
                return;
            }

            try
            {
                runningProcesses.Remove(process);
            }
            catch
            {
            }

            // Exit codes 0 and -1 are ignored.
            if (process.ExitCode == 0)
            {
                return;
            }

            if (process.ExitCode == -1)
            {
                return;
            }

            description = null;
            information = null;
            // The cast maps negative exit codes to large unsigned values, e.g. -2 becomes
            // 4294967294, which is why several cases lie above int.MaxValue.
            exitCode = (uint)process.ExitCode;

            switch (exitCode)
            {
                case 1u:
                    description = "";
                    break;
                case 2u:
                    description = "";
                    break;
                case 3u:
                    description = "";
                    break;
                case 5u:
                    description = "";
                    break;
                case 10u:
                    description = "";
                    break;
                case 1602u:
                    description = "";
                    break;
                case 1603u:
                    information = "";
                    break;
                case 1618u:
                    information = "";
                    break;
                case 1638u:
                    information = "";
                    break;
                case 9009u:
                    description = "";
                    break;
                case 2147516547u:
                    description = "";
                    break;
                case 2147516570u:
                    description = "";
                    break;
                case 2147942402u:
                    description = "";
                    break;
                case 3221225594u:
                    description = "";
                    break;
                case 3221225595u:
                    description = "";
                    break;
                case 3221225781u:
                    description = "";
                    break;
                case 3221225784u:
                    description = "";
                    break;
                case 3221225785u:
                    description = "";
                    break;
                case 3221225794u:
                    description = "";
                    break;
                case 3221226356u:
                    description = "";
                    break;
                case 3221226505u:
                    description = "";
                    break;
                case 3222601730u:
                    description = "";
                    break;
                case 3222601743u:
                    description = "";
                    break;
                case 3222601744u:
                    description = "";
                    break;
                case 3489660927u:
                    description = "";
                    break;
            }

            // Codes mapped to information are logged as info only; every other code, including one
            // with no case, whose description stays null, logs a warning and raises an error
            // status.
            if (string.IsNullOrEmpty(information))
            {
                LogWarning(string.Format("", exitCode, description));
                ErrorEventArgs errorArgs = new ErrorEventArgs("", "");
                MainForm.GetInstance().RaiseStatusChanged(errorArgs);
            }
            else
            {
                LogInfo(string.Format("", information));
            }
        }
        catch
        {
        }

        return;
    }
}
