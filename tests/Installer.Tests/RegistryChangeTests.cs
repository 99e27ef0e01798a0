using System;
using System.Runtime.CompilerServices;
using System.Xml;
using Microsoft.Win32;
using Xunit;

// Registry values written, compared, read back and removed under a key of the machine hive (Mono's file-backed
// registry in the temporary folder that PrerequisiteDetectionTests sets).
[Collection("Log")]
public class RegistryChangeTests
{
    private const string KeyPath = @"SOFTWARE\Galvilia\InstallerTests";

    static RegistryChangeTests()
    {
        RuntimeHelpers.RunClassConstructor(typeof(PrerequisiteDetectionTests).TypeHandle);
        EncodedNames.Set(typeof(RegistryItem), "HiveAttribute", "hive");
        EncodedNames.Set(typeof(RegistryItem), "NameAttribute", "key");
        EncodedNames.Set(typeof(RegistryItem), "PathAttribute", "value");
        EncodedNames.Set(typeof(RegistryItem), "ValueAttribute", "data");
    }

    private static RegistrySetting SettingOf(string data)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<Registry hive='LocalMachine' key='" + KeyPath + "' value='InstallDir' data='" + data + "' />");
        return new RegistrySetting(document.DocumentElement);
    }

    // Values are expanded through PathTokens, whose encoded tokens decode to "": only an empty value gets through.
    [Fact]
    public void RegistryItemIsWrittenReadBackAndRemovedWithItsKey()
    {
        RegistrySetting setting = SettingOf("");
        try
        {
            Assert.True(setting.ReportTrace(@"C:\Product"));
            Assert.Equal(Weight.Second, setting.FullPath());
            Assert.True(setting.WriteValue(true));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath))
            {
                Assert.Equal("", key.GetValue("InstallDir"));
            }
            Assert.Equal(Weight.Fourth, setting.FullPath());
            Assert.Equal(Grade.Second, setting.Node());

            Assert.True(setting.IsNodeMissing());
            Assert.Null(Registry.LocalMachine.OpenSubKey(KeyPath));
            Assert.Equal(Weight.Second, setting.FullPath());

            RegistrySetting expanded = SettingOf("%PRODUCT%");
            Assert.False(expanded.ReportTrace(@"C:\Product"));
            Assert.False(expanded.WriteValue(false));
            Assert.Null(Registry.LocalMachine.OpenSubKey(KeyPath));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
        }
    }

    [Fact]
    public void ListValuesAreMergedOnUpdateAndOnlyTheOwnEntriesRemoved()
    {
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath))
            {
                key.SetValue("Paths", new string[] { "a", "b" }, RegistryValueKind.MultiString);
                RegistryValue mine = RegistryValue.Create("b\nc", RegistryValueKind.MultiString, null);
                Assert.False(RegistryValue.AreEqual(RegistryValue.FromObject(key.GetValue("Paths")), mine, WriteMode.Update));

                mine.WriteTo(key, "Paths", WriteMode.Update);
                RegistryValue merged = RegistryValue.FromObject(key.GetValue("Paths"));
                Assert.Equal(new string[] { "a", "b", "c" }, merged.AsStringArray());
                Assert.True(RegistryValue.AreEqual(merged, mine, WriteMode.Update));
                Assert.False(RegistryValue.AreEqual(merged, mine, WriteMode.Overwrite));

                mine.ReadFrom(key, "Paths", WriteMode.Update);
                Assert.Equal(new string[] { "a" }, (string[])key.GetValue("Paths"));
                mine.ReadFrom(key, "Paths", WriteMode.Overwrite);
                Assert.Null(key.GetValue("Paths"));

                RegistryValue number = RegistryValue.Create("70000", RegistryValueKind.DWord, null);
                number.WriteTo(key, "Count", WriteMode.Update);
                Assert.Equal(70000, key.GetValue("Count"));
                Assert.True(RegistryValue.AreEqual(RegistryValue.FromObject(key.GetValue("Count")), number, WriteMode.Update));
                Assert.Throws<Exception>(() => RegistryValue.Create("many", RegistryValueKind.DWord, null).WriteTo(key, "Count", WriteMode.Update));
            }
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);
        }
    }
}
