/*
 * Starts an external program, optionally through the shell with an elevation verb, waits for it by
 * polling until a timeout, and gathers its standard output, error output and internal messages
 * into a StatusRecord. Run resets the per-call state (buffers, start time, exit code, elapsed
 * time), which the Exited and data-received handlers then fill from event threads. A process still
 * running when polling ends is killed. An exit code that OnExited never set is replaced by
 * ErrorCode2.j0. Log entries go through one static callback shared by all instances.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

public class ProcessRunner
{
	public ProcessRunner()
	{
		this.ExitCode = default(int?);
		this.output = null;
		this.errors = null;
		this.messages = null;
		this.startTime = DateTime.Now;
		this.Elapsed = default(TimeSpan?);
	}

	public int? ExitCode { get; private set; }

	public TimeSpan? Elapsed { get; private set; }

	/// <summary>
	/// Exceptions from any step are caught and appended to the messages text instead of being
	/// thrown, so a StatusRecord is always returned.
	/// </summary>
	public StatusRecord Run(string fileName, string arguments, bool runElevated, int timeoutMilliseconds, string prefix)
	{
		Process process = null;
		int maxPolls = 0;
		int polls = 0;
		this.startTime = DateTime.Now;
		this.ExitCode = default(int?);
		this.Elapsed = default(TimeSpan?);
		StatusRecord result = new StatusRecord();
		this.output = new StringBuilder();
		this.errors = new StringBuilder();
		this.messages = new StringBuilder();
		this.prefix = prefix ?? "";
		try
		{
			try
			{
				// Any timeout below ten seconds is raised to ten seconds.
				if (timeoutMilliseconds < 10000)
				{
					timeoutMilliseconds = 10000;
				}
				process = new Process();
				// the verb needs the shell, which can't hand on the output: an elevated run's output is not read
				process.StartInfo.UseShellExecute = runElevated;
				process.StartInfo.RedirectStandardError = !runElevated;
				process.StartInfo.RedirectStandardOutput = !runElevated;
				process.StartInfo.FileName = fileName;
				if (!string.IsNullOrEmpty(arguments))
				{
					process.StartInfo.Arguments = arguments;
				}
				if (runElevated)
				{
					process.StartInfo.Verb = RunAsVerb;
				}
				process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
				process.StartInfo.CreateNoWindow = true;
				// Without this, Exited would not fire, so ExitCode would stay null and fall back
				// to ErrorCode2.j0.
				process.EnableRaisingEvents = true;
				process.OutputDataReceived += new DataReceivedEventHandler(this.OnOutputDataReceived);
				process.ErrorDataReceived += new DataReceivedEventHandler(this.OnErrorDataReceived);
				process.Exited += new EventHandler(this.OnExited);
				this.startTime = DateTime.Now;
				Log(string.Format(Localizer.b("⡹㩻▽━⑿咿倁╃㩅㥇⭉₋㱍㱏〱⁓〕眗④┛㽝㕟≡〣㵥㱧⍩㭫㍭۶", 12), this.prefix + StartLabel, fileName, arguments));
				if (!process.Start())
				{
					throw new Exception(Localizer.b("⌿儁ㅃ䅅㙇㡉㭋⥍⅏⡑ㅓ≕戗㥙㉛㡝堟♡ⵣ╥ェ㽩⩫㍭۶", 12));
				}
				if (!runElevated)
				{
					// Asynchronous reading can begin only after Start; each received line is
					// appended by the matching handler.
					process.BeginOutputReadLine();
					process.BeginErrorReadLine();
				}
				Thread.Sleep(1000);
				timeoutMilliseconds -= 1000;
				// Example: a 5000 ms timeout is raised to 10000, and 1000 is taken off for the
				// first sleep, leaving 9000 / 50 = 180 polls. The total wait is then about 1000 +
				// 180 × 50 = 10000 ms. Math.Max keeps at least one poll.
				maxPolls = Math.Max(timeoutMilliseconds / 50, 1);
				polls = 0;
				while (polls < maxPolls)
				{
					Thread.Sleep(50);
					process.Refresh();
					if (process.HasExited)
					{
						break;
					}
					polls++;
				}
				// This short pause gives pending output events a moment to arrive before reading
				// is cancelled.
				Thread.Sleep(50);
				if (!runElevated)
				{
					process.CancelOutputRead();
					process.CancelErrorRead();
				}
				// If the kill itself fails, its exception message is recorded and the run still
				// returns normally.
				if (!process.HasExited)
				{
					try
					{
						this.messages.AppendLine(Localizer.b("䱙夛峝⽟⩡䡣ㅥ▧㕩㭫㍭۶", 12));
						process.Kill();
					}
					catch (Exception ex)
					{
						this.messages.AppendLine(ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				this.messages.AppendLine(ex.Message);
			}
		}
		catch (Exception ex)
		{
			this.messages.AppendLine(ex.Message);
		}
		// Exited runs on another thread, so this pause gives it time to set ExitCode and Elapsed
		// before they are checked.
		Thread.Sleep(250);
		result.ApplyTexts(this.output, this.errors, this.messages);
		if (!this.ExitCode.HasValue)
		{
			ErrorCode2 errorCode = ErrorCode2.j0;
			this.ExitCode = new int?((int)errorCode);
		}
		result.UpdateOptionalValue(this.ExitCode);
		// Computed here only when OnExited did not set it, for example after a kill or a failed
		// start.
		if (!this.Elapsed.HasValue)
		{
			this.Elapsed = new TimeSpan?(DateTime.Now.Subtract(this.startTime));
		}
		return result;
	}

	/// <summary>
	/// Null events and empty lines are skipped, and exceptions are swallowed so the event thread
	/// never throws.
	/// </summary>
	private void OnOutputDataReceived(object sender, DataReceivedEventArgs e)
	{
		try
		{
			if (e != null && !string.IsNullOrEmpty(e.Data))
			{
				this.output.AppendLine(e.Data);
			}
		}
		catch
		{
		}
	}

	private void OnErrorDataReceived(object sender, DataReceivedEventArgs e)
	{
		try
		{
			if (e != null && !string.IsNullOrEmpty(e.Data))
			{
				this.errors.AppendLine(e.Data);
			}
		}
		catch
		{
		}
	}

	private void OnExited(object sender, EventArgs e)
	{
		try
		{
			if (sender == null)
			{
				return;
			}
			Process process = (Process)sender;
			if (process != null)
			{
				try
				{
					this.ExitCode = new int?(process.ExitCode);
					// The cast reads negative exit codes as unsigned for the message lookup; for
					// example, -1 becomes 4294967295.
					uint code = (uint)this.ExitCode.Value;
					Log(string.Format(Localizer.b("義夗峸⽚⩞䡠ㅢ▤㕦㭨㍪ॠᙚ‬ⱮⲰ㑲㉴㩶Ἰ卼╾⭀★≂㙄㕆≈⭊㵌㥎❐ⵒ╔⭖㉘≚ⵜ„㽠㕢Ɽⱦとਪ⹬⁮㵰㹲⩴㙶㍸㩺⍼ⅾੀⱂ❄∆ⅈ攊㉌♎㉐㡒㕔⍖㝘⅚㝜ⵞ㹠㽢Ṥ⩦㡨㭪㍬Ⅰ㍰㱲㥴ⱶ㍸㉺㩼⍾ⵀ㌂上⁄㉆Ⅸ奊㙌㽎ⵐ㝒㙔㱖〘剚⽜㝞ⅠĢ⥤㡦㵨ㅪ⡬㥮⁰〲⹴㑶ㅸ㡺⁼㵾㱀㙂㵄ⱆⱈㅊ儌㡎◐ㅒ㭔㝖ⱘ㭚㡜㭞⍠ⅢⅤㅦ奨≪≬Ⅾⅰⅲ㩴⵶✸㌺⧼㝾㡀䥂い⽆⡈⭊ㅌⅎⱐ⍒㉔㈦㝨⍪㭬㍮⍰ⅲ⑴♶㍸㩺㍼㹾⡀ㅂ䥄ㅆ❈㙊㡌㕎㝐㥒ⱔ㽖㉘≚給㍜ⱞ㹠㽢Ṥ㩦㡨㭪㍬Ⅰ㍰㱲㥴ⱶ㍸㉺㩼⍾ⵀㅂ嵄散≈㹊㥌≎←ㅒ攔㝖ㅘ⍚≜㩞㡠㹢ἤⱦ⑨⭪㹬㠮㐰⸲⅀ⱶ㍸㉺㩼⍾ⵀ㌂上⁄㉆Ⅸ奊≬Ⅾⅰⅲ㱴㥶ℸ㭺㡼油Ⱆ⭈㭊≌㙎㥐┒㕔㵖㝘㹚㵜ⱞὠ❢㱤䵦推㥪㡬㉮㵰㝲㥴⵶䵸㝺㙼〾㹀⁂㑄㍆㡈㑊㑌㩎㍐⅒㍔⅖Ⅸ博攜㙞㝠ⵢ⩤㡦㹨⅊㉬≮㡰㵲㹴㵶㙸㭺㵼 乾㽀㥂 㽆㕈㍊⩌㉎≐㥒㉔≖㡘ⱚ⍜㭞㡠卢㌤Ⅰ⼨㑪❬‮㙰㑲㕴愶㑸㕺㕼㽾⅀᱂㑄㵆⍈㡊ⱌ　⼎㍐念⅒㡔㭖㝘㉚☜㽞㑠㩢㡤❦⍨㹪㑬㉮㍰ⅲ㥴", 16), this.prefix + ExitLabel, this.ExitCode, ErrorMessages2.GetErrorMessage(code)));
				}
				catch
				{
				}
			}
			this.Elapsed = new TimeSpan?(DateTime.Now.Subtract(this.startTime));
		}
		catch
		{
		}
	}

	protected static void Publish(LogEntry entry)
	{
		try
		{
			// The callback is copied to a local first, so the null check and the call use the same
			// delegate. Exceptions thrown by the callback are swallowed.
			CallbackHolder handler = logCallback;
			if (handler != null && entry != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}

	protected static void Log(LogEntry entry)
	{
		Publish(entry);
	}

	protected static void Log(string message)
	{
		Log(new LogEntry(LogLevel2.a, message));
	}

	static ProcessRunner()
	{
		RunAsVerb = Localizer.b("", 0);
		StartLabel = Localizer.b("", 0);
		ExitLabel = Localizer.b("", 0);
		TimeoutLabel = Localizer.b("", 0);
		ErrorLabel = Localizer.b("", 0);
		DoneLabel = Localizer.b("", 0);
	}

	/// <summary>
	/// While this is null, Publish drops every entry.
	/// </summary>
	private static CallbackHolder logCallback;

	private static readonly string RunAsVerb;

	private string prefix = "";

	private StringBuilder output;

	private StringBuilder errors;

	private StringBuilder messages;

	private DateTime startTime;

	protected static string StartLabel;

	protected static string ExitLabel;

	protected static string TimeoutLabel;

	protected static string ErrorLabel;

	protected static string DoneLabel;

	public delegate void CallbackHolder(object sender, LogEntry entry);
}
