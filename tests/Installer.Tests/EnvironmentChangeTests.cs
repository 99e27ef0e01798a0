using System;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

// Environment variables set and removed through EnvironmentStore.
[Collection("Log")]
public class EnvironmentChangeTests
{
    static EnvironmentChangeTests()
    {
        RuntimeHelpers.RunClassConstructor(typeof(PrerequisiteDetectionTests).TypeHandle);
    }

    [Fact]
    public void ProcessVariableIsSetOnceAndRemoved()
    {
        string name = "GALVILIA_TEST_" + Guid.NewGuid().ToString("N");
        StringBuilder errors = new StringBuilder();

        Assert.Equal(Scope.Applied, EnvironmentStore.SyncVariable(name, @"C:\Product\bin", EnvironmentVariableTarget.Process, errors));
        Assert.Equal(@"C:\Product\bin", Environment.GetEnvironmentVariable(name));
        Assert.Equal(Scope.Skipped, EnvironmentStore.SyncVariable(name, @"C:\Product\bin", EnvironmentVariableTarget.Process, errors));
        Assert.Equal(Scope.Applied, EnvironmentStore.SyncVariable(name, null, EnvironmentVariableTarget.Process, errors));
        Assert.Null(Environment.GetEnvironmentVariable(name));
        Assert.Equal("", errors.ToString());
    }

    // From Windows 7 SP1 on (and under Mono, whose version is the kernel's) user and machine variables go
    // through the registry; its name checks compare with encoded texts that decode to "", and a name always
    // "starts with" "", so every name is refused there.
    [Fact]
    public void MachineVariableGoesThroughTheRegistryWhereEveryNameIsRefused()
    {
        StringBuilder errors = new StringBuilder();

        Assert.Equal(Scope.Failed, EnvironmentStore.SyncVariable("GALVILIA_HOME", @"C:\Product", EnvironmentVariableTarget.Machine, errors));
        Assert.Equal(Scope.Failed, EnvironmentStore.SyncVariable("GALVILIA_HOME", null, EnvironmentVariableTarget.User, errors));
        Assert.NotEqual("", errors.ToString());
    }
}
