/*
 * Copies an installation item's files into its target location, picking the method by the item's
 * file scope. For whole-tree installs it first moves the existing target into a backup folder.
 * Node checks that the item has reached Loaded, logs its paths, dispatches on Reply(), and turns
 * copy exceptions into warnings and a false return. CopyTree tries a move first and falls back to
 * creating the target, copying flat and deleting the source, collecting error text per stage. With
 * its stop flag set, a failed stage throws AbortCopyException, which Node catches so the item
 * fails without further warnings.
 */
using System;
using System.IO;
using System.Security;

public partial class CacheManager : ManifestItem
{
	// Copies the files of this item to the installation location, according to its file scope.
	public bool Node()
	{
		const int textKey = 10;
		// Holds a label for the copy step in progress, so the catch blocks can say which of the
		// two tree copies failed; it stays null outside the install branch.
		string note = default(string);
		// Stays false unless the whole switch completes, so every caught exception yields a false
		// return.
		bool result = default(bool);

		FileScope scope;

		// Items that have not reached Loaded are skipped with false and nothing logged; the
		// comparison relies on the declared order of the ExecutionState values.
		if (State2 < ExecutionState.Loaded)
		{
			return false;
		}

		// Logs the item title, source, target, backup path and scope label before any file is
		// touched, so the log shows the inputs even if copying fails.
		PatchNode.ReportFailure(PatchNode.InfoPrefix + Title());
		PatchNode.ReportFailure(PatchNode.ErrorPrefix + Logger.Decode("", textKey) + basePath);
		PatchNode.ReportFailure(PatchNode.ErrorPrefix + Logger.Decode("", textKey) + Key());
		PatchNode.ReportFailure(PatchNode.ErrorPrefix + Logger.Decode("", textKey) + backupPath);
		PatchNode.ReportFailure(PatchNode.ErrorPrefix + Logger.Decode("", textKey) + EnumTextExtensions.ToFilterLabel(Reply()));

		note = null;

		try
		{
			// Any scope value not handled below leaves State2 unchanged but still reaches result =
			// true.
			scope = Reply();

			switch (scope)
			{
				// RootFiles, OnlyFiles and SystemFiles all take the same file-only copy from
				// basePath into Key().
				case FileScope.RootFiles:
				case FileScope.OnlyFiles:
					{
						DirectoryCopier.CopyFiles(basePath, Key());
						State2 = ExecutionState.Copied;
						break;
					}

				case FileScope.SystemFiles:
					{
						DirectoryCopier.CopyFiles(basePath, Key());
						State2 = ExecutionState.Copied;
						break;
					}
				case FileScope.AllFiles:
					{
						// Only the Install action uses the backup-then-copy path; every other
						// action copies the directory directly.
						if (Action() != InstallAction.Install)
						{
							DirectoryCopier.CopyDirectory(basePath, Key(), PatchNode.ErrorPrefix);
						}
						else
						{
							// The note is set before each CopyTree call so a warning names the
							// step that threw.
							note = Logger.Decode("", textKey);
							// Moves the current target contents into backupPath first, so the new
							// files do not overwrite them; the CopyResult returned is ignored.
							CopyTree(Key(), backupPath, Title(), IsLocked(), note);
							note = Logger.Decode("", textKey);
							// Then places basePath into the now-vacated target; IsLocked() decides
							// whether a failed stage aborts the item.
							CopyTree(basePath, Key(), Title(), IsLocked(), note);
						}
						// Set only after both copies return, so an exception leaves the item in
						// its earlier state.
						State2 = ExecutionState.Copied;
						break;
					}
			}

			result = true;
		}
		catch (DirectoryNotFoundException ex) // If the file or folder is not found, log the following message to the log file.
		{
			PatchNode.ReportWarning(Logger.Decode("", textKey) + Title());
			if (!string.IsNullOrEmpty(note))
			{
				PatchNode.ReportWarning(Logger.Decode("", textKey) + note);
			}
			PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.Message);
			PatchNode.ReportWarning(Logger.Decode("", textKey) + Key());
		}
		catch (FileNotFoundException ex) // If the file or folder is not found, log the following message to the log file.
		{
			PatchNode.ReportWarning(Logger.Decode("", textKey) + Title());
			if (!string.IsNullOrEmpty(note))
			{
				PatchNode.ReportWarning(Logger.Decode("", textKey) + note);
			}
			PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.Message);
			// FileName can be empty, so it is logged only when present.
			if (!string.IsNullOrEmpty(ex.FileName))
			{
				PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.FileName);
			}
		}
		catch (SecurityException ex) // If the access is denied, log the following message to the log file.
		{
			PatchNode.ReportWarning(Logger.Decode("", textKey) + Title());
			if (!string.IsNullOrEmpty(note))
			{
				PatchNode.ReportWarning(Logger.Decode("", textKey) + note);
			}

			// Reading the permission details may itself throw; the empty catch keeps that from
			// hiding the message logged after it.
			try
			{
				PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.Demanded.ToString());
				PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.FirstPermissionThatFailed.ToString());
			}
			catch
			{
			}

			PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.Message);
		}
		catch (UnauthorizedAccessException ex) // If the access is denied, log the following message to the log file.
		{
			PatchNode.ReportWarning(Logger.Decode("", textKey) + Title());
			if (!string.IsNullOrEmpty(note))
			{
				PatchNode.ReportWarning(Logger.Decode("", textKey) + note);
			}

			PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.Message);
		}
		catch (AbortCopyException) // Copying was stopped after an error; the item fails.
		{
		}
		catch (Exception ex) // For all other exceptions, log the following message to the log file.
		{
			PatchNode.ReportWarning(Logger.Decode("", textKey) + Title());
			// A message that already contains the label is logged as it stands; otherwise the
			// prefix and the step note are added.
			if (ex.Message.Contains(Logger.Decode("", textKey)))
			{
				PatchNode.ReportWarning(ex.Message);
			}
			else
			{
				if (!string.IsNullOrEmpty(note))
				{
					PatchNode.ReportWarning(Logger.Decode("", textKey) + note);
				}

				PatchNode.ReportWarning(Logger.Decode("", textKey) + ex.Message);
			}
		}

		return result;
	}

	// Moves a folder to the target location; if the move fails, creates the target, copies the files and removes the source.
	private static CopyResult CopyTree(string source, string target, string title, bool stopOnError, string note)
	{
		const int textKey = 15;
		string moveErrors, createErrors, copyErrors;

		CopyResult result;
		string sourceLabel;
		string detailLabel;

		// Files is the result returned when a create or copy stage fails without stopOnError.
		result = CopyResult.Files;
		sourceLabel = Logger.Decode("", textKey);
		detailLabel = Logger.Decode("", textKey);

		// A missing source yields None with no logging and no change to the target.
		if (!Directory.Exists(source))
		{
			return CopyResult.None;
		}

		moveErrors = "";
		try
		{
			// A successful move returns Folders at once, skipping all later stages.
			DirectoryHelper.MoveDirectory(source, target);
			return CopyResult.Folders;
		}
		catch (DirectoryNotFoundException ex)
		{
			moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
			moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + source + Logger.Decode("", textKey);
		}
		catch (FileNotFoundException ex)
		{
			moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
			if (!string.IsNullOrEmpty(ex.FileName))
			{
				moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.FileName + Logger.Decode("", textKey);
			}
		}
		catch (SecurityException ex)
		{
			try
			{
				// The null checks plus empty catches let each permission detail be added
				// independently of the other.
				if (ex.Demanded != null)
				{
					moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.Demanded.ToString() + Logger.Decode("", textKey);
				}
			}
			catch
			{
			}

			try
			{
				if (ex.FirstPermissionThatFailed != null)
				{
					moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.FirstPermissionThatFailed.ToString() + Logger.Decode("", textKey);
				}
			}
			catch
			{
			}

			moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (UnauthorizedAccessException ex)
		{
			moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (IOException ex)
		{
			moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
			if ((ex.InnerException != null) && (ex.InnerException.Message != null))
			{
				moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.InnerException.Message + Logger.Decode("", textKey);
			}
		}
		catch (Exception ex)
		{
			moveErrors = moveErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}

		// Reached only when the move failed: its errors are reported before the fallback starts.
		PatchNode.ReportWarning(sourceLabel + Logger.Decode("", textKey) + title);
		PatchNode.ReportWarning(detailLabel + Logger.Decode("", textKey) + note);
		PatchNode.ReportWarning(moveErrors);
		PatchNode.ReportFailure(sourceLabel + Logger.Decode("", textKey));

		createErrors = "";
		try
		{
			// The target is created only if absent, so an existing folder is reused.
			if (!Directory.Exists(target))
			{
				Directory.CreateDirectory(target);
			}
		}
		catch (SecurityException ex)
		{
			try
			{
				if (ex.Demanded != null)
				{
					createErrors = createErrors + detailLabel + Logger.Decode("", textKey) + ex.Demanded.ToString() + Logger.Decode("", textKey);
				}
			}
			catch
			{
			}

			try
			{
				if (ex.FirstPermissionThatFailed != null)
				{
					createErrors = createErrors + detailLabel + Logger.Decode("", textKey) + ex.FirstPermissionThatFailed.ToString() + Logger.Decode("", textKey);
				}
			}
			catch
			{
			}

			createErrors = createErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (UnauthorizedAccessException ex)
		{
			createErrors = createErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (IOException ex)
		{
			createErrors = createErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (Exception ex)
		{
			createErrors = createErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}

		// A non-empty error string is the only signal that creation failed; with stopOnError the
		// whole item aborts, otherwise the copy is skipped and Files is returned.
		if (!string.IsNullOrEmpty(createErrors))
		{
			PatchNode.ReportWarning(sourceLabel + Logger.Decode("", textKey) + target);
			PatchNode.ReportWarning(createErrors);
			if (stopOnError)
			{
				throw new AbortCopyException();
			}
			return result;
		}

		copyErrors = "";
		try
		{
			// The copy runs only after the target exists; success upgrades the result to Both.
			DirectoryCopier.CopyDirectoryFlat(source, target, false);
			result = CopyResult.Both;
		}
		catch (SecurityException ex)
		{
			try
			{
				if (ex.Demanded != null)
				{
					copyErrors = copyErrors + detailLabel + Logger.Decode("", textKey) + ex.Demanded.ToString() + Logger.Decode("", textKey);
				}
			}
			catch
			{
			}

			try
			{
				if (ex.FirstPermissionThatFailed != null)
				{
					copyErrors = copyErrors + detailLabel + Logger.Decode("", textKey) + ex.FirstPermissionThatFailed.ToString() + Logger.Decode("", textKey);
				}
			}
			catch
			{
			}

			copyErrors = copyErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (UnauthorizedAccessException ex)
		{
			copyErrors = copyErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (IOException ex)
		{
			copyErrors = copyErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}
		catch (Exception ex)
		{
			copyErrors = copyErrors + detailLabel + Logger.Decode("", textKey) + ex.Message + Logger.Decode("", textKey);
		}

		// As with creation, a copy failure either aborts or returns Files, and the source is then
		// never deleted.
		if (!string.IsNullOrEmpty(copyErrors))
		{
			PatchNode.ReportWarning(sourceLabel + Logger.Decode("", textKey) + target);
			PatchNode.ReportWarning(copyErrors);
			if (stopOnError)
			{
				throw new AbortCopyException();
			}
			return result;
		}

		PatchNode.ReportFailure(detailLabel + Logger.Decode("", textKey));

		try
		{
			// The source is removed only after a successful copy, so a failure earlier leaves the
			// original files in place.
			if (Directory.Exists(source))
			{
				DirectoryHelper.DeleteDirectory(source, true);
			}
		}
		catch (Exception ex)
		{
			// A failed delete is logged at info level only and does not change the result, since
			// the files already reached the target.
			PatchNode.ReportInfo(sourceLabel + Logger.Decode("", textKey));
			PatchNode.ReportInfo(sourceLabel + Logger.Decode("", textKey) + source);
			PatchNode.ReportInfo(detailLabel + Logger.Decode("", textKey) + ex.Message);
		}

		return result;
	}

}
