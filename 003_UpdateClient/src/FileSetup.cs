/*
 * Checks and prepares the shared-documents, per-user local-data and common-app-data folders plus a
 * shared key file, and reports progress as log entries to subscribers. CollectProblems gathers one
 * message per missing or inaccessible location, and ValidateEnvironment reduces that to a bool.
 * RunChecks runs each folder step with creation enabled, then a non-interactive Session, and
 * returns an error count. Every message goes through LogInfo, LogError or LogDivider to Publish
 * and RaiseChange, which fire the static Changed event.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;

public static class FileSetup
{
	/// <summary>
	/// Static and shared by all callers; a handler stays subscribed until passed to
	/// RemoveChangeHandler.
	/// </summary>
	private static event FileSetup.ChangeHandler Changed;

	public static void AddChangeHandler(FileSetup.ChangeHandler handler)
	{
		FileSetup.Changed += handler;
	}

	public static void RemoveChangeHandler(FileSetup.ChangeHandler handler)
	{
		FileSetup.Changed -= handler;
	}

	private static void RaiseChange(LogEntry entry)
	{
		try
		{
			// Null entries are dropped and the sender is always null; an exception from any
			// handler is swallowed, which also skips handlers later in the invocation list.
			if (FileSetup.Changed != null && entry != null)
			{
				FileSetup.Changed(null, entry);
			}
		}
		catch
		{
		}
	}

	private static void Publish(LogEntry entry)
	{
		FileSetup.RaiseChange(entry);
	}

	private static void LogDivider()
	{
		LogEntry a = new LogEntry(LogLevel2.a, Localizer.b("ÆŊ", 2));
		FileSetup.Publish(a);
	}

	private static void LogInfo(string text)
	{
		LogEntry a = new LogEntry(LogLevel2.a, text);
		FileSetup.Publish(a);
	}

	private static void LogError(string text)
	{
		LogEntry a = new LogEntry(LogLevel2.h, text);
		FileSetup.Publish(a);
	}

	private static string PrefixLines(string prefix, string text)
	{
		string result;
		// An empty prefix returns the text unchanged, and empty text returns the prefix alone.
		if (string.IsNullOrEmpty(prefix))
		{
			result = text;
		}
		else if (string.IsNullOrEmpty(text))
		{
			result = prefix;
		}
		else
		{
			result = text;
			try
			{
				text = text.Replace(Localizer.b("Æ¸", 16), Localizer.b("ƽ", 16));
				// Splitting on either line-break character can produce empty pieces, and each
				// still gets its own prefixed line.
				string[] array = text.Split(new char[]
				{
					'\n',
					'\r'
				});
				StringBuilder stringBuilder = new StringBuilder();
				foreach (string arg in array)
				{
					stringBuilder.AppendFormat(Localizer.b("ÆŢ", 16), prefix, arg);
					stringBuilder.AppendLine();
				}
				// If anything above throws, the original unprefixed text is returned.
				result = stringBuilder.ToString();
			}
			catch
			{
			}
		}
		return result;
	}

	/// <summary>
	/// The list must be non-null, because Add runs before the null test below.
	/// </summary>
	public static bool CollectProblems(ArrayList problems)
	{
		bool? access;
		if (!Directory.Exists(FileSetup.DocumentsRoot()))
		{
			problems.Add(Localizer.b("ÆŊ", 5));
		}
		else
		{
			access = DirectoryAccessHelper.HasFullControl(FileSetup.DocumentsRoot());
			// GetValueOrDefault turns a null probe result into false, so an undetermined access
			// check counts as a problem.
			if (!access.GetValueOrDefault())
			{
				problems.Add(Localizer.b("", 5));
			}
		}
		if (!Directory.Exists(FileSetup.LocalDataRoot()))
		{
			problems.Add(Localizer.b("ƾ", 5));
		}
		else
		{
			access = DirectoryAccessHelper.ProbeCurrentUserAccess(FileSetup.LocalDataRoot());
			if (!access.GetValueOrDefault())
			{
				problems.Add(Localizer.b("", 5));
			}
		}
		if (!Directory.Exists(FileSetup.CommonAppDataRoot()))
		{
			problems.Add(Localizer.b("ƿ", 5));
		}
		else
		{
			access = DirectoryAccessHelper.HasReadWriteAccess(FileSetup.CommonAppDataRoot());
			if (!access.GetValueOrDefault())
			{
				problems.Add(Localizer.b("", 5));
			}
		}
		int status;
		Direction kind;
		// An empty path, a missing file or lacking full control each add exactly one message.
		string statusPath = KeyStorage.FindSharedKeyFile(out status, out kind);
		if (string.IsNullOrEmpty(statusPath))
		{
			problems.Add(Localizer.b("", 5));
		}
		else if (!File.Exists(statusPath))
		{
			problems.Add(Localizer.b("ǀ", 5));
		}
		else
		{
			access = FileAccessTools.HasFullControl(statusPath);
			if (!access.GetValueOrDefault())
			{
				problems.Add(Localizer.b("", 5));
			}
		}
		bool result;
		if (problems == null)
		{
			result = true;
		}
		else if (problems.Count > 0)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	public static bool ValidateEnvironment()
	{
		// The fresh list is discarded, so only the pass or fail result is kept.
		bool result = FileSetup.CollectProblems(new ArrayList());
		return result;
	}

	private static string LocalDataRoot()
	{
		string result = Path.Combine(new string[]
		{
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
			Localizer.b("ş", 16),
			Localizer.b("Ģ", 16),
			Localizer.b("Ķ", 16)
		});
		return result;
	}

	public static string CommonAppDataRoot()
	{
		string result = Path.Combine(new string[]
		{
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
			Localizer.b("ŀ", 0),
			Localizer.b("ŀ", 0),
			Localizer.b("ŀ", 0),
			Localizer.b("ŀ", 0)
		});
		return result;
	}

	public static string DocumentsRoot()
	{
		string result = Path.Combine(new string[]
		{
			Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), Localizer.b("ǁ", 1)), Localizer.b("ǁ", 1)),
			Localizer.b("ǁ", 1)
		});
		return result;
	}

	public static int RunChecks()
	{
		// Only the Session outcome increments this; the folder steps just log, so the result is 0
		// or 1.
		int errors = 0;
		bool create = true;
		if (new FileCheck("ǔ", FileSetup.DocumentsRoot(), create).Run())
		{
			FileSetup.LogInfo(Localizer.b("", 5));
		}
		else
		{
			FileSetup.LogInfo(Localizer.b("", 5));
		}
		if (new DirectoryCheck("", FileSetup.LocalDataRoot(), create).Run())
		{
			FileSetup.LogInfo(Localizer.b("", 5));
		}
		else
		{
			FileSetup.LogInfo(Localizer.b("", 5));
		}
		new FileCreator("", FileSetup.CommonAppDataRoot(), create).Run();
		Session store = new Session("", create);
		// These static flags are set before Run so the session does not prompt, and they stay set
		// for later Session users.
		Session.Interactive = false;
		Session.Verbose = false;
		store.Run();
		FileSetup.LogDivider();
		string state = Localizer.b("", 5);
		bool? loaded = store.GetResult();
		// A null result leaves the default state message; true or false selects one of two others.
		if (loaded.HasValue)
		{
			loaded = store.GetResult();
			if (loaded.GetValueOrDefault())
			{
				state = Localizer.b("", 5);
			}
			else
			{
				state = Localizer.b("", 5);
			}
		}
		FileSetup.LogInfo(string.Format(Localizer.b("", 5), state));
		if (!string.IsNullOrEmpty(store.GetErrors()))
		{
			FileSetup.LogDivider();
			FileSetup.LogError(FileSetup.PrefixLines(Localizer.b("", 5), store.GetErrors()));
		}
		loaded = store.GetResult();
		// A null result compares unequal to false, so it counts as an error only when error text
		// is present.
		if (loaded == false || !string.IsNullOrEmpty(store.GetErrors()))
		{
			FileSetup.LogError(Localizer.b("", 5));
			errors++;
		}
		return errors;
	}

	public delegate void ChangeHandler(object sender, LogEntry entry);
}
