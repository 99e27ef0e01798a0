/*
 * Builds three fixed install folders (shared documents, per-user local app data, and a "Data"
 * folder under common app data), checks that they and a shared key file exist and pass access
 * checks, and runs the install steps that prepare them. CollectPaths gathers readable problem
 * messages instead of stopping at the first failure. ProcessItems runs the folder checks, a file
 * creator and a non-interactive Session, and reports progress only as LogEntry objects. Those
 * entries reach subscribers through the changed delegate, which AddChangeHandler and
 * RemoveChangeHandler update without locks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

public static class FileSystemPaths
{
    public delegate void ChangeHandler(object sender, LogEntry entry);

    /// <summary>
    /// Multicast list behind AddChangeHandler and RemoveChangeHandler; null when nobody is
    /// subscribed.
    /// </summary>
    private static ChangeHandler changed;

    /// <summary>
    /// Each folder property rebuilds its path on every read, so it follows the current environment
    /// and caches nothing.
    /// </summary>
    public static string DocumentsFolder
    {
        get
        {
            return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "RaldaRa"), "DownfallClient"), "GalaxyGL Reloaded DLC Collection");
        }
    }

    private static string LocalAppDataFolder
    {
        get
        {
            return Path.Combine(Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)), "RaldaRa"), "DownfallClient"), "GalaxyGL Reloaded DLC Collection");
        }
    }

    /// <summary>
    /// Unlike the other two folders, this one ends in an extra "Data" segment.
    /// </summary>
    public static string CommonAppDataFolder
    {
        get
        {
            return Path.Combine(new[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "RaldaRa",
                "DownfallClient",
                "GalaxyGL Reloaded DLC Collection",
                "Data"
            });
        }
    }

    /// <summary>
    /// Discards the messages and keeps only the pass or fail result.
    /// </summary>
    public static bool CollectAllPaths()
    {
        return FileSystemPaths.CollectPaths(new ArrayList());
    }

    /// <summary>
    /// Every check appends to problems rather than returning early, so one call reports all folder
    /// and key-file issues together.
    /// </summary>
    public static bool CollectPaths(ArrayList problems)
    {
        bool? hasAccess;
        if (Directory.Exists(FileSystemPaths.DocumentsFolder))
        {
            hasAccess = DirectoryAccessHelper.HasFullControlAccess(FileSystemPaths.DocumentsFolder);
            // A null access result counts as no access, so it also adds the message.
            if (!hasAccess.GetValueOrDefault())
            {
                problems.Add("The documents folder cannot be fully accessed.");
            }
        }
        else
        {
            problems.Add("The documents folder does not exist.");
        }
        if (Directory.Exists(FileSystemPaths.LocalAppDataFolder))
        {
            hasAccess = DirectoryAccessHelper.CheckCurrentUserFullControl(FileSystemPaths.LocalAppDataFolder);
            if (!hasAccess.GetValueOrDefault())
            {
                problems.Add("The local data folder cannot be fully accessed.");
            }
        }
        else
        {
            problems.Add("The local data folder does not exist.");
        }
        if (Directory.Exists(FileSystemPaths.CommonAppDataFolder))
        {
            hasAccess = DirectoryAccessHelper.HasReadWriteAccess(FileSystemPaths.CommonAppDataFolder);
            if (!hasAccess.GetValueOrDefault())
            {
                problems.Add("The shared data folder cannot be read or written.");
            }
        }
        else
        {
            problems.Add("The shared data folder does not exist.");
        }
        int index;
        Direction direction;
        // Only the returned path is checked here.
        string text = KeyStorage.FindSharedKeyFile(out index, out direction);
        // The key check tells apart three cases: no path found, a path that does not exist on
        // disk, and an existing file that fails its access check.
        if (string.IsNullOrEmpty(text))
        {
            problems.Add("No shared key file was found.");
        }
        else if (File.Exists(text))
        {
            hasAccess = FileAccessTools.HasFullControl(text);
            if (!hasAccess.GetValueOrDefault())
            {
                problems.Add("The shared key file cannot be fully accessed.");
            }
        }
        else
        {
            problems.Add("The shared key file does not exist.");
        }
        if (problems == null)
        {
            return true;
        }
        // The result is true only when no message was added, counting any entries the caller's
        // list already held.
        if (problems.Count > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns 0 on success, or 1 when the session result is false or any error text was reported.
    /// Folder preparation failures are only logged and do not add to the count.
    /// </summary>
    public static int ProcessItems()
    {
        int num = 0;
        bool flag = true;
        if (!new FileCheck("GalaxyGL Reloaded DLC Collection", FileSystemPaths.DocumentsFolder, flag).Run())
        {
            FileSystemPaths.LogInfo("The documents folder could not be prepared.");
        }
        else
        {
            FileSystemPaths.LogInfo("The documents folder is ready.");
        }
        if (!new DirectoryCheck("GalaxyGL Reloaded DLC Collection", FileSystemPaths.LocalAppDataFolder, flag).Run())
        {
            FileSystemPaths.LogInfo("The local data folder could not be prepared.");
        }
        else
        {
            FileSystemPaths.LogInfo("The local data folder is ready.");
        }
        new FileCreator("VC++ Runtime", FileSystemPaths.CommonAppDataFolder, flag).Run();
        Session session = new Session("VC++ Runtime", flag);
        // These static switches are set after the session is built but before Run, so this run
        // neither prompts nor logs in detail.
        Session.Interactive = false;
        Session.Verbose = false;
        session.Run();
        FileSystemPaths.ReportDataCopied();
        // Stays "unknown" when GetResult has no value, so a missing result is logged as neither
        // success nor failure.
        string text = "unknown";
        bool? nullable = session.GetResult();
        if (nullable.HasValue)
        {
            nullable = session.GetResult();
            text = nullable.GetValueOrDefault() ? "succeeded" : "failed";
        }
        FileSystemPaths.LogInfo(string.Format("Setup {0}.", text));
        if (!string.IsNullOrEmpty(session.GetErrors()))
        {
            FileSystemPaths.ReportDataCopied();
            FileSystemPaths.LogError(FileSystemPaths.Indent("Error:", session.GetErrors()));
        }
        nullable = session.GetResult();
        // An unknown (null) result with no error text does not count as a failure.
        if (nullable == false || !string.IsNullOrEmpty(session.GetErrors()))
        {
            FileSystemPaths.LogError("Setup did not complete.");
            num++;
        }
        return num;
    }

    /// <summary>
    /// Prefixes each line of text with prefix and five spaces, ending each line with a line break;
    /// if either argument is empty, the other is returned unchanged.
    /// </summary>
    private static string Indent(string prefix, string text)
    {
        if (string.IsNullOrEmpty(prefix))
        {
            return text;
        }
        if (string.IsNullOrEmpty(text))
        {
            return prefix;
        }
        string result = text;
        try
        {
            // Turns every "\r" into "\n", so a "\r\n" pair becomes two breaks: "a\r\nb" splits
            // into "a", "" and "b", which gives three prefixed lines, one of them blank.
            text = text.Replace("\r", "\n");
            string[] array = text.Split(new char[]
            {
                '\n',
                '\r'
            });
            StringBuilder stringBuilder = new StringBuilder();
            string[] array2 = array;
            for (int i = 0; i < array2.Length; i++)
            {
                string line = array2[i];
                stringBuilder.AppendFormat("{0}     {1}", prefix, line);
                stringBuilder.AppendLine();
            }
            result = stringBuilder.ToString();
        }
        catch
        {
        }
        return result;
    }

    public static void AddChangeHandler(FileSystemPaths.ChangeHandler handler)
    {
        FileSystemPaths.ChangeHandler current = FileSystemPaths.changed;
        FileSystemPaths.ChangeHandler previous;
        do
        {
            previous = current;
            // CompareExchange stores the combined list only if the field still holds the list read
            // earlier. Otherwise another thread changed it in between, and the loop retries with
            // the newer value, so no concurrent subscription is lost.
            current = Interlocked.CompareExchange<FileSystemPaths.ChangeHandler>(ref FileSystemPaths.changed, (FileSystemPaths.ChangeHandler)Delegate.Combine(previous, handler), previous);
        }
        while (current != previous);
    }

    public static void RemoveChangeHandler(FileSystemPaths.ChangeHandler handler)
    {
        FileSystemPaths.ChangeHandler current = FileSystemPaths.changed;
        FileSystemPaths.ChangeHandler previous;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange<FileSystemPaths.ChangeHandler>(ref FileSystemPaths.changed, (FileSystemPaths.ChangeHandler)Delegate.Remove(previous, handler), previous);
        }
        while (current != previous);
    }

    private static void RaiseChanged(LogEntry entry)
    {
        try
        {
            // Reading the field into a local means a concurrent remove cannot null it between the
            // check and the call.
            FileSystemPaths.ChangeHandler handler = FileSystemPaths.changed;
            if (handler != null && entry != null)
            {
                // Handlers receive a null sender, and any exception they throw is swallowed so
                // logging can never stop the install.
                handler(null, entry);
            }
        }
        catch
        {
        }
    }

    private static void Log(LogEntry entry)
    {
        FileSystemPaths.RaiseChanged(entry);
    }

    /// <summary>
    /// Emits the same fixed Info message each time it is called.
    /// </summary>
    private static void ReportDataCopied()
    {
        FileSystemPaths.Log(new LogEntry(LogLevel.Info, "Data copied."));
    }

    private static void LogInfo(string message)
    {
        FileSystemPaths.Log(new LogEntry(LogLevel.Info, message));
    }

    private static void LogError(string message)
    {
        FileSystemPaths.Log(new LogEntry(LogLevel.Error, message));
    }
}
