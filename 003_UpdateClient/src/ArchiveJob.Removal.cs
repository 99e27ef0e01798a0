/*
 * Tears down what a ContentChecker describes, group by group, tracking success per group and
 * reporting progress on ProgressTracker. ImportFiles runs copy operations, checks shortcut,
 * registry-style and environment-variable entries, applies ConfigReader, then may delete the
 * install folder. ConfirmOverwrite can ask the user to approve via a Yes/No dialog, and
 * VerifyAndLog depends on the role from LoadResources. The static helpers derive paths from the
 * running executable, and RunStep chains WriteDefault, TrySync and Prepare.
 */
#pragma warning disable 1591
#region

using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

#endregion

public abstract partial class ArchiveJob
{
	/// <summary>
	/// Each group runs only when its count on ConfigItem is above zero, and the progress bar is
	/// reset to that count. With throwOnError, the first failure throws into the outer catch, which
	/// logs it and returns false. Otherwise failures only clear that group's flag and processing
	/// continues.
	/// </summary>
	private bool ImportFiles(ContentChecker content, bool throwOnError)
	{
		bool result;
		try
		{
			bool flag = true;
			bool flag2 = true;
			bool flag3 = true;
			bool flag4 = true;
			if (((ConfigItem)content).ChildCount() > 0)
			{
				LogInfo("");
				ProgressTracker.RefreshProgressBar();
				ProgressTracker.ResetWithTotal(((ConfigItem)content).ChildCount());
				CopyOperation[] array2 = content.Filter();
				for (int num = 0; num < array2.Length; num++)
				{
					CopyOperation operation = array2[num];
					LogDebug(string.Format("", operation.DisplayName()));
					// Success is judged afterwards by Discard, not by RunOperation itself.
					operation.RunOperation(content.InstallFolder(), content.Key(), false);
					if (operation.Discard(""))
					{
						LogDebug("");
					}
					else
					{
						LogDebug("");
						flag = false;
						if (throwOnError)
						{
							throw new Exception("" + operation.DisplayName() + "");
						}
					}
					ProgressTracker.AdvanceBy(1L);
					// Lets the form repaint between operations; the later loops do not yield.
					Application.DoEvents();
				}
			}
			if (((ConfigItem)content).EntryCount() > 0)
			{
				LogInfo("");
				ProgressTracker.RefreshProgressBar();
				ProgressTracker.ResetWithTotal(((ConfigItem)content).EntryCount());
				ShortcutItem2[] array3 = content.SelectAttributes();
				for (int num = 0; num < array3.Length; num++)
				{
					ShortcutItem2 shortcut = array3[num];
					if (!shortcut.IsEmpty())
					{
						flag2 = false;
						if (throwOnError)
						{
							throw new Exception("" + shortcut.Title() + "");
						}
					}
					ProgressTracker.AdvanceBy(1L);
				}
			}
			// A failed ConfigReader.Apply and a failed element below both clear flag3.
			if (!ConfigReader.Apply(content))
			{
				flag3 = false;
			}
			if (((ConfigItem)content).ItemCount() > 0)
			{
				LogInfo("");
				ProgressTracker.RefreshProgressBar();
				ProgressTracker.ResetWithTotal(((ConfigItem)content).ItemCount());
				Element[] array4 = content.Tag();
				for (int num = 0; num < array4.Length; num++)
				{
					Element element = array4[num];
					if (!element.IsEmpty())
					{
						flag3 = false;
						if (throwOnError)
						{
							throw new Exception("" + ((RegistryItem)element).Node() + "");
						}
					}
					ProgressTracker.AdvanceBy(1L);
				}
			}
			if (((ConfigItem)content).AttributeCount() > 0)
			{
				LogInfo("");
				ProgressTracker.RefreshProgressBar();
				ProgressTracker.ResetWithTotal(((ConfigItem)content).AttributeCount());
				EnvironmentVariableNode[] array = content.Separator();
				for (int num = 0; num < array.Length; num++)
				{
					EnvironmentVariableNode variable = array[num];
					if (!variable.IsEmpty())
					{
						flag4 = false;
						if (throwOnError)
						{
							throw new Exception("" + ((EnvVarEntry)variable).ReadName + "");
						}
					}
					ProgressTracker.AdvanceBy(1L);
				}
			}
			if (content.RemovesFolder())
			{
				LogInfo("");
				try
				{
					if (Directory.Exists(content.InstallFolder()))
					{
						DirectoryHelper.DeleteDirectory(content.InstallFolder(), true);
					}
				}
				catch (Exception ex)
				{
					LogSourced(null, "" + content.InstallFolder());
					LogSourced(null, "" + ex.Message);
					// Returns before combining the flags, but the outer finally still refreshes
					// the progress bar.
					return false;
				}
			}
			// All four flags must hold. For example, one non-empty shortcut leaves flag2 false, so
			// the result is false even when every copy operation succeeded.
			result = flag & flag2 & flag3 & flag4;
		}
		catch (Exception ex)
		{
			LogSourced(null, "" + ex.Message);
			result = false;
		}
		finally
		{
			ProgressTracker.RefreshProgressBar();
		}
		return result;
	}

	/// <summary>
	/// Returns true and logs a warning only when the loaded role is 0.
	/// </summary>
	private bool VerifyAndLog(ContentChecker content)
	{
		RoleAssignment d = LoadResources(content, true);
		if (d.GetRole() != 0)
		{
			d.GetRole();
			return false;
		}
		LogWarning("" + content.Name() + "");
		return true;
	}

	/// <summary>
	/// A null or empty entry list returns true without showing a dialog. Otherwise every entry is
	/// appended to the message, and only Yes or OK counts as approval.
	/// </summary>
	private bool ConfirmOverwrite(ContentChecker content)
	{
		LogInfo("");
		ArrayList arrayList = CollectEntries(content);
		if (arrayList == null || arrayList.Count == 0)
		{
			return true;
		}
		string text = "" + content.Name() + "";
		foreach (string item in arrayList)
		{
			text = text + "" + item + "";
		}
		text += "";
		DialogResult dialogResult = MessageBox.Show(text, "", MessageBoxButtons.YesNo,
			MessageBoxIcon.Hand);
		if (dialogResult != DialogResult.Yes && dialogResult != DialogResult.OK)
		{
			LogInfo("");
			return false;
		}
		LogInfo("");
		return true;
	}

	/// <summary>
	/// Case-insensitive suffix match against either name. Any exception while reading the path
	/// yields false.
	/// </summary>
	private static bool IsExcludedPath()
	{
		try
		{
			string executablePath = Application.ExecutablePath;
			if (executablePath.EndsWith(KeyNameFormat, StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			if (executablePath.EndsWith(BackupSuffix, StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	private static string GetAppDirectory()
	{
		return Path.GetDirectoryName(Application.ExecutablePath);
	}

	private static string GetSharedDocumentsPath()
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), BaseName);
	}

	/// <summary>
	/// WriteDefault always runs first. Prepare runs only after TrySync succeeds.
	/// </summary>
	private bool RunStep(ContentChecker content)
	{
		WriteDefault();
		if (!TrySync(content))
		{
			return false;
		}
		return Prepare(content);
	}
}
