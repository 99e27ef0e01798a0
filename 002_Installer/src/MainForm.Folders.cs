using System;
using System.IO;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private static bool
    CheckDirectories()
    {
        string newLine,
            title,
            header,
            footer,
            message,
            folder;

        newLine = Environment.NewLine;
        title = ResourceStrings.ErrorText + Logger.Decode(@"", 18);
        header = Logger.Decode(@"", 18);
        footer = Logger.Decode(@"", 18) + newLine + Logger.Decode(@"", 18) + newLine + Logger.Decode(@"", 18);
        message = null;
        folder = null;

        try
        {
            folder = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
        }

        catch (System.Exception ex)
        {
            message = header + Logger.Decode(@"", 18) + newLine + newLine;

            while (ex != null)
            {
                if (ex.Message == null)
                {
                    break;
                }

                message = message + Logger.Decode(@"", 18) + ex.Message;

                if (!message.EndsWith(newLine))
                {
                    message += newLine;
                }

                ex = ex.InnerException;
            }

            message = message + newLine + footer;

            MessageDialog.ShowMessageWithButtons(message, title, MessageBoxButtons.OK);

            return false;
        }

        if (String.IsNullOrEmpty(folder))
        {
            message = header + Logger.Decode(@"", 18) + newLine + newLine + footer;

            MessageDialog.ShowMessageWithButtons(message, title, MessageBoxButtons.OK);

            return false;
        }

        if (folder.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
        {
            message = header + Logger.Decode(@"", 18) + newLine + newLine + Logger.Decode(@"", 18) + folder + newLine + newLine + footer;

            MessageDialog.ShowMessageWithButtons(message, title, MessageBoxButtons.OK);

            return false;
        }

        if (Directory.Exists(folder))
        {
            return true;
        }

        message = header + Logger.Decode(@"", 18) + newLine + newLine + Logger.Decode(@"", 18) + folder + newLine + newLine + footer;

        MessageDialog.ShowMessageWithButtons(message, title, MessageBoxButtons.OK);

        return false;
    }

    private static bool
    CreateDirectories()
    {
        string newLine,
            title,
            footer,
            message,
            path;

        newLine = Environment.NewLine;
        title = ResourceStrings.ErrorText + Logger.Decode(@"", 10);
        footer = Logger.Decode(@"", 10);
        message = null;
        path = null;

        try
        {
            path = PageCache2.GetBasePath();

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        catch (System.Exception ex)
        {
            message = Logger.Decode(@"", 10) + newLine + newLine;

            message = message + PageCache2.GetBasePath() + newLine + newLine;

            message = message + Logger.Decode(@"", 10) + newLine + newLine;

            while (ex != null)
            {
                if (ex.Message == null)
                {
                    break;
                }

                message = message + Logger.Decode(@"", 10) + ex.Message;

                if (!message.EndsWith(newLine))
                {
                    message += newLine;
                }

                ex = ex.InnerException;
            }

            message = message + newLine + footer;

            MessageDialog.ShowMessageWithButtons(message, title, MessageBoxButtons.OK);

            return false;
        }

        return true;
    }

    private static string
    GetBasePath()
    {
        if (String.IsNullOrEmpty(MainForm.LastMessage))
        {
            try
            {
                MainForm.LastMessage = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Logger.Decode(@"", 0));
            }

            catch(System.Exception)
            {
            }
        }

        return MainForm.LastMessage;
    }

    private static bool
    IsFileValid()
    {
        try
        {
            string basePath;

            basePath = MainForm.GetBasePath();

            if (String.IsNullOrEmpty(basePath))
            {
                return false;
            }

            if (!Directory.Exists(basePath))
            {
                return false;
            }

            string filePath;

            filePath = Path.Combine(basePath, Logger.Decode(@"", 19));

            if (!File.Exists(filePath))
            {
                return false;
            }

            FileInfo info;

            info = new FileInfo(filePath);

            if (info == null)
            {
                return false;
            }

            if (info.Length <= 10000L)
            {
                return false;
            }

            return true;
        }

        catch
        {
        }

        return false;
    }

    private static string
    ResolveDataPath()
    {
        if (String.IsNullOrEmpty(MainForm.LastStatus))
        {
            try
            {
                string exeFolder;

                exeFolder = Path.GetDirectoryName(Application.ExecutablePath);

                string[] candidates;

                candidates = new[]
                {
                    Logger.Decode(@"", 19),
                    Logger.Decode(@"", 19),
                    Logger.Decode(@"", 19),
                    Logger.Decode(@"", 19)
                };

                for (Int32 index = 0; index < candidates.Length; index++)
                {
                    string candidate;

                    candidate = candidates[index];

                    string path;

                    path = Path.Combine(exeFolder, candidate);

                    if (Directory.Exists(path))
                    {
                        MainForm.LastStatus = path;

                        break;
                    }
                }
            }

            catch
            {
            }
        }

        return MainForm.LastStatus;
    }

    private static bool
    VerifyCacheFiles()
    {
        try
        {
            string dataPath;

            dataPath = MainForm.ResolveDataPath();

            if (String.IsNullOrEmpty(dataPath))
            {
                return false;
            }

            if (!Directory.Exists(dataPath))
            {
                return false;
            }

            string firstFile,
                secondFile,
                thirdFile,
                chosenFile;

            firstFile = Path.Combine(dataPath, Logger.Decode(@"", 16));

            secondFile = Path.Combine(dataPath, Logger.Decode(@"", 16));

            thirdFile = Path.Combine(dataPath, Logger.Decode(@"", 16));

            if (File.Exists(firstFile))
            {
                chosenFile = firstFile;
            }
            else if (File.Exists(secondFile))
            {
                chosenFile = secondFile;
            }
            else if (File.Exists(thirdFile))
            {
                chosenFile = thirdFile;
            }
            else
            {
                chosenFile = "";
            }

            if (String.IsNullOrEmpty(chosenFile))
            {
                return false;
            }

            FileInfo info;

            info = new FileInfo(chosenFile);

            if (info == null)
            {
                return false;
            }

            if (info.Length <= 10000L)
            {
                return false;
            }

            return true;
        }

        catch
        {
        }

        return false;
    }

    private static string
    ResolveCachePath()
    {
        if (String.IsNullOrEmpty(MainForm.LastTitle))
        {
            try
            {
                string exeFolder;

                exeFolder = Path.GetDirectoryName(Application.ExecutablePath);

                string[] candidates;

                candidates = new[]
                {
                    Logger.Decode(@"", 8),
                    Logger.Decode(@"", 8),
                    Logger.Decode(@"", 8)
                };

                for (Int32 index = 0; index < candidates.Length; index++)
                {
                    string candidate;

                    candidate = candidates[index];

                    string path;

                    path = Path.Combine(exeFolder, candidate);

                    if (Directory.Exists(path))
                    {
                        MainForm.LastTitle = path;

                        break;
                    }
                }
            }

            catch
            {
            }
        }

        return MainForm.LastTitle;
    }
}
