/*
 * Expands placeholder tokens in path strings into real locations: a root supplied by the caller,
 * special system folders, the application's startup folder, a path from PathResolver.EnvPath, the
 * current date and time, the user and machine names, and a shared base path. ExpandTokens handles
 * the root token and then passes the string to ExpandPlaceholders, which does the rest in a fixed
 * order. NeedsExpansion and ContainsTokens let callers test a string before expanding it. The
 * token strings are static and are filled once by the static constructor, while BasePath is
 * process-wide state that any caller can change between expansions.
 */
using System;
using System.IO;
using System.Windows.Forms;

public static class PathTokens
{
    /// <summary>
    /// Shared base directory that replaces basePathToken. It starts with the value set in the
    /// static constructor and afterwards changes only through the BasePath setter.
    /// </summary>
    private static string basePath;
    /// <summary>
    /// These token strings are readonly, so the static constructor is the only place they get
    /// values, and they never change after it runs.
    /// </summary>
    private static readonly string baseToken;
    private static readonly string startupToken;
    private static readonly string dateToken1;
    private static readonly string dateToken2;
    private static readonly string dateToken3;
    private static readonly string dateToken4;
    private static readonly string dateToken5;
    private static readonly string dateToken6;
    private static readonly string dateToken7;
    private static readonly string dateToken8;
    private static readonly string dateToken9;
    private static readonly string dateToken10;
    private static readonly string dateToken11;
    private static readonly string dateToken12;
    private static readonly string userNameToken;
    private static readonly string machineNameToken;
    private static readonly string basePathToken;
    private static readonly string envPathToken;

