using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security;
using System.Threading;
using System.Windows.Forms;

public class DirectoryAccessHelper
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	private class MyUNC
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string UniversalName;

		[MarshalAs(UnmanagedType.LPStr)]
		public string ConnectionName;

		[MarshalAs(UnmanagedType.LPStr)]
		public string RemainingPath;
	}

	public delegate void ChangeHandler();

	private static readonly FileSystemRights readWriteRights = FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions;

	private static readonly FileSystemRights fullControlRights = FileSystemRights.FullControl;

	private string targetPath;

	private static ChangeHandler changedHandler;

	public static bool GrantReadWriteAccessSilently(string path)
	{
		return GrantReadWriteAccess(path, false);
	}

	public static bool GrantReadWriteAccess(string path, bool throwOnError)
	{
		return GrantDirectoryRights(path, readWriteRights, throwOnError);
	}

	public static bool GrantFullControlSilently(string path)
	{
		return GrantFullControlAccess(path, false);
	}

	public static bool GrantFullControlAccess(string path, bool throwOnError)
	{
		return GrantDirectoryRights(path, fullControlRights, throwOnError);
	}

	public static bool GrantFullControlAccessSilently(string path)
	{
		return GrantFullControlDirectory(path, false);
	}

	public static bool GrantFullControlDirectory(string path, bool throwOnError)
	{
		return GrantInheritableDirectoryRights(path, fullControlRights, throwOnError);
	}

	public static bool GrantDirectoryRights(string path, FileSystemRights rights, bool throwOnError)
	{
		bool granted = false;
		try
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), rights, AccessControlType.Allow);
			AccessControlSections includeSections = AccessControlSections.Access;
			DirectorySecurity accessControl = Directory.GetAccessControl(path, includeSections);
			_ = accessControl.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount)).Count;
			accessControl.AddAccessRule(fileSystemAccessRule);
			Directory.SetAccessControl(path, accessControl);
			accessControl = null;
			accessControl = Directory.GetAccessControl(path, includeSections);
			_ = accessControl.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount)).Count;
			granted = true;
		}
		catch (IdentityNotMappedException)
		{
			if (throwOnError)
			{
				throw;
			}
		}
		catch (Exception)
		{
			if (throwOnError)
			{
				throw;
			}
		}
		return granted;
	}

	public static bool GrantInheritableDirectoryRights(string path, FileSystemRights rights, bool throwOnError)
	{
		bool granted = false;
		try
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			SecurityIdentifier identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
			FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(identity, rights, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
			AccessControlSections includeSections = AccessControlSections.Access;
			DirectorySecurity accessControl = Directory.GetAccessControl(path, includeSections);
			_ = accessControl.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount)).Count;
			accessControl.AddAccessRule(fileSystemAccessRule);
			Directory.SetAccessControl(path, accessControl);
			accessControl = null;
			accessControl = Directory.GetAccessControl(path, includeSections);
			_ = accessControl.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount)).Count;
			granted = true;
		}
		catch (IdentityNotMappedException)
		{
			if (throwOnError)
			{
				throw;
			}
		}
		catch (Exception)
		{
			if (throwOnError)
			{
				throw;
			}
		}
		return granted;
	}

	public static bool? HasReadWriteAccess(string path)
	{
		return ProbeDirectoryRights(path, readWriteRights);
	}

	public static bool? HasFullControl(string path)
	{
		return ProbeDirectoryRights(path, fullControlRights);
	}

	private static bool? ProbeDirectoryRights(string path, FileSystemRights rights)
	{
		bool? result = null;
		try
		{
			if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
			{
				return result;
			}
			DirectorySecurity directorySecurity = Directory.GetAccessControl(path, AccessControlSections.Access);
			AuthorizationRuleCollection rulesBefore = directorySecurity.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount));
			int countBefore = rulesBefore.Count;
			FileSystemAccessRule fileSystemAccessRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), rights, AccessControlType.Allow);
			directorySecurity.AddAccessRule(fileSystemAccessRule);
			AuthorizationRuleCollection rulesAfter = directorySecurity.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount));
			int countAfter = rulesAfter.Count;
			if (countAfter > countBefore)
			{
				result = false;
			}
			else if (countAfter == countBefore)
			{
				int matchingBefore = CountMatchingAllowRules(rulesBefore, rights);
				int matchingAfter = CountMatchingAllowRules(rulesAfter, rights);
				result = matchingBefore == matchingAfter;
			}
		}
		catch
		{
		}
		return result;
	}

	public static bool EnsureCurrentUserAccess(string path, bool throwOnError)
	{
		bool granted = false;
		try
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			AccessControlSections accessControlSections = AccessControlSections.Access;
			DirectorySecurity directorySecurity = Directory.GetAccessControl(path, accessControlSections);
			AuthorizationRuleCollection accessRules = directorySecurity.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount));
			WindowsIdentity currentUserIdentity = WindowsIdentity.GetCurrent();
			FileSystemAccessRule rule = new FileSystemAccessRule(currentUserIdentity.Name, fullControlRights, AccessControlType.Allow);
			IEnumerator enumerator = accessRules.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					FileSystemAccessRule existingRule = (FileSystemAccessRule)enumerator.Current;
					if (string.Compare(existingRule.IdentityReference.Value, currentUserIdentity.Name, ignoreCase: true) == 0 && existingRule.AccessControlType == AccessControlType.Allow && existingRule.FileSystemRights == fullControlRights)
					{
						return true;
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			directorySecurity.AddAccessRule(rule);
			Directory.SetAccessControl(path, directorySecurity);
			directorySecurity = null;
			directorySecurity = Directory.GetAccessControl(path, accessControlSections);
			directorySecurity.GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount));
			granted = true;
		}
		catch (IdentityNotMappedException)
		{
			if (throwOnError)
			{
				throw;
			}
		}
		catch (Exception)
		{
			if (throwOnError)
			{
				throw;
			}
		}
		return granted;
	}

	public static bool? ProbeCurrentUserAccess(string path)
	{
		bool? result = null;
		try
		{
			if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
			{
				return result;
			}
			AuthorizationRuleCollection accessRules = Directory.GetAccessControl(path, AccessControlSections.Access).GetAccessRules(includeExplicit: true, includeInherited: true, typeof(NTAccount));
			WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
			IEnumerator enumerator = accessRules.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					FileSystemAccessRule accessRule = (FileSystemAccessRule)enumerator.Current;
					if (accessRule.AccessControlType != AccessControlType.Allow || string.Compare(accessRule.IdentityReference.Value, windowsIdentity.Name, ignoreCase: true) != 0)
					{
						continue;
					}
					if (accessRule.FileSystemRights == fullControlRights)
					{
						result = true;
						break;
					}
					if (!result.HasValue)
					{
						result = false;
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		catch
		{
		}
		return result;
	}

	private static int CountMatchingAllowRules(AuthorizationRuleCollection rules, FileSystemRights rights)
	{
		int count = 0;
		try
		{
			if (rules == null)
			{
				return count;
			}
			IEnumerator enumerator = rules.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (!(((AuthorizationRule)enumerator.Current) is FileSystemAccessRule fileSystemAccessRule))
					{
						continue;
					}
					if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow && fileSystemAccessRule.FileSystemRights == rights)
					{
						count++;
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		catch
		{
		}
		return count;
	}

	public bool IsLocalPath()
	{
		try
		{
			if (Uri.TryCreate(targetPath, UriKind.RelativeOrAbsolute, out Uri result) && result != null && !result.IsLoopback)
			{
				string machineName = Environment.MachineName;
				string host = result.Host;
				if (!string.IsNullOrEmpty(host) && string.Compare(machineName, host, ignoreCase: true) != 0)
				{
					return true;
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public bool IsNetworkPath()
	{
		try
		{
			if (Uri.TryCreate(targetPath, UriKind.RelativeOrAbsolute, out Uri uriResult) && uriResult != null && uriResult.IsLoopback)
			{
				string pathRoot = Path.GetPathRoot(targetPath);
				if (!string.IsNullOrEmpty(pathRoot))
				{
					DriveInfo driveInfo = new DriveInfo(pathRoot);
					if (driveInfo != null && driveInfo.DriveType == DriveType.Network)
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public bool IsInDriveList()
	{
		try
		{
			ArrayList arrayList = this.GetMappedDrives();
			if (arrayList != null && !string.IsNullOrEmpty(targetPath))
			{
				if (arrayList.Contains(targetPath.ToLower()))
				{
					return true;
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public DirectoryAccessHelper(string path)
	{
		targetPath = path;
		if (string.IsNullOrEmpty(path))
		{
			targetPath = null;
		}
	}

	public ArrayList GetMappedDrives()
	{
		int num = 15;
		ArrayList arrayList = new ArrayList();
		try
		{
			ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(Localizer.b("", num));
			using (ManagementObjectCollection.ManagementObjectEnumerator managementObjectEnumerator = managementObjectSearcher.Get().GetEnumerator())
			{
				while (managementObjectEnumerator.MoveNext())
				{
					ManagementObject managementObject = (ManagementObject)managementObjectEnumerator.Current;
					try
					{
						if (managementObject[Localizer.b("", num)].ToString() != Localizer.b("", num))
						{
							continue;
						}
						string text = managementObject[Localizer.b("", num)].ToString();
						if (!string.IsNullOrEmpty(text))
						{
							arrayList.Add(text.ToLower());
						}
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
		return arrayList;
	}

	[SpecialName]
	public static void AddChangedHandler(ChangeHandler handler)
	{
		ChangeHandler current = changedHandler;
		ChangeHandler previous;
		do
		{
			previous = current;
			ChangeHandler combined = (ChangeHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref changedHandler, combined, previous);
		}
		while ((object)current != previous);
	}

	[SpecialName]
	public static void RemoveChangedHandler(ChangeHandler handler)
	{
		ChangeHandler current = changedHandler;
		ChangeHandler previous;
		do
		{
			previous = current;
			ChangeHandler remaining = (ChangeHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref changedHandler, remaining, previous);
		}
		while ((object)current != previous);
	}
}
