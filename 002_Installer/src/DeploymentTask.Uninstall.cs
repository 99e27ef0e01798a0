/*
 * Loads a named entry in two stages. Load checks the name and the cache base directory, strips a
 * prefix and suffix from the name, opens the cached page, times the work and passes the page's
 * source to LoadInternal. LoadInternal runs the operation and, on Tier.Second, opens the document;
 * any result other than First or Seventh raises a loaded event. A failed check in Load warns and
 * returns Tier.Fourth, or Tier.Third when the page cannot be opened.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

public abstract partial class DeploymentTask
{

	public Tier Load(string name, bool force, bool silent)
	{
		int num2 = 8;
		// The caller's dialog suppression setting is saved here so the finally block can put it
		// back, even after an early return or an exception.
		bool wasSuppressed = MessageDialog.SuppressDialogs;
		try
		{
			Reset();
			Publish(string.Format(Logger.Decode("", num2), name), true);
			if (silent)
			{
				MessageDialog.SuppressDialogs = true;
				Reset();
				ReportInfo(Logger.Decode("", num2));
			}
			Reset();
			ReportInfo(Logger.Decode("", num2));
			PumpMessages();
			if (string.IsNullOrEmpty(name))
			{
				WarnAbout(string.Format(Logger.Decode("", num2), Logger.Decode("", num2)));
				return Tier.Fourth;
			}
			if (string.IsNullOrEmpty(PageCache2.GetBasePath()))
			{
				WarnAbout(string.Format(Logger.Decode("", num2), Logger.Decode("", num2)));
				return Tier.Fourth;
			}
			if (!Directory.Exists(PageCache2.GetBasePath()))
			{
				WarnAbout(string.Format(Logger.Decode("", num2), Logger.Decode("", num2)));
				return Tier.Fourth;
			}
			string prefix = Logger.Decode("", num2);
			// The prefix and the suffix are each removed at most once, ignoring case, and the
			// trimmed name is what the file lookup and the page open use.
			if (name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
			{
				name = name.Substring(prefix.Length);
			}
			string suffix = Logger.Decode("", num2);
			if (name.EndsWith(suffix, StringComparison.InvariantCultureIgnoreCase))
			{
				name = name.Substring(0, name.Length - suffix.Length);
			}
			string filePath = PageCache2.GetFilePath(name);
			if (string.IsNullOrEmpty(filePath))
			{
				WarnAbout(string.Format(Logger.Decode("", num2), Logger.Decode("", num2)));
				return Tier.Fourth;
			}
			if (!File.Exists(filePath))
			{
				WarnAbout(string.Format(Logger.Decode("", num2), Logger.Decode("", num2)));
				return Tier.Fourth;
			}
			DateTime start = DateTime.Now;
			ConfigChecker page = PageCache2.OpenPage(name, false, true);
			if (page == null)
			{
				WarnAbout(Logger.Decode("", num2) + name);
				return Tier.Third;
			}
			string source = page.GetSource();
			Tier result = LoadInternal(name, source, force, silent);
			// Only the Seventh and Sixth results clear the page's registry.
			if (result == Tier.Seventh || result == Tier.Sixth)
			{
				ClearRegistry(page);
			}
			DateTime now = DateTime.Now;
			TimeSpan elapsed = now.Subtract(start);
			Reset();
			ReportInfo(Logger.Decode("", num2));
			if (elapsed.Minutes > 0)
			{
				ReportInfo(string.Format(Logger.Decode("", num2), Logger.Decode("", num2), elapsed.Minutes, elapsed.Seconds));
			}
			else
			{
				// When the minutes part is zero, only seconds are shown, and zero is raised to 1,
				// so a 0.4-second run reports 1 second.
				int seconds = elapsed.Seconds;
				if (seconds == 0)
				{
					seconds = 1;
				}
				ReportInfo(string.Format(Logger.Decode("", num2), Logger.Decode("", num2), seconds));
			}
			Reset();
			MessageDialog.ShowMessageWithButtons(Logger.Decode("", num2), ResourceStrings.ErrorText, MessageBoxButtons.OK);
			return result;
		}
		finally
		{
			MessageDialog.SuppressDialogs = wasSuppressed;
		}
	}

	[DebuggerHidden]
	public Tier LoadInternal(string name, string source, bool force, bool silent)
	{
		int num = 9;
		string message = string.Format(Logger.Decode("", num), name);
		ReportInfo(message);
		NotifyError(message);
		// An empty source falls back to the name itself.
		if (string.IsNullOrEmpty(source))
		{
			source = name;
		}
		ConfigChecker retDownload = null;
		Tier retStatus = RunOperation(name, source, force, silent, ref retDownload);
		// Tier.Second means the page from RunOperation is opened next, and the result of
		// OpenDocument replaces the status.
		if (retStatus == Tier.Second)
		{
			retStatus = OpenDocument(name, retDownload);
		}
		if (retStatus != Tier.First && retStatus != Tier.Seventh)
		{
			RaiseLoaded(new PageEventArgs(ResourceStrings.ErrorText, BaseDirectory + Logger.Decode("", num)));
		}
		return retStatus;
	}
}
