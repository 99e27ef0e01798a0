/*
 * Grants and checks Windows directory permissions, and classifies a path. The static Grant methods
 * create the folder when it is missing, add an allow rule for the Everyone SID or the current
 * user, and write the ACL back. They report success as a bool and swallow errors unless
 * throwIfException is set. The Has and Check methods only read the ACL; HasAccess adds a probe
 * rule to an unsaved in-memory copy to see whether it would change anything, and returns null when
 * it cannot tell. An instance holds one path from its constructor for the local-host,
 * network-drive and system-directory checks, and these return false on any error.
 */
using System;
using System.Collections;
using System.IO;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;

/// <summary>
/// Class to test and alter permission on folders.
/// </summary>
public class DirectoryAccessHelper
{
    /// <summary>
    /// Read-write set: read, write and append data, read and write attributes and extended
    /// attributes, and read permissions, with no delete, execute or change-permission rights.
    /// HasAccess and Checker compare rule rights to this whole set by exact equality.
    /// </summary>
    private static readonly FileSystemRights ReadWrite =
        FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData |
        FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes |
        FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions;

    private static readonly FileSystemRights FullControl = FileSystemRights.FullControl;

    /// <summary>
    /// Path given to the constructor, or null when that was null or empty; a null path makes all
    /// three instance checks return false.
    /// </summary>
    private string madress;

    [NonSerialized] internal string lastValue;

    /// <summary>
    /// Grants Everyone read-write on this folder only, since GrantAccess sets no inheritance flags,
    /// and returns false instead of throwing on failure.
    /// </summary>
    public static bool GrantReadWrite(string path)
    {
        return GrantReadWriteAccess(path, false);
    }

    public static bool GrantReadWriteAccess(string path, bool throwIfException)
    {
        return GrantAccess(path, ReadWrite, throwIfException);
    }

    public static bool GrantFullControl(string path)
    {
        return GrantFullControlAccess(path, false);
    }

    public static bool GrantFullControlAccess(string path, bool throwIfException)
    {
        return GrantAccess(path, FullControl, throwIfException);
    }

    /// <summary>
    /// Unlike GrantFullControl, the rule added here is inherited by subfolders and files.
    /// </summary>
    public static bool GrantInheritedFullControl(string path)
    {
        return GrantInheritedFullControlAccess(path, false);
    }

    public static bool GrantInheritedFullControlAccess(string path, bool throwIfException)
    {
        return GrantInheritedAccess(path, FullControl, throwIfException);
    }

