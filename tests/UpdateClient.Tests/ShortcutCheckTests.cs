using System;
using System.IO;
using Xunit;

// A shortcut of an update description: prepared for the install folder, then checked against the one on disk. Its
// attribute names are hidden texts: a shortcut finds no title, so it can't be prepared and is checked as missing.
public class ShortcutCheckTests
{
    [Fact]
    public void ShortcutWithoutItsTitleCantBePreparedAndIsCheckedAsMissing()
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.LoadXml("<shortcut/>");
        ShortcutItem2 shortcut = new ShortcutItem2(doc.DocumentElement);

        Assert.False(shortcut.LogAtLevelG(Path.GetTempPath()));
        Assert.Null(shortcut.Title());
        Assert.Equal(ItemKind2.b, shortcut.LogAtLevelD(""));
    }
}
