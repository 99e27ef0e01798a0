using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

// Registry-backed detection (VC++ runtimes, .NET, installed software). Mono's registry is file-backed:
// the machine hive goes to a temporary folder, set before the first registry use.
[Collection("Log")]
public class PrerequisiteDetectionTests
{
    static PrerequisiteDetectionTests()
    {
        string folder = Path.Combine(Path.GetTempPath(), "installer-tests-registry-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
    }

    private static List<string> Capture(Action action)
    {
        List<string> lines = new List<string>();
        Logger.LogHandler handler = (sender, entry) => lines.Add(entry.EntryText());
        Logger.AddLogHandler(handler);
        try
        {
            action();
        }
        finally
        {
            Logger.RemoveLogHandler(handler);
        }
        return lines;
    }

    private static ItemHandler HandlerOf(NodeTree tree, VcRedistVersion version)
    {
        ItemHandler[] handlers = (ItemHandler[])typeof(NodeTree).GetField("handlers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
        return Array.Find(handlers, h => h != null && h.GetRedistVersion() == version);
    }

    [Fact]
    public void RuntimeIsDetectedFromItsOwnTableKeyAndUndetectedWhenTheKeyGoes()
    {
        NodeTree tree = new NodeTree();
        RegistryCheck check = HandlerOf(tree, VcRedistVersion.eVCR2008x86).GetValueChecks()[0];
        Assert.Same(Registry.LocalMachine, check.GetHive());
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(check.GetKeyPath()))
            {
                key.SetValue(check.GetValueName(), "9.0.30729");
            }
            tree.Initialize();
            foreach (VcRedistVersion version in Enum.GetValues(typeof(VcRedistVersion)))
            {
                Assert.Equal(version == VcRedistVersion.eVCR2008x86, NodeTree.IsInstalled(version));
            }
            Assert.True(NodeTree.IsRedistInstalled(VcRedistVersion.eVCR2008x86));
            Assert.False(NodeTree.IsRedistInstalled(VcRedistVersion.eVCR2008x86sp1));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(check.GetKeyPath(), false);
        }
        tree.Initialize();
        Assert.False(NodeTree.IsInstalled(VcRedistVersion.eVCR2008x86));
    }

    [Fact]
    public void LaterRuntimeOfTheSameArchitectureSatisfiesAnEarlierOne()
    {
        EnvironmentPaths.senaryList.Add(BuildInfo.Parse("Visual C++ v2022 Redistributable 14.38.33130"));
        try
        {
            Assert.True(NodeTree.IsRedistInstalled(VcRedistVersion.eVCR2015x86));
            Assert.False(NodeTree.IsRedistInstalled(VcRedistVersion.eVCR2015x64));
            Assert.True(NodeTree.IsVersionInstalled(VcRedistVersion.eVCR2015x86, new Version(14, 0)));
            Assert.False(NodeTree.IsVersionInstalled(VcRedistVersion.eVCR2013x86, new Version(12, 0)));
        }
        finally
        {
            EnvironmentPaths.senaryList.Clear();
        }
    }

    // The .NET key path and the names of the Install and Release values are hidden texts, which read as the
    // placeholder: the key is three placeholders under the machine hive, and Release is the Install value, so it can
    // only be 1 once Install is 1.
    private static readonly string Placeholder = Logger.Decode2("", 6);
    private static readonly string DotNetKey = Placeholder + Placeholder + Placeholder;

