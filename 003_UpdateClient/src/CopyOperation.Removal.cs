/*
 * Removes the files an operation placed in its target folder, after first checking that the
 * operation is ready. The static constructor sets up state shared by all instances: an array
 * holding the platform directory separator, a pending list and a sorted path list with room for
 * 100 entries each, and a count of zero. Discard logs, calls EnsureReady with the path required,
 * and then deletes according to the module type. EnsureReady throws when base validation fails or
 * the path is empty, and Discard catches that or any deletion error, logs it and returns false.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

public partial class CopyOperation : ValidationItem
{
    public enum OperationKind
    {
        Unknown = 0,
        Pending = 1,
        Active = 2,
        Done = 3
    }

    static CopyOperation()
    {
        PathSeparators = new char[] { System.IO.Path.DirectorySeparatorChar };
        PendingItems = new ArrayList(100);
        ProcessPaths = new SortedList(100);
        ProcessedCount = 0;
    }

    public bool Discard(string InitialTabs)
    {
        bool result = false;
        if (InitialTabs == null)
        {
            InitialTabs = "";
        }
        try
        {
            ConfigNode.LogAtLevelA(InitialTabs + ConfigNode.FirstKey + Localizer.GetString("", 13) + this.DisplayName());
            this.EnsureReady(true);
            // Copy-method operations return true before any deletion, so nothing is removed for
            // them.
            if (this.InstallMethod() == UtilityCommon.eMethod.Copy)
            {
                return true;
            }
            switch (this.ExpectedResult())
            {
                // These two module types delete only the files directly inside the folder, so
                // subfolders and the folder itself remain.
                case UtilityCommon.eModuleType.RootFiles:
                case UtilityCommon.eModuleType.OnlyFiles:
                    if (Directory.Exists(this.ExpectedText()))
                    {
                        string[] strFiles = Directory.GetFiles(this.ExpectedText());
                        for (int i = 0; i < strFiles.Length; i++)
                        {
                            File.Delete(strFiles[i]);
                        }
                    }
                    break;
                // The recursive flag removes the folder and everything under it. Any module type
                // not listed here deletes nothing and still reports success.
                case UtilityCommon.eModuleType.AllFiles:
                    if (Directory.Exists(this.ExpectedText()))
                    {
                        DirectoryHelper.DeleteDirectory(this.ExpectedText(), true);
                    }
                    break;
            }
            result = true;
        }
        catch (Exception ex)
        {
            ConfigNode.LogAtLevelH(InitialTabs + ConfigNode.SecondKey + ex.Message);
            // The second error line is logged only when the extracted code is nonzero.
            int errorCode = ExceptionFormatter.GetHResult(ex);
            if (errorCode != 0)
            {
                ConfigNode.LogAtLevelH(string.Format(InitialTabs + ConfigNode.ThirdKey + Localizer.GetString("", 13), errorCode));
            }
            result = false;
        }
        return result;
    }

    public void EnsureReady(bool requirePath)
    {
        StringBuilder errors = new StringBuilder();
        // Validation messages collect in the builder, and on failure they become the exception
        // message, which Discard then logs.
        if (!base.TryAppend(errors, null))
        {
            throw new Exception(errors.ToString());
        }
        if (requirePath && string.IsNullOrEmpty(this.ExpectedText()))
        {
            throw new Exception(Localizer.GetString("", 11) + this.DisplayName() + Localizer.GetString("", 11));
        }
    }
}
