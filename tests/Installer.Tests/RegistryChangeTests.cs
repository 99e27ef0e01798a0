using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Xunit;

// Registry values written, compared, read back and removed under a key of the machine hive (Mono's file-backed
// registry in the temporary folder that PrerequisiteDetectionTests sets). A package's registry item reads its
// attributes under hidden names, so it finds none: DeploymentTests shows what the deployment does with it.
[Collection("Log")]
public class RegistryChangeTests
{
    private const string KeyPath = @"SOFTWARE\Galvilia\InstallerTests";

    static RegistryChangeTests()
    {
        RuntimeHelpers.RunClassConstructor(typeof(PrerequisiteDetectionTests).TypeHandle);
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
                mine.WriteTo(key, "Paths", WriteMode.Update);
                Assert.Equal(new string[] { "b", "c" }, (string[])key.GetValue("Paths"));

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
