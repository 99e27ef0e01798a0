/*
 * Each method takes a ContentChecker, gets its CopyOperation array from Filter(), and acts only on
 * operations whose ConfigNode IsReady() is true. One collects them into a sorted list, one checks
 * local files against an expected hash or size, one requires SourceUrl() per item, one runs the
 * operations allowed by the skipped and selected name lists, and one deletes a folder and then
 * logs each item. Most methods drive the shared ProgressTracker the same way: refresh, reset to
 * SelectItems(), then advance by one per handled item.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

public abstract partial class ArchiveJob
{






	/// <summary>
	/// A null checker gives an empty list. Entries are keyed by display name, plus the localized
	/// suffix when appendSuffix is set, so two operations with the same key make SortedList.Add
	/// throw ArgumentException. Each collected operation has its State changed.
	/// </summary>
	protected static SortedList CollectEntries(ContentChecker checker, bool appendSuffix)
	{
		SortedList sortedList = new SortedList();
		if (checker == null)
		{
			return sortedList;
		}
		CopyOperation[] array = checker.Filter();
		for (int i = 0; i < array.Length; i++)
		{
			CopyOperation operation = array[i];
			if (!((ConfigNode)operation).IsReady())
			{
				continue;
			}
			string text = appendSuffix ? operation.DisplayName() + Localizer.b("schSlaveFTP", 7) : operation.DisplayName();
			FileRecord record = new FileRecord(text, operation.Count(), ((ValidationItem)operation).Comment());
			sortedList.Add(text, record);
			operation.State = EntryStatus.g;
		}
		return sortedList;
	}

	/// <summary>
	/// Throws on the first ready operation whose local file at RequiredVersion() fails its check.
	/// The hash check is tried first, and the size check runs only when no hash comparison took
	/// place.
	/// </summary>
	private void DeleteFiles(ContentChecker checker)
	{
		if (checker == null || checker.SelectItems() <= 0)
		{
			return;
		}
		LogInfo(Localizer.b("schSlaveFTP", 13));
		CopyOperation[] array = checker.Filter();
		int i;
		for (i = 0; i < array.Length; i++)
		{
			CopyOperation operation = array[i];
			bool flag = false;
			string text;
			string fileName;

			if (!((ConfigNode)operation).IsReady())
			{
				continue;
			}

			text = ((ValidationItem)operation).Comment();
			if (!string.IsNullOrEmpty(text))
			{
				fileName = HashHelper.ComputeFileHash(operation.RequiredVersion());
				if (!string.IsNullOrEmpty(fileName))
				{
					flag = true;
					// This comparison is case-sensitive, so a hash that differs only in letter
					// case still throws.
					if (string.Compare(text, fileName, false) != 0)
					{
						throw new Exception(operation.DisplayName() + Localizer.b("schSlaveFTP", 13));
					}
				}
			}

			if (flag)
			{
				continue;
			}

			int expected = operation.Count();
			// The value -1 marks a file whose length could not be read, for example a missing
			// file. Such items are skipped rather than failing.
			int length = -1;
			try
			{
				FileInfo fileInfo = new FileInfo(operation.RequiredVersion());
				length = (int)fileInfo.Length;
			}
			catch
			{
			}

			if (length < 0)
			{
				continue;
			}
			// For example, Count() of 1024 and a 1000-byte file throw, while a 1024-byte file
			// passes.
			if (expected == length)
			{
				continue;
			}
			throw new Exception(operation.DisplayName() + Localizer.b("schSlaveFTP", 13));
		}
	}

	private void ScanDirectory(ContentChecker checker)
	{
		if (checker == null)
		{
			return;
		}
		// When nothing is selected, an error is logged but no exception is thrown, so the caller
		// carries on.
		if (checker.SelectItems() == 0)
		{
			LogError(Localizer.b("schSlaveFTP", 3));
			return;
		}
		LogInfo(Localizer.b("schSlaveFTP", 3));
		ProgressTracker.RefreshProgressBar();
		ProgressTracker.ResetWithTotal(checker.SelectItems());
		CopyOperation[] array = checker.Filter();
		for (int i = 0; i < array.Length; i++)
		{
			CopyOperation operation = array[i];
			if (!((ConfigNode)operation).IsReady())
			{
				continue;
			}
			LogDebug(string.Format(Localizer.b("schSlaveFTP", 3), operation.DisplayName()));
			// A failing item throws at once, so later items are neither checked nor counted in
			// progress.
			if (!operation.SourceUrl())
			{
				LogDebug(Localizer.b("schSlaveFTP", 3));
				throw new Exception(Localizer.b("schSlaveFTP", 3) + operation.DisplayName());
			}
			LogDebug(Localizer.b("schSlaveFTP", 3));
			ProgressTracker.AdvanceBy(1L);
			// Pumps the message loop between items so the UI stays responsive during a long scan.
			Application.DoEvents();
		}
	}

	private void ProcessDirectory(ContentChecker checker, ArrayList selected, ArrayList skipped, ArrayList messages, ref bool reported)
	{
		if (checker == null || checker.SelectItems() <= 0)
		{
			return;
		}
		LogInfo(Localizer.b("schSlaveFTP", 1) + checker.InstallFolder());
		ProgressTracker.RefreshProgressBar();
		ProgressTracker.ResetWithTotal(checker.SelectItems());
		CopyOperation[] array = checker.Filter();
		for (int i = 0; i < array.Length; i++)
		{
			CopyOperation operation = array[i];
			bool flag;

			if (!((ConfigNode)operation).IsReady())
			{
				continue;
			}

			LogDebug(string.Format(Localizer.b("schSlaveFTP", 1), operation.DisplayName()));

			// The skip check comes before Node() and IsReady(), so skipped items are only logged
			// and are never validated or run.
			if (ContainsName(skipped, operation.DisplayName()))
			{
				LogDebug(Localizer.b("schSlaveFTP", 1));
				LogInfo(string.Format(Localizer.b("schSlaveFTP", 1), Localizer.b("schSlaveFTP", 1), operation.DisplayName()));
				LogError(string.Format(Localizer.b("schSlaveFTP", 1), Localizer.b("schSlaveFTP", 1)));
			}
			else
			{
				if (!operation.Node())
				{
					LogDebug(Localizer.b("schSlaveFTP", 1));
					throw new Exception(Localizer.b("schSlaveFTP", 1) + operation.DisplayName());
				}
				if (!operation.IsReady())
				{
					LogDebug(Localizer.b("schSlaveFTP", 1));
					throw new Exception(Localizer.b("schSlaveFTP", 1) + operation.DisplayName());
				}

				flag = false;
				// A null or empty selection runs every item. Otherwise the name is lowercased
				// invariantly, so "A.DLL" matches a selected entry of "a.dll".
				if (selected == null || selected.Count == 0 || selected.Contains(operation.DisplayName().ToLowerInvariant()))
				{
					flag = true;
				}
				if (flag)
				{
					// The messages list and the reported flag are shared across all iterations and
					// may be updated by each run.
					operation.RunAndReport(messages, ref reported);
				}
			}

			// Progress advances for every ready item, including skipped and unselected ones.
			ProgressTracker.AdvanceBy(1L);
			LogDebug(Localizer.b("schSlaveFTP", 1));
		}
	}

	/// <summary>
	/// Returns false for a null or empty list or name. The name is lowercased with the current
	/// culture, so list entries must already be lowercase to match.
	/// </summary>
	private static bool ContainsName(ArrayList names, string name)
	{
		if (names != null && names.Count > 0)
		{
			if (name != null && !string.IsNullOrEmpty(name))
			{
				name = name.ToLower();
				if (names.Contains(name))
				{
					return true;
				}
			}
		}

		return false;
	}

	private void DeleteDirectory(ContentChecker checker)
	{
		if (checker == null)
		{
			return;
		}

		LogInfo(Localizer.b("schSlaveFTP", 18));

		// Any failure while deleting the folder is swallowed, so the per-item logging below still
		// runs.
		try
		{
			if (!string.IsNullOrEmpty(checker.Suffix()) && Directory.Exists(checker.Suffix()))
			{
				LogInfo(Localizer.b("schSlaveFTP", 18) + checker.Suffix());
				DirectoryHelper.DeleteDirectory(checker.Suffix(), true);
			}
		}
		catch
		{
		}

		if (checker.SelectItems() <= 0)
		{
			return;
		}

		ProgressTracker.RefreshProgressBar();
		ProgressTracker.ResetWithTotal(checker.SelectItems());
		CopyOperation[] array = checker.Filter();
		int i;

		for (i = 0; i < array.Length; i++)
		{
			CopyOperation operation = array[i];
			if (!((ConfigNode)operation).IsReady())
			{
				continue;
			}

			operation.LogAtLevelD(Localizer.b("schSlaveFTP", 18));
			ProgressTracker.AdvanceBy(1L);
		}
	}
}