    /// <summary>
    /// Grants the given rights on the specified folder to everyone, creating the folder if needed.
    /// </summary>
    /// <param name="path">The folder</param>
    /// <param name="accessRights">Access rights.</param>
    /// <param name="throwIfException">True to throw up exceptions.</param>
    /// <returns>if successfully done.</returns>
    public static bool GrantAccess(string path, FileSystemRights accessRights, bool throwIfException)
    {
        bool result = false;
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Uses the Everyone well-known SID directly, so no account name lookup is needed. The
            // default inheritance flags are none, so the rule covers this folder itself only.
            FileSystemAccessRule rule =
                new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), accessRights,
                    AccessControlType.Allow);
            AccessControlSections sections = AccessControlSections.Access;
            DirectorySecurity security = Directory.GetAccessControl(path, sections);
            // The count is discarded; the call only enumerates the rules with identities as
            // account names, and any exception it raises goes to the catch blocks like any other
            // failure.
            _ = security.GetAccessRules(true, true, typeof(NTAccount)).Count;
            // AddAccessRule merges into an existing allow rule for the same SID and flags rather
            // than adding a duplicate, and only this in-memory object changes until
            // SetAccessControl writes it back.
            security.AddAccessRule(rule);
            Directory.SetAccessControl(path, security);
            // Re-reads the saved ACL. If this read fails, the rule is already saved but the method
            // still returns false, because result is set only after it.
            security = Directory.GetAccessControl(path, sections);
            _ = security.GetAccessRules(true, true, typeof(NTAccount)).Count;

            result = true;
        }
        catch (IdentityNotMappedException)
        {
            // Both catch blocks act the same: they rethrow when throwIfException is true, and
            // otherwise fall through so the method returns false.
            if (throwIfException)
            {
                throw;
            }
        }
        catch (Exception)
        {
            if (throwIfException)
            {
                throw;
            }
        }

        return result;
    }

    /// <summary>
    /// Grants the given rights on the specified folder to everyone, inherited by subfolders and files.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="accessRights">Access rights.</param>
    /// <param name="throwIfException">True to throw up exceptions.</param>
    /// <returns>if the job that has finished successfully.</returns>
    public static bool GrantInheritedAccess(string path, FileSystemRights accessRights, bool throwIfException)
    {
        bool result = false;
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            // ContainerInherit with ObjectInherit and PropagationFlags.None makes the rule apply
            // to this folder and to all subfolders and files below it.
            InheritanceFlags inheritance = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            FileSystemAccessRule rule = new FileSystemAccessRule(everyone, accessRights, inheritance, PropagationFlags.None,
                AccessControlType.Allow);
            AccessControlSections sections = AccessControlSections.Access;
            DirectorySecurity security = Directory.GetAccessControl(path, sections);
            _ = security.GetAccessRules(true, true, typeof(NTAccount)).Count;
            security.AddAccessRule(rule);
            Directory.SetAccessControl(path, security);
            security = Directory.GetAccessControl(path, sections);
            _ = security.GetAccessRules(true, true, typeof(NTAccount)).Count;

            result = true;
        }
        catch (IdentityNotMappedException)
        {
            if (throwIfException)
            {
                throw;
            }
        }
        catch (Exception)
        {
            if (throwIfException)
            {
                throw;
            }
        }

        return result;
    }

    /// <summary>
    /// 是否可以写入到目录.
    /// </summary>
    /// <returns><c>null</c>, 如果目录找不到; otherwise a value indicating if everyone already has read-write permission.</returns>
    public static bool? HasReadWriteAccess(string path)
    {
        return HasAccess(path, ReadWrite);
    }

    /// <summary>
    /// Whether everyone already has full control of the directory.
    /// </summary>
    /// <returns><c>null</c>, if the directory is missing or the permission could not be determined.</returns>
    public static bool? HasFullControlAccess(string path)
    {
        return HasAccess(path, FullControl);
    }

    /// <summary>
    /// Checks whether an allow rule for everyone with the given rights is already in effect on the directory.
    /// </summary>
    /// <returns><c>null</c>, if could not determine permission, true if the rule is already present, false otherwise.</returns>
    private static bool? HasAccess(string path, FileSystemRights accessRights)
    {
        // Stays null for an empty path, a missing directory, any exception, or a rule count that
        // drops after the probe.
        bool? result = null;
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return result;
            }

            if (!Directory.Exists(path))
            {
                return result;
            }

            AccessControlSections includeExplicit = AccessControlSections.Access;
            DirectorySecurity dSecurity = Directory.GetAccessControl(path, includeExplicit);
            AuthorizationRuleCollection accessRules =
                dSecurity.GetAccessRules(true, true, typeof(NTAccount));
            int count = accessRules.Count;
            FileSystemAccessRule addingAccessRule =
                new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), accessRights,
                    AccessControlType.Allow);
            // The probe rule is added only to dSecurity in memory and never passed to
            // SetAccessControl, so the directory itself is not changed.
            dSecurity.AddAccessRule(addingAccessRule);
            AuthorizationRuleCollection accessRules2 =
                dSecurity.GetAccessRules(true, true, typeof(NTAccount));
            int count2 = accessRules2.Count;
            // A higher count means the probe could not merge into an existing explicit Everyone
            // allow rule with matching flags, so the answer is false.
            if (count2 > count)
            {
                result = false;
            }
            else if (count2 == count)
            {
                // Equal counts mean the probe merged. If the number of allow rules whose rights
                // equal accessRights exactly is unchanged, the merge added nothing. Example:
                // Everyone has an explicit ReadWrite allow, merging ReadWrite changes nothing, and
                // the result is true. If Everyone had only ReadData, the merge widens that rule to
                // ReadWrite, the after-count rises by one, and the result is false.
                int valueRules = Checker(accessRules, accessRights);
                int valueRules1 = Checker(accessRules2, accessRights);
                result = valueRules1 == valueRules;
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// 确保当前用户对目录具有完全控制权限，必要时创建目录并添加权限.
    /// </summary>
    /// <returns>true if the current user has or was given full control.</returns>
    public static bool EnsureCurrentUserAccess(string path, bool throwIfException)
    {
        bool result = false;
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            AccessControlSections includeExplicit = AccessControlSections.Access;
            DirectorySecurity dSecurity = Directory.GetAccessControl(path, includeExplicit);
            AuthorizationRuleCollection accessRules =
                dSecurity.GetAccessRules(true, true, typeof(NTAccount));
            // The current account name is compared case-insensitively with each rule's account
            // name, which is why the rules were read as NTAccount rather than as SIDs.
            WindowsIdentity user = WindowsIdentity.GetCurrent();
            FileSystemAccessRule addingAccessRule =
                new FileSystemAccessRule(user.Name, FullControl, AccessControlType.Allow);
            foreach (AuthorizationRule item in accessRules)
            {
                if (!(item is FileSystemAccessRule fileSystemAccessRule) ||
                    string.Compare(fileSystemAccessRule.IdentityReference.Value, user.Name, true) != 0)
                {
                    continue;
                }

                // Deny rules for the user are skipped and do not stop the method from adding its
                // allow rule.
                if (fileSystemAccessRule.AccessControlType != AccessControlType.Allow)
                {
                    continue;
                }

                // Only an allow rule whose rights are exactly FullControl counts. On a match the
                // method returns true at once and writes nothing.
                if (fileSystemAccessRule.FileSystemRights == FullControl)
                {
                    return true;
                }
            }

            // Otherwise adds a full-control allow rule for the user by name, for this folder only,
            // and saves it. A failure in the re-read after the save still makes the method return
            // false.
            dSecurity.AddAccessRule(addingAccessRule);
            Directory.SetAccessControl(path, dSecurity);
            dSecurity = Directory.GetAccessControl(path, includeExplicit);
            dSecurity.GetAccessRules(true, true, typeof(NTAccount));
            result = true;
        }
        catch (IdentityNotMappedException)
        {
            if (throwIfException)
            {
                throw;
            }
        }
        catch (Exception)
        {
            if (throwIfException)
            {
                throw;
            }
        }

        return result;
    }

    /// <summary>
    /// 判断当前用户是否对目录具有完全控制权限。
    /// </summary>
    /// <returns>
    /// <c>null</c> if the directory is missing or no full control rule for the user exists;
    /// true if an allow rule grants full control, false if only other allow rules exist.
    /// </returns>
    public static bool? CheckCurrentUserFullControl(string path)
    {
        bool? result = null;
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return result;
            }

            if (!Directory.Exists(path))
            {
                return result;
            }

            AuthorizationRuleCollection accessRules = Directory.GetAccessControl(path, AccessControlSections.Access)
                .GetAccessRules(true, true, typeof(NTAccount));
            WindowsIdentity user = WindowsIdentity.GetCurrent();
            // Rules of other users, deny rules and rules that are not file system rules are
            // skipped.
            foreach (AuthorizationRule item in accessRules)
            {
                if (!(item is FileSystemAccessRule fileSystemAccessRule) ||
                    fileSystemAccessRule.AccessControlType != AccessControlType.Allow ||
                    string.Compare(fileSystemAccessRule.IdentityReference.Value, user.Name, true) != 0)
                {
                    continue;
                }

                if (fileSystemAccessRule.FileSystemRights == FullControl)
                {
                    result = true;
                    break;
                }

                // A matching allow rule without exact full control turns null into false, but a
                // later full-control rule still sets true and ends the loop. Example: user rules
                // Modify then FullControl give false, then true.
                if (!result.HasValue)
                {
                    result = false;
                }
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Counts allow rules of any identity whose rights equal accessRights exactly, so a rule
    /// holding a superset is not counted. Returns 0 for a null collection, and the count reached so
    /// far if enumeration throws.
    /// </summary>
    private static int Checker(AuthorizationRuleCollection coll, FileSystemRights accessRights)
    {
        int result = 0;
        if (coll != null)
        {
            try
            {
                foreach (AuthorizationRule item in coll)
                {
                    if (item is FileSystemAccessRule fileSystemAccessRule)
                    {
                        if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
                        {
                            if (fileSystemAccessRule.FileSystemRights == accessRights)
                            {
                                result++;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        return result;
    }

    /// <summary>
    /// An empty string is stored as null so that every instance check sees a single "no path"
    /// value.
    /// </summary>
    public DirectoryAccessHelper(string path)
    {
        madress = path;
        if (string.IsNullOrEmpty(path))
        {
            madress = null;
        }
    }

    /// <summary>
    /// Whether the path names a host other than this machine.
    /// </summary>
    /// <value><c>true</c> if the host is set and differs from the machine name; otherwise, <c>false</c>.</value>
    public bool IsLocalHost()
    {
        // Returns true only when the path parses as a non-loopback URI whose host is non-empty and
        // differs case-insensitively from Environment.MachineName. Example: a UNC path \\srv\share
        // on a machine not named srv gives true.
        bool result = false;
        try
        {
            if (Uri.TryCreate(madress, UriKind.RelativeOrAbsolute, out Uri uri))
            {
                if (uri != null)
                {
                    // For a relative path, IsLoopback throws, and the catch turns that into false.
                    if (!uri.IsLoopback)
                    {
                        string machineName = Environment.MachineName;
                        string host = uri.Host;
                        if (!string.IsNullOrEmpty(host))
                        {
                            if (string.Compare(machineName, host, true) != 0)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Get the IsNetworkPath param.
    /// </summary>
    /// <value><c>true</c> if the path is on a network drive; otherwise, <c>false</c>.</value>
    public bool IsNetworkPath()
    {
        bool result = false;
        try
        {
            if (Uri.TryCreate(madress, UriKind.RelativeOrAbsolute, out Uri uri))
            {
                if (uri != null)
                {
                    // Only paths that the URI reports as loopback reach the drive check; other
                    // paths return false.
                    if (uri.IsLoopback)
                    {
                        string text = Path.GetPathRoot(madress);
                        if (!string.IsNullOrEmpty(text))
                        {
                            // For a path such as Z:\docs the root is Z:\, and the result is true
                            // only when DriveInfo reports that drive as a network drive. A root
                            // that DriveInfo rejects throws, which yields false.
                            DriveInfo driveInfo = new DriveInfo(text);
                            if (driveInfo != null)
                            {
                                if (driveInfo.DriveType == DriveType.Network)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Gets a value indicating whether this path is one of the known paths.
    /// </summary>
    /// <value><c>true</c> if this path is known the specified folder; otherwise, <c>false</c>.</value>
    public bool IsSharedPath()
    {
        bool result = false;
        try
        {
            ArrayList knownPaths = GetSharePaths();
            if (knownPaths != null && !string.IsNullOrEmpty(madress))
            {
                // The match is exact after lowering case, so C:\Windows\System32 matches a system
                // directory of c:\windows\system32. A trailing separator or another spelling of
                // the same folder does not match.
                if (knownPaths.Contains(madress.ToLower()))
                {
                    result = true;
                }
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Gets the known system paths reported by the management service.
    /// </summary>
    /// <returns>An array of paths.</returns>
    public ArrayList GetSharePaths()
    {
        // Returns an empty list, never null, when the WMI query fails. Each Win32_OperatingSystem
        // object adds its SystemDirectory in lower case, and a failure reading one object skips
        // only that object.
        ArrayList paths = new ArrayList();
        try
        {
            foreach (ManagementObject item in
                     new ManagementObjectSearcher("SELECT * From Win32_OperatingSystem").Get())
            {
                try
                {
                    if (item["SystemDirectory"] != null)
                    {
                        string text = item["SystemDirectory"].ToString();
                        if (!string.IsNullOrEmpty(text))
                        {
                            paths.Add(text.ToLower());
                        }
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }

        return paths;
    }
}
