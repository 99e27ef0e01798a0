using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using Xunit;

// I2, deploy a package: DeploymentTask.CreateDefault() with the sample package (Data/package.xml) written into
// a temporary folder, the installed packages kept in another (PageCache2), registry changes in the temporary
// registry of PrerequisiteDetectionTests.
[Collection("Log")]
public class DeploymentTests : IDisposable
{
    private const string ItemKey = @"SOFTWARE\Galvilia\Deploy";

    private readonly string folder = Path.Combine(Path.GetTempPath(), "installer-tests-deploy-" + Guid.NewGuid().ToString("N"));

    static DeploymentTests()
    {
        RuntimeHelpers.RunClassConstructor(typeof(PrerequisiteDetectionTests).TypeHandle);
        EncodedNames.Set(typeof(RegistryItem), "HiveAttribute", "hive");
        EncodedNames.Set(typeof(RegistryItem), "NameAttribute", "key");
        EncodedNames.Set(typeof(RegistryItem), "PathAttribute", "value");
        EncodedNames.Set(typeof(RegistryItem), "ValueAttribute", "data");
        EncodedNames.Set(typeof(ShortcutEntry), "TargetAttribute", "file");
        EncodedNames.Set(typeof(ShortcutEntry), "LocationAttribute", "location");
        EncodedNames.Set(typeof(ShortcutEntry), "WorkingDirectoryAttribute", "folder");
        MessageDialog.SuppressDialogs = true;
    }

    public DeploymentTests()
    {
        Directory.CreateDirectory(folder);
        EncodedNames.Set(typeof(PageCache2), "basePath", Path.Combine(folder, "installed"));
    }

    public void Dispose()
    {
        Registry.LocalMachine.DeleteSubKeyTree(ItemKey, false);
        Directory.Delete(folder, true);
    }

    private string Target
    {
        get { return Path.Combine(folder, "target"); }
    }

    // The sample package less the named sections, plus the given XML, as <folder>/galvilia.xml.
    private string Package(string extra, params string[] dropped)
    {
        XmlDocument document = new XmlDocument();
        document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "package.xml"));
        foreach (string section in dropped)
        {
            document.DocumentElement.RemoveChild(document.DocumentElement.SelectSingleNode(section));
        }
        document.DocumentElement.InnerXml += extra;
        string path = Path.Combine(folder, "galvilia.xml");
        document.Save(path);
        return path;
    }

    private static object DeployedValue()
    {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ItemKey))
        {
            return key == null ? null : key.GetValue("Deployed");
        }
    }

    // The changes themselves (RunDeployment): Execute reaches them once the package has passed its check, which
    // the sample never does (its entry and item checks read encoded attribute names, see MainFormTests' Start).
    private static ExecutionResult Apply(DeploymentTask task, ConfigChecker config)
    {
        task.Current = config;
        MethodInfo run = typeof(DeploymentTask).GetMethod("RunDeployment", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((ModeHolder)run.Invoke(task, new object[] { config, false, null })).CurrentMode;
    }

    // Execute looks the package up by the name it is given (DirectoryTransferTask.FindNode takes it for a path):
    // a bare name is no file, so nothing is loaded, the run reports Code32500 and changes nothing.
    [Fact]
    public void DeploymentOfANameThatIsNoFileStopsAndChangesNothing()
    {
        Package("");
        DeploymentTask task = DeploymentTask.CreateDefault();
        StatusEventArgs failure = null;
        NoteHolder handler = (sender, e) => failure = e;
        DeploymentTask.Failed += handler;
        try
        {
            Assert.Equal(ExecutionResult.Failed, task.Execute("galvilia", folder, Target, false, false, false, false, null));
        }
        finally
        {
            DeploymentTask.Failed -= handler;
        }
        Assert.Equal(ErrorCode2.Code32500, failure.GetCode());
        Assert.Null(task.Current);
        Assert.Null(DeployedValue());
        Assert.False(Directory.Exists(Target));
    }

    [Fact]
    public void PackageIsDeployedAndRecordedAndASecondRunChangesNothing()
    {
        string path = Package("", "Settings");
        DeploymentTask task = DeploymentTask.CreateDefault();
        ConfigChecker config = task.FindNode(path);
        config.g(Target);

        Assert.Equal(ExecutionResult.Succeeded, Apply(task, config));
        Assert.Equal("", DeployedValue());
        Assert.True(Directory.Exists(Target));
        Assert.Equal(Target, RegistrySettings.ReadSetting(config));
        ConfigChecker installed = PageCache2.OpenPage(path, true, true);
        Assert.True(installed.IsFlagSet());
        Assert.Equal(Target, installed.InstallPath);
        Assert.Equal(path, installed.GetSource());

        Registry.LocalMachine.DeleteSubKeyTree(ItemKey, false);
        ConfigChecker again = task.FindNode(path);
        again.g(Target);
        ChangeSet changes = again.k(installed, CompareMode.b);
        Assert.False(changes.HasPending());
        Assert.Equal(0, changes.Revision);
        Assert.Equal(ExecutionResult.Succeeded, Apply(task, again));
        Assert.Null(DeployedValue());

        Assert.True(RegistrySettings.TryRemoveSetting(config));
        Assert.Null(RegistrySettings.ReadSetting(config));
    }

    // A shortcut is prepared but can't be made (its paths go through PathTokens' encoded tokens, see
    // ShortcutTests): the package is deployed with a warning. An environment setting can't be prepared (its
    // scope attribute is encoded, and the process scope is refused), nor can a file item (CacheManager.TryCopy,
    // see FileCacheTests): then the run fails before anything changes.
    [Fact]
    public void PackageWithAnItemThatCantBeAppliedReportsItsResult()
    {
        string menu = Path.Combine(folder, "menu");
        Package("<Shortcuts><Shortcut file='Galvilia.lnk' location='StartMenu' folder='" + menu + "' /></Shortcuts>", "Settings");
        Assert.Equal(ExecutionResult.Warning, Apply(DeploymentTask.CreateDefault(), Prepared()));
        Assert.Equal("", DeployedValue());
        Assert.False(File.Exists(Path.Combine(menu, "Galvilia.lnk")));

        Registry.LocalMachine.DeleteSubKeyTree(ItemKey, false);
        PageCache2.DeleteFile("galvilia");
        Package("");
        Assert.Equal(ExecutionResult.Failed, Apply(DeploymentTask.CreateDefault(), Prepared()));
        Package("<Files><File /></Files>", "Settings");
        Assert.Equal(ExecutionResult.Failed, Apply(DeploymentTask.CreateDefault(), Prepared()));
        Assert.Null(DeployedValue());
        Assert.Null(PageCache2.OpenPage("galvilia", true, true));
    }

    private ConfigChecker Prepared()
    {
        ConfigChecker config = DeploymentTask.CreateDefault().FindNode(Path.Combine(folder, "galvilia.xml"));
        config.g(Target);
        return config;
    }
}
