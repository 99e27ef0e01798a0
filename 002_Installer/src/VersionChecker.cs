using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

public class VersionChecker : EventBus, IStateMachine
{
	public static readonly string Title;

	private StringBuilder outputBuffer;

	private StringBuilder errorBuffer;

	private static readonly string alternateTitle;

	[NonSerialized]
	internal string pendingValue;

	public string DetectedVersion { get; private set; }

	public bool Enabled = true;

	public VersionChecker()
	{
		Enabled = true;
		DetectedVersion = "";
	}

	public override void Initialize()
	{
		RegistryKey baseKey;
		RegistryKey subKey;
		string registryVersion;
		string commandVersion;
		string result = "";

		if (Enabled)
		{
			EventBus.WriteMessage(new object[] { string.Format(Logger.Decode(":a", 15), Title) });
		}

		baseKey = null;
		subKey = null;
		registryVersion = "";
		commandVersion = "";

		try
		{
			baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
			if (baseKey != null)
			{
				subKey = baseKey.OpenSubKey(Logger.Decode(",e~\\,e~\u007f)d~,`*\u0014`vcq4`cp(", 15), false);
				if (subKey != null)
				{
					registryVersion = (string)subKey.GetValue(Logger.Decode(",e~\\,e~\u007f)d~,`*\u0014`vcq4`cp(", 15));
				}
			}
		}
		catch
		{
		}
		finally
		{
			if (subKey != null)
			{
				subKey.Close();
			}
			if (baseKey != null)
			{
				baseKey.Close();
			}
		}

		try
		{
			commandVersion = Execute(Logger.Decode("\\", 15), Logger.Decode("liaa", 15));
		}
		catch
		{
		}

		result = "";
		try
		{
			if (string.IsNullOrEmpty(registryVersion))
			{
				result = commandVersion;
			}
			else if (string.IsNullOrEmpty(commandVersion))
			{
				result = registryVersion;
			}
			else
			{
				Version registryParsed = new Version(0, 0, 0);
				Version commandParsed = new Version(0, 0, 0);
				Version parsed;
				if (Version.TryParse(registryVersion, out parsed))
				{
					registryParsed = parsed;
				}
				if (Version.TryParse(commandVersion, out parsed))
				{
					commandParsed = parsed;
				}
				if (registryParsed.CompareTo(commandParsed) < 0)
				{
					result = commandParsed.ToString();
				}
				else
				{
					result = registryParsed.ToString();
				}
			}
		}
		catch
		{
		}

		DetectedVersion = result;
	}

	public string Execute(string fileName, string arguments)
	{
		return RunCommand(fileName, arguments, null);
	}

	private string RunCommand(string fileName, string arguments, string verb)
	{
		string result = "";
		try
		{
			string error = "";
			string output = "";
			string exceptionMessage = "";
			try
			{
				if (Enabled)
				{
					EventBus.WriteMessage(new object[] { string.Format(Logger.Decode("b=,", 3), EventBus.age, fileName, arguments) });
				}

				outputBuffer = new StringBuilder();
				errorBuffer = new StringBuilder();
				Process process = new Process();
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.RedirectStandardError = true;
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.FileName = fileName;
				if (!string.IsNullOrEmpty(arguments))
				{
					process.StartInfo.Arguments = arguments;
				}
				if (!string.IsNullOrEmpty(verb))
				{
					process.StartInfo.Verb = verb;
				}
				process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
				process.StartInfo.CreateNoWindow = true;
				process.OutputDataReceived += OnOutputReceived;
				process.ErrorDataReceived += OnErrorReceived;
				process.Start();
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();

				int attempts = 0;
				while (attempts < 10)
				{
					Thread.Sleep(100);
					if (process.HasExited)
					{
						break;
					}
					attempts++;
				}

				process.CancelOutputRead();
				process.CancelErrorRead();
				if (!process.HasExited)
				{
					try
					{
						process.Kill();
					}
					catch
					{
					}
				}
			}
			catch (Exception ex)
			{
				exceptionMessage = ex.Message;
			}

			output = outputBuffer.ToString();
			error = errorBuffer.ToString();
			result = ParseOutput(output, error, exceptionMessage);
			InvokeRelease();
		}
		catch
		{
		}
		return result;
	}

	private void OnOutputReceived(object sender, DataReceivedEventArgs e)
	{
		try
		{
			if (e != null && !string.IsNullOrEmpty(e.Data))
			{
				outputBuffer.AppendLine(e.Data + Logger.Decode("liaa", 7));
			}
		}
		catch
		{
		}
	}

	private void OnErrorReceived(object sender, DataReceivedEventArgs e)
	{
		try
		{
			if (e != null && !string.IsNullOrEmpty(e.Data))
			{
				errorBuffer.AppendLine(e.Data + Logger.Decode("liaa", 13));
			}
		}
		catch
		{
		}
	}

	private string ParseOutput(string output, string error, string exceptionMessage)
	{
		try
		{
			string[] outputLines = StringArrays.SplitLines(output);
			string[] errorLines = StringArrays.SplitLines(error);
			string[] lines = StringArrays.Concat(outputLines, errorLines);
			if (string.IsNullOrEmpty(output) || string.IsNullOrEmpty(error))
			{
				string[] exceptionLines = StringArrays.SplitLines(exceptionMessage);
				lines = StringArrays.Concat(lines, exceptionLines);
			}
			string marker = Logger.Decode(",`~kuq6", 8);
			if (!StringArrays.IsEmpty(lines))
			{
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					if (string.IsNullOrEmpty(line))
					{
						continue;
					}
					string text = line.ToLower();
					text = text.Trim();
					int index = text.IndexOf(marker);
					if (index < 0)
					{
						continue;
					}
					text = text.Substring(index + marker.Length);
					text = text.Trim();
					if (text.Contains(Logger.Decode(",`~kuq6", 8)))
					{
						return text;
					}
				}
			}
		}
		catch
		{
		}
		return "";
	}

	public override void Shutdown()
	{
		Reset();
	}

	protected override void Reset()
	{
	}

	public override void Refresh()
	{
		try
		{
			EventBus.WriteBlankLine();
			EventBus.WriteMessage(new object[] { Title, true });
			if (!string.IsNullOrEmpty(DetectedVersion))
			{
				EventBus.WriteMessage(new object[] { EventBus.age + DetectedVersion });
			}
			else
			{
				EventBus.WriteMessage(new object[] { EventBus.age + Logger.Decode("=faf`k`d7", 8) });
			}
		}
		catch
		{
		}
	}

	static VersionChecker()
	{
		Title = Logger.Decode("j=aok`\u007fH", 7);
		alternateTitle = Logger.Decode("daajG", 7);
	}
}
