/*
 * Runs a component's configured command lines as external processes and turns each exit status
 * into an ErrorCode2 result. Install stores the given text as the command text and expands its
 * tokens into expandedCommands, so it must run before ReportWarning, which splits that text into
 * lines, starts one process per line and waits up to base.Node() milliseconds for each. Started
 * jobs are kept in the static runningJobs list keyed by process id, and OnProcessExited removes
 * them when a process ends and logs the outcome. Service state checks let start or stop commands
 * be skipped when the service is already in the wanted state.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using System.Xml;


public class PatchComponent : SyncItem
{
	public PatchComponent(XmlNode xmlNode) : base(xmlNode) { SetCommandText(null); }

	/// <summary>
	/// Raw command text; the constructor sets it to null and ReportFailure replaces it.
	/// </summary>
	private string commandText = null;

	/// <summary>
	/// Token-expanded command text, one command per line; it stays null or empty until
	/// ReportFailure succeeds.
	/// </summary>
	private string expandedCommands;

	/// <summary>
	/// Shared by every instance: InstallJob entries keyed by process id, added after a process
	/// starts and removed by OnProcessExited.
	/// </summary>
	private static SortedList runningJobs;

	/// <summary>
	/// Every process that raised Exited is appended here and never removed in this class.
	/// </summary>
	private static ArrayList exitedProcesses;

	[NonSerialized] internal string note;

	/// <summary>
	/// Returns the instance itself, typed as SyncItem.
	/// </summary>
	public SyncItem IsHidden()
	{
		return this;
	}

	public override bool Install(string path) { return ReportFailure(path); }

	/// <summary>
	/// Builds one component per XML node in node order; a null or empty list gives an empty array,
	/// not null.
	/// </summary>
	public static PatchComponent[] CreateFromNodes(XmlNodeList nodes)
	{
		if (nodes == null)
		{
			return new PatchComponent[0];
		}
		if (nodes.Count <= 0)
		{
			return new PatchComponent[0];
		}

		var components = new PatchComponent[nodes.Count];
		for (int index = 0; index < nodes.Count; index++)
		{
			components[index] = new PatchComponent(nodes[index]);
		}
		return components;
	}

	/// <summary>
	/// Each element maps to itself through IsHidden, so the result holds the same objects as the
	/// input; a null element throws NullReferenceException.
	/// </summary>
	public static SyncItem[] NormalizeAll(PatchComponent[] components)
	{
		if (components == null)
		{
			return new SyncItem[0];
		}
		int count = components.Length;
		if (count <= 0)
		{
			return new SyncItem[0];
		}
		var items = new SyncItem[count];
		for (int index = 0; index < count; index++)
		{
			items[index] = components[index].IsHidden();
		}
		return items;
	}

	public string Node()
	{
		return this.commandText;
	}

	private void SetCommandText(string value)
	{
		this.commandText = value;
	}

	/// <summary>
	/// Expands tokens using the base class IsNodeMissing, not the one declared here. Any exception
	/// from expansion is swallowed and reported as false, leaving expandedCommands unchanged.
	/// </summary>
	public bool ReportFailure(string value)
	{
		bool success = true;
		this.SetCommandText(value);
		try
		{
			this.expandedCommands = PathTokens.ExpandTokens(base.IsNodeMissing(), this.Node());
		}
		catch
		{
			success = false;
		}
		return success;
	}

	/// <summary>
	/// True only once expansion has produced non-empty text.
	/// </summary>
	public bool HasUpdate()
	{
		if (string.IsNullOrEmpty(this.expandedCommands))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Picks admin or user account info from base.IsHidden().
	/// </summary>
	public AccountInfo IsNodeMissing()
	{
		if (base.IsHidden())
		{
			return AccountInfo.ForAdmin();
		}
		return AccountInfo.ForUser();
	}

	/// <summary>
	/// Result rule: the last failing command's code wins; Code0 means no command failed. If no
	/// process was started, including when the text is empty, the result is Code32508. Some paths
	/// return Code0 at once and skip the remaining lines.
	/// </summary>
	public ErrorCode2 ReportWarning(string logPrefix)
	{
		ErrorCode2 result = ErrorCode2.Code0;
		int started = 0;
		int step = 8;

		if (this.HasUpdate() && !string.IsNullOrEmpty(this.expandedCommands))
		{
			string[] commands = StringArrays.SplitLines(this.expandedCommands);
			if (!StringArrays.IsEmpty(commands))
			{
				// If a message is set and the user does not answer Yes, nothing runs and Code0 is
				// returned.
				if (!string.IsNullOrEmpty(this.Location()) &&
					MessageDialog.ShowMessageForResult(this.Location(), ResourceStrings.ErrorText, MessageBoxButtons.YesNo, DialogResult.Yes) != DialogResult.Yes)
				{
					PatchNode.ReportInfo(PatchNode.PageFooter + Logger.Decode("", step));
					return ErrorCode2.Code0;
				}

				for (int index = 0; index < commands.Length; index++)
				{
					string command = commands[index];
					ErrorCode2 commandResult = ErrorCode2.Code0;
					if (!string.IsNullOrEmpty(command))
					{
						string fileName = command;
						string arguments = "";
						int separator = command.IndexOf(Logger.Decode("", step));
						// A separator at index 0 is ignored, so the whole line stays the file
						// name; otherwise the arguments keep the separator until Trim.
						if (separator > 0)
						{
							fileName = command.Substring(0, separator);
							arguments = command.Substring(separator);
							arguments = arguments.Trim();
						}

						PatchNode.ReportFailure(logPrefix + Logger.Decode("", step) + fileName);
						if (!string.IsNullOrEmpty(arguments))
						{
							PatchNode.ReportFailure(logPrefix + PatchNode.PageTitle + Logger.Decode("", step) + arguments);
						}
						else
						{
							PatchNode.ReportFailure(logPrefix + PatchNode.PageTitle + Logger.Decode("", step));
						}

						// Converts the millisecond timeout for logging, for example 30000 becomes
						// 30.
						double timeoutSeconds = base.Node() / 1000d;
						PatchNode.ReportFailure(logPrefix + PatchNode.PageTitle + Logger.Decode("", step) + timeoutSeconds.ToString(Logger.Decode("", step)) + Logger.Decode("", step));
						// Tri-state: null when the name is empty or the check failed, so later
						// tests use GetValueOrDefault or an explicit false comparison.
						bool? serviceExists = ServiceExists(this.Target());

						bool isStart = this.IsStartCommand(fileName, arguments);
						bool isStop = this.IsStopCommand(fileName, arguments);
						// A start command for a service that is known to exist and is already
						// running ends the whole call with Code0.
						if (isStart)
						{
							if (serviceExists.GetValueOrDefault() && IsServiceRunning(this.Target()).GetValueOrDefault())
							{
								PatchNode.ReportFailure(logPrefix + PatchNode.PageBody + Logger.Decode("", step));
								return ErrorCode2.Code0;
							}
						}
						else if (isStop)
						{
							// A stop command ends the call with Code0 when the service is known
							// not to exist or is already stopped.
							if (serviceExists == false)
							{
								PatchNode.ReportFailure(logPrefix + PatchNode.PageBody + Logger.Decode("", step));
								return ErrorCode2.Code0;
							}
							if (serviceExists.GetValueOrDefault() && IsServiceStopped(this.Target()).GetValueOrDefault())
							{
								PatchNode.ReportFailure(logPrefix + PatchNode.PageBody + Logger.Decode("", step));
								return ErrorCode2.Code0;
							}
						}

						var job = new InstallJob(this.Target(), serviceExists, this.IsStartCommand(fileName, arguments), this.IsStopCommand(fileName, arguments));
						var startInfo = new ProcessStartInfo();
						startInfo.Arguments = arguments;
						startInfo.FileName = fileName;
						startInfo.UseShellExecute = false;
						// A Verb only has an effect with UseShellExecute true, so both are set
						// together.
						if (base.IsHidden())
						{
							startInfo.UseShellExecute = true;
							startInfo.Verb = Logger.Decode("", step);
						}

						Cursor previousCursor = Cursor.Current;
						try
						{
							Cursor.Current = Cursors.WaitCursor;
							DateTime startTime = DateTime.Now;
							started++;
							var process = new Process();
							process.StartInfo = startInfo;
							process.EnableRaisingEvents = true;
							process.Exited += new EventHandler(OnProcessExited);
							job.SetStartTime(startTime);

							if (process.Start())
							{
								job.SetProcessId(process.Id);
								// Adding the same process id twice would throw and land in the
								// catch below.
								runningJobs.Add(job.GetProcessId(), job);
								PatchNode.ReportFailure(logPrefix + PatchNode.PageBody + Logger.Decode("", step));

								// Waits for at most base.Node() milliseconds; a timeout gives
								// Code34503 and the process is left running.
								if (process.WaitForExit(base.Node()))
								{
									TimeSpan elapsed = DateTime.Now.Subtract(startTime);
									PatchNode.ReportFailure(string.Format(Logger.Decode("", step), logPrefix + PatchNode.PageFooter, elapsed.TotalSeconds));

									if (process.ExitCode == 0)
									{
										commandResult = ErrorCode2.Code0;
									}
									else if (process.ExitCode == 2)
									{
										job.StartsService();
										if (ErrorFormatter.ShouldRetry(2u, job.StartsService(), job.StopsService(), false))
										{
											if (serviceExists == false)
											{
												commandResult = ErrorCode2.Code34504;
											}
											else
											{
												commandResult = ErrorCode2.Code34501;
											}
										}
										else
										{
											commandResult = ErrorCode2.Code0;
										}
									}
									else if (process.ExitCode == 1603)
									{
										commandResult = ErrorCode2.Code34502;
									}
									else
									{
										commandResult = ErrorCode2.Code23000;
									}

									process.Close();
									// After a successful stop command the loop pauses 3 seconds
									// before the next line, otherwise 1 second.
									if (job.StopsService() && commandResult == ErrorCode2.Code0)
									{
										Thread.Sleep(3000);
									}
									else
									{
										Thread.Sleep(1000);
									}
								}
								else
								{
									TimeSpan elapsed = DateTime.Now.Subtract(startTime);
									PatchNode.ReportFailure(string.Format(Logger.Decode("", step), logPrefix + PatchNode.PageFooter, elapsed.TotalSeconds));
									commandResult = ErrorCode2.Code34503;
								}
							}
							else
							{
								commandResult = ErrorCode2.Code34500;
								PatchNode.ReportWarning(logPrefix + PatchNode.PageBody + Logger.Decode("", step));
							}
						}
						catch (Exception ex)
						{
							// Any exception from starting or waiting is mapped to a code by
							// ClassifyException; the finally block restores the cursor on every
							// path.
							commandResult = ExceptionFormatter.ClassifyException(ex);
							PatchNode.ReportWarning(logPrefix + PatchNode.PageFooter + Logger.Decode("", step) + ex.Message);
						}
						finally
						{
							Cursor.Current = previousCursor;
						}
					}

					if (commandResult != ErrorCode2.Code0)
					{
						result = commandResult;
					}
				}
			}
		}

		if (started != 0)
		{
			return result;
		}
		result = ErrorCode2.Code32508;
		return result;
	}

	/// <summary>
	/// Runs when a process started above exits. Every exception is swallowed, so nothing leaves the
	/// event handler.
	/// </summary>
	private static void OnProcessExited(object sender, EventArgs e)
	{
		int step = 7;
		try
		{
			if (sender == null)
			{
				return;
			}

			Process process = (Process) sender;
			if (process == null)
			{
				return;
			}

			int processId = process.Id;
			int exitCode = process.ExitCode;
			uint errorCode = (uint) process.ExitCode;
			bool? serviceExists = null;
			bool isStart = false;
			bool isStop = false;
			// Fallback elapsed time of 2 seconds, used when the job is not found or its start time
			// cannot be read.
			TimeSpan elapsed = new TimeSpan(0, 0, 2);
			int index = runningJobs.IndexOfKey(processId);

			if (index != -1)
			{
				try
				{
					InstallJob job = (InstallJob) runningJobs.GetByIndex(index);
					try
					{
						elapsed = DateTime.Now.Subtract(job.GetStartTime());
					}
					catch
					{
					}
					serviceExists = job.GetServiceExists();
					isStart = job.StartsService();
					isStop = job.StopsService();
				}
				catch
				{
				}

				try
				{
					runningJobs.RemoveAt(index);
				}
				catch
				{
				}
			}

			exitedProcesses.Add(process);

			// Exit code 0 logs only the elapsed time and exit code -1 logs nothing. Any other code
			// is formatted with the job's service flags, then logged as a warning when ShouldRetry
			// is true and as a failure when it is false.
			if (exitCode == 0)
			{
				PatchNode.ReportFailure(string.Format(Logger.Decode("", step), PatchNode.PageFooter, elapsed.TotalSeconds));
				return;
			}
			if (exitCode == -1)
			{
				return;
			}

			string message = ErrorFormatter.FormatError(errorCode, serviceExists, isStart, isStop);
			if (ErrorFormatter.ShouldRetry(errorCode, isStart, isStop, false))
			{
				string text = string.Format(Logger.Decode("", step), errorCode.ToString(Logger.Decode("", step)), message);
				PatchNode.ReportWarning(PatchNode.PageFooter + text);
			}
			else
			{
				PatchNode.ReportFailure(PatchNode.PageFooter + message);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// True only when the file name matches a fixed value, ignoring case, and the lowercased
	/// arguments contain a fixed value; null arguments give false.
	/// </summary>
	private bool IsStartCommand(string fileName, string arguments)
	{
		int step = 8;
		bool result = false;
		if (string.Compare(fileName, Logger.Decode("", step), true) != 0)
		{
			return result;
		}
		if (arguments == null)
		{
			return result;
		}
		arguments = arguments.ToLower();
		if (arguments.Contains(Logger.Decode("", step)))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same test as IsStartCommand but against different fixed values.
	/// </summary>
	private bool IsStopCommand(string fileName, string arguments)
	{
		int step = 3;
		bool result = false;
		if (string.Compare(fileName, Logger.Decode("", step), true) != 0)
		{
			return result;
		}
		if (arguments == null)
		{
			return result;
		}
		arguments = arguments.ToLower();
		if (arguments.Contains(Logger.Decode("", step)))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Reading Status forces a lookup: InvalidOperationException, which ServiceController raises
	/// for an unknown service, gives false, and a successful read gives true. An empty name or any
	/// other exception gives null.
	/// </summary>
	private static bool? ServiceExists(string serviceName)
	{
		bool? result = null;
		if (string.IsNullOrEmpty(serviceName))
		{
			return result;
		}

		try
		{
			ServiceController controller = new ServiceController(serviceName);
			if (controller != null)
			{
				ServiceControllerStatus status = controller.Status;
				result = true;
			}
			else
			{
				result = false;
			}
		}
		catch (System.InvalidOperationException)
		{
			result = false;
		}
		catch
		{
		}

		return result;
	}

	/// <summary>
	/// Null for an empty name or any failure to read the status, otherwise whether the status is
	/// Running.
	/// </summary>
	private static bool? IsServiceRunning(string serviceName)
	{
		bool? result = null;
		if (string.IsNullOrEmpty(serviceName))
		{
			return null;
		}

		try
		{
			using (ServiceController controller = new ServiceController(serviceName))
			{
				if (controller != null)
				{
					result = controller.Status == ServiceControllerStatus.Running;
					return result;
				}
			}
		}
		catch
		{
		}

		return null;
	}

	/// <summary>
	/// Same as IsServiceRunning but tests for Stopped.
	/// </summary>
	private static bool? IsServiceStopped(string serviceName)
	{
		bool? result = null;
		if (string.IsNullOrEmpty(serviceName))
		{
			return null;
		}

		try
		{
			using (ServiceController controller = new ServiceController(serviceName))
			{
				if (controller != null)
				{
					result = controller.Status == ServiceControllerStatus.Stopped;
					return result;
				}
			}
		}
		catch
		{
		}

		return null;
	}

	/// <summary>
	/// Both shared collections start with room for 100 entries and grow as needed.
	/// </summary>
	static PatchComponent()
	{
		runningJobs = new SortedList(100);
		exitedProcesses = new ArrayList(100);
	}
}
