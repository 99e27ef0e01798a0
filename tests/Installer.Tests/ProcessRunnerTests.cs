using Xunit;

public class ProcessRunnerTests
{
    [Fact]
    public void RunReportsTheExitCodeOfTheCommand()
    {
        ProcessRunner runner = new ProcessRunner();

        StatusRecord record = runner.Run("/bin/sh", "-c \"exit 3\"", false, 0, "sh");

        Assert.Equal(3, record.OptionalValue());
        Assert.Equal(3, runner.GetExitCode());
        Assert.True(runner.GetElapsed().HasValue);
    }

    // also when the same runner ran a command before
    [Fact]
    public void RunOfAMissingProgramReportsNoExitCode()
    {
        ProcessRunner runner = new ProcessRunner();
        runner.Run("/bin/sh", "-c \"exit 3\"", false, 0, "sh");

        StatusRecord record = runner.Run("/nonexistent/program", null, false, 0, null);

        Assert.Equal((int)ErrorCode2.Code32600, record.OptionalValue());
    }

    [Fact]
    public void SuccessAndRebootCodesAreNotRetriedButFailuresAre()
    {
        Assert.False(ErrorFormatter.ShouldRetry(0u, true, false, true));
        Assert.False(ErrorFormatter.ShouldRetry(3010u, false, false, false));
        Assert.True(ErrorFormatter.ShouldRetry(2u, true, true, false));
        Assert.False(ErrorFormatter.ShouldRetry(2u, false, true, false));
        Assert.True(ErrorFormatter.ShouldRetry(1603u, false, false, false));
        Assert.False(ErrorFormatter.ShouldRetry(1603u, false, false, true));
    }
}
