/*
 * Maps names to files inside a folder under the common documents directory and loads content
 * checkers from them. The static constructor resolves that folder once through EnsureLoaded, and
 * ResolvePath joins it with a validated, wrapped name. LoadDocument reads the local copy first
 * and, if that fails and the caller allows it, loads from the given location and saves a copy to
 * the resolved path. FetchDocument requires a server login, loads an XML settings response for a
 * URL, passes it through several processors and builds a checker from one selected node. Progress
 * and failures go out as LogEntry objects to handlers added through AddChangeHandler.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;

public class ConfigFile
{
    public delegate void ChangeHandler(object sender, LogEntry e);

    /// <summary>
    /// Set only after a non-empty base folder is found, so a failed or throwing lookup lets a later
    /// EnsureLoaded call try again.
    /// </summary>
    private static bool loaded;
    private static readonly string UpdateFolderPath;
    /// <summary>
    /// Stays an empty string until resolved, and Path.Combine with an empty base returns the name
    /// alone.
    /// </summary>
    private static string folderPath;
    /// <summary>
    /// Extra forbidden characters, checked by ValidateName after the platform's own path and file
    /// name lists.
    /// </summary>
    private static readonly char[] invalidChars;
    /// <summary>
    /// Multicast delegate that is replaced only through the compare-exchange loops below.
    /// </summary>
    private static ChangeHandler changeHandler;

    static ConfigFile()
    {
        loaded = false;
        UpdateFolderPath = Path.Combine(AppStrings.PathLabel, AppStrings.QueryLabel);
        invalidChars = "\\/:*?\"<>|".ToCharArray();
        // EnsureLoaded swallows its own exceptions, so a failed folder lookup never makes this
        // static constructor throw.
        EnsureLoaded();
    }

    public static string GetText()
    {
        return folderPath;
    }

    private static void SetFolderPath(string value)
    {
        folderPath = value;
    }

    public static void EnsureLoaded()
    {
        try
        {
            if (loaded)
            {
                return;
            }
            // Cleared before the lookup so a failure leaves an empty base rather than an earlier
            // value.
            SetFolderPath("");
            string text1 = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
            if (string.IsNullOrEmpty(text1))
            {
                return;
            }
            SetFolderPath(Path.Combine(text1, UpdateFolderPath));
            loaded = true;
        }
        catch
        {
        }
    }

    private static string BuildFileName(string p_sPath)
    {
        // The same localized text is placed before and after the name.
        return Localizer.b("", 1) + p_sPath + Localizer.b("", 1);
    }

    public static string ResolvePath(string p_sPath)
    {
        // In Verbose mode the first failed check throws, so an invalid name never reaches
        // BuildFileName or Path.Combine.
        ValidateName(p_sPath, "", Argument.Verbose);
        try
        {
            string str = BuildFileName(p_sPath);
            return Path.Combine(GetText(), str);
        }
        catch (ArgumentException ex)
        {
            throw new Exception(Localizer.b("", 18) + p_sPath + Localizer.b("", 18), ex);
        }
        catch (Exception ex)
        {
            throw new Exception(Localizer.b("", 18) + p_sPath + Localizer.b("", 18), ex);
        }
    }

    /// <summary>
    /// The last flag only decides whether the start is logged; the middle flag decides whether to
    /// fall back to the source location when no local copy can be read.
    /// </summary>
    public static ContentChecker LoadDocument(string p_sUrl, bool p_bAskUserAuthenticationIfNeeded, bool p_bAlwaysAskUserAuthentication)
    {
        if (p_bAlwaysAskUserAuthentication)
        {
            LogInfo(Localizer.b("", 17) + p_sUrl);
        }

        try
        {
            ValidateName(p_sUrl, "", Argument.Verbose);
        }
        catch (Exception ex)
        {
            LogError(Localizer.b("", 17) + ex.Message);
            // A name failing validation is logged as an error and yields null without touching the
            // disk.
            return null;
        }

        string filePath = null;
        ContentChecker updateFileInfo = null;
        try
        {
            filePath = ResolvePath(p_sUrl);
            updateFileInfo = ContentChecker.FromText(filePath);
        }
        catch (Exception ex)
        {
            LogWarning(Localizer.b("", 17) + ex.Message);
        }

        // For example, if the local read throws, the warning is logged and updateFileInfo stays
        // null; with the fallback flag false the caller then gets null.
        if (updateFileInfo != null || !p_bAskUserAuthenticationIfNeeded)
        {
            return updateFileInfo;
        }

        LogInfo(Localizer.b("", 17));
        updateFileInfo = ContentChecker.FromPath(p_sUrl);
        updateFileInfo.SaveLocalCopy(filePath);
        return updateFileInfo;
    }

    public static void DeleteFile(string p_sUrl)
    {
        File.Delete(ResolvePath(p_sUrl));
    }

    /// <summary>
    /// Every check runs, and valid stays false once any fails. For an empty string the first check
    /// reports and IndexOfAny finds nothing, so no further report follows.
    /// </summary>
    private static bool ValidateName(string p_sLocation, string p_sName, Argument p_enState)
    {
        bool valid = true;
        if (string.IsNullOrEmpty(p_sLocation))
        {
            Report(p_sName, Localizer.b("", 19), p_enState);
            valid = false;
        }

        char[] invalidPathChars = Path.GetInvalidPathChars();
        if (invalidPathChars != null && p_sLocation.IndexOfAny(invalidPathChars) >= 0)
        {
            Report(p_sName, Localizer.b("", 19), p_enState);
            valid = false;
        }

        char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
        if (invalidFileNameChars != null && p_sLocation.IndexOfAny(invalidFileNameChars) >= 0)
        {
            Report(p_sName, Localizer.b("", 19), p_enState);
            valid = false;
        }

        if (invalidChars != null && p_sLocation.IndexOfAny(invalidChars) >= 0)
        {
            Report(p_sName, Localizer.b("", 19), p_enState);
            valid = false;
        }
        return valid;
    }

    /// <summary>
    /// Quiet logs the label and message, Verbose throws with the message, and any other value
    /// ignores the failure.
    /// </summary>
    private static void Report(string p_sLocation, string p_sName, Argument p_enState)
    {
        if (p_enState == Argument.Quiet)
        {
            LogError(p_sLocation + p_sName);
        }
        else if (p_enState == Argument.Verbose)
        {
            throw new Exception(p_sName);
        }
    }

    /// <summary>
    /// Reads the current delegate, combines, and swaps only if the field is unchanged; if another
    /// thread swapped first, CompareExchange returns the newer value and the loop retries with it.
    /// </summary>
    public static void AddChangeHandler(ChangeHandler p_ncAccessState)
    {
        ChangeHandler ncAccessState = changeHandler;
        ChangeHandler previous;
        do
        {
            previous = ncAccessState;
            ChangeHandler value = (ChangeHandler)Delegate.Combine(previous, p_ncAccessState);
            ncAccessState = Interlocked.CompareExchange(ref changeHandler, value, previous);
        }
        while (!ReferenceEquals(ncAccessState, previous));
    }

    /// <summary>
    /// Same retry loop as AddChangeHandler, using Delegate.Remove.
    /// </summary>
    public static void RemoveChangeHandler(ChangeHandler p_ncAccessState)
    {
        ChangeHandler ncAccessState = changeHandler;
        ChangeHandler previous;
        do
        {
            previous = ncAccessState;
            ChangeHandler value = (ChangeHandler)Delegate.Remove(previous, p_ncAccessState);
            ncAccessState = Interlocked.CompareExchange(ref changeHandler, value, previous);
        }
        while (!ReferenceEquals(ncAccessState, previous));
    }

    private static void RaiseChanged(LogEntry p_taEventArgs)
    {
        try
        {
            // The local copy keeps a concurrent removal from nulling the field between the null
            // check and the call.
            ChangeHandler handler = changeHandler;
            if (handler != null && p_taEventArgs != null)
            {
                // Handler exceptions are swallowed, so logging never interrupts the caller's flow.
                handler(null, p_taEventArgs);
            }
        }
        catch
        {
        }
    }

    private static void Publish(LogEntry p_taEventArgs)
    {
        RaiseChanged(p_taEventArgs);
    }

    private static void LogInfo(string p_sMessage)
    {
        Publish(new LogEntry(LogLevel2.a, p_sMessage));
    }

    private static void LogWarning(string p_sMessage)
    {
        Publish(new LogEntry(LogLevel2.g, p_sMessage));
    }

    private static void LogError(string p_sMessage)
    {
        Publish(new LogEntry(LogLevel2.h, p_sMessage));
    }

    /// <summary>
    /// The return code is reset to Success and changes only when a WebException is caught; null is
    /// returned on any failure, on a non-Success kind, or when no XML document is produced.
    /// </summary>
    public static ContentChecker FetchDocument(string p_sUrl, ref WebExceptionStatus o_eReturnCode, bool p_bAskUserAuthenticationIfNeeded)
    {
        if (p_bAskUserAuthenticationIfNeeded)
        {
            LogInfo(Localizer.b("", 11) + p_sUrl);
        }
        o_eReturnCode = WebExceptionStatus.Success;
        ContentChecker updateFileInfo = null;
        // Holds the text for the current stage, updated before each step so the catch blocks can
        // log where the fetch stopped.
        string text1 = "";

        try
        {
            text1 = Localizer.b("", 11);
            AuthManager.AttemptLogin(false);
            if (AuthManager.GetLoginState() != UtilityCommon.eLoginState.ServerLogin)
            {
                // Reaches the ErrorDetail handler below, which logs the stage and the error
                // details.
                throw new ErrorDetail();
            }

            text1 = Localizer.b("", 11);
            XmlSettings settings = XmlSettings.FromXml(PageLoader2.LoadItemWithTag(AppConfig.f(), AppConfig.e(), p_sUrl));
            // The settings pass through these processors before the kind is checked, so they run
            // even for a non-Success kind.
            AsyncLogWriter.TryFormatEvent(settings.ReadKind());
            XmlStore.ProcessNodes(settings);
            XmlStore.ProcessRecords(settings);
            NetworkMonitor.Refresh();
            text1 = Localizer.b("", 11);

            if (settings.ReadKind() == ErrorCode2.Success)
            {
                XmlDataSetReader reader = new XmlDataSetReader(settings.MetaNode());
                XmlDocument xmlDocument = reader.ToXmlDocument();
                if (xmlDocument != null)
                {
                    text1 = Localizer.b("", 11);
                    string updateFileInfoPath = Localizer.b("", 11) + p_sUrl + Localizer.b("", 11);
                    // The lookup path wraps the URL in localized text; a missing node throws a
                    // plain Exception, handled by the last catch.
                    XmlNode xmlNode = xmlDocument.SelectSingleNode(updateFileInfoPath);
                    if (xmlNode == null)
                    {
                        throw new Exception(string.Format(Localizer.b("", 11), p_sUrl));
                    }
                    text1 = Localizer.b("", 11);
                    updateFileInfo = ContentChecker.FromNode(xmlNode);
                }
            }
        }
        catch (ErrorDetail ex)
        {
            LogError(Localizer.b("", 11) + text1);
            LogError(ExceptionFormatter.FormatErrorDetails(ex, null));
        }
        catch (WebException ex)
        {
            NetworkMonitor.HandleWebException(ex);
            if (ex != null)
            {
                o_eReturnCode = ex.Status;
            }
            LogError(Localizer.b("", 11) + text1);
        }
        catch (CryptographicException ex)
        {
            NetworkMonitor.Refresh();
            LogError(Localizer.b("", 11) + text1);
            LogError(ExceptionFormatter.Describe(ex, null));
        }
        catch (Exception ex)
        {
            NetworkMonitor.Refresh();
            LogError(Localizer.b("", 11) + text1);
            // Each type lookup sits in its own try so a failure there does not skip the final
            // description.
            try
            {
                Type type = ex.GetType();
                LogError(Localizer.b("", 11) + type.ToString());
            }
            catch
            {
            }
            try
            {
                Exception exc = ex.GetBaseException();
                if (exc != null)
                {
                    Type type2 = exc.GetType();
                    LogError(Localizer.b("", 11) + type2.ToString());
                }
            }
            catch
            {
            }
            LogError(ExceptionFormatter.Describe(ex, null));
        }
        return updateFileInfo;
    }
}