    [Fact]
    public void DotNet48NeedsReleaseAtTheThresholdWhichTheHiddenNamesNeverReach()
    {
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DotNetKey))
            {
                key.SetValue("Version", "4.8.03761");
                key.SetValue(Placeholder, 1);
            }
            DotNetFrameworkInfo below = new DotNetFrameworkInfo();
            below.UpdateFramework(DotNetVersion.NET_4_8_Full);
            below.Initialize();
            Assert.Equal(1, below.GetReleaseKey());
            Assert.False(below.GetIsEnabled());

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DotNetKey))
            {
                key.SetValue(Placeholder, 528040);
            }
            DotNetFrameworkInfo atThreshold = new DotNetFrameworkInfo();
            atThreshold.UpdateFramework(DotNetVersion.NET_4_8_Full);
            atThreshold.Initialize();
            Assert.Equal(0, atThreshold.GetReleaseKey());
            Assert.False(atThreshold.GetIsEnabled());
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(DotNetKey, false);
        }
    }

    [Fact]
    public void DotNet40IsDetectedFromItsVersionRangeAndReported()
    {
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DotNetKey))
            {
                key.SetValue(Placeholder, 1);
                key.SetValue("Version", "4.0.30319");
            }
            DotNetFrameworkInfo full = new DotNetFrameworkInfo();
            full.UpdateFramework(DotNetVersion.NET_4_0_Full);
            full.Initialize();
            DotNetFrameworkInfo later = new DotNetFrameworkInfo();
            later.UpdateFramework(DotNetVersion.NET_4_5_Full);
            later.Initialize();

            Assert.True(full.GetIsEnabled());
            Assert.Equal("4.0.30319", full.GetPrefix());
            Assert.False(later.GetIsEnabled());
            Assert.Equal(Placeholder + EventBus.age + "4.0.30319" + Placeholder, full.GetDisplayName());
            Assert.Single(Capture(full.Refresh));
            Assert.Empty(Capture(later.Refresh));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(DotNetKey, false);
        }
    }

    // the .NET check of Tools › .NET 4.8 and of a deployment's prerequisites (CompatibilityGate) looks for the version
    // asked for, and keeps its answer until Initialize has it look again
    [Fact]
    public void GateLooksForTheVersionAskedForUntilInitialized()
    {
        CompatibilityGate.Initialize();
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DotNetKey))
            {
                key.SetValue(Placeholder, 1);
                key.SetValue("Version", "4.0.30319");
            }
            Assert.True(CompatibilityGate.IsPermitted(DotNetVersion.NET_4_0_Full));
            Assert.False(CompatibilityGate.IsPermitted(DotNetVersion.NET_4_8_Full));

            Registry.LocalMachine.DeleteSubKeyTree(DotNetKey, false);
            Assert.True(CompatibilityGate.IsPermitted(DotNetVersion.NET_4_0_Full));
            CompatibilityGate.Initialize();
            Assert.False(CompatibilityGate.IsPermitted(DotNetVersion.NET_4_0_Full));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(DotNetKey, false);
            CompatibilityGate.Initialize();
        }
    }

    [Fact]
    public void InstalledSoftwareIsListedWithItsVersion()
    {
        string product = "galvilia-client-product";
        string[] bareProducts = { "-bare1", "-bare2", "-bare3" };
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(product + "\\InstallProperties"))
            {
                key.SetValue("DisplayName", "GALVILIA Client");
                key.SetValue("DisplayVersion", "2.3.4");
            }
            // products without their properties' subkey are passed over, in whatever order the registry lists them
            foreach (string bare in bareProducts)
            {
                Registry.LocalMachine.CreateSubKey(product + bare + "\\Features").Close();
            }
            new ScanLauncher().Trigger();
            List<string> lines = Capture(InstalledSoftwareScanner.GetInstance().Refresh);

            Assert.Contains(EventBus.age + EventBus.age + "|DisplayName|GALVILIA Client", lines);
            Assert.Contains(EventBus.age + "|DisplayVersion|2.3.4", lines);
            Assert.True(ScanLauncher.CheckVersion(new Version(2, 3)));
            Assert.False(ScanLauncher.CheckVersion(new Version(2, 4)));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(product, false);
            foreach (string bare in bareProducts)
            {
                Registry.LocalMachine.DeleteSubKeyTree(product + bare, false);
            }
        }
        new ScanLauncher().Trigger();
        Assert.False(ScanLauncher.CheckVersion(new Version(2, 3)));
    }

    [Fact]
    public void VersionCheckerGivesNoVersionWhenNeitherTheRegistryNorTheCommandHasOne()
    {
        VersionChecker missing = new VersionChecker();
        missing.Initialize();
        Assert.Equal("", missing.DetectedVersion);
    }

    [Fact]
    public void WindowsNameFollowsMajorMinorAndBuild()
    {
        Assert.Equal("Windows 11", OsInfo.GetWindowsName(new Version(10, 0, 22000)));
        Assert.Equal("Windows 10", OsInfo.GetWindowsName(new Version(10, 0, 19045)));
        Assert.Equal("Windows 8.1.3", OsInfo.GetWindowsName(new Version(6, 3, 9603)));
        Assert.Equal("Windows NT 11.0", OsInfo.GetWindowsName(new Version(11, 0)));
        Assert.Equal("", OsInfo.ReadWmiOsDetails());
    }
}