    public static string BasePath
    {
        get
        {
            return basePath;
        }
        // Null or empty assignments are ignored, so once a base path is set it can only be
        // replaced by another non-empty value, never cleared.
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                basePath = value;
            }
        }
    }

    /// <summary>
    /// Replaces every occurrence of the root token with root, then runs the remaining placeholder
    /// expansion on the result. Null or empty text is returned unchanged without looking at root.
    /// </summary>
    public static string ExpandTokens(string text, string root)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        if (text.Contains(baseToken))
        {
            // A missing root is an error only when the text actually uses the root token, so
            // callers may pass null for strings that don't need it. The exception message includes
            // the offending text.
            if (string.IsNullOrEmpty(root))
            {
                throw new Exception(Logger.Decode("", 5) + text + Logger.Decode("", 5));
            }

            // For example, with root "C:\Apps" each root token in the text becomes "C:\Apps"
            // before any other token is looked at.
            text = text.Replace(baseToken, root);
        }

        return ExpandPlaceholders(text);
    }

    /// <summary>
    /// Expands the non-root tokens in stages: one special-folder token, then one startup-folder
    /// token, the environment path, one date token, and finally the user name, machine name and
    /// base path. Within each else-if chain only the first token found is replaced. A string
    /// holding two different folder tokens therefore keeps the second one unexpanded after a single
    /// call.
    /// </summary>
    public static string ExpandPlaceholders(string text)
    {
        string result = text;
        if (string.IsNullOrEmpty(text))
        {
            return result;
        }

        // The folder chain tests the original text and builds result from it. Several pairs of
        // branches map to the same special folder, so two spellings expand to the same path.
        if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            // The common documents folder comes from PathResolver rather than Environment. A
            // non-zero LastError after the lookup aborts with an exception that carries the error
            // code, and an empty path also aborts, so a failed lookup never reaches the result.
            string documentsFolder = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
            if (PathResolver.LastError() != 0)
            {
                string message = Logger.Decode("", 10);
                int error = PathResolver.LastError();
                throw new Exception(message + error.ToString() + Logger.Decode("", 10));
            }

            if (string.IsNullOrEmpty(documentsFolder))
            {
                throw new Exception(Logger.Decode("", 10));
            }

            result = text.Replace(Logger.Decode("", 10), documentsFolder);
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            string sharedDocumentsFolder = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
            if (PathResolver.LastError() != 0)
            {
                string message = Logger.Decode("", 10);
                int error = PathResolver.LastError();
                throw new Exception(message + error.ToString() + Logger.Decode("", 10));
            }

            if (string.IsNullOrEmpty(sharedDocumentsFolder))
            {
                throw new Exception(Logger.Decode("", 10));
            }

            result = text.Replace(Logger.Decode("", 10), sharedDocumentsFolder);
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            // The fonts folder is inserted exactly as PathResolver returns it, without the
            // LastError and empty checks used by the documents branches.
            result = text.Replace(Logger.Decode("", 10), PathResolver.GetFolderByKind(PathResolver.FolderKind.Fonts2));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            // The Windows folder is taken as the parent of the system directory, so
            // "C:\Windows\System32" gives "C:\Windows".
            string windowsFolder = Path.GetDirectoryName(Environment.SystemDirectory);
            result = text.Replace(Logger.Decode("", 10), windowsFolder);
        }
        else if (text.Contains(Logger.Decode("", 10)))
        {
            result = text.Replace(Logger.Decode("", 10), Environment.SystemDirectory);
        }

        // From this point the checks run on result, after the folder step. Only one of the two
        // startup-token spellings is replaced per call, and both expand to the folder of the
        // running executable.
        if (result.Contains(startupToken))
        {
            string startupPath = Application.StartupPath;
            result = result.Replace(startupToken, startupPath);
        }
        else if (result.Contains(Logger.Decode("", 10)))
        {
            string startupPath = Application.StartupPath;
            result = result.Replace(Logger.Decode("", 10), startupPath);
        }

        if (result.Contains(envPathToken))
        {
            // The token is replaced with whatever PathResolver.EnvPath returns at the moment of
            // expansion.
            string envPath = PathResolver.EnvPath();
            result = result.Replace(envPathToken, envPath);
        }

        // Each date token is replaced by DateTime.Now in its own format string, read at expansion
        // time, so two calls a second apart can produce different paths. Only the first matching
        // token in the chain is replaced.
        if (result.Contains(dateToken1))
        {
            result = result.Replace(dateToken1, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (result.Contains(dateToken2))
        {
            result = result.Replace(dateToken2, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (result.Contains(dateToken3))
        {
            result = result.Replace(dateToken3, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (result.Contains(dateToken4))
        {
            result = result.Replace(dateToken4, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (result.Contains(dateToken5))
        {
            result = result.Replace(dateToken5, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (result.Contains(dateToken6))
        {
            result = result.Replace(dateToken6, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (text.Contains(dateToken7))
        {
            result = result.Replace(dateToken7, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (text.Contains(dateToken8))
        {
            result = result.Replace(dateToken8, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (text.Contains(dateToken9))
        {
            result = result.Replace(dateToken9, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (text.Contains(dateToken10))
        {
            result = result.Replace(dateToken10, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (text.Contains(dateToken11))
        {
            result = result.Replace(dateToken11, DateTime.Now.ToString(Logger.Decode("", 10)));
        }
        else if (text.Contains(dateToken12))
        {
            result = result.Replace(dateToken12, DateTime.Now.ToString(Logger.Decode("", 10)));
        }

        // The last three checks look at the original text but replace in result. A failure while
        // reading a name or replacing it is swallowed and leaves the token in place rather than
        // failing the whole expansion.
        if (text.Contains(userNameToken))
        {
            try
            {
                result = result.Replace(userNameToken, Environment.UserName);
            }
            catch
            {
            }
        }

        if (text.Contains(machineNameToken))
        {
            try
            {
                result = result.Replace(machineNameToken, Environment.MachineName);
            }
            catch
            {
            }
        }

        if (text.Contains(basePathToken))
        {
            try
            {
                // This reads the property, so the value is whatever BasePath holds at call time,
                // including any change made by another caller.
                result = result.Replace(basePathToken, BasePath);
            }
            catch
            {
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true when ExpandTokens would have something to replace: either the root token or any
    /// token that ContainsTokens recognizes. Null or empty text gives false.
    /// </summary>
    public static bool NeedsExpansion(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        if (text.Contains(baseToken))
        {
            return true;
        }

        return ContainsTokens(text);
    }

    /// <summary>
    /// Checks for any known placeholder and stops at the first hit. It says nothing about whether a
    /// root is available, which is why NeedsExpansion adds the root-token test.
    /// </summary>
    public static bool ContainsTokens(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        return text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(startupToken)
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(Logger.Decode("", 3))
            || text.Contains(userNameToken)
            || text.Contains(machineNameToken)
            || text.Contains(basePathToken)
            || text.Contains(envPathToken);
    }

    /// <summary>
    /// Runs once before the class is first used, assigning the default base path and every token
    /// string. ExpandPlaceholders and ContainsTokens pass these fields to string.Contains, which
    /// throws on a null argument, so each one must be set here.
    /// </summary>
    static PathTokens()
    {
        basePath = Logger.Decode("", 4);
        baseToken = Logger.Decode("", 4);
        startupToken = Logger.Decode("", 4);
        dateToken1 = Logger.Decode("", 4);
        dateToken2 = Logger.Decode("", 4);
        dateToken3 = Logger.Decode("", 4);
        dateToken4 = Logger.Decode("", 4);
        dateToken5 = Logger.Decode("", 4);
        dateToken6 = Logger.Decode("", 4);
        dateToken7 = Logger.Decode("", 4);
        dateToken8 = Logger.Decode("", 4);
        dateToken9 = Logger.Decode("", 4);
        dateToken10 = Logger.Decode("", 4);
        dateToken11 = Logger.Decode("", 4);
        dateToken12 = Logger.Decode("", 4);
        userNameToken = Logger.Decode("", 4);
        machineNameToken = Logger.Decode("", 4);
        basePathToken = Logger.Decode("", 4);
        envPathToken = Logger.Decode("", 4);
    }
}
