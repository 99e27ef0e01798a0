/*
 * Finds, reports on, saves and deletes key files tied to named CSP key containers in the machine
 * key store. A container name is turned into the provider's unique container name, which becomes a
 * file name under a shared folder below CommonApplicationData or a per-user folder below
 * ApplicationData that includes the current user's SID. ResolveFilePath and TryDeleteFileLogged
 * turn these lookups into prefixed status text, and FindKeyFile tries a folder through a fixed
 * chain of fallbacks. Every name and path segment comes from Logger.Decode, and the static
 * constructor sets the name fields before any member is used.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

public static class KeyStorage
{
    /// <summary>
    /// Container name that SaveKeyFile compares against to choose the default KeyFile factory, and
    /// that GetResolvedFilePath passes on.
    /// </summary>
    public static readonly string DefaultContainerName;

    public static readonly string BackupName;

    private static readonly string EncryptedElementName;

    public static readonly string BaseFileName;

    /// <summary>
    /// FindKeyFile accepts a pattern match only when its file name has exactly this length.
    /// </summary>
    private static readonly int BaseFileNameLength;

    /// <summary>
    /// Built from the first eight characters of BaseFileName plus a decoded suffix, and used only
    /// for the directory scan in FindKeyFile.
    /// </summary>
    private static readonly string KeyFileSearchPattern;

    [NonSerialized]
    internal static string CachedPath;

    /// <summary>
    /// Any lookup exception is discarded, so callers see only null on failure.
    /// </summary>
    public static string GetDefaultContainerName()
    {
        Exception ex;
        return KeyStorage.GetUniqueKeyContainerName(KeyStorage.DefaultContainerName, out ex);
    }

    public static string GetNamedKeyContainerName(string A_0)
    {
        Exception ex;
        return KeyStorage.GetUniqueKeyContainerName(A_0, out ex);
    }

    /// <summary>
    /// Returns null, with A_1 still null, for a null or empty name. The property read is the step
    /// that can raise CryptographicException. Any failure is stored in A_1 and null is returned, so
    /// this never throws.
    /// </summary>
    public static string GetUniqueKeyContainerName(string A_0, out Exception A_1)
    {
        A_1 = null;
        try
        {
            if (string.IsNullOrEmpty(A_0))
            {
                return null;
            }
            CspKeyContainerInfo cspKeyContainerInfo = new CspKeyContainerInfo(new CspParameters
            {
                KeyContainerName = A_0,
                Flags = CspProviderFlags.UseMachineKeyStore
            });
            try
            {
                return cspKeyContainerInfo.UniqueKeyContainerName;
            }
            catch (CryptographicException ex)
            {
                A_1 = ex;
                return null;
            }
        }
        catch (Exception ex2)
        {
            A_1 = ex2;
        }
        return null;
    }

    public static string GetDefaultSharedFilePath()
    {
        return KeyStorage.GetSharedFilePath(KeyStorage.GetDefaultContainerName());
    }

    /// <summary>
    /// A null or empty name gives null. Otherwise the name is the file name inside the decoded
    /// shared folder chain.
    /// </summary>
    public static string GetSharedFilePath(string A_0)
    {
        int num = 10;
        string result = null;
        if (string.IsNullOrEmpty(A_0))
        {
            return result;
        }
        result = Path.Combine(Path.Combine(new string[]
        {
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            Logger.Decode("¿¯³", num),
            Logger.Decode("¿²­¯¹¿¯²º", num),
            Logger.Decode("´·³", num),
            Logger.Decode("½¹¯¢»²¿±»½¿®¦", num)
        }), A_0);
        return result;
    }

    /// <summary>
    /// Unlike the file-path methods, this has no null branch and always builds a path.
    /// </summary>
    public static string GetSharedFolder()
    {
        int num = 6;
        return Path.Combine(new string[]
        {
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            Logger.Decode("¹³¸", num),
            Logger.Decode("¾»¯¼º", num),
            Logger.Decode("¯·¹²º", num),
            Logger.Decode("·´]", num)
        });
    }

    public static string GetDefaultUserFilePath()
    {
        return KeyStorage.GetUserFilePath(KeyStorage.GetDefaultContainerName());
    }

    /// <summary>
    /// The current user's SID is the last folder, so each Windows account gets its own path. Any
    /// failure in the lookup, such as a null User, is swallowed and null is returned.
    /// </summary>
    public static string GetUserFilePath(string A_0)
    {
        int num = 12;
        string text = null;
        string text2;
        if (!string.IsNullOrEmpty(A_0))
        {
            try
            {
                text2 = WindowsIdentity.GetCurrent().User.Value;
                text = Path.Combine(Path.Combine(new string[]
                {
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Logger.Decode("¿¯´°", num),
                    Logger.Decode("´­³¼¹®±¯", num),
                    Logger.Decode("´·³", num),
                    text2
                }), A_0);
            }
            catch
            {
            }
        }
        return text;
    }

    /// <summary>
    /// Builds the per-user folder from ApplicationData, decoded segments and the current SID, and
    /// returns null if any step throws. FindUserKeyFile searches this folder.
    /// </summary>
    public static string GetUserFolder()
    {
        int num = 16;
        string text = null;
        try
        {
            text = WindowsIdentity.GetCurrent().User.Value;
            return Path.Combine(new string[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Logger.Decode("¿¯´°", num),
                Logger.Decode("´­³¼¹®±¯", num),
                Logger.Decode("´·³", num),
                text
            });
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Passes the raw default name, and ResolveFilePath converts it to the unique container name.
    /// </summary>
    public static string GetResolvedFilePath(string A_0)
    {
        return KeyStorage.ResolveFilePath(A_0, KeyStorage.DefaultContainerName);
    }

    /// <summary>
    /// Builds a status line that starts with A_0. The checks run in order: empty container name,
    /// unresolvable unique name, no path, missing file, and then the access report for an existing
    /// file. Each failing check returns its own decoded message, and exceptions become message
    /// text, so the method returns text rather than throwing.
    /// </summary>
    public static string ResolveFilePath(string A_0, string A_1)
    {
        int num = 14;
        string text;
        if (A_0 == null)
        {
            A_0 = "";
        }
        text = A_0 + Logger.Decode("", num);
        try
        {
            if (string.IsNullOrEmpty(A_1))
            {
                text = A_0 + Logger.Decode("¼½", num);
                return text;
            }
            string containerName = KeyStorage.GetNamedKeyContainerName(A_1);
            if (string.IsNullOrEmpty(containerName))
            {
                text = A_0 + Logger.Decode("¿¯¬®¯®¯º¹³°", num);
                return text;
            }
            string path = KeyStorage.GetSharedFilePath(containerName);
            if (string.IsNullOrEmpty(path))
            {
                return text;
            }
            if (!File.Exists(path))
            {
                text = A_0 + Logger.Decode("¢", num);
                return text;
            }
            text = FileAccessTools.ReportFileAccess(A_0, path, true, true, true);
            if (!string.IsNullOrEmpty(text) && text.EndsWith(Logger.Decode("", num)))
            {
                // Drops the final two characters when the report ends with the decoded suffix.
                text = text.Remove(text.Length - 2);
            }
        }
        catch (CryptographicException ex)
        {
            // A CryptographicException whose message contains the decoded marker gets a fixed
            // message, and any other keeps its own message after the prefix.
            if (ex.Message != null && ex.Message.Contains(Logger.Decode("ÿã¢", num)))
            {
                text = A_0 + Logger.Decode("É¼", num);
            }
            else
            {
                text = A_0 + ex.Message;
            }
        }
        catch (Exception ex2)
        {
            text = A_0 + ex2.Message;
        }
        return text;
    }

    public static void SaveDefaultKeyFile()
    {
        KeyStorage.SaveKeyFile(KeyStorage.DefaultContainerName);
    }

    /// <summary>
    /// string.Compare with ignoreCase false is case-sensitive, so a name differing only in case
    /// uses ForContainer. The result is whatever the encryptor reports for the named element.
    /// </summary>
    public static bool SaveKeyFile(string A_0)
    {
        KeyFile keyFile = (string.Compare(A_0, KeyStorage.DefaultContainerName, false) == 0) ? KeyFile.ForDefaultContainer() : KeyFile.ForContainer(A_0);
        return new XmlElementEncryptor(keyFile).Encrypt(KeyStorage.EncryptedElementName);
    }

    /// <summary>
    /// Appends prefixed lines to A_2. A builder created here for a null A_2 is not visible to the
    /// caller. Returns true when the file was deleted or was already absent, and false when no path
    /// could be built or the delete threw.
    /// </summary>
    public static bool TryDeleteFileLogged(string A_0, string A_1, StringBuilder A_2)
    {
        int num = 10;
        bool result = false;
        if (A_0 == null)
        {
            A_0 = "";
        }
        if (A_2 == null)
        {
            A_2 = new StringBuilder();
        }
        A_2.AppendLine(A_0 + Logger.Decode("Â", num));
        // A_1 is a plain container name and is converted to its unique name before the path is
        // built.
        string text = KeyStorage.GetSharedFilePath(KeyStorage.GetNamedKeyContainerName(A_1));
        if (string.IsNullOrEmpty(text))
        {
            A_2.AppendLine(A_0 + Logger.Decode("", num));
            return result;
        }
        if (!File.Exists(text))
        {
            A_2.AppendLine(A_0 + Logger.Decode("Ä", num));
            result = true;
            return result;
        }
        try
        {
            File.Delete(text);
            A_2.AppendLine(A_0 + Logger.Decode("", num));
            result = true;
        }
        catch (Exception ex)
        {
            A_2.AppendLine(A_0 + Logger.Decode("Â", num) + ex.Message);
        }
        return result;
    }

    /// <summary>
    /// The actual search and both out values come from FindKeyFile.
    /// </summary>
    public static string FindSharedKeyFile(out int A_0, out Direction A_1)
    {
        A_0 = 0;
        A_1 = Direction.First;
        return KeyStorage.FindKeyFile(KeyStorage.GetSharedFolder(), out A_0, out A_1);
    }

    public static string FindUserKeyFile(out int A_0, out Direction A_1)
    {
        A_0 = 0;
        A_1 = Direction.First;
        return KeyStorage.FindKeyFile(KeyStorage.GetUserFolder(), out A_0, out A_1);
    }

    /// <summary>
    /// Tries three steps in order, and an exception in any step only moves on to the next. First it
    /// looks for the default unique-container file (count 1, Second), then BaseFileName (count 1,
    /// Third), then a pattern scan. A null folder makes each step throw, so the result is null.
    /// </summary>
    private static string FindKeyFile(string A_0, out int A_1, out Direction A_2)
    {
        A_1 = 0;
        A_2 = Direction.First;
        try
        {
            string containerName = KeyStorage.GetDefaultContainerName();
            if (!string.IsNullOrEmpty(containerName))
            {
                string path = Path.Combine(A_0, containerName);
                if (File.Exists(path))
                {
                    A_1 = 1;
                    A_2 = Direction.Second;
                    return path;
                }
            }
        }
        catch
        {
        }
        try
        {
            string path2 = Path.Combine(A_0, KeyStorage.BaseFileName);
            if (File.Exists(path2))
            {
                A_1 = 1;
                A_2 = Direction.Third;
                return path2;
            }
        }
        catch
        {
        }
        try
        {
            string[] array = Directory.GetFiles(A_0, KeyStorage.KeyFileSearchPattern, SearchOption.TopDirectoryOnly);
            if (!StringArrays.IsEmpty(array))
            {
                // A_1 keeps the match count even if no file qualifies. For example, three pattern
                // matches with none of the right length return null with A_1 = 3 and A_2 = First.
                A_1 = array.Length;
                for (int num = 0; num < array.Length; num++)
                {
                    string text = array[num];
                    if (!string.IsNullOrEmpty(text) && Path.GetFileName(text).Length == KeyStorage.BaseFileNameLength)
                    {
                        A_2 = Direction.Fourth;
                        return text;
                    }
                }
            }
        }
        catch
        {
        }
        A_2 = Direction.First;
        return null;
    }

    /// <summary>
    /// BaseFileName must be at least eight characters, or the Substring call throws and the type
    /// fails to initialize.
    /// </summary>
    static KeyStorage()
    {
        int num = 1;
        DefaultContainerName = Logger.Decode("¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶", num);
        KeyStorage.BackupName = Logger.Decode("¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶", num);
        KeyStorage.EncryptedElementName = Logger.Decode("º¿·«¯°¿¯´°", num);
        KeyStorage.BaseFileName = Logger.Decode("¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶", num);
        // Stored once so the scan loop compares lengths without recomputing.
        KeyStorage.BaseFileNameLength = KeyStorage.BaseFileName.Length;
        KeyStorage.KeyFileSearchPattern = KeyStorage.BaseFileName.Substring(0, 8) + Logger.Decode("¶¹´±¯¿±®­ºµ", num);
    }
}
