using System;
using System.IO;
using System.Xml;
using Xunit;

// Shortcuts of a package description (ShortcutItem). Its paths are expanded through PathTokens, whose encoded
// tokens decode to "", so a description with icon, target and working folder can't be prepared: a shortcut is
// never made from it, only an existing one removed.
[Collection("Log")]
public class ShortcutTests
{
    static ShortcutTests()
    {
        EncodedNames.Set(typeof(ShortcutEntry), "TargetAttribute", "file");
        EncodedNames.Set(typeof(ShortcutEntry), "LocationAttribute", "location");
        EncodedNames.Set(typeof(ShortcutEntry), "WorkingDirectoryAttribute", "folder");
    }

    [Fact]
    public void ShortcutIsRemovedWithItsEmptyStartMenuFolderButNotRemade()
    {
        string menu = Path.Combine(Path.GetTempPath(), "installer-tests-menu-" + Guid.NewGuid().ToString("N"));
        string folder = Path.Combine(menu, "Galvilia");
        string link = Path.Combine(folder, "Galvilia.lnk");
        XmlDocument document = new XmlDocument();
        document.LoadXml("<Shortcut file='Galvilia.lnk' location='StartMenu' folder='" + folder + "' />");
        ShortcutItem shortcut = new ShortcutItem(document.DocumentElement);
        try
        {
            // the start menu folder is "" under Mono, so the menu entry lands in the named folder
            Assert.True(shortcut.ReportInfo(@"C:\Product"));
            Assert.Equal(Weight.Second, shortcut.Node());
            Directory.CreateDirectory(folder);
            File.WriteAllText(link, "TargetPath=C:\\Product\\Galvilia.exe");
            Assert.Equal(Weight.First, shortcut.Node());

            Assert.True(shortcut.IsNodeMissing());
            Assert.False(File.Exists(link));
            Assert.False(Directory.Exists(folder));
            Assert.True(Directory.Exists(menu));

            Directory.CreateDirectory(folder);
            File.WriteAllText(link, "TargetPath=C:\\Product\\Galvilia.exe");
            Assert.False(shortcut.HasUpdate());
            Assert.False(File.Exists(link));
        }
        finally
        {
            Directory.Delete(menu, true);
        }
    }
}
