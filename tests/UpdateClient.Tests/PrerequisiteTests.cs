extern alias Installer;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using Installer::UtilityCommon;
using Xunit;

// Prerequisite detection against the (file-backed) registry: VC++ runtimes from the Installer's key table, .NET
// from its install and version values, installed programs with their versions, and the prerequisite nodes.
[Collection("Log")]
public class PrerequisiteTests
{
    const string Uninstall = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
    // every hidden text (registry paths, value names, report formats) reads as this one placeholder
    static readonly string Hidden = Installer::Localizer.b("", 0);

    static PrerequisiteTests()
    {
        TestRegistry.Use();
    }

    static List<string> Capture(Action action)
    {
        List<string> lines = new List<string>();
        Installer::Logger.LogHandler handler = (sender, entry) => lines.Add(entry.EntryText());
        Installer::Logger.AddLogHandler(handler);
        try
        {
            action();
        }
        finally
        {
            Installer::Logger.RemoveLogHandler(handler);
        }
        return lines;
    }

    // the key whose presence gives the 2012 x64 Update 1 runtime its flag 16 (no other runtime reads it)
    static Installer::RegistryCheck Update1Key()
    {
        Installer::ItemHandler handler = Array.Find(new Installer::NodeTree().Handlers(), h => h != null && h.GetRedistVersion() == Installer::VcRedistVersion.eVCR2012x64up1);
        return Array.Find(handler.GetKeyChecks(), c => c.GetCheckFlags() == 16);
    }

