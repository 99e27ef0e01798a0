/*
 * Checks whether the environment and inputs suit an archive job. It resolves and verifies the
 * common documents folder, and probes whether the Windows Script Host COM object can be created.
 * It validates names against the platform's invalid characters plus the class's own
 * InvalidPathChars set, and compares the OS version with MinimumOsVersion. It can also list open
 * explorer windows located under a target path. Failures go through ReportError, where the
 * caller's Argument mode decides between logging a warning and throwing.
 */
using IWshRuntimeLibrary;
using System;
using System.Collections;
using System.IO;

public abstract partial class ArchiveJob
{



    /// <summary>
    /// Adds an entry for every open explorer window whose location lies below the target path.
    /// </summary>
    private static void CollectExplorerPaths(SHDocVw.ShellWindows shellWindows, string TargetPath,
        ArrayList Result)
    {
        // Any missing input makes the method a no-op, leaving Result unchanged.
        if (shellWindows == null)
            return;
        if (shellWindows.Count == 0)
            return;
        if (string.IsNullOrEmpty(TargetPath))
            return;
        if (Result == null)
            return;

        try
        {
            // Each window has its own try block, so a window whose properties or URL cannot be
            // read is skipped without stopping the rest; the outer catch covers failures while
            // enumerating the collection itself.
            foreach (SHDocVw.InternetExplorer window in shellWindows)
            {
                try
                {
                    // FullName is the host executable's path; its lower-cased base name labels the
                    // entry, with a localized fallback when empty.
                    string explorerName = Path.GetFileNameWithoutExtension(window.FullName).ToLower();
                    if (string.IsNullOrEmpty(explorerName))
                    {
                        explorerName = Localizer.b("", 15);
                    }

                    Uri _myURI;
                    // Windows with no location are skipped by the null check below.
                    if (string.IsNullOrEmpty(window.LocationURL))
                        _myURI = null;
                    else
                        _myURI = new Uri(window.LocationURL);
                    Uri _targetURI = new Uri(TargetPath);

                    if (_myURI == null || _targetURI == null)
                        continue;

                    string myURI = _myURI.AbsoluteUri.ToLower();
                    string targetURI = _targetURI.AbsoluteUri.ToLower();
                    if (string.IsNullOrEmpty(myURI))
                        continue;
                    if (!myURI.StartsWith(targetURI))
                        continue;

                    // The entry records the window's local path, not the URI form used for
                    // matching.
                    Result.Add(string.Format(Localizer.b("", 15), explorerName, _myURI.LocalPath));
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns true only when the common documents folder resolves, is non-empty, has no invalid
    /// path characters and exists; each failure logs its reason, then the shared failure trace.
    /// LogPrefix may be null.
    /// </summary>
    private static bool ValidatePath(string LogPrefix)
    {
        if (LogPrefix == null)
        {
            LogPrefix = "";
        }

        LogInfo(LogPrefix + Localizer.b("", 15));
        string failure = Localizer.b("", 15);
        string folderPath = null;

        try
        {
            // Resolution errors are caught and logged, including the inner exception message when
            // present, rather than propagated.
            folderPath = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
        }
        catch (Exception ex)
        {
            LogWarning(LogPrefix + Localizer.b("", 15));
            LogWarning(LogPrefix + Localizer.b("", 15) + ex.Message);
            if (ex.InnerException != null && ex.InnerException.Message != null)
            {
                LogWarning(LogPrefix + Localizer.b("", 15) + ex.InnerException.Message);
            }

            LogTrace(LogPrefix + failure);
            return false;
        }

        if (string.IsNullOrEmpty(folderPath))
        {
            LogWarning(LogPrefix + Localizer.b("", 15));
            LogTrace(LogPrefix + failure);
            return false;
        }

        if (folderPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
        {
            LogWarning(LogPrefix + Localizer.b("", 15));
            LogWarning(LogPrefix + Localizer.b("", 15) + folderPath);
            LogTrace(LogPrefix + failure);
            return false;
        }

        if (!Directory.Exists(folderPath))
        {
            LogWarning(LogPrefix + Localizer.b("", 15));
            LogWarning(LogPrefix + Localizer.b("", 15) + folderPath);
            LogTrace(LogPrefix + failure);
            return false;
        }

        LogInfo(Localizer.b("", 15));
        return true;
    }

    /// <summary>
    /// Detects whether the Windows Script Host can be created.
    /// </summary>
    public static bool IsWshAvailable()
    {
        try
        {
            // Creating the COM object is the test; if creation fails, the catch yields false.
            return new WshShellClass() != null;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Same probe as IsWshAvailable, but returns null on success and the exception message on
    /// failure, so callers can show why the host is unavailable.
    /// </summary>
    public static string GetShellError()
    {
        try
        {
            if (new WshShellClass() != null)
            {
                return null;
            }

            return Localizer.b("", 19);
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    /// <summary>
    /// Only the empty check returns early; each failing character check reports separately, so one
    /// name can produce up to three reports. In Verbose mode the first report throws, ending
    /// validation.
    /// </summary>
    protected static bool ValidateInput(string name, string prefix, Argument mode)
    {
        bool valid = true;

        if (string.IsNullOrEmpty(name))
        {
            ReportError(prefix, Localizer.b("", 2), mode);
            return false;
        }

        char[] invalidPathChars = Path.GetInvalidPathChars();
        if (invalidPathChars != null && name.IndexOfAny(invalidPathChars) >= 0)
        {
            ReportError(prefix, Localizer.b("", 2), mode);
            valid = false;
        }

        char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
        if (invalidFileNameChars != null && name.IndexOfAny(invalidFileNameChars) >= 0)
        {
            ReportError(prefix, Localizer.b("", 2), mode);
            valid = false;
        }

        // InvalidPathChars is the class's own extra set of rejected characters, checked on top of
        // the platform sets.
        if (InvalidPathChars != null && name.IndexOfAny(InvalidPathChars) >= 0)
        {
            ReportError(prefix, Localizer.b("", 2), mode);
            valid = false;
        }

        return valid;
    }

    protected static bool IsPlatformSupported(Argument mode)
    {
        // An unknown OS version counts as supported.
        if (Environment.OSVersion == null)
        {
            return true;
        }

        // Version.CompareTo compares major, minor, build and revision in order; running 6.1
        // against a minimum of 6.0 gives a positive result and passes.
        if (Environment.OSVersion.Version.CompareTo(MinimumOsVersion) >= 0)
        {
            return true;
        }

        ReportError(Localizer.b("", 9), GetPlatformVersion() + Localizer.b("", 9), mode);
        return false;
    }

    /// <summary>
    /// Quiet logs a warning; Verbose throws with the message alone, dropping the prefix; any other
    /// mode reports nothing, leaving callers only the returned bool.
    /// </summary>
    protected static void ReportError(string prefix, string message, Argument mode)
    {
        if (mode == Argument.Quiet)
        {
            LogWarning(prefix + message);
            return;
        }

        if (mode == Argument.Verbose)
        {
            throw new Exception(message);
        }
    }
}
