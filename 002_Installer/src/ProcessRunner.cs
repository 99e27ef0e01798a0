/*
 * Runs an external program, either with redirected output or through the shell with a verb when
 * elevated, and polls until it exits or a timeout passes, killing it if it is still running.
 * Output and error lines arrive on event threads into per-run builders, while the exit handler
 * stores the exit code and elapsed time that Run reads after a short wait. Run packs the texts and
 * exit code into a StatusRecord. Status lines go to a static handler chain shared by all
 * instances.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

public class ProcessRunner
{
	public delegate void StatusHandler(object sender, LogEntry entry);

	private static readonly string ShellVerb;

	/// <summary>
	/// Stays null until OnExited reads the process exit code; Run then puts a fallback code in its
	/// place.
	/// </summary>
	private int? exitCode;

	private StringBuilder output;

	private StringBuilder errors;

	private StringBuilder messages;

	private DateTime startTime;

	private TimeSpan? elapsed;

	protected static string StartMessage;

	protected static string ExitMessage;

	protected static string ErrorMessage;

	protected static string TimeoutMessage;

	protected static string CompletedMessage;

	private string prefix = "";

	private static StatusHandler statusHandlers;

	public int? GetExitCode()
	{
		return exitCode;
	}

	private void SetExitCode(int? value)
	{
		exitCode = value;
	}

	public TimeSpan? GetElapsed()
	{
		return elapsed;
	}

	private void SetElapsed(TimeSpan? value)
	{
		elapsed = value;
	}

	public ProcessRunner()
	{
		SetExitCode(null);
		output = null;
		errors = null;
		messages = null;
		startTime = DateTime.Now;
		SetElapsed(null);
	}

	/// <summary>
	/// The timeout is in milliseconds; for example 5000 is raised to 10000, the first one-second
	/// wait leaves 9000, and 9000 / 50 gives 180 polls of 50 ms each.
	/// </summary>
	public StatusRecord Run(string fileName, string arguments, bool elevated, int timeout, string label)
	{
		Process process = null;
		int key = 14;
		startTime = DateTime.Now;
		SetExitCode(null);
		SetElapsed(null);
		StatusRecord record = new StatusRecord();
		output = new StringBuilder();
		errors = new StringBuilder();
		messages = new StringBuilder();
		prefix = label ?? "";
		try
		{
			try
			{
				if (timeout < 10000)
				{
					timeout = 10000;
				}
				process = new Process();
				// the verb needs the shell, which can't hand on the output: an elevated run's output is not read
				process.StartInfo.UseShellExecute = elevated;
				process.StartInfo.RedirectStandardError = !elevated;
				process.StartInfo.RedirectStandardOutput = !elevated;
				process.StartInfo.FileName = fileName;
				if (!string.IsNullOrEmpty(arguments))
				{
					process.StartInfo.Arguments = arguments;
				}
				if (elevated)
				{
					process.StartInfo.Verb = ShellVerb;
				}
				process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
				process.StartInfo.CreateNoWindow = true;
				process.EnableRaisingEvents = true;
				process.OutputDataReceived += OnOutputReceived;
				process.ErrorDataReceived += OnErrorReceived;
				process.Exited += OnExited;
				// Reset just before Start, so the elapsed time leaves out the setup work.
				startTime = DateTime.Now;
				Notify(string.Format(Logger.Decode("", key), prefix + StartMessage, fileName, arguments));
				// A false return is turned into an exception, which the catch below records in
				// messages.
				if (!process.Start())
				{
					throw new Exception(Logger.Decode("", key));
				}
				// Asynchronous reads are only valid on redirected streams, so they are started
				// only in the non-elevated case.
				if (!elevated)
				{
					process.BeginOutputReadLine();
					process.BeginErrorReadLine();
				}
				Thread.Sleep(1000);
				timeout -= 1000;
				// Math.Max keeps at least one poll even if the budget is small.
				int iterations = Math.Max(timeout / 50, 1);
				for (int count = 0; count < iterations; count++)
				{
					Thread.Sleep(50);
					process.Refresh();
					if (process.HasExited)
					{
						break;
					}
				}
				// The extra pause gives the last output lines a chance to arrive before reading is
				// cancelled.
				Thread.Sleep(50);
				if (!elevated)
				{
					process.CancelOutputRead();
					process.CancelErrorRead();
				}
				if (!process.HasExited)
				{
					try
					{
						messages.AppendLine(Logger.Decode("", key));
						process.Kill();
					}
					catch (Exception ex)
					{
						messages.AppendLine(ex.Message);
					}
				}
			}
			catch (Exception ex2)
			{
				messages.AppendLine(ex2.Message);
			}
		}
		catch (Exception ex3)
		{
			messages.AppendLine(ex3.Message);
		}
		// OnExited runs on another thread, so this wait gives it time to set the exit code and
		// elapsed time before they are checked.
		Thread.Sleep(250);
		record.ApplyTexts(output, errors, messages);
		// A killed process or a late exit event leaves no code, so a fixed fallback code is
		// reported instead.
		if (!GetExitCode().HasValue)
		{
			SetExitCode((int)ErrorCode2.Code32600);
		}
		record.UpdateOptionalValue(GetExitCode());
		if (!GetElapsed().HasValue)
		{
			SetElapsed(DateTime.Now.Subtract(startTime));
		}
		return record;
	}

	private void OnOutputReceived(object sender, DataReceivedEventArgs args)
	{
		try
		{
			if (args == null)
			{
				return;
			}
			// A null Data marks the end of the stream; empty lines are dropped along with it.
			if (string.IsNullOrEmpty(args.Data))
			{
				return;
			}
			output.AppendLine(args.Data);
		}
		catch
		{
		}
	}

	private void OnErrorReceived(object sender, DataReceivedEventArgs args)
	{
		try
		{
			if (args == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(args.Data))
			{
				return;
			}
			errors.AppendLine(args.Data);
		}
		catch
		{
		}
	}

	private void OnExited(object sender, EventArgs args)
	{
		Process process = null;
		uint code = 0;
		int? value = null;
		int key = 1;
		try
		{
			if (sender == null)
			{
				return;
			}
			process = (Process)sender;
			if (process != null)
			{
				try
				{
					// If reading ExitCode throws, the notification is skipped, but the elapsed
					// time below is still set.
					SetExitCode(process.ExitCode);
					value = GetExitCode();
					// The cast keeps the bits, so for example -1 becomes 4294967295 for the
					// formatter.
					code = (uint)value.Value;
					Notify(string.Format(Logger.Decode("", key), prefix + ExitMessage, GetExitCode(), ErrorFormatter.FormatError(code)));
				}
				catch
				{
				}
			}
			SetElapsed(DateTime.Now.Subtract(startTime));
		}
		catch
		{
		}
	}

	/// <summary>
	/// Compare-and-swap loop: if another thread changed the chain between the read and the swap,
	/// the merge is retried on the newer value.
	/// </summary>
	public static void AddStatusHandler(StatusHandler handler)
	{
		StatusHandler current = statusHandlers;
		StatusHandler original;
		do
		{
			original = current;
			StatusHandler combined = (StatusHandler)Delegate.Combine(original, handler);
			current = Interlocked.CompareExchange(ref statusHandlers, combined, original);
		}
		while ((object)current != (object)original);
	}

	public static void RemoveStatusHandler(StatusHandler handler)
	{
		StatusHandler current = statusHandlers;
		StatusHandler original;
		do
		{
			original = current;
			StatusHandler remaining = (StatusHandler)Delegate.Remove(original, handler);
			current = Interlocked.CompareExchange(ref statusHandlers, remaining, original);
		}
		while ((object)current != (object)original);
	}

	protected static void NotifyHandlers(LogEntry entry)
	{
		try
		{
			// The local copy keeps a concurrent removal from changing the chain during the call;
			// an exception from one handler stops later handlers and is swallowed.
			StatusHandler handler = statusHandlers;
			if (handler == null)
			{
				return;
			}
			if (entry == null)
			{
				return;
			}
			handler.Invoke(null, entry);
		}
		catch
		{
		}
	}

	protected static void Notify(LogEntry entry)
	{
		NotifyHandlers(entry);
	}

	protected static void Notify(string message)
	{
		Notify(new LogEntry(LogLevel.Info, message));
	}

	/// <summary>
	/// Loads the verb and message formats once, before any instance runs.
	/// </summary>
	static ProcessRunner()
	{
		int num = 14;
		ShellVerb = Logger.Decode("", num);
		StartMessage = Logger.Decode("", num);
		ExitMessage = Logger.Decode("", num);
		ErrorMessage = Logger.Decode("", num);
		TimeoutMessage = Logger.Decode("", num);
		CompletedMessage = Logger.Decode("", num);
	}
}
