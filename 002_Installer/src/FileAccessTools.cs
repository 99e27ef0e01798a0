using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

// The access rules of a file (the file counterpart of DirectoryAccessHelper).
public static class FileAccessTools
{
	/// <returns><c>null</c> if the file is missing or no allow rule of the current user exists;
	/// true if one grants full control, false if only other allow rules exist.</returns>
	public static bool? HasFullControl(string path)
	{
		bool? result = null;
		try
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				return result;
			}
			string user = WindowsIdentity.GetCurrent().Name;
			foreach (AuthorizationRule item in File.GetAccessControl(path, AccessControlSections.Access).GetAccessRules(true, true, typeof(NTAccount)))
			{
				FileSystemAccessRule rule = item as FileSystemAccessRule;
				if (rule == null || rule.AccessControlType != AccessControlType.Allow || string.Compare(rule.IdentityReference.Value, user, true) != 0)
				{
					continue;
				}
				if (rule.FileSystemRights == FileSystemRights.FullControl)
				{
					return true;
				}
				result = false;
			}
		}
		catch
		{
		}
		return result;
	}

	// One line per item, each starting with the prefix: the owner, the explicit rules and the inherited rules.
	public static string ReportFileAccess(string prefix, string path, bool owner, bool explicitRules, bool inheritedRules)
	{
		StringBuilder text = new StringBuilder();
		try
		{
			FileSecurity security = File.GetAccessControl(path);
			if (owner)
			{
				text.AppendLine(prefix + "Owner: " + security.GetOwner(typeof(NTAccount)).Value);
			}
			foreach (FileSystemAccessRule rule in security.GetAccessRules(explicitRules, inheritedRules, typeof(NTAccount)))
			{
				text.AppendLine(prefix + rule.IdentityReference.Value + ": " + rule.AccessControlType + " " + rule.FileSystemRights);
			}
		}
		catch (Exception ex)
		{
			text.AppendLine(prefix + ex.Message);
		}
		return text.ToString();
	}

	// Compares the file versions of two files (a missing version counts as 0.0.0.0).
	public static int CompareFileVersions(string first, string second)
	{
		return FileVersionOf(first).CompareTo(FileVersionOf(second));
	}

	private static Version FileVersionOf(string path)
	{
		FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
		return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
	}
}
