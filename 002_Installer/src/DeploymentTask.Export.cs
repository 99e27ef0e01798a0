/*
 * Checks the current config node before export and reports the outcome as an ExportResult. A
 * non-empty description is shown in a dialog unless verbose mode is on, and cancelling it returns
 * Skipped. The folder is then read from the registry settings and registered with the target. The
 * subfolder or file is checked and returns Error if missing, Cancelled otherwise.
 */
using System;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// 抽象基类，将特定的安装步骤抽象到这个基类，
/// 所有的安装步骤工厂都应该实现这个类。
/// </summary>
public abstract partial class DeploymentTask
{
	private ExportResult ExportSelection(ConfigChecker target)
	{
		int key = 3;
		Reset();
		Publish(Logger.Decode("", key), true);
		if (Current == null)
		{
			WarnAbout(Logger.Decode("", key));
			return ExportResult.Error;
		}
		string description = ((BaseConfigNode)Current).GetDescription();
		if (!string.IsNullOrEmpty(description) && !IsVerbose)
		{
			string path = ((BaseConfigNode)Current).GetTargetPath();
			path = PathTokens.ExpandPlaceholders(path);
			InfoDialog dialog = new InfoDialog();
			dialog.Title = Logger.Decode("", key);
			// Both body fields are cleared first so that only the one chosen below is set.
			dialog.Body = null;
			dialog.BodyLines = null;
			description = Sanitize(description);
			if (description.Contains(Logger.Decode("", key)))
			{
				// Multi-line descriptions are passed line by line, split on '\n' only.
				dialog.BodyLines = description.Split(new char[] { '\n' });
			}
			else
			{
				dialog.Body = Sanitize(description);
			}
			dialog.FilePath = path;
			dialog.RefreshContent();
			// Cancel is the only dialog result that stops the export.
			if (dialog.ShowDialog() == DialogResult.Cancel)
			{
				ReportWarning(Logger.Decode("", key));
				return ExportResult.Skipped;
			}
		}

		string folder = null;
		string folderName = ((BaseConfigNode)Current).GetFolderName();
		string fileName = ((BaseConfigNode)Current).GetFileName();
		try
		{
			ReportInfo(Logger.Decode("", key));
			folder = RegistrySettings.ReadSetting(Current);
		}
		catch (Exception ex)
		{
			// Any exception from the settings read becomes an Error, with its message formatted
			// into the warning.
			WarnAbout(string.Format(Logger.Decode("", key), ex.Message));
			return ExportResult.Error;
		}

		if (string.IsNullOrEmpty(folder))
		{
			// Both branches return Error; only a Leaf node also writes a debug message.
			if (Current.GetPolarity() != Polarity.Leaf)
			{
				WarnAbout(Logger.Decode("", key));
				return ExportResult.Error;
			}
			WarnAbout(Logger.Decode("", key));
			ReportDebug(Logger.Decode("", key));
			return ExportResult.Error;
		}

		if (!Directory.Exists(folder))
		{
			WarnAbout(Logger.Decode("", key));
			return ExportResult.Error;
		}

		ReportInfo(Logger.Decode("", key));
		// The folder is registered before the name checks, so every later return path has already
		// registered it.
		target.TryRegister(folder);
		if (string.IsNullOrEmpty(folderName))
		{
			// With no folder name, no subfolder or file is checked.
			return ExportResult.Cancelled;
		}

		if (string.IsNullOrEmpty(fileName))
		{
			string folderPath = Path.Combine(folder, folderName);
			if (!Directory.Exists(folderPath))
			{
				Report(Logger.Decode("", key), folderPath);
				return ExportResult.Error;
			}
			ReportInfo(Logger.Decode("", key) + folderPath);
			return ExportResult.Cancelled;
		}

		// Reached only when both names are non-empty, giving folder\folderName\fileName.
		string filePath = Path.Combine(folder, folderName, fileName);
		if (!File.Exists(filePath))
		{
			Report(Logger.Decode("", key), filePath);
			return ExportResult.Error;
		}
		ReportInfo(Logger.Decode("", key) + filePath);
		return ExportResult.Cancelled;
	}
}
