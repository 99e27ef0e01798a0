using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Xunit;

// I2, deploy a package: DeploymentTask.CreateDefault() with the sample package (Data/package.xml) written into
// a temporary folder, the installed packages kept in another (PageCache2), registry changes in the temporary
// registry of PrerequisiteDetectionTests.
[Collection("Log")]
public class DeploymentTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "installer-tests-deploy-" + Guid.NewGuid().ToString("N"));

    static DeploymentTests()
    {
        RuntimeHelpers.RunClassConstructor(typeof(PrerequisiteDetectionTests).TypeHandle);
        MessageDialog.SuppressDialogs = true;
    }

    public DeploymentTests()
    {
        Directory.CreateDirectory(folder);
        typeof(PageCache2).GetField("basePath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(folder, "installed"));
    }

    public void Dispose()
    {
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
        Assert.False(Directory.Exists(Target));
    }

    // a silent load keeps its message boxes shut only while it runs
    [Fact]
    public void SilentLoadLeavesTheMessageBoxesAsItFoundThem()
    {
        MessageDialog.SuppressDialogs = false;
        try
        {
            Assert.Equal(Tier.Fourth, DeploymentTask.CreateDefault().Load("galvilia", true, true));
            Assert.False(MessageDialog.SuppressDialogs);
        }
        finally
        {
            MessageDialog.SuppressDialogs = true;
        }
    }

    // the sample less its environment setting and registry item, which can't be applied (see the next test)
    [Fact]
    public void PackageIsDeployedAndRecordedAndASecondRunChangesNothing()
    {
        string path = Package("", "Settings", "Registry");
        DeploymentTask task = DeploymentTask.CreateDefault();
        ConfigChecker config = task.FindNode(path);
        config.SetInstallPath(Target);

        Assert.Equal(ExecutionResult.Succeeded, Apply(task, config));
        Assert.True(Directory.Exists(Target));
        Assert.Equal(Target, RegistrySettings.ReadSetting(config));
        ConfigChecker installed = PageCache2.OpenPage(path, true, true);
        Assert.True(installed.IsFlagSet());
        Assert.Equal(Target, installed.InstallPath);
        Assert.Equal(path, installed.GetSource());

        ConfigChecker again = task.FindNode(path);
        again.SetInstallPath(Target);
        ChangeSet changes = again.CompareWithPackage(installed, CompareMode.b);
        Assert.False(changes.HasPending());
        Assert.Equal(0, changes.Revision);
        Assert.Equal(ExecutionResult.Succeeded, Apply(task, again));

        Assert.True(RegistrySettings.TryRemoveSetting(config));
        Assert.Null(RegistrySettings.ReadSetting(config));
    }

    // The items' attribute names are hidden texts, so the sample's items carry none. Its registry item then finds
    // no key to write: the package is deployed and recorded with a warning. A shortcut finds no target and an
    // environment setting no scope, nor can a file item work out its folders (CacheManager.TryCopy): each of these
    // can't be prepared, and the run fails before anything is recorded.
    [Fact]
    public void PackageWithAnItemThatCantBeAppliedReportsItsResult()
    {
        Package("", "Settings");
        Assert.Equal(ExecutionResult.Warning, Apply(DeploymentTask.CreateDefault(), Prepared()));
        Assert.NotNull(PageCache2.OpenPage("galvilia", true, true));

        PageCache2.DeleteFile("galvilia");
        Package("<Shortcuts><Shortcut /></Shortcuts>", "Settings", "Registry");
        Assert.Equal(ExecutionResult.Failed, Apply(DeploymentTask.CreateDefault(), Prepared()));
        Package("", "Registry");
        Assert.Equal(ExecutionResult.Failed, Apply(DeploymentTask.CreateDefault(), Prepared()));
        Package("<Files><File /></Files>", "Settings", "Registry");
        Assert.Equal(ExecutionResult.Failed, Apply(DeploymentTask.CreateDefault(), Prepared()));
        Assert.Null(PageCache2.OpenPage("galvilia", true, true));
    }

    private ConfigChecker Prepared()
    {
        ConfigChecker config = DeploymentTask.CreateDefault().FindNode(Path.Combine(folder, "galvilia.xml"));
        config.SetInstallPath(Target);
        return config;
    }
}
