using System;
using System.IO;
using Xunit;

public class ModuleLifecycleTests
{
    [Fact]
    public void LoadExceptionTextShowsPrimaryAndNestedExceptions()
    {
        var primary = new InvalidOperationException("primary failure");
        var nested = new ArgumentException("nested failure");
        var e = new c.ModuleLoadExceptionHandlerException("module load", primary, nested);

        string text = e.ToString();

        Assert.Contains("module load", text);
        Assert.True(text.IndexOf("primary failure") > text.IndexOf("--- Start of primary exception ---"));
        Assert.True(text.IndexOf("nested failure") > text.IndexOf("--- Start of nested exception ---"));
    }

    static void Note(string what)
    {
        Environment.SetEnvironmentVariable("EW_UNLOADED", Environment.GetEnvironmentVariable("EW_UNLOADED") + what);
    }

    static void AddHandlers()
    {
        c.ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => Note("first;"));
        c.ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => Note("second;"));
    }

    [Fact]
    public void DomainUnloadRunsTheAddedHandlersLastAddedFirst()
    {
        Environment.SetEnvironmentVariable("EW_UNLOADED", null);
        var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(ModuleLifecycleTests).Assembly.Location) };
        AppDomain domain = AppDomain.CreateDomain("module", null, setup);
        domain.DoCallBack(AddHandlers);
        Assert.Null(Environment.GetEnvironmentVariable("EW_UNLOADED"));

        AppDomain.Unload(domain);

        Assert.Equal("second;first;", Environment.GetEnvironmentVariable("EW_UNLOADED"));
    }
}
