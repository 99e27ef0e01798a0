using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

// A patch component runs its commands one by one and turns each exit code into an error code. Its command text
// is read through an encoded XPath that decodes to "" (never read): the tests hand the commands over in the
// field that would hold them once expanded, and name the timeout attribute.
[Collection("Log")]
public class PatchComponentTests
{
    private static readonly string Folder = Path.Combine(Path.GetTempPath(), "installer-tests-patch-" + Guid.NewGuid().ToString("N"));

    static PatchComponentTests()
    {
        EncodedNames.Set(typeof(SyncItem), "OrderKey", "timeout");
        Directory.CreateDirectory(Folder);
    }

    private static string Script(string name, string body)
    {
        string path = Path.Combine(Folder, name);
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        Process.Start("chmod", "+x " + path).WaitForExit();
        return path;
    }

    private static PatchComponent Patch(string timeout, params string[] commands)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<Patch timeout='" + timeout + "'>" + string.Join("\n", commands) + "</Patch>");
        PatchComponent patch = new PatchComponent(document.DocumentElement);
        Assert.True(patch.ReportFailure(@"C:\Product"));
        typeof(PatchComponent).GetField("expandedCommands", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(patch, string.Join("\n", commands));
        return patch;
    }

    // Exit code 1603 (a failed MSI setup, Code34502) can't come from a process here: Linux exit codes are 8 bits.
    [Fact]
    public void CommandIsRunAndItsExitCodeActedOn()
    {
        Assert.Equal(ErrorCode2.Code0, Patch("20000", Script("ok.sh", "exit 0")).ReportWarning(""));
        Assert.Equal(ErrorCode2.Code23000, Patch("20000", Script("failed.sh", "exit 5")).ReportWarning(""));
        Assert.Equal(ErrorCode2.Code34501, Patch("20000", Script("missing.sh", "exit 2")).ReportWarning(""));
        Assert.Equal(ErrorCode2.Code23000, Patch("20000", Script("first.sh", "exit 5"), Script("second.sh", "exit 0")).ReportWarning(""));
    }

    [Fact]
    public void CommandsThatCannotRunOrDoNotEndInTimeAreErrors()
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml("<Patch>" + Script("never.sh", "exit 0") + "</Patch>");
        PatchComponent unread = new PatchComponent(document.DocumentElement);
        Assert.True(unread.ReportFailure(@"C:\Product"));
        Assert.False(unread.HasUpdate());
        Assert.Equal(ErrorCode2.Code32508, unread.ReportWarning(""));

        Assert.Equal(ErrorCode2.Code34503, Patch("0", Script("slow.sh", "sleep 2")).ReportWarning(""));
        ErrorCode2 absent = Patch("20000", Path.Combine(Folder, "absent.sh")).ReportWarning("");
        Assert.NotEqual(ErrorCode2.Code0, absent);
        Assert.NotEqual(ErrorCode2.Code32508, absent);
    }
}
