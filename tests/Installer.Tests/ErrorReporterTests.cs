using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

[assembly: AssemblyTitle("Installer.Tests")]

// I17: collect the error events into a report. The event log's name is an encoded literal that decodes to nothing
// here, and Mono has no such log: the reader reports that and the report holds one note.
public class ErrorReporterTests
{
    [Fact]
    public void WithoutTheEventLogTheReportHoldsOneNoteAndAnErrorIsReported()
    {
        List<LogEntry> entries = new List<LogEntry>();
        ErrorReporter.ReportHandler handler = (sender, entry) => entries.Add(entry);
        MethodInfo readEvents = typeof(ErrorReporter).GetMethod("ReadEvents", BindingFlags.NonPublic | BindingFlags.Static, null,
            new[] { typeof(DateTime), typeof(string), typeof(string) }, null);
        ErrorReporter.AddReportHandler(handler);
        ArrayList report;
        try
        {
            report = (ArrayList)readEvents.Invoke(null, new object[] { DateTime.Now.AddHours(-1), "CN=licensing", "licensing" });
        }
        finally
        {
            ErrorReporter.RemoveReportHandler(handler);
        }

        Assert.IsType<Cookie>(Assert.Single(report));
        Assert.Contains(entries, entry => entry.EntryLevel() == LogLevel.Error);
    }

    // the report's program lines name the assembly that asks by its title
    [Fact]
    public void ReportNamesTheCallingAssemblyByItsTitle()
    {
        Assert.Equal("Installer.Tests", AssemblyInfo.GetCallingTitle());
    }
}
