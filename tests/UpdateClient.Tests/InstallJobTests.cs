using System;
using System.Xml;
using Microsoft.Win32;
using Xunit;

// The install job's steps that run here (the job itself, ArchiveJob, waits for its subclasses' packages). A
// registry value's attribute names are hidden texts: a value finds no key, name or data of its own, so the job
// writes its fallback data as the unnamed value of the hive's root key, and removes it from there.
[Collection("Log")]
public class InstallJobTests
{
    static InstallJobTests()
    {
        TestRegistry.Use();
    }

    [Fact]
    public void RegistryValueWithoutItsAttributesIsWrittenToTheHivesRootAndRemoved()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<registry/>");
        Element entry = new Element(doc.DocumentElement);
        using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, entry.View))
        {
            Assert.Equal(ItemKind2.None, entry.KeyName());
            Assert.Equal(Mode.Write, entry.Node());

            Assert.True(entry.Apply(true));
            Assert.Equal(entry.DefaultValue, root.GetValue(""));
            Assert.Equal(Mode.None, entry.Node());

            Assert.True(entry.Apply(false));
            Assert.Null(root.GetValue(""));
        }
    }

    // an item's program (FileNode runs it through ProcessRunner): a runner that ran a command before reports no exit
    // code of its own for a program that does not start
    [Fact]
    public void RunnerReportsEachRunsOwnExitCode()
    {
        ProcessRunner runner = new ProcessRunner();
        Assert.Equal(3, runner.Run("/bin/sh", "-c \"exit 3\"", false, 0, "").OptionalValue());

        Assert.Equal((int)ErrorCode2.j0, runner.Run("/nonexistent/program", null, false, 0, "").OptionalValue());
    }
}
