/*
 * Runs one copy step of an update entry and logs each stage and any failure. Node checks the
 * entry's state, logs its paths, then picks a strategy by module type: a file copy, a recursive
 * directory copy, or two calls to SyncDirectory that move the ExpectedText directory into
 * backupPath and then TargetDirectory into ExpectedText. SyncDirectory tries a move first; if the
 * move fails it creates the target, copies into it and deletes the source, gathering each stage's
 * exception messages into a string before logging. Depending on throwOnError, a failed stage
 * either returns a status or throws SuppressibleException, which Node catches without logging
 * again.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Forms;

public partial class CopyOperation : ValidationItem
{
	/// <summary>
	/// Returns true only when the switch completes without an exception. States ordered below
	/// EntryStatus.j return false before anything is logged. A module type not listed in the switch
	/// still reaches flag = true with State unchanged.
	/// </summary>
	public bool Node()
	{
		// This comparison relies on the declared order of the EntryStatus members.
		if (this.State < EntryStatus.j)
		{
			return false;
		}
		ConfigNode.LogAtLevelA(ConfigNode.FirstKey + this.DisplayName());
		ConfigNode.LogAtLevelA(ConfigNode.SecondKey + Localizer.b("", 10) + this.TargetDirectory);
		ConfigNode.LogAtLevelA(ConfigNode.SecondKey + Localizer.b("", 10) + this.ExpectedText());
		ConfigNode.LogAtLevelA(ConfigNode.SecondKey + Localizer.b("", 10) + this.backupPath);
		ConfigNode.LogAtLevelA(ConfigNode.SecondKey + Localizer.b("", 10) + ConfigValueMapper.GetModuleTypeLabel(this.ExpectedResult()));
		// Holds the note for the sync stage in progress so the catch blocks can say which stage
		// failed. It stays null on the copy-only paths, and there those handlers skip it.
		string text = null;
		bool flag = false;
		try
		{
			switch (this.ExpectedResult())
			{
			// RootFiles, OnlyFiles and SystemFiles make the same file-only copy call, and State
			// becomes l only after that call returns.
			case UtilityCommon.eModuleType.RootFiles:
			case UtilityCommon.eModuleType.OnlyFiles:
				DirectoryCopier.CopyFiles(this.TargetDirectory, this.ExpectedText());
				this.State = EntryStatus.l;
				break;
			case UtilityCommon.eModuleType.SystemFiles:
				DirectoryCopier.CopyFiles(this.TargetDirectory, this.ExpectedText());
				this.State = EntryStatus.l;
				break;
			case UtilityCommon.eModuleType.AllFiles:
				// Any InstallMethod other than None gets a recursive copy. With None, the two
				// syncs below run in order: the existing ExpectedText directory must be moved into
				// backupPath first, so the second sync finds that location cleared for
				// TargetDirectory.
				if (this.InstallMethod() != UtilityCommon.eMethod.None)
				{
					DirectoryCopier.CopyDirectory(this.TargetDirectory, this.ExpectedText(), ConfigNode.SecondKey);
				}
				else
				{
					text = Localizer.b("", 10);
					// Required() is passed as throwOnError. The returned OperationKind is
					// discarded, so only a thrown exception stops Node from going on to set State
					// l.
					CopyOperation.SyncDirectory(this.ExpectedText(), this.backupPath, this.DisplayName(), this.Required(), text);
					text = Localizer.b("", 10);
					CopyOperation.SyncDirectory(this.TargetDirectory, this.ExpectedText(), this.DisplayName(), this.Required(), text);
				}
				this.State = EntryStatus.l;
				break;
			}
			// Reached only when no case threw.
			flag = true;
		}
		catch (DirectoryNotFoundException ex)
		{
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + this.DisplayName());
			if (!string.IsNullOrEmpty(text))
			{
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + text);
			}
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex.Message);
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + this.ExpectedText());
			return false;
		}
		catch (FileNotFoundException ex2)
		{
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + this.DisplayName());
			if (!string.IsNullOrEmpty(text))
			{
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + text);
			}
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex2.Message);
			if (!string.IsNullOrEmpty(ex2.FileName))
			{
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex2.FileName);
			}
			return false;
		}
		catch (SecurityException ex3)
		{
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + this.DisplayName());
			if (!string.IsNullOrEmpty(text))
			{
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + text);
			}
			// Reading Demanded or FirstPermissionThatFailed can throw, for example when one is
			// null. The empty catch makes sure the exception message below is still logged.
			try
			{
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex3.Demanded.ToString());
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex3.FirstPermissionThatFailed.ToString());
			}
			catch (Exception)
			{
			}
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex3.Message);
			return false;
		}
		catch (UnauthorizedAccessException ex4)
		{
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + this.DisplayName());
			if (!string.IsNullOrEmpty(text))
			{
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + text);
			}
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex4.Message);
			return false;
		}
		catch (SuppressibleException)
		{
			// SyncDirectory throws this only after it has already logged the details, so returning
			// false here avoids logging them twice.
			return false;
		}
		catch (Exception ex5)
		{
			ConfigNode.LogAtLevelH(Localizer.b("", 10) + this.DisplayName());
			// Messages that contain this marker are logged on their own, without the stage note or
			// the prefix.
			if (!ex5.Message.Contains(Localizer.b("", 10)))
			{
				if (!string.IsNullOrEmpty(text))
				{
					ConfigNode.LogAtLevelH(Localizer.b("", 10) + text);
				}
				ConfigNode.LogAtLevelH(Localizer.b("", 10) + ex5.Message);
			}
			else
			{
				ConfigNode.LogAtLevelH(ex5.Message);
			}
			return false;
		}
		return flag;
	}

	/// <summary>
	/// Returns Unknown when sourceDir is missing, Active when the move succeeds, and Done when the
	/// fallback copy succeeds. It returns Pending when creating or copying fails and throwOnError
	/// is false. A failed delete of the source after a good copy still returns Done.
	/// </summary>
	private static OperationKind SyncDirectory(string sourceDir, string targetDir, string displayName, bool throwOnError, string note)
	{
		OperationKind result = OperationKind.Pending;
		string text = Localizer.b("", 10);
		string text2 = Localizer.b("", 10);
		// A missing source ends the stage here with no log, so a directory that was never there is
		// skipped quietly.
		if (!Directory.Exists(sourceDir))
		{
			return OperationKind.Unknown;
		}
		// A successful move returns at once, so everything after this try block runs only after a
		// failed move. Each catch adds its details to moveErrors.
		string moveErrors = "";
		try
		{
			DirectoryHelper.MoveDirectory(sourceDir, targetDir);
			return OperationKind.Active;
		}
		catch (DirectoryNotFoundException ex2)
		{
			moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex2.Message + Localizer.b("", 10);
			moveErrors = moveErrors + text2 + Localizer.b("", 10) + sourceDir + Localizer.b("", 10);
		}
		catch (FileNotFoundException ex3)
		{
			moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex3.Message + Localizer.b("", 10);
			if (!string.IsNullOrEmpty(ex3.FileName))
			{
				moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex3.FileName + Localizer.b("", 10);
			}
		}
		catch (SecurityException ex4)
		{
			try
			{
				if (ex4.Demanded != null)
				{
					moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex4.Demanded.ToString() + Localizer.b("", 10);
				}
			}
			catch (Exception)
			{
			}
			try
			{
				if (ex4.FirstPermissionThatFailed != null)
				{
					moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex4.FirstPermissionThatFailed.ToString() + Localizer.b("", 10);
				}
			}
			catch (Exception)
			{
			}
			moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex4.Message + Localizer.b("", 10);
		}
		catch (UnauthorizedAccessException ex5)
		{
			moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex5.Message + Localizer.b("", 10);
		}
		catch (IOException ex6)
		{
			moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex6.Message + Localizer.b("", 10);
			if (ex6.InnerException != null && ex6.InnerException.Message != null)
			{
				moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex6.InnerException.Message + Localizer.b("", 10);
			}
		}
		catch (Exception ex7)
		{
			moveErrors = moveErrors + text2 + Localizer.b("", 10) + ex7.Message + Localizer.b("", 10);
		}
		// A failed move is logged but never aborts the stage. The create-and-copy fallback always
		// follows it.
		ConfigNode.LogAtLevelH(text + Localizer.b("", 10) + displayName);
		ConfigNode.LogAtLevelH(text2 + Localizer.b("", 10) + note);
		ConfigNode.LogAtLevelH(moveErrors);
		ConfigNode.LogAtLevelA(text + Localizer.b("", 10));
		string createErrors = "";
		try
		{
			// Only a missing target is created. An existing one is kept, and the copy below goes
			// into it.
			if (!Directory.Exists(targetDir))
			{
				Directory.CreateDirectory(targetDir);
			}
		}
		catch (SecurityException ex8)
		{
			try
			{
				if (ex8.Demanded != null)
				{
					createErrors = createErrors + text2 + Localizer.b("", 10) + ex8.Demanded.ToString() + Localizer.b("", 10);
				}
			}
			catch (Exception)
			{
			}
			try
			{
				if (ex8.FirstPermissionThatFailed != null)
				{
					createErrors = createErrors + text2 + Localizer.b("", 10) + ex8.FirstPermissionThatFailed.ToString() + Localizer.b("", 10);
				}
			}
			catch (Exception)
			{
			}
			createErrors = createErrors + text2 + Localizer.b("", 10) + ex8.Message + Localizer.b("", 10);
		}
		catch (UnauthorizedAccessException ex9)
		{
			createErrors = createErrors + text2 + Localizer.b("", 10) + ex9.Message + Localizer.b("", 10);
		}
		catch (IOException ex10)
		{
			createErrors = createErrors + text2 + Localizer.b("", 10) + ex10.Message + Localizer.b("", 10);
		}
		catch (Exception ex11)
		{
			createErrors = createErrors + text2 + Localizer.b("", 10) + ex11.Message + Localizer.b("", 10);
		}
		// A non-empty createErrors means the target could not be prepared, so the copy is not
		// tried. Example: with throwOnError false, the stage ends with Pending.
		if (!string.IsNullOrEmpty(createErrors))
		{
			ConfigNode.LogAtLevelH(text + Localizer.b("", 10) + targetDir);
			ConfigNode.LogAtLevelH(createErrors);
			if (throwOnError)
			{
				throw new SuppressibleException();
			}
			return result;
		}
		string copyErrors = "";
		try
		{
			// result changes to Done only if this call returns normally. Any exception leaves it
			// at Pending for the return below.
			DirectoryCopier.CopyDirectoryFlat(sourceDir, targetDir, false);
			result = OperationKind.Done;
		}
		catch (SecurityException ex12)
		{
			try
			{
				if (ex12.Demanded != null)
				{
					copyErrors = copyErrors + text2 + Localizer.b("", 10) + ex12.Demanded.ToString() + Localizer.b("", 10);
				}
			}
			catch (Exception)
			{
			}
			try
			{
				if (ex12.FirstPermissionThatFailed != null)
				{
					copyErrors = copyErrors + text2 + Localizer.b("", 10) + ex12.FirstPermissionThatFailed.ToString() + Localizer.b("", 10);
				}
			}
			catch (Exception)
			{
			}
			copyErrors = copyErrors + text2 + Localizer.b("", 10) + ex12.Message + Localizer.b("", 10);
		}
		catch (UnauthorizedAccessException ex13)
		{
			copyErrors = copyErrors + text2 + Localizer.b("", 10) + ex13.Message + Localizer.b("", 10);
		}
		catch (IOException ex14)
		{
			copyErrors = copyErrors + text2 + Localizer.b("", 10) + ex14.Message + Localizer.b("", 10);
		}
		catch (Exception ex15)
		{
			copyErrors = copyErrors + text2 + Localizer.b("", 10) + ex15.Message + Localizer.b("", 10);
		}
		if (!string.IsNullOrEmpty(copyErrors))
		{
			ConfigNode.LogAtLevelH(text + Localizer.b("", 10) + targetDir);
			ConfigNode.LogAtLevelH(copyErrors);
			if (throwOnError)
			{
				throw new SuppressibleException();
			}
			return result;
		}
		ConfigNode.LogAtLevelA(text2 + Localizer.b("", 10));
		try
		{
			// The source is deleted only after the copy succeeded, so a failed copy always leaves
			// the source in place. A delete error is logged at level G and does not change the
			// Done result.
			if (Directory.Exists(sourceDir))
			{
				DirectoryHelper.DeleteDirectory(sourceDir, true);
			}
		}
		catch (Exception ex)
		{
			ConfigNode.LogAtLevelG(text + Localizer.b("", 10));
			ConfigNode.LogAtLevelG(text + Localizer.b("", 10) + sourceDir);
			ConfigNode.LogAtLevelG(text2 + Localizer.b("", 10) + ex.Message);
		}
		return result;
	}
}
