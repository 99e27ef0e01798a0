using System;

public static class PathResolver
{
    public enum FolderKind
    {
        None,
        CommonDocuments,
        Music,
        Recent,
        Roaming,
        Fonts2
    }

    private static int lastError;

    public static string GetFolderByKind(FolderKind kind)
    {
        lastError = 0;
        try
        {
            switch (kind)
            {
                case FolderKind.CommonDocuments:
                    // Windows keeps it in %PUBLIC%\Documents; where the system names none (Mono), that folder or the user's documents
                    string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                    if (common.Length == 0)
                    {
                        string shared = Environment.GetEnvironmentVariable("PUBLIC");
                        common = string.IsNullOrEmpty(shared) ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : System.IO.Path.Combine(shared, "Documents");
                    }
                    return common;
                case FolderKind.Music:
                    return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                case FolderKind.Recent:
                    return Environment.GetFolderPath(Environment.SpecialFolder.Recent);
                case FolderKind.Roaming:
                    return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                case FolderKind.Fonts2:
                    return Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            }
        }
        catch (Exception ex)
        {
            lastError = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
        }
        return "";
    }

    public static string ResolveFolder(Environment.SpecialFolder folder)
    {
        lastError = 0;
        try
        {
            return Environment.GetFolderPath(folder);
        }
        catch (Exception ex)
        {
            lastError = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
        }
        return "";
    }

    // %NAME% markers of environment variables
    public static bool ContainsMarker(string path)
    {
        return !string.IsNullOrEmpty(path) && path.IndexOf('%') >= 0;
    }

    public static string ExpandVariables(string path)
    {
        return Environment.ExpandEnvironmentVariables(path);
    }

    public static int LastError()
    {
        return lastError;
    }

    public static string EnvPath()
    {
        return Environment.CurrentDirectory;
    }

    // Set while a package's paths are worked out for its installation (folders may be created then).
    public static bool CreateFlag;

    // A path that is empty or only a drive or file system root.
    public static bool IsBlankOrRoot(string path)
    {
        if (string.IsNullOrEmpty(path) || path.Trim().Length == 0)
        {
            return true;
        }
        string root = System.IO.Path.GetPathRoot(path);
        return !string.IsNullOrEmpty(root) && string.Compare(path.TrimEnd('\\', '/'), root.TrimEnd('\\', '/'), true) == 0;
    }

    // A path that is one of the system's special folders itself.
    public static bool MatchesSpecialFolder(string path)
    {
        string candidate = path.TrimEnd('\\', '/');
        foreach (Environment.SpecialFolder folder in Enum.GetValues(typeof(Environment.SpecialFolder)))
        {
            string special = ResolveFolder(folder);
            if (!string.IsNullOrEmpty(special) && string.Compare(candidate, special.TrimEnd('\\', '/'), true) == 0)
            {
                return true;
            }
        }
        return false;
    }
}
