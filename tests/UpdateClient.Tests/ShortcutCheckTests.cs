using System;
using System.IO;
using Xunit;

// A shortcut of an update description: prepared for the install folder, then checked against the one on disk.
public class ShortcutCheckTests
{
    [Fact]
    public void ShortcutCheckedAgainstTheOneOnDisk()
    {
        EncodedNames.Set(typeof(ShortcutItem), "TitleKey", "title");
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.LoadXml("<shortcut title='UpdateClientTests-" + Guid.NewGuid().ToString("N") + ".lnk'/>");
        ShortcutItem2 shortcut = new ShortcutItem2(doc.DocumentElement);

        Assert.True(shortcut.LogAtLevelG(Path.GetTempPath()));
        string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), shortcut.Title());
        Assert.Equal(ItemKind2.b, shortcut.LogAtLevelD(""));

        // present, but the description is incomplete (no target): the check ends in an error
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "");
        try
        {
            Assert.Equal(ItemKind2.a, shortcut.LogAtLevelD(""));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
