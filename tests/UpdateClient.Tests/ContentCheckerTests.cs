extern alias Installer;
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

// An update description loaded into ContentChecker. The name of its root element is a hidden text (it reads as the
// placeholder), and so are the names of its sections and attributes: a description under any other root is not
// loaded, from a file, a text or a path, and a folder's import stops at its update file.
[Collection("Log")]
public class ContentCheckerTests
{
    [Fact]
    public void DescriptionThatCannotBeLoaded()
    {
        string path = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(path, "<package/>");
        try
        {
            Assert.Throws<Exception>(() => ContentChecker.FromText(path));
        }
        finally
        {
            File.Delete(path);
        }
        Assert.Throws<Exception>(() => ContentChecker.FromXml(""));
        Assert.Throws<Exception>(() => ContentChecker.FromText(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "update.xml")));
        // the path template is a hidden text: nothing is loaded from a path
        Assert.Null(ContentChecker.FromPath("update.xml"));
        Assert.Throws<Exception>(() => ConfigFile.ResolvePath("a/b"));
    }

    // The import of a folder, as FolderProcessor.ImportDirectory joins it: the folder's update file is read as a
    // description, which is not loaded, so nothing is imported.
    [Fact]
    public void FolderImportStopsAtItsUpdateFile()
    {
        string folder = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "client.update"), "<package/>");
        List<string> warnings = new List<string>();
        ArchiveJob.AddLogListener((sender, entry) => warnings.Add(entry.EntryText()));
        try
        {
            ArchiveJob loader = ArchiveJob.CreateAlternate();
            loader.Label = folder;
            Assert.Null(loader.LoadEntry(null));
            Assert.Contains(warnings, line => line.StartsWith("XmlDocument Exception: "));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    // A start-up run over a folder whose files are cleared once taken (any folder that is neither local, a share nor a
    // mapped drive: under Mono, every folder): a folder whose files hold no archive to take keeps them; once its one
    // update file (named by a hidden text, the placeholder) is copied out, the folder is cleared.
    [Fact]
    public void StartUpRunClearsOnlyAFolderItTookFrom()
    {
        string folder = Path.Combine(Path.GetTempPath(), "startup-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "kept");
        FolderProcessor.basePath = folder;
        Installer::MessageDialog.SuppressDialogs = true;
        try
        {
            FolderProcessor.ExecuteRun(null, true, false, false, false, null, null, new CompletionCallback());
            Assert.True(File.Exists(Path.Combine(folder, "notes.txt")));

            File.WriteAllText(Path.Combine(folder, "Placeholder"), "update");
            FolderProcessor.ExecuteRun(null, true, false, false, false, null, null, new CompletionCallback());
            Assert.Empty(Directory.GetFiles(folder));
        }
        finally
        {
            Installer::MessageDialog.SuppressDialogs = false;
            FolderProcessor.basePath = null;
            Directory.Delete(folder, true);
        }
    }

    // The start-up run's archive check: an archive is extracted when it holds the update file (its hidden name, matched
    // in any case) and a folder entry written with a backslash (kept as it is written: the writer's name transform is
    // off), and copied as it is when it holds neither.
    [Fact]
    public void AnArchiveMatchesByItsUpdateFileAndItsBackslashFolderEntry()
    {
        string path = Path.Combine(Path.GetTempPath(), "archive-" + Guid.NewGuid().ToString("N") + ".zip");
        try
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)) { NameTransform = null })
            {
                zip.PutNextEntry(new ZipEntry("placeholder"));
                zip.PutNextEntry(new ZipEntry("bin\\"));
            }
            ZipNameIndex index = new ZipNameIndex(path);
            Assert.True(index.IsFullyMatched());
            Assert.False(index.IsUnmatched());
        }
        finally
        {
            File.Delete(path);
        }
    }
}
