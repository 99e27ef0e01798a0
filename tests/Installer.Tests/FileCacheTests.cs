using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

// A package item (CacheManager) prepares its folders, extracts its archive from the cache, copies the files into
// the target with a backup, runs its program, and can be rolled back. TryCopy works out the paths from the item's
// folder attribute, whose name is a hidden text (it always fails here): the tests set the paths it would set. The
// item's action and lock attributes are hidden names too: each item installs and none is locked.
[Collection("Log")]
public class FileCacheTests : IDisposable
{
    private static readonly DateTime Stamp = new DateTime(2020, 1, 1, 12, 0, 0);

    private readonly string root = Path.Combine(Path.GetTempPath(), "installer-tests-cache-" + Guid.NewGuid().ToString("N"));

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
            File.WriteAllText(Path.Combine(path, files[i]), files[i + 1]);
            File.SetLastWriteTime(Path.Combine(path, files[i]), Stamp);
        }
        return path;
    }

    private CacheManager Item(FileScope scope, params string[] archived)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<Item><R>20000</R></Item>");
        CacheManager item = new CacheManager(document.DocumentElement);
        item.pagePath = Path.Combine(root, "cache");
        item.basePath = Path.Combine(item.pagePath, "base");
        item.backupPath = Path.Combine(item.pagePath, "backup");
        item.SetFolder(Path.Combine(root, "target"));
        item.SetReply(scope);
        item.SetOrder(Path.Combine(root, "item.zip"));
        new FastZip().CreateZip(item.Release(), Folder("source", archived), true, null);
        return item;
    }

    private static string Text(string folder, string file)
    {
        return File.ReadAllText(Path.Combine(folder, file));
    }

    private static List<LogEntry> Logged(Action action)
    {
        List<LogEntry> entries = new List<LogEntry>();
        Logger.LogHandler handler = (sender, entry) => entries.Add(entry);
        Logger.AddLogHandler(handler);
        try
        {
            action();
        }
        finally
        {
            Logger.RemoveLogHandler(handler);
        }
        return entries;
    }

    [Fact]
    public void FilesAreExtractedAndCopiedWithABackupThenRolledBack()
    {
        string target = Folder("target", "old.txt", "old", "keep.txt", "keep");
        CacheManager item = Item(FileScope.OnlyFiles, "old.txt", "newer", "new.txt", "new");

        Assert.True(item.Path());
        Assert.True(item.Order());
        Assert.Equal("old", Text(item.backupPath, "old.txt"));
        Assert.True(item.Folder());
        Assert.Equal(ExecutionState.Loaded, item.State2);
        Assert.Equal("new", Text(item.basePath, "new.txt"));
        Assert.True(item.Node());
        Assert.Equal(ExecutionState.Copied, item.State2);
        Assert.Equal("newer", Text(target, "old.txt"));
        Assert.Equal("new", Text(target, "new.txt"));
        Assert.Equal("keep", Text(target, "keep.txt"));

        Assert.True(item.IsNodeMissing());
        Assert.Equal("old", Text(target, "old.txt"));
        Assert.False(File.Exists(item.Release()));
        Assert.False(Directory.Exists(item.basePath));
        Assert.Equal(ExecutionState.a, item.State2);
        Assert.True(item.ReportDebug(""));
        Assert.False(Directory.Exists(item.backupPath));
    }

    [Fact]
    public void AFolderItemMovesTheOldFolderAsideAndBackOnRollback()
    {
        string target = Folder("target", "old.txt", "old");
        CacheManager item = Item(FileScope.AllFiles, "new.txt", "new");

        Assert.True(item.Order() && item.Folder() && item.Node());
        Assert.Equal("new", Text(target, "new.txt"));
        Assert.False(File.Exists(Path.Combine(target, "old.txt")));
        Assert.Equal("old", Text(item.backupPath, "old.txt"));
        Assert.False(Directory.Exists(item.basePath));

        Assert.True(item.IsNodeMissing());
        Assert.Equal("old", Text(target, "old.txt"));
        Assert.False(File.Exists(Path.Combine(target, "new.txt")));
    }

    [Fact]
    public void AFailingCopyIsReportedAndStopsTheItem()
    {
        Folder("target", "old.txt", "old");
        CacheManager unextracted = Item(FileScope.RootFiles, "new.txt", "new");
        Assert.True(unextracted.Order());
        Assert.False(unextracted.Node());

        unextracted.State2 = ExecutionState.Loaded;
        Directory.Delete(unextracted.basePath);
        List<LogEntry> warnings = Logged(() => Assert.False(unextracted.Node()));
        Assert.NotEmpty(warnings.FindAll(entry => entry.EntryLevel() == LogLevel.Warning));
        Assert.Equal(ExecutionState.Loaded, unextracted.State2);
    }

    [Fact]
    public void AMissingOrBrokenArchiveIsNotExtracted()
    {
        Folder("target");
        CacheManager item = Item(FileScope.OnlyFiles, "new.txt", "new");
        Assert.True(item.Order());
        File.WriteAllText(item.Release(), "not a zip");
        Assert.False(item.Folder());
        File.Delete(item.Release());
        Assert.False(item.Folder());
        Assert.Equal(ExecutionState.Failed, item.State2);

        ArchiveScanner scanner = new ArchiveScanner();
        Assert.False(scanner.ScanEntry(Path.Combine(root, "absent.zip"), item.basePath));
        Assert.NotNull(scanner.State().extractIOException);
        Assert.Single(scanner.ErrorLog());
    }

    private string Script(string body)
    {
        string path = Path.Combine(Folder("bin"), "setup.sh");
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        Process.Start("chmod", "+x " + path).WaitForExit();
        return path;
    }

    [Fact]
    public void TheItemsProgramRunsOnceItsFilesAreInPlace()
    {
        CacheManager item = Item(FileScope.OnlyFiles, "new.txt", "new");
        item.resultPath = Script("exit 0");
        ArrayList failures = new ArrayList();
        bool reboot = false;
        Assert.False(item.TryRunProcess(failures, ref reboot));
        Assert.Single(failures);

        item.State2 = ExecutionState.Copied;
        failures.Clear();
        Assert.True(item.TryRunProcess(failures, ref reboot));
        Assert.Empty(failures);

        item.resultPath = Script("exit 5");
        Assert.False(item.TryRunProcess(failures, ref reboot));
        Assert.Single(failures);
        Assert.False(reboot);
    }
}