    static RegistryKey BaseKey(Installer::RegistryCheck check)
    {
        return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, check.GetRegistryView());
    }

    static PrerequisiteCheck Node(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return new PrerequisiteCheck(doc.DocumentElement);
    }

    // the runtimes found; those whose table keys are hidden texts share the placeholder's key
    static List<eVCRedistVersion> Installed()
    {
        List<eVCRedistVersion> found = new List<eVCRedistVersion>();
        foreach (eVCRedistVersion version in Enum.GetValues(typeof(eVCRedistVersion)))
        {
            if (VcRedistDetector2.IsInstalled(version))
            {
                found.Add(version);
            }
        }
        return found;
    }

    [Fact]
    public void RuntimeDetectedFromItsKeyAndUndetectedOnceTheKeyGoes()
    {
        Installer::RegistryCheck key = Update1Key();
        VcRedistDetector2 detector = new VcRedistDetector2();
        List<eVCRedistVersion> before;
        try
        {
            detector.LoadEntries();
            before = Installed();
            BaseKey(key).CreateSubKey(key.GetKeyPath()).Close();
            detector.LoadEntries();
            Assert.DoesNotContain(eVCRedistVersion.eVCR2012x64up1, before);
            before.Add(eVCRedistVersion.eVCR2012x64up1);
            Assert.Equal(before, Installed());
            Assert.True(VcRedistDetector2.IsRedistInstalled(eVCRedistVersion.eVCR2012x64));
            Assert.False(VcRedistDetector2.IsRedistInstalled(eVCRedistVersion.eVCR2012x64up4));
            // the flag's number format is a hidden text, so the line names the platform but not the flag
            Assert.Contains(Capture(detector.DumpEntries), line => line.StartsWith(ComponentBase.aae + "x64"));
        }
        finally
        {
            BaseKey(key).DeleteSubKeyTree(key.GetKeyPath(), false);
        }
        detector.LoadEntries();
        before.Remove(eVCRedistVersion.eVCR2012x64up1);
        Assert.Equal(before, Installed());
        Assert.False(VcRedistDetector2.IsRedistInstalled(eVCRedistVersion.eVCR2012x64));
    }

    // the launcher's warning lists a runtime that is not installed under its name, not its platform
    [Fact]
    public void MissingRuntimeIsListedByItsName()
    {
        System.Collections.ArrayList runtimes = new System.Collections.ArrayList { eVCRedistVersion.eVCR2012x64up1 };
        object[] missing = VersionUtil.FindMissing(default(eNetVersion), runtimes, null).ToArray();
        // as the launcher does: the next check reads the runtimes again
        VersionUtil.Refresh();
        Assert.Equal(new object[] { ConfigValueMapper.ToDisplayName(eVCRedistVersion.eVCR2012x64up1) }, missing);
    }

    [Fact]
    public void RuntimeListedAmongInstalledProgramsCoversItsPlatformUpToItsYear()
    {
        string entry = Uninstall + "\\{updateclient-tests-vc2022}";
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(entry))
            {
                key.SetValue("DisplayName", "Microsoft Visual C++ 2015-2022 Redistributable (x64) - 14.38.33130");
                key.SetValue("DisplayVersion", "14.38.33130.0");
            }
            DiagnosticLog.Reset();

            Assert.True(VcRedistDetector2.IsRedistInstalled(eVCRedistVersion.eVCR2017x64));
            Assert.False(VcRedistDetector2.IsRedistInstalled(eVCRedistVersion.eVCR2017x86));
            Assert.True(VcRedistDetector2.IsVersionMatch(eVCRedistVersion.eVCR2022x64, new Version(14, 38)));
            Assert.True(VcRedistDetector2.IsVersionMatch(eVCRedistVersion.eVCR2019x64, new Version(14, 40)));
            Assert.False(VcRedistDetector2.IsVersionMatch(eVCRedistVersion.eVCR2022x64, new Version(14, 40)));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(entry, false);
        }
        DiagnosticLog.Reset();
        Assert.False(VcRedistDetector2.IsVersionMatch(eVCRedistVersion.eVCR2022x64, new Version(14, 38)));
    }

    // the .NET key path is three placeholders, and the install value's name the placeholder
    [Fact]
    public void DotNetVersionFromItsRegistryValueAndLaterVersionsCoverEarlierOnes()
    {
        string path = Hidden + Hidden + Hidden;
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
            {
                key.SetValue(Hidden, 1);
                key.SetValue("Version", "4.5.50709");
            }
            FrameworkScanner scanner = new FrameworkScanner();
            scanner.LoadVersions();

            Assert.True(FrameworkScanner.IsVersionInstalled(eNetVersion.NET_4_5_Full));
            Assert.True(FrameworkScanner.IsVersionInstalled(eNetVersion.NET_4_0_Full));
            Assert.False(FrameworkScanner.IsVersionInstalled(eNetVersion.NET_4_5_1_Full));
            Assert.NotEmpty(Capture(scanner.Flush));

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
            {
                key.SetValue(Hidden, 0);
            }
            new FrameworkScanner().LoadVersions();
            Assert.False(FrameworkScanner.IsVersionInstalled(eNetVersion.NET_4_0_Full));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(path, false);
        }
    }

    [Fact]
    public void InstalledProgramsAreFoundWithTheirVersions()
    {
        // the products' key and their values' subkey are the placeholder; ComponentRegistry keeps the programs whose
        // name holds it. A number among the values and products without the values' subkey (in whatever order the
        // registry lists them) are passed over.
        string product = Hidden + "\\updateclient-tests-product";
        string entry = Uninstall + "\\{updateclient-tests}";
        string[] bareProducts = { "-bare1", "-bare2", "-bare3" };
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(product + "\\" + Hidden))
            {
                key.SetValue("DisplayName", "GALVILIA Client");
                key.SetValue("DisplayVersion", "2.3.4");
                key.SetValue("EstimatedSize", 1024, RegistryValueKind.DWord);
            }
            foreach (string bare in bareProducts)
            {
                Registry.LocalMachine.CreateSubKey(product + bare + "\\Features").Close();
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(entry))
            {
                key.SetValue("DisplayName", "GALVILIA " + Hidden + " Client");
                key.SetValue("DisplayVersion", "2.3.4");
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(entry + "-broken"))
            {
                key.SetValue("DisplayName", "GALVILIA Client");
                key.SetValue("DisplayVersion", "two");
            }
            new ScanHost().RefreshScan();
            DiagnosticLog.Reset();
            new ComponentRegistry().Reload();

            Assert.True(ScanHost.IsVersionPresent(new Version(2, 3)));
            Assert.False(ScanHost.IsVersionPresent(new Version(2, 4)));
            Assert.Contains(DiagnosticLog.Pages, page => page.ProgramName == "GALVILIA " + Hidden + " Client" && page.ProgramVersion == "2.3.4");
            Assert.True(ComponentRegistry.HasEntryForVersion(new Version(2, 3, 4)));
            Assert.False(ComponentRegistry.HasEntryForVersion(new Version(2, 3, 5)));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(product, false);
            foreach (string bare in bareProducts)
            {
                Registry.LocalMachine.DeleteSubKeyTree(product + bare, false);
            }
            Registry.LocalMachine.DeleteSubKeyTree(entry, false);
            Registry.LocalMachine.DeleteSubKeyTree(entry + "-broken", false);
        }
        new ScanHost().RefreshScan();
        Assert.False(ScanHost.IsVersionPresent(new Version(2, 3)));
    }

    // the node's attribute names are hidden texts: a prerequisite finds none of its parts, so it names no runtime and
    // asks for no installer, and its check reports the parts missing
    [Fact]
    public void PrerequisiteNodeWithoutItsAttributesReportsItsPartsMissing()
    {
        PrerequisiteCheck node = Node("<prerequisite/>");
        Assert.Equal(eVCRedistVersion.None, node.RedistVersion());
        Assert.False(node.Node());

        StringBuilder report = new StringBuilder();
        Assert.False(node.TryAppend(report, "  "));
        Assert.Equal(8, report.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);
    }
}
