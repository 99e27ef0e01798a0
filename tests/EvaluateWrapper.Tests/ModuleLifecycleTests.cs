using System;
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
}
