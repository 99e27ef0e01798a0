extern alias Installer;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using ModuleType = Installer::UtilityCommon.eModuleType;

// A module (CopyOperation) prepares its folders with a backup, extracts its archive, copies the files into its
// destination by its module type, runs its program, and can be rolled back. RunOperation works out the paths from
// hidden texts that read as the placeholder (it always fails): the tests set the paths it would set.
[Collection("Log")]
public class FileCopyTests : IDisposable
{
    private static readonly DateTime Stamp = new DateTime(2020, 1, 1, 12, 0, 0);

    private readonly string root = Path.Combine(Path.GetTempPath(), "updateclient-tests-copy-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(root))
        {
            Directory.Delete(root, true);
        }
    }

    private string Folder(string name, params string[] files)
    {
        string path = Path.Combine(root, name);
        Directory.CreateDirectory(path);
        for (int i = 0; i < files.Length; i += 2)
        {
            string file = Path.Combine(path, files[i]);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, files[i + 1]);
            File.SetLastWriteTime(file, Stamp);
        }
        return path;
    }

    // A module changed against the other configuration, with the paths RunOperation would set.
    private CopyOperation Module(ModuleType type, params string[] archived)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<module/>");
        CopyOperation module = new CopyOperation(document.DocumentElement);
        module.Kind = ItemKind.File2;
        module.basePath = Path.Combine(root, "cache");
        module.TargetDirectory = Path.Combine(module.basePath, "unpacked");
        module.backupPath = Path.Combine(module.basePath, "backup");
        module.DestinationPath(Path.Combine(root, "destination"));
        module.SetModuleType(type);
        module.FileName(Path.Combine(root, "module.zip"));
        new FastZip().CreateZip(module.RequiredVersion(), Folder("source", archived), true, null);
        return module;
    }

    private static string Text(string folder, string file)
    {
        return File.ReadAllText(Path.Combine(folder, file));
    }

    private static int Logged(Action action)
    {
        int logged = 0;
        DiagnosticLog.LogHandler handler = (sender, entry) => logged++;
        ConfigNode.Logged += handler;
        try
        {
            action();
        }
        finally
        {
            ConfigNode.Logged -= handler;
        }
        return logged;
    }

    [Fact]
    public void ModuleFilesAreExtractedAndCopiedWithABackupThenRolledBack()
    {
        string destination = Folder("destination", "old.txt", "old", "keep.txt", "keep");
        CopyOperation module = Module(ModuleType.OnlyFiles, "old.txt", "newer", "new.txt", "new");

        Assert.True(module.HostName());
        Assert.True(module.ExpectedCount());
        Assert.Equal(EntryStatus.Prepared, module.State);
        Assert.Equal("old", Text(module.backupPath, "old.txt"));
        Assert.True(module.SourceUrl());
        Assert.Equal(EntryStatus.Unpacked, module.State);
        Assert.True(module.Node());
        Assert.True(module.IsReady());
        Assert.Equal("newer", Text(destination, "old.txt"));
        Assert.Equal("new", Text(destination, "new.txt"));
        Assert.Equal("keep", Text(destination, "keep.txt"));

        Assert.True(module.IsEmpty());
        Assert.Equal(EntryStatus.a, module.State);
        Assert.Equal("old", Text(destination, "old.txt"));
        Assert.False(File.Exists(module.RequiredVersion()));
        Assert.False(Directory.Exists(module.TargetDirectory));
        Assert.True(module.LogAtLevelD(""));
        Assert.False(Directory.Exists(module.backupPath));
    }

    // A file of the same length and time as the archived one counts as unchanged and is not copied.
    [Fact]
    public void AnAllFilesModuleMergesTheWholeTreeAndSkipsUnchangedFiles()
    {
        string destination = Folder("destination", "same.txt", "AAAA", "older.txt", "old");
        File.SetLastWriteTime(Path.Combine(destination, "older.txt"), Stamp.AddDays(-1));
        CopyOperation module = Module(ModuleType.AllFiles, "same.txt", "BBBB", "older.txt", "newer", "sub/deep.txt", "deep");

        Assert.True(module.ExpectedCount() && module.SourceUrl() && module.Node());
        Assert.False(Directory.Exists(module.backupPath));
        Assert.Equal("AAAA", Text(destination, "same.txt"));
        Assert.Equal("newer", Text(destination, "older.txt"));
        Assert.Equal("deep", Text(Path.Combine(destination, "sub"), "deep.txt"));
    }

    // System files are copied without a backup: a rollback only removes what was extracted.
    [Fact]
    public void ASystemFilesModuleCopiesTopLevelFilesWithoutABackup()
    {
        string destination = Folder("destination", "old.txt", "old");
        CopyOperation module = Module(ModuleType.SystemFiles, "old.txt", "newer", "sub/deep.txt", "deep");

        Assert.True(module.ExpectedCount() && module.SourceUrl() && module.Node());
        Assert.Equal("newer", Text(destination, "old.txt"));
        Assert.False(Directory.Exists(Path.Combine(destination, "sub")));
        Assert.False(Directory.Exists(module.backupPath));

        Assert.True(module.IsEmpty());
        Assert.Equal("newer", Text(destination, "old.txt"));
        Assert.False(Directory.Exists(module.TargetDirectory));
    }

    [Fact]
    public void AMissingOrBrokenArchiveAndABlockedDestinationAreReported()
    {
        Folder("destination");
        CopyOperation module = Module(ModuleType.RootFiles, "new.txt", "new");
        Assert.True(module.ExpectedCount());
        Assert.False(module.Node());

        File.WriteAllText(module.RequiredVersion(), "not a zip");
        Assert.True(Logged(() => Assert.False(module.SourceUrl())) > 0);
        File.Delete(module.RequiredVersion());
        Assert.True(Logged(() => Assert.False(module.SourceUrl())) > 0);
        Assert.Equal(EntryStatus.Prepared, module.State);

        ZipHelper.MyFastZip zip = new ZipHelper.MyFastZip();
        Assert.False(zip.ExtractZip(module.RequiredVersion(), module.TargetDirectory));
        Assert.NotNull(zip.ExtractDetails.extractIOException);
        Assert.StartsWith("Error Extracting " + module.RequiredVersion(), (string)Assert.Single(zip.Failures));

        CopyOperation blocked = Module(ModuleType.OnlyFiles, "new.txt", "new");
        Assert.True(blocked.ExpectedCount() && blocked.SourceUrl());
        blocked.DestinationPath(blocked.RequiredVersion());
        Assert.True(Logged(() => Assert.False(blocked.Node())) > 0);
        Assert.Equal(EntryStatus.Unpacked, blocked.State);
    }

    // A module's name, title, path and parameters are read under hidden names: an installed module finds none of them,
    // so its removal stops at its check and leaves its files.
    [Fact]
    public void RemovingAModuleWithoutItsAttributesLeavesItsFiles()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<module/>");
        CopyOperation module = new CopyOperation(document.DocumentElement);
        module.DestinationPath(Folder("destination", "a.txt", "a", "sub/b.txt", "b"));
        module.SetModuleType(ModuleType.AllFiles);
        Assert.True(Logged(() => Assert.False(module.Discard(""))) > 0);
        Assert.True(File.Exists(Path.Combine(module.ExpectedText(), "a.txt")));
    }

    [Fact]
    public void AModuleWithoutParametersGetsNoPaths()
    {
        CopyOperation module = Module(ModuleType.Unknown);
        Assert.False(module.RunOperation(root, null, false));
        Assert.Equal(EntryStatus.Pending, module.State);
        Assert.False(module.Succeeded());

        module.State = EntryStatus.DelayLoad;
        Assert.True(module.RunOperation(root, null, false));
        Assert.True(module.Succeeded());
    }

    private string Script(string body)
    {
        string path = Path.Combine(Folder("bin"), "setup.sh");
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        Process.Start("chmod", "+x " + path).WaitForExit();
        return path;
    }

    [Fact]
    public void TheModulesProgramRunsOnceItsFilesAreInPlace()
    {
        CopyOperation module = Module(ModuleType.OnlyFiles, "new.txt", "new");
        module.mergedPath = Script("exit 0");
        ArrayList failures = new ArrayList();
        bool restart = false;
        Assert.False(module.RunAndReport(failures, ref restart));
        Assert.Single(failures);

        module.State = EntryStatus.l;
        failures.Clear();
        Assert.True(module.RunAndReport(failures, ref restart));
        Assert.Empty(failures);

        module.mergedPath = Path.Combine(root, "missing.sh");
        Assert.False(module.RunAndReport(failures, ref restart));
        Assert.StartsWith("Error : 2", (string)Assert.Single(failures));
        Assert.False(restart);
    }

    [Fact]
    public void AFolderScanListsItsSubfoldersAndFiles()
    {
        string folder = Folder("scan", "a.txt", "a", "b.zip", "b", "sub/c.txt", "c");

        DirectoryScanner scanner = new DirectoryScanner(" " + folder + " ");
        Assert.True(scanner.IsScanned());
        Assert.Equal(new[] { Path.Combine(folder, "sub") }, scanner.Directories());
        Assert.Equal(2, scanner.FileCount());

        DirectoryScanner missing = new DirectoryScanner(Path.Combine(root, "missing"));
        Assert.False(missing.IsScanned());
        Assert.Empty(missing.Directories());
        Assert.Equal(0, missing.FileCount());
    }

    // The documents, local and shared data folders of the product do not exist on this machine.
    [Fact]
    public void MissingDataFoldersAreReported()
    {
        ArrayList problems = new ArrayList();
        Assert.False(Installer::FileSystemPaths.CollectPaths(problems));
        Assert.True(problems.Count >= 3);
        Assert.False(Installer::FileSystemPaths.CollectAllPaths());
    }
}
